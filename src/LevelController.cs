/*
 * HUD showing the level number, the score and one indicator per island of the generated level.
 * Each generated level reuses pooled indicator images, all set to the inactive color, and each
 * finished island transition colors the next indicator active. A restart recolors the active
 * indicators inactive and starts again from the first.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelController : MonoBehaviour 
{
	[Header("References")]
    [SerializeField]
    private Image islandTogglePrefab;
    [SerializeField]
    private RectTransform layout;
    [SerializeField]
    private Text level;
    [SerializeField]
    private Text score;

    [Header("Settings")]
    [SerializeField]
    private Color inactiveColor;
    [SerializeField]
    private Color activeColor;

    private SimplePool<Image> pool;
    private bool isInitialized;
    private int nextIsland;

	private void Awake()
	{
		Singleton<LevelGenerator>.Instance.EventOnLevelGenerated += OnLevelGenerated;
        Singleton<InputManager>.Instance.EventOnRestartGame += OnLevelReset;
        Singleton<Level>.Instance.EventOnEndIslandTransition += ActivateNextIsland;
        Singleton<Game>.Instance.EventOnLevelChanged += OnLevelChanged;
        Singleton<Game>.Instance.EventOnScoreChanged += OnScoreChanged;
	}

    private void Start()
    {
        OnLevelChanged(Singleton<Game>.Instance.CurrentLevel);
    }

    private void OnScoreChanged(int newScore)
    {
        score.text = newScore.ToString();
    }

    private void ActivateNextIsland()
    {
        // nextIsland counts finished transitions since the level was generated or reset, so it
        // indexes the next indicator in order.
        pool.Instances[nextIsland].color = activeColor;
        nextIsland++;
    }

    private void OnLevelGenerated(int levelLength)
    {
        if (!isInitialized)
        {
            Initialize();
        }

        nextIsland = 0;

        pool.OnStartPooling();
        for (int i = 0; i < levelLength; i++)
        {
            pool.Get().color = inactiveColor;
        }
        pool.OnEndPooling();
    }

    private void Initialize()
    {
        // Built on the first generated level with five indicators, using this class's own
        // Instantiate overload.
        pool = new SimplePool<Image>(Instantiate, 5);
        isInitialized = true;
    }

    /// <summary>
    /// Clones the prefab and places it under the layout without keeping its world position.
    /// </summary>
    private Image Instantiate()
    {
        var t = Instantiate(islandTogglePrefab);
        t.rectTransform.SetParent(layout, false);
        return t;
    }

    public void OnLevelReset()
    {
        nextIsland = 0;
        // Stops at the first inactive instance, because the pool keeps the instances taken in the
        // last pass at the front.
        for (int i = 0; i < pool.Instances.Count && pool.Instances[i].gameObject.activeSelf; i++)
        {
            pool.Instances[i].color = inactiveColor;
        }
    }

    private void OnLevelChanged(int newLevel)
    {
        level.text = string.Format("LEVEL {0}", newLevel);
    }
}
