/*
 * Base asset for a goal with a threshold that reports whether it is met, its goal text and its
 * progress text.
 */
using UnityEngine;

public abstract class Achievement : ScriptableObject
{
    [SerializeField]
    protected int treshold;

    public abstract bool IsAchieved { get; }
    public abstract string Info { get; }
    public abstract string Stats { get; }
}
