/*
 * Routes the end of a round. When the last bullet is destroyed, it offers the second-chance view
 * if that view is ready and otherwise shows the failure menu; a completed level shows the success
 * menu. Continuing for rubies or after a watched video hides the view and raises
 * EventOnResumeGame, while declining hides it and shows the failure menu. Continue and restart
 * input hide the final menu.
 */
using System;
using UnityEngine;

public class FinalMenuController : Singleton<FinalMenuController>
{
    [Header("References")]
    [SerializeField]
    private SecondChanceView secondChanceView;

    [SerializeField]
    private FinalMenu finalMenu;

    public event Action EventOnResumeGame;

    protected override void Awake()
    {
        base.Awake();

        Singleton<BulletsManager>.Instance.EventOnLastBulletDestroyed += OnGameOver;
        Singleton<Level>.Instance.EventOnLevelCompleted += OnLevelCompleted;
        Singleton<InputManager>.Instance.EventOnContinueGame += DisableFinalMenu;
        Singleton<InputManager>.Instance.EventOnRestartGame += DisableFinalMenu;

        Singleton<RewardedVideoShower>.Instance.EventOnSecondChanceVideoWatched += OnContinueGame;

        secondChanceView.EventOnContinueGameForRubies += OnContinueGame;
        secondChanceView.EventOnNotContinueGame += OnRewardedVideoSkipped;
    }

    private void OnGameOver()
    {
        // IsReady needs either enough rubies or an available video.
        if (secondChanceView.IsReady)
        {
            secondChanceView.gameObject.SetActive(true);
        }
        else
        {
            finalMenu.Enable(false);
        }
    }

    private void OnLevelCompleted()
    {
        finalMenu.Enable(true);
    }

    private void DisableFinalMenu()
    {
        finalMenu.gameObject.SetActive(false);
    }

    private void OnContinueGame()
    {
        secondChanceView.gameObject.SetActive(false);
        EventOnResumeGame?.Invoke();
    }

    private void OnRewardedVideoSkipped()
    {
        secondChanceView.gameObject.SetActive(false);
        finalMenu.Enable(false);
    }
}
