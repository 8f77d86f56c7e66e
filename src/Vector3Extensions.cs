/*
 * Vector helpers: per-axis SmoothStep blending, per-axis multiplication, and projection onto the
 * XZ plane.
 */
using UnityEngine;

public static class Vector3Extensions
{
	public static Vector3 Slerp(Vector3 from, Vector3 to, float percent)
	{
		var smoothVector = new Vector3();

		for (int i = 0; i < 3; i++)
		{
			// Eases each axis separately with SmoothStep, which clamps percent to 0–1; despite its
			// name this is not a spherical blend.
			smoothVector[i] = Mathf.SmoothStep(from[i], to[i], percent);
		}

		return smoothVector;
	}

	public static Vector3 Multiply(this Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

  public static Vector2 ToXZ(this Vector3 v)
  {
    // Drops y and maps z to the Vector2's y.
    return new Vector2(v.x, v.z);
  } 
}
