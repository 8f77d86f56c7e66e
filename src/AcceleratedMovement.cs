/*
 * Rotates a transform about its Y axis at a speed that eases between per-interval targets. At each
 * interval reset, the interpolator is set to run from the previous target speed to a new signed
 * speed. Move samples that interpolator with smootherstep of the interval progress and scales the
 * result by Time.deltaTime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AcceleratedMovement", menuName = "Movements/AcceleratedMovement")]
public class AcceleratedMovement : IntervalMovement
{
    protected float Speed
    {
        get
        {
            // The speed asset is drawn anew on every read. Without that asset, the speed set by
            // OnGet is used.
            return speed == null ? currentSpeed : speed.Value;
        }
    }

    protected override Pool<Movement> Pool
    {
        get
        {
            if (pool == null)
            {
                pool = new Pool<Movement>(this, 1);
            }

            return pool;
        }
    }

    [SerializeField] private RandomFloatVariable speed;

    private Interpolator<float> speedInterpolator = new Interpolator<float>(Mathf.Lerp);

    public Pool<Movement> pool;

    public override void Move(Transform t)
    {
        base.Move(t);

        t.Rotate(0, speedInterpolator.GetValue(Math.Smootherstep(0, 1, T)) * Time.deltaTime, 0);
    }

    protected override void OnResetInterval(Transform t)
    {
        base.OnResetInterval(t);

        // The new interval starts where the last one ended, so speed changes are continuous across
        // resets.
        speedInterpolator.Reuse(speedInterpolator.To, Speed * currentDirection, 0);
    }
}
