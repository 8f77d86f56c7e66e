using UnityEngine;

public class QuadraticBezier
{
	private float magnitude;
	public float Magnitude { get { return magnitude; } }

	public Segment a;
	public Segment b;

	/// <summary>
	/// Three control points; Magnitude is cached for the curve.
	/// </summary>
	public QuadraticBezier(Vector3 p1, Vector3 p2, Vector3 p3)
	{
		Reuse(p1, p2, p3);
	}

	public QuadraticBezier() { }

	public void Reuse(Vector3 p1, Vector3 p2, Vector3 p3)
	{
		a = new Segment(p1, p2);
		b = new Segment(p2, p3);
		magnitude = QuadraticBezierLength(p1, p2, p3);
	}

	/// <summary>
	/// De Casteljau: the point on the lerp of the two control segments at t; direction is that
	/// segment's tangent.
	/// </summary>
	public void Get(float t, out Vector3 point, out Vector3 direction)
	{
		t = Mathf.Clamp01(t);
		var segment = new Segment(a.GetPoint(t), b.GetPoint(t));
		direction = segment.Direction;
		point = segment.GetPoint(t);
	}
	
	/// <summary>
	/// Closed-form arc length using x and z only, so height differences are ignored.
	/// </summary>
	public static float QuadraticBezierLength( Vector3 p0, Vector3 p1, Vector3 p2 )
	{
		Vector3 A = default(Vector3);
		A.x =  p0.x  - 2f * p1.x + p2.x;
		A.z =  p0.z  - 2f * p1.z + p2.z;
		
		Vector3 B = default(Vector3);
		B.x = 2f * p1.x - 2f * p0.x;
		B.z = 2f * p1.z - 2f * p0.z;
		
		float a = 4f * (A.x * A.x + A.z * A.z);
		float b = 4f * (A.x * B.x + A.z * B.z);
		float c = B.x * B.x + B.z * B.z;
		// Collinear control points (4ac - b² near zero) leave the closed form undefined (0/0 or the
		// log of zero). The curve then runs on a line: out to where it turns back, at t = -b / 2a
		// when that falls inside it, then on to p2.
		if (4f * c * a - b * b <= 1e-6f * 4f * c * a)
		{
			float t = a > 0f ? Mathf.Clamp01(-b / (2f * a)) : 0f;
			return t * Mathf.Sqrt(Mathf.Abs(c + t * b / 2f + t * t * a / 4f))
				+ (1f - t) * Mathf.Sqrt(Mathf.Abs(c + (1f + t) * b / 2f + (1f + t) * (1f + t) * a / 4f));
		}

		float total, abc;
		float B2C2;
		float sabc;
		float cb;
		
		total = 2f * Mathf.Sqrt (a + b + c);
		
		abc = Mathf.Sqrt (a);
		sabc = 2f * a * abc;
		
		B2C2 = 2f * Mathf.Sqrt (c);
		cb = b / abc;
		
		return (sabc * total + abc * b * (total - B2C2) + (4f * c*a - b * b) * Mathf.Log ((2f * abc + cb + total)/ (cb + B2C2))) / (4f * sabc);
	}
}

public struct Segment
{
	private Vector3 a;
	private Vector3 b;

	public Segment(Vector3 a, Vector3 b)
	{
		this.a = a;
		this.b = b;
	}

	public Vector3 GetPoint(float t)
	{
		return Vector3.Lerp(a, b, t);
	}

	public Vector3 Direction { get { return (b - a).normalized; } }
}
