/*
 * Countdown to a free ruby reward. While the timer is visible, it refreshes the remaining time
 * every updateInterval seconds, and when the time is up it swaps the timer for the reward button.
 * Claiming the reward adds the bonus rubies, plays the animation and sound, and saves the next
 * reward time so it survives restarts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardTimer : Timer
{
    [Header("Settings")]
    [SerializeField]
    private float updateInterval = 1;
    [SerializeField]
    private int bonus = 50;

    public const string TimeMemoryID = "lrt";

    [Header("References")]
    [SerializeField]
    private GameObject timer;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private Animation animation;
    [SerializeField]
    private AudioClip audioClip;

    [SerializeField]
    private int rewardInterval;

    [Header("Debug")]
    [SerializeField]
    private int timeToWait = 10;

    private DateTime rewardTime;
    private float updateTimerIn;

    protected override void Awake()
    {
        base.Awake();
        // -1 loads the saved reward time; any other value sets the reward that many seconds after
        // Awake.
        if (timeToWait == -1)
        {
            rewardTime = Saver.Load<DateTime>(TimeMemoryID);
        }
        else
        {
            rewardTime = DateTime.Now.AddSeconds(timeToWait);
        }
    }

    private void Update()
    {
        if (Time.time > updateTimerIn && timer.activeSelf)
        {
            var time = rewardTime - DateTime.Now;
            if (time.TotalSeconds < 0)
            {
                timer.SetActive(false);
                button.SetActive(true);
            }
            else
            {
                SetTimer(time);
            }
            // E.g. with updateInterval 1, the text changes at most once per second.
            updateTimerIn = Time.time + updateInterval;
        }
    }

    public void RewardBtn()
    {
        timer.SetActive(true);
        button.SetActive(false);
        rewardTime = DateTime.Now.AddSeconds(rewardInterval);
        Saver.Save(TimeMemoryID, rewardTime);
        Singleton<RubyCounter>.Instance.Count += bonus;
        animation.Play();
        Singleton<AudioManager>.Instance.Play(audioClip);
    }
}
