/*
 * Spreads a vector across tower elements by sliding between two end values. Each element's
 * position along the range is shaped by ping-pong or repeat and is optionally smoothed, then used
 * to pick a Lerp between the from and to vectors, which the subclass applies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class VectorBehaviour : TowerGenerationBehaviour
{
    [SerializeField]
    protected IntVariable range;

    [SerializeField]
    protected bool useRepeatMode;

    public override void GenerateRandom(List<TowerElement> elements, TowerElement prefab)
    {
        FillFromTo(out var from, out var to);
        var add = 1f / range.Value;
        var current = 0f;
        var originalVector = GetOriginalVector(prefab.transform);
        // Picks linear (1) or smoothstepped (0) interpolation once for the whole tower.
        var mode = UnityEngine.Random.Range(0, 2);
        var func = FuncMode;
        var newVector = Vector3.zero;
        // E.g. range 4 steps current by 0.25: ping-pong gives 0, 0.25, 0.5, 0.75, 1, 0.75, while
        // repeat gives 0, 0.25, 0.5, 0.75, 0, 0.25.
        for (int i = 0; i < elements.Count; current += add, i++)
        {
            var currentElement = elements[i].transform;
            switch (mode)
            {
                case 1:
                    newVector = Vector3.Lerp(from, to, func.Invoke(current, 1));
                    break;
                default:
                    newVector = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, func.Invoke(current, 1)));
                    break;
            }
            SetNewVector(currentElement, newVector, originalVector);
        }
    }

    protected abstract void FillFromTo(out Vector3 from, out Vector3 to);
    protected abstract Vector3 GetOriginalVector(Transform prefab);
    protected abstract void SetNewVector(Transform currentElement, Vector3 newVector, Vector3 originalVector);

    protected Func<float, float, float> FuncMode
    {
        get
        {
            // Repeat is chosen only when useRepeatMode is set and the random draw is 1.
            if (UnityEngine.Random.Range(0, 2) == 0 || !useRepeatMode)
                return Mathf.PingPong;
            else
                return Mathf.Repeat;
        }
    }
}
