/*
 * End-of-round panel. Enable shows the current score with either the continue button and a
 * completion text or the replay button and a retry text, depending on whether the level was
 * completed. From Start onward, the best-score label follows Game's best score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FinalMenu : Singleton<FinalMenu>
{
    public const string tryAgain = "TRY AGAIN!";

    [Header("Referenes")]
    [SerializeField]
    private Text finalText;

    [SerializeField]
    private Text finalScore;

    [SerializeField]
    private Text bestScore;

    [Header("Buttons")]
    [SerializeField]
    private GameObject replayButton;

    [SerializeField]
    private GameObject continueButton;

    public event Action EventOnGameOver;

    private void Start()
    {
        Singleton<Game>.Instance.EventOnBestScoreChanged += OnBestScoreChanged;
        OnBestScoreChanged(Singleton<Game>.Instance.BestScore);
        gameObject.SetActive(false);
    }

    private void OnBestScoreChanged(int newBest)
    {
        bestScore.text = string.Format("best: {0}", newBest);
    }

    public void Enable(bool isLevelCompleted)
    {
        gameObject.SetActive(true);
        replayButton.SetActive(!isLevelCompleted);
        continueButton.SetActive(isLevelCompleted);
        finalScore.text = Singleton<Game>.Instance.CurrentScore.ToString();
        if (isLevelCompleted){
            finalText.text = string.Format("Level {0} completed", Singleton<Game>.Instance.CurrentLevel);
        }
        else
        {
            finalText.text = tryAgain;
            // Raised only for a failed round, never for a completed level.
            EventOnGameOver?.Invoke();
        }
    }
}
