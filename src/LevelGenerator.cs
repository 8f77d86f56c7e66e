/*
 * Builds each level as a chain of bridge and island pairs and passes it to Level and
 * EnvironmentGenerator. The level length grows slowly with the level number and is capped.
 * GenerateLevel reuses pairs already held in Level's lists and takes new ones from the pools only
 * when a level is longer than any before. Each bridge turns by a random yaw within maxHalfTurn of
 * the previous heading, clamped to ±maxYAngle, so the chain never turns further than sideways from
 * +Z. The last island gets the reward box and every other island gets a ruby.
 */
using Ext;
using UnityEngine;

public class LevelGenerator : Singleton<LevelGenerator>
{
    [SerializeField] PoolableMonoBehaviour bridgePrefab;
    [SerializeField] Island islandPrefab;
    [SerializeField] int minLevelLength = 2; [SerializeField] int maxLevelLength = 6;
    [SerializeField] int randomLevelLength = 2;
    /// <summary>
    /// The per-level growth factor used in GetRandomLevelLength.
    /// </summary>
    [SerializeField, Range(0, 1)] float maxAdditionalLenghtByLevel = 0.05f;

    public Pool<PoolableMonoBehaviour> BridgesPool { get { return bridgesPool; } }
    public Pool<Island> IslandsPool { get { return islandsPool; } }

    Pool<PoolableMonoBehaviour> bridgesPool;
    Pool<Island> islandsPool;
    bool isInitialized;

    public event System.Action<int> EventOnLevelGenerated;

    public const float bridgeIslandHorizontalOffset = 0.03f;
    public const float maxYAngle = 90, maxHalfTurn = 45;

    #region METHODS
    private void Initialize()
    {
        // The pools are created once, on the first StartGame. ContinueGame expects them to exist
        // already.
        if (!isInitialized)
        {
            islandsPool = new Pool<Island>(islandPrefab, 5);
            bridgesPool = new Pool<PoolableMonoBehaviour>(bridgePrefab, 5);
            isInitialized = true;
        }
    }

    private void GenerateLevel(int levelLength)
    {
        // This is the centre-to-centre distance between a bridge and an island: half of each Z
        // scale, minus a small overlap. Example: island Z 1 and bridge Z 0.5 give 0.5 + 0.25 -
        // 0.03 = 0.72.
        float offset = (islandPrefab.transform.localScale.z / 2 + bridgePrefab.transform.localScale.z / 2) - bridgeIslandHorizontalOffset;
        float angle = 0f;
        Level lvl = Singleton<Level>.Instance;
        lvl.Tower = Singleton<TowerManager>.Instance.GetRandomTower();
        Transform lastIsland = null;

        for (int i = 0; i < levelLength; ++i)
        {
            PoolableMonoBehaviour bridge = null;
            Island island = null;
            // A pair already in Level's lists is reused. Only indices past the list end take new
            // objects from the pools and append them.
            if (lvl.Islands.Count > i)
            {
                bridge = lvl.Bridges[i];
                island = lvl.Islands[i];
            }
            else
            {
                bridge = bridgesPool.Get();
                island = islandsPool.Get();
                Singleton<Level>.Instance.Bridges.Add(bridge);
                Singleton<Level>.Instance.Islands.Add(island);
            }
            // The returned angle becomes the heading limit for the next bridge.
            angle = PutBridge(lastIsland, bridge.transform, angle, offset);

            // The island sits offset ahead along the bridge's forward axis, facing the same way.
            island.transform.position = bridge.transform.position + bridge.transform.forward * offset;
            island.transform.rotation = bridge.transform.rotation;

            GameReward.Reward reward = null;
            if (i == levelLength - 1)
            {
                Box box = Singleton<RewardManager>.Instance.Box;
                // The box faces opposite the island's heading, with 180 degrees added to its yaw.
                box.Forward = Quaternion.Euler(island.transform.eulerAngles + new Vector3(0, 180, 0));
                reward = box;
            }
            else
                reward = Singleton<RewardManager>.Instance.GetRuby();

            island.Reward = reward;
            reward.transform.position = island.transform.GetSurfacePosition();

            lastIsland = island.transform;
        }
        // Only the first levelLength islands get decoration, even if Islands holds more.
        Singleton<EnvironmentGenerator>.Instance.Generate(lvl.Islands, levelLength);
        if (EventOnLevelGenerated != null)
            EventOnLevelGenerated.Invoke(levelLength);
    }

    private int GetRandomLevelLength(int level)
    {
        // The cast truncates toward zero. Example: min 2, random 2, level 10, factor 0.05, draws
        // 0.5 and 0.4 give 2 + 1 + 0.2 = 3.2, so 3, capped at 6.
        return Mathf.Min((int)(minLevelLength + UnityEngine.Random.value * randomLevelLength + level * UnityEngine.Random.value * maxAdditionalLenghtByLevel), maxLevelLength);
    }

    private float PutBridge(Transform lastIsland, Transform bridge, float angle, float distance)
    {
        if (lastIsland == null)
        {
            // The first bridge sits at the origin facing +Z.
            bridge.position = Vector3.zero;
            bridge.forward = Vector3.forward;
        }
        else
        {
            // The new heading is drawn within ±maxHalfTurn of the previous one, with both bounds
            // clamped to ±maxYAngle. Example: a previous heading of 60 draws from 15..90.
            angle = UnityEngine.Random.Range(Mathf.Clamp(angle - maxHalfTurn, -maxYAngle, maxYAngle), Mathf.Clamp(angle + maxHalfTurn, -maxYAngle, maxYAngle));
            Quaternion t = Quaternion.Euler(0, angle, 0);
            // The bridge centre is placed distance away from the previous island centre, matching
            // how islands are placed from bridges.
            Vector3 dir = t * (Vector3.forward * distance);
            bridge.transform.position = dir + lastIsland.position;
            bridge.transform.rotation = t;
        }
        return angle;
    }

    public void StartGame(int level)
    {
        Initialize();
        GenerateLevel(GetRandomLevelLength(level));
        Level.Instance.OnStartGame();
    }

    public void ContinueGame(int level)
    {
        int levelLength = GetRandomLevelLength(level);
        // Level first shows or hides pairs for the new length and resets the islands already
        // reached. The pairs are then repositioned.
        Level.Instance.OnContinueGame(levelLength);
        GenerateLevel(levelLength);
        Level.Instance.OnStartGame();
    }
    #endregion
}
