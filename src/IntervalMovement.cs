using UnityEngine;

/// <summary>
/// Base class for motions that repeat over timed intervals. T runs from 0 to 1 across each
/// interval.
/// </summary>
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

    /// <summary>
    /// Any value of 1 or more forces a reset on the first Move, so the first interval always starts
    /// from startInterval.
    /// </summary>
    private float percent = 2;
    public override void Move(Transform t)
    {
        if (percent >= 1)
        {
            OnResetInterval(t);
        }

        value += Time.deltaTime;
        // For example, an interval of 2 seconds at a 0.5-second frame time gives T = 0.25, 0.5 and
        // so on. T can go past 1 before the next reset.
        percent = value / currentInterval;
    }

    protected virtual void OnResetInterval(Transform t)
    {
        value = 0;
        percent = 0;

        // Without a runtimeInterval asset, the interval keeps its last length, which at first is
        // startInterval.
        currentInterval = runtimeInterval == null ? currentInterval : runtimeInterval.Value;
    }

    public override void OnGet()
    {
        base.OnGet();

        percent = 2;
        currentInterval = startInterval.Value;
    }

    public override void OnPut()
    {

    }
}
