/*
 * Input source that exposes the game's input events and raises each one through a matching public
 * Trigger method, e.g. TriggerEventOnMenu raises EventOnMenu. A Trigger call with no subscribers
 * does nothing, because each one invokes its event through a null-conditional call.
 */
using System;

public class MobileInput : IInput
{
    public override event Action EventOnPlayerEndShooting;
    public override event Action EventOnPlayerStartShooting;
    public override event Action EventOnMenu;
    public override event Action EventOnRestartGame;
    public override event Action EventOnContinueGame;
    public override event Action EventOnSuperShot;
    public override event Action EventOnOpenSettings;

    public void TriggerEventOnOpenSettings()
    {
        EventOnOpenSettings?.Invoke();
    }

    public void TriggerEventOnPlayerStartShooting()
    {
        EventOnPlayerStartShooting?.Invoke();
    }

    public void TriggerEventOnPlayerEndShooting()
    {
        EventOnPlayerEndShooting?.Invoke();
    }

    public void TriggerEventOnMenu()
    {
        EventOnMenu?.Invoke();
    }

    public void TriggerEventOnRestartGame()
    {
        EventOnRestartGame?.Invoke();
    }

    public void TriggerEventOnContinueGame()
    {
        EventOnContinueGame?.Invoke();
    }

    public void TriggerEventOnSuperShot()
    {
        EventOnSuperShot?.Invoke();
    }
}
