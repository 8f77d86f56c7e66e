/*
 * Turns a transform about Y in eased steps. At each interval reset it records the current yaw and
 * a target yaw offset by Speed × Interval × Direction. Move sets the yaw by smootherstep between
 * those two angles using the interval progress.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VariableMovement", menuName = "Movements/VariableMovement")]
public class VariableMovement : IntervalMovement
{
    protected float Speed
    {
        get
        {
            return speed == null ? currentSpeed : speed.Value;
        }
    }

    protected float Direction
    {
        get
        {
            return direction == null ? currentDirection : direction.Value;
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
    [SerializeField] private OneOfFloatVariable direction;

    private float startAngle;
    private float targetAngle;

    private Pool<Movement> pool;

    public override void Move(Transform t)
    {
        base.Move(t);

        t.eulerAngles = new Vector3(0, Math.Smootherstep(startAngle, targetAngle, T), 0);
    }

    protected override void OnResetInterval(Transform t)
    {
        base.OnResetInterval(t);

        startAngle = t.eulerAngles.y;
        // With speed 30, interval 2 and direction -1, the target is 60 degrees below the start
        // angle.
        targetAngle = startAngle + (Speed * Interval * Direction);
    }
}
