/*
 * Builds a vector from three float assets, reading each afresh, so random components change on
 * every access.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vector3", menuName = "Vector3/Vector3")]
public class FloatVector3 : Vector3Variable
{
	[SerializeField]
	private FloatVariable x;

	[SerializeField]
	private FloatVariable y;

	[SerializeField]
	private FloatVariable z;

	public override Vector3 Value
	{
		get
		{
			return new Vector3(x.Value, y.Value, z.Value);
		}
	}
}
