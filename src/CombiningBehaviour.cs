/*
 * Runs several tower generation behaviours in sequence on the same element list, so each later
 * behaviour sees the transforms left by earlier ones.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CombiningBehaviour", menuName = "TowerGenerationBehaviour/CombiningBehaviour")]
public class CombiningBehaviour : TowerGenerationBehaviour
{
	[SerializeField] TowerGenerationBehaviour[] behaviours;

	public override void GenerateRandom(List<TowerElement> elements, TowerElement prefab)
	{
		foreach (var item in behaviours)
			item.GenerateRandom(elements, prefab);
	}
}
