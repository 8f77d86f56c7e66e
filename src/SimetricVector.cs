/*
 * Builds a vector whose x and z both come from one float asset, with y fixed at 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SimetricVector3", menuName = "Vector3/SimetricVector3")]
public class SimetricVector : Vector3Variable
{
	[SerializeField]
	private FloatVariable value;

	public override Vector3 Value
	{
		get
		{
			float xz = value.Value;
			return new Vector3(xz, 1f, xz);
		}
	}
}
