/*
 * Asset strategy that arranges a list of tower elements, given their prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TowerGenerationBehaviour : ScriptableObject
{
    public abstract void GenerateRandom(List<TowerElement> elements,
        TowerElement prefab);
}
