/// <summary>
/// Tower animation phases: a delay, the appearance, and rotation.
/// </summary>
public enum TowerAnimationState
{
    DELAY,
    APPEARENCE,
    ROTATION
}
