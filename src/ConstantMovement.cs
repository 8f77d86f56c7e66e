using UnityEngine;

/// <summary>
/// Turns around Y at a fixed speed. Direction acts as the sign and scale of the speed.
/// </summary>
[CreateAssetMenu(fileName = "ConstantMovement", menuName = "Movements/ConstantMovement")]
public class ConstantMovement : Movement
{
    /// <summary>
    /// Each asset has its own pool of clones of itself.
    /// </summary>
    protected Pool<Movement> pool;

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

    public override void Move(Transform t)
    {
        t.Rotate(0, currentDirection * currentSpeed * Time.deltaTime, 0);
    }
}
