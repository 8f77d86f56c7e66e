/*
 * Asset exposing an inspector-set integer through an overridable Value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Int", menuName = "Int/Int")]
public class IntVariable : ScriptableObject
{
	[SerializeField]
	protected int value;

	public virtual int Value
	{
		get
		{
			return value;
		}
	}
}
