/*
 * After the local user authenticates, loads the leaderboard score as the highest level reached so
 * far and reports each later level above it.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class LeaderboardController : Singleton<LeaderboardController>
{
	public const string MaxLevelLeaderboardID = "YOUR_LEADERBOARD_ID";
	public const string AppMarketLink = "market://details?id=com.VeltaNix.StackBalls";
	private SafeInt highestScore = null;

	public event Action<int> EventOnHighestLevelInitialized;

	protected override void Awake()
	{
		base.Awake();
		Singleton<Game>.Instance.EventOnLevelChanged += OnLevelChanged;
		Social.localUser.Authenticate(ReadBestScoreFromLeaderboard);
	}

	private void ReadBestScoreFromLeaderboard(bool success)
	{
		if(success)
		{
			var leaderboard = Social.CreateLeaderboard();
			leaderboard.id = MaxLevelLeaderboardID;
			leaderboard.LoadScores(result =>
			{
				// Stored even if loading failed, but the event is raised only on success; until
				// this callback runs, highestScore stays null and OnLevelChanged reports nothing.
				highestScore = new SafeInt((int)leaderboard.localUserScore.value);
				if(result)
					EventOnHighestLevelInitialized?.Invoke(highestScore.Value);
			}
			);
		}
	}

	private void OnLevelChanged(int level)
	{
		if (Social.localUser.authenticated && highestScore != null && highestScore.Value < level)
		{
			Social.Active.ReportScore(level, MaxLevelLeaderboardID, emptyAction);
			highestScore.Value = level;
		}
	}

	/// <summary>
	/// Callback that does nothing, passed to ReportScore because its result is ignored.
	/// </summary>
	private Action<bool> emptyAction = (v) => { };

	public void ButtonListenerShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}
}
