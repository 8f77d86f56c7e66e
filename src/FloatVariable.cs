/*
 * Asset exposing an inspector-set float through Value, which subclasses may override.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Float", menuName = "Float/Float")]
public class FloatVariable : ScriptableObject
{
	[SerializeField]
	protected float value;

	public virtual float Value
	{
		get
		{
			return value;
		}
	}
}
