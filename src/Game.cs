/*
 * Holds the run's state: the active player, the current level and score, and the maximum level,
 * score and best score saved in PlayerPrefs. Tower and reward hits add points, and a wall hit
 * resets the saved score. A completed level saves progress and unlocks the next one, and a tank
 * change swaps the player. Start begins at CurrentLevel and restores the saved score.
 */
using UnityEngine;

public class Game : Singleton<Game>
{
    [SerializeField] int desiredLevel = 1;

    Player player;
    SafeInt currentLevel;
    int currentScore;

    //связи с облаком
    bool maxLevelWasChangedFromCloud = false;
    
    /// <summary>
    /// PlayerPrefs keys for the persisted values below.
    /// </summary>
    public const string maxLevel = "maxLevel";
    public const string score = "score";
    public const string bestScore = "bestScore";

    public Player Player
    {
        get
        {
            // Falls back to the store's active item when no player has been assigned yet.
            if (player == null)
                player = Singleton<StoreManager>.Instance.ActiveItem.Player;
            return player;
        }
        set
        {
            // The old player returns to PlayerPool, and its start and current poses are copied, so
            // the new tank takes its place.
            if (player != null)
            {
                Singleton<PlayerPool>.Instance.Pool(player);
                value.StartPose = player.StartPose;
                value.CurrentPose = player.CurrentPose;
            }

            player = value;
        }
    }
    public int CurrentLevel
    {
        get
        {
            // The first read decides the level. A desiredLevel other than -1 forces that level and
            // saves it as MaxLevel, while -1 resumes from the saved MaxLevel. Example: the default
            // 1 starts at level 1 and stores 1.
            if (currentLevel == null)
            {
                currentLevel = new SafeInt(0);
                if (desiredLevel != -1)
                    MaxLevel = currentLevel.Value = desiredLevel;
                else
                    currentLevel.Value = MaxLevel;
                return currentLevel.Value;
            }

            else
                return currentLevel.Value;
        }
        // Assumes the getter has already created currentLevel; Start reads it before any set.
        private set
        {
            currentLevel.Value = value;
            if (EventOnLevelChanged != null)
                EventOnLevelChanged(value);
        }
    }
    public int CurrentScore
    {
        get { return currentScore; }
        set
        {
            currentScore = value;
            if (EventOnScoreChanged != null)
                EventOnScoreChanged(value);
        }
    }

    public int MaxLevel
    {
        get { return PlayerPrefs.GetInt(maxLevel, 1); }
        private set
        {
            // A write that follows a cloud update is dropped once, and the flag is cleared.
            if (maxLevelWasChangedFromCloud)
            {
                maxLevelWasChangedFromCloud = false;
                return;
            }
            PlayerPrefs.SetInt(maxLevel, value);
        }
    }
    public int Score
    {
        get { return PlayerPrefs.GetInt(score, 0); }
        private set { PlayerPrefs.SetInt(score, value); }
    }
    public int BestScore
    {
        get { return PlayerPrefs.GetInt(bestScore, 0); }
        private set
        {
            PlayerPrefs.SetInt(bestScore, value);
            if (EventOnBestScoreChanged != null)
                EventOnBestScoreChanged(value);
        }
    }

    public event System.Action<int> EventOnLevelChanged;
    public event System.Action<int> EventOnScoreChanged;
    public event System.Action<int> EventOnBestScoreChanged;

    protected override void Awake()
    {
        base.Awake();
        Singleton<InputManager>.Instance.EventOnRestartGame += OnRestartGame;

        Singleton<Level>.Instance.EventOnLevelCompleted += OnLevelCompleted;
        Singleton<BulletsManager>.Instance.EventOnBulletHitWall += OnBulletHitWall;
        Singleton<BulletsManager>.Instance.EventOnBulletHitTower += AddScore;
        Singleton<BulletsManager>.Instance.EventOnBulletHitReward += AddScore;
        Singleton<StoreManager>.Instance.EventOnActiveItemChanged += OnTankChanged;
        Singleton<LeaderboardController>.Instance.EventOnHighestLevelInitialized += OnCloudHighestLevelInitialized;
    }
    void Start()
    {
        Singleton<LevelGenerator>.Instance.StartGame(CurrentLevel);
        // Restores the saved score into the live score, raising EventOnScoreChanged.
        CurrentScore = Score;

        // Tests the field rather than the property, so the player gets set through the setter.
        if (player == null)
            OnTankChanged(Singleton<StoreManager>.Instance.ActiveItem);
    }

    void OnRestartGame()
    {
        CurrentScore = 0;
    }
    void OnBulletHitWall()
    {
        CheckBestScore();
        // The best score is checked before the saved score resets to 0; the live score is left
        // unchanged.
        Score = 0;
    }

    void AddScore(int points)
    {
        CurrentScore += points;
    }

    public void OnContinueGame()
    {
        CurrentLevel = MaxLevel;
        Singleton<LevelGenerator>.Instance.ContinueGame(CurrentLevel);
    }

    void OnLevelCompleted()
    {
        CheckBestScore();
        Score = currentScore;
        // Example: completing level 4 saves MaxLevel 5.
        MaxLevel = currentLevel.Value + 1;
    }

    void CheckBestScore()
    {
        if (currentScore > BestScore)
            BestScore = currentScore;
    }

    void OnCloudHighestLevelInitialized(int level)
    {
        // Only a higher cloud level is taken. MaxLevel is written before the flag is raised, so
        // this write goes through and the next one is skipped.
        if (level > MaxLevel)
        {
            MaxLevel = level;
            maxLevelWasChangedFromCloud = true;
        }
    }
    void OnTankChanged(StoreItem storeItem)
    {
        Player = storeItem.Player;
    }
}
