/*
 * Quaternion helpers: one normalizes to unit length by hand, the other builds a random rotation
 * around Y.
 */
using UnityEngine;

public static class QuaternionExtensions
{
	public static Quaternion Normalize(this Quaternion q)
	{
		var mag = q.x * q.x;
		mag += q.y * q.y;
		mag += q.z * q.z;
		mag += q.w * q.w;
		// A zero quaternion gives an infinite d and NaN components.
		var d = 1 / Mathf.Sqrt(mag);
		
    var quaternion = new Quaternion();
		quaternion.x = q.x * d;
		quaternion.y = q.y * d;
		quaternion.z = q.z * d;
		quaternion.w = q.w * d;
		return quaternion;
	}
  
  public static Quaternion RandomYRotation()
  {
    // The int Random.Range yields whole degrees from 0 to 359.
    return Quaternion.Euler(0, Random.Range(0, 360), 0); 
  }    
}
