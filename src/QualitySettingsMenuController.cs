/*
 * Settings panel of quality toggles that keeps at most one toggle on. A button press switches the
 * toggle and raises EventOnQualityChanged with the chosen level, and opening settings shows the
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsMenuController : View<QualitySettingsMenuController>
{
    [Header("Toggles")]
    [SerializeField]
    private ToggleButton[] toggles;

    public event Action<int> EventOnQualityChanged;
    /// <summary>
    /// -1 means no toggle is on yet, so the first assignment has nothing to switch off; other
    /// values index toggles.
    /// </summary>
    private int activeToggle = -1;

    private int ActiveToggle {
        set
        {
            if (activeToggle != value)
            {
                if (activeToggle != -1)
                {
                    toggles[activeToggle].InOn = false;
                }
                toggles[value].InOn = true;
                activeToggle = value;
            }
        }
    }

    public void HandleButton(int level)
    {
        ActiveToggle = level;
        EventOnQualityChanged?.Invoke(level);
    }

    protected override void Initialize()
    {
        ActiveToggle = Singleton<GraphicManager>.Instance.CurrentQuality;
        Singleton<InputManager>.Instance.EventOnOpenSettings += () => gameObject.SetActive(true);
    }
}
