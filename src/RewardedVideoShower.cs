/*
 * Turns AdinCube rewarded-video callbacks into game events. Show clears state and starts the
 * video. The completed callback marks the video watched and raises a one-shot trigger, and the
 * hidden callback raises the trigger too. Update consumes the trigger once per Show and fires the
 * watched or skipped event for the stored reward type. Video-loaded notices fire immediately
 * during gameplay; otherwise they are deferred until Update sees gameplay.
 */
using UnityEngine;

public class RewardedVideoShower : Singleton<RewardedVideoShower>
{
    public event System.Action EventOnVideoLoaded;

    public event System.Action EventOnSecondChanceVideoWatched;
    public event System.Action EventOnExtraSupershotVideoWathced;
    public event System.Action EventOnExtraSupershotVideoSkipped;

    private RewardType rewardType;

    private bool wasVideoWatched;

    private bool solveVideoResult;

    private bool videoLoadedDelayed;

    private bool SolveVideoTrigger
    {
        // A read returns true only once and clears the flag: the assignment yields false, which is
        // negated to true.
        get => solveVideoResult ? !(solveVideoResult = false) : false;
        set => solveVideoResult = value;
    }

    public bool HasVideo => AdManager.Instance.HasRewardedVideo;

    void Start()
    {
        AdinCubeRewardedEventManager.OnAdFetched += OnRewardedVideoLoaded;
        AdinCubeRewardedEventManager.OnAdCompleted += () =>
        {
            Debug.Log("Event on ad completed");
            wasVideoWatched = true;
            SolveVideoTrigger = true;
        };
        AdinCubeRewardedEventManager.OnAdHidden += () =>
        {
            Debug.Log("Event on ad shown");
            SolveVideoTrigger = true;
        };
    }

    /// <summary>
    /// This starts true so Update ignores the trigger until Show has run.
    /// </summary>
    bool wasDecisionTaken = true;

    public void Show(RewardType rewardType)
    {
        // The chained assignment clears all three values, discarding any trigger left over from an
        // earlier video.
        wasDecisionTaken = wasVideoWatched = SolveVideoTrigger = false;

        this.rewardType = rewardType;

        AdManager.Instance.ShowRewardedVideo();
    }

    private void Update()
    {
        // Short-circuiting leaves the trigger unread, and so uncleared, while no decision is
        // pending.
        if (!wasDecisionTaken && SolveVideoTrigger)
        {
            wasDecisionTaken = true;

            if (wasVideoWatched)
            {
                wasVideoWatched = false;

                switch (rewardType)
                {
                    case RewardType.SecondChance:
                        EventOnSecondChanceVideoWatched?.Invoke();
                        break;
                    case RewardType.ExtraSupershot:
                        EventOnExtraSupershotVideoWathced?.Invoke();
                        break;
                }
            }
            else
            {
                // Only ExtraSupershot has a skipped event, so a skipped SecondChance video raises
                // nothing.
                switch (rewardType)
                {
                    case RewardType.ExtraSupershot:
                        EventOnExtraSupershotVideoSkipped?.Invoke();
                        break;
                }
            }
        }

        if (videoLoadedDelayed && InputManager.Instance.CurrentState == GameState.GAMEPLAY)
        {
            videoLoadedDelayed = false;
            EventOnVideoLoaded?.Invoke();
        }
    }

    public void OnRewardedVideoLoaded()
    {
        Debug.Log("On rewarded video loaded callback received");

        // With no subscribers, nothing is raised or deferred.
        if (EventOnVideoLoaded != null)
            if (InputManager.Instance.CurrentState == GameState.GAMEPLAY)
            {
                EventOnVideoLoaded.Invoke();
            }
            else
            {
                videoLoadedDelayed = true;
            }
    }
}
