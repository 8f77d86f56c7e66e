/*
 * Persists play statistics. GamesPlayed goes up on every game over and every level completion, and
 * WonLastGame records which one it was. The first and last run dates are cached after their first
 * read or write. Awake settles the first run date and then stamps the last run date with the
 * current time for this session.
 */
using System;
using UnityEngine;

public class PlayerStats : Singleton<PlayerStats>
{
	public const string gamesPlayedMemID = "gPMID";

	public const string gamesWonPlayerMemID = "gWPMID";

	public const string FIRST_RUN_DATE = "fRD";

	public const string LAST_RUN_DATE = "lRD";

	public const string ITS_FIRST_GAME_LAUNCH = "iFGL";

	private bool wasFirstRunDateLoaded;

	private DateTime firstRunDate;

	private bool wasLastRunDateLoaded;

	private DateTime lastRunDate;

	public int GamesPlayed
	{
		get
		{
			return PlayerPrefs.GetInt(gamesPlayedMemID);
		}
		private set
		{
			PlayerPrefs.SetInt(gamesPlayedMemID, value);
		}
	}

	public DateTime FirstRunDate
	{
		get
		{
			if (!wasFirstRunDateLoaded)
			{
				// The first run date restarts on first launch or when a day or more has passed
				// since the last run: a 30-hour gap gives 1.25 days and resets it, while a 20-hour
				// gap keeps the saved value.
				if ((DateTime.Now - LastRunDate).TotalDays >= 1.0 || ItsFirstLaunch)
				{
					FirstRunDate = DateTime.Now;
					if (ItsFirstLaunch)
					{
						ItsFirstLaunch = false;
					}
				}
				else
				{
					firstRunDate = Saver.Load<DateTime>(FIRST_RUN_DATE);
				}
				wasFirstRunDateLoaded = true;
			}
			return firstRunDate;
		}
		set
		{
			Saver.Save(FIRST_RUN_DATE, value);
			firstRunDate = value;
			wasFirstRunDateLoaded = true;
		}
	}

	public DateTime LastRunDate
	{
		get
		{
			if (!wasLastRunDateLoaded)
			{
				lastRunDate = Saver.Load<DateTime>(LAST_RUN_DATE);
				wasLastRunDateLoaded = true;
			}
			return lastRunDate;
		}
		set
		{
			Saver.Save(LAST_RUN_DATE, value);
			lastRunDate = value;
			wasLastRunDateLoaded = true;
		}
	}

	private bool ItsFirstLaunch
	{
		get
		{
			// A missing key reads as 0, so a fresh install counts as a first launch; setting it to
			// false stores 1.
			return PlayerPrefs.GetInt(ITS_FIRST_GAME_LAUNCH, 0) == 0;
		}
		set
		{
			PlayerPrefs.SetInt(ITS_FIRST_GAME_LAUNCH, value ? 0 : 1);
		}
	}

	public bool WonLastGame { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Singleton<FinalMenu>.Instance.EventOnGameOver += delegate
		{
			GamesPlayed++;
			WonLastGame = false;
		};
		Singleton<Level>.Instance.EventOnLevelCompleted += delegate
		{
			GamesPlayed++;
			WonLastGame = true;
		};
		// FirstRunDate is read before the last run date is overwritten, to compare against the
		// previous session.
		_ = FirstRunDate;
		LastRunDate = DateTime.Now;
	}
}
