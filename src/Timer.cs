/*
 * Base countdown display that writes the hours, minutes and seconds components of a span to three
 * labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : Singleton<Timer>
{
    [Header("Text references")]

    [SerializeField]
    private Text hours;
    [SerializeField]
    private Text minutes;
    [SerializeField]
    private Text seconds;

    protected void SetTimer(TimeSpan time)
    {
        // Hours leaves out whole days, so a 26-hour span shows 2.
        hours.text = time.Hours.CachedTimerString();
        minutes.text = time.Minutes.CachedTimerString();
        seconds.text = time.Seconds.CachedTimerString();
    }
}
