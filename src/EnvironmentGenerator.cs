/*
 * Scatters pooled rock and glacier decorations around a chain of islands. Generate creates the two
 * batch pools on its first call. It then uses each pool between OnStartPooling and OnEndPooling,
 * putting one to maxRocksOnSide elements on both sides of every gap between consecutive islands.
 * After that it fans a few scaled-up rocks out in front of the last island. Every element is
 * placed on the XZ plane at the fixed ground height, with a random yaw added. The glacier pool is
 * closed before the end rocks are placed because those rocks come only from the rock pool.
 */
using Ext;
using UnityEngine;

public class EnvironmentGenerator : Singleton<EnvironmentGenerator>
{
    [Header("References")]
    [SerializeField] EnvironmentElement[] rockPrefabs;
    [SerializeField] EnvironmentElement[] glacierPrefabs;

    [Header("Settings")]
    [SerializeField] float ground = -0.4f;
    [Header("Side generation settings")]
    [SerializeField] float minOffset = 0.5f;
    [SerializeField] float maxOffset = 2f;
    [SerializeField] float maxRandomRotation = 25;
    [SerializeField] int maxRocksOnSide = 2;
    [Header("End generation settings")]
    [SerializeField] Vector2 lastIslandRotatinRange = new Vector2(-45, 45);
    [SerializeField] Vector2 lastIslandOffsetRange = new Vector2(1f, 3f);
    [SerializeField] Vector2 lastIslandScaleRange = new Vector2(1.5f, 2f);
    [SerializeField] int minRocksInEnd = 3;
    [SerializeField] int maxRocksInEnd = 5;

    BatchPool<EnvironmentElement> rockPool;
    BatchPool<EnvironmentElement> glacierPool;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Generate(System.Collections.Generic.List<Island> islands, int islandCount)
    {

        if (rockPool == null)
        {
            rockPool = new BatchPool<EnvironmentElement>(rockPrefabs, 5);
            glacierPool = new BatchPool<EnvironmentElement>(glacierPrefabs, 5);
        }

        rockPool.OnStartPooling();
        glacierPool.OnStartPooling();

        // Half of the first island's Z scale is used as a clearance. Side elements stay this far
        // from both island centres along a gap, and end rocks start at least this far from the
        // last island.
        float possiblyMaxRockSize = islands[0].transform.localScale.z / 2;
        for (int i = 1; i < islandCount; ++i)
        {
            // Signs 1 and -1 put elements on opposite sides of the line joining the two island
            // centres.
            PutEnvironmentElements(islands[i - 1].transform, islands[i].transform, possiblyMaxRockSize, 1);
            PutEnvironmentElements(islands[i - 1].transform, islands[i].transform, possiblyMaxRockSize, -1);
        }
        glacierPool.OnEndPooling();

        Transform lastIsland = islands[islandCount - 1].transform;
        // Random.Range with ints excludes its upper bound, so the + 1 makes maxRocksInEnd
        // reachable.
        int rocksCount = UnityEngine.Random.Range(minRocksInEnd, maxRocksInEnd + 1);
        float interval = 1f / rocksCount;
        float started = -interval;
        for (int i = 0; i < rocksCount; ++i)
        {
            // Each t is drawn from its own slice of 0..1 and must sit at least one interval past
            // the previous t, so the values rise and never bunch up. Example: 4 rocks gives
            // interval 0.25; i=0 draws from 0..0.25, say 0.1; i=1 draws from 0.35..0.5.
            started = UnityEngine.Random.Range(started + interval, (i + 1) * interval);
            PutLastRock(lastIsland.position, lastIsland.forward, possiblyMaxRockSize, started);
        }
        rockPool.OnEndPooling();
    }

    void PutEnvironmentElements(Transform i1, Transform i2, float halfRadius, int sign)
    {
        // Between 1 and maxRocksOnSide elements, since the integer upper bound is exclusive.
        int elementsCount = UnityEngine.Random.Range(1, maxRocksOnSide + 1);
        float interval = 1f / elementsCount;
        float started = -interval;
        for (int i = 0; i < elementsCount; ++i)
        {
            started = UnityEngine.Random.Range(started + interval, (i + 1) * interval);
            // A coin flip picks a rock or a glacier for each element. The t values are spread the
            // same way as the end rocks in Generate.
            PutEnvironmentElement(UnityEngine.Random.Range(0, 2) == 0 ? rockPool.Get() : glacierPool.Get(), i1.position.ToXZ(), i2.position.ToXZ(), halfRadius, sign, started);
        }
    }

    void PutEnvironmentElement(EnvironmentElement element, Vector2 a, Vector2 b, float halfRadius, int sign, float t)
    {
        // w becomes the unit direction from a to b, and d is the gap length.
        Vector2 w = b - a;
        float d = w.magnitude;
        w /= d;

        // h is w turned 90 degrees clockwise; for example w=(1,0) gives h=(0,-1). The sign passed
        // in picks which side of the gap is used.
        Vector2 h = new Vector2(w.y, -w.x);
        // t runs the element along the gap from halfRadius to d - halfRadius, so it never sits
        // over an island centre.
        Vector2 offset = w * Mathf.Lerp(halfRadius, d - halfRadius, t);
        h *= UnityEngine.Random.Range(minOffset, maxOffset) * sign;
        offset += a + h;
        element.transform.position = new Vector3(offset.x, ground, offset.y);
        // The right axis follows the gap and is flipped by sign, so elements on the two sides
        // mirror each other before the random yaw is added.
        element.transform.right = new Vector3(w.x, 0, w.y) * sign;
        element.transform.eulerAngles += this.GetRandomRotation();
    }

    void PutLastRock(Vector3 pos, Vector3 frw, float halfRadius, float t)
    {
        // t picks a yaw inside lastIslandRotatinRange, fanning the rocks around the island's
        // forward direction. With the default -45..45, t=0.5 gives 0 degrees.
        frw = Quaternion.Euler(0, Mathf.Lerp(lastIslandRotatinRange.x, lastIslandRotatinRange.y, t), 0) * frw;
        // The distance is drawn between halfRadius plus the range's minimum and the range's
        // maximum, measured from the island centre along the turned direction.
        Vector3 elemPos = pos + frw * UnityEngine.Random.Range(halfRadius + lastIslandOffsetRange.x, lastIslandOffsetRange.y);
        elemPos.y = ground;
        float scale = UnityEngine.Random.Range(lastIslandScaleRange.x, lastIslandScaleRange.y);
        EnvironmentElement el = rockPool.Get();
        el.transform.localScale = new Vector3(scale, scale, scale);
        el.transform.position = elemPos;
        // The rock's forward points back toward the island, then it gets the same random yaw as
        // the side elements.
        el.transform.forward = -frw;
        el.transform.eulerAngles += this.GetRandomRotation();
    }

    Vector3 GetRandomRotation()
    {
        // A yaw-only offset in -maxRandomRotation..maxRandomRotation degrees, added to euler
        // angles after an element is oriented.
        return new Vector3(0, UnityEngine.Random.Range(-maxRandomRotation, maxRandomRotation), 0);
    }
}
