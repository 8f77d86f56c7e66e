/*
 * The base for movements that run in timed intervals. Move adds Time.deltaTime to value and sets
 * percent to value / currentInterval. Once percent reaches 1, Move calls OnResetInterval, which
 * subclasses extend to choose new targets. OnGet rearms a pooled instance so that its first Move
 * resets immediately.
 */
using UnityEngine;

public abstract class IntervalMovement : Movement, IPoolable
{
    protected float Interval
    {
        get
        {
            return currentInterval;
        }
    }

    protected float T
    {
        get
        {
            return percent;
        }
    }

    [SerializeField] private FloatVariable startInterval;
    [SerializeField] private RandomFloatVariable runtimeInterval;

    private float currentInterval;

    private float value;

    private bool isFirstInterval;

    /// <summary>
    /// This starts above 1 so the first Move triggers OnResetInterval.
    /// </summary>
    private float percent = 2;
    public override void Move(Transform t)
    {
        if (percent >= 1)
        {
            OnResetInterval(t);
        }

        value += Time.deltaTime;
        // With a 2s interval and value 0.5, percent is 0.25. On the frame before a reset it can
        // exceed 1.
        percent = value / currentInterval;
    }

    protected virtual void OnResetInterval(Transform t)
    {
        value = 0;
        percent = 0;

        // The first interval after OnGet keeps startInterval. Later ones draw runtimeInterval, and
        // without that asset the interval keeps its last length.
        currentInterval = runtimeInterval == null || isFirstInterval ? currentInterval : runtimeInterval.Value;
        isFirstInterval = false;
    }

    public override void OnGet()
    {
        base.OnGet();

        percent = 2;
        currentInterval = startInterval.Value;
        isFirstInterval = true;
    }

    public override void OnPut()
    {

    }
}
