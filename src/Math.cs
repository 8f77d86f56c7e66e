/*
 * Geometry helpers for arc length and a quintic easing curve.
 */
using UnityEngine;

public static class Math
{
  public static float CircleArc(Vector2 dir1, Vector2 dir2, float radius)
  {
    var angle = Vector2.SignedAngle(dir1, dir2);
    if (angle < 0)
    {
      angle = -angle;
    }
    // The unsigned angle's share of the circumference: 90° at radius 2 gives 0.25 × 4π ≈ 3.14.
    return (angle / 360) * (Mathf.PI * 2 * radius);
  }
  
  public static float Smootherstep(float a, float b, float t)
  {
    // 6t⁵−15t⁴+10t³ scaled to [a, b]; t is not clamped, so values outside 0–1 overshoot.
    return t*t*t*(t*(6*t - 15) + 10) * (b-a) + a;
  }
}
