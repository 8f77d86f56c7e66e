/*
 * Hands out towers and tower sizes. Each prefab is instantiated at most once and reused, and sizes
 * come from a base height plus random and level-dependent extras, capped at maxHeight.
 */
using UnityEngine;

public class TowerManager : Singleton<TowerManager>
{
	[Header("References")]
	[SerializeField] Tower[] towersPrefabs;

	[Header("Settings")]
	[SerializeField] private int minHeight = 35;
	[SerializeField] private int maxHeight = 65;
	[SerializeField] private int randomHeight = 20;
	[SerializeField] float heightRandomnes;
	[SerializeField] private float maxAdditionalHighByLevel = 0.1f;

	Tower[] towerInstances;

	public Tower GetRandomTower()
	{
		if (towerInstances == null)
		{
			towerInstances = new Tower[towersPrefabs.Length];
		}

		// Slots are filled lazily, so picking the same slot again returns the same tower.
		var index = Random.Range(0, towerInstances.Length);
		if (towerInstances[index] == null)
		{
			towerInstances[index] = Instantiate(towersPrefabs[index]);
		}

		return towerInstances[index];
	}

	public int GetRandomTowerCount() 
	{
		// Two separate random draws. Example: 35 + 20×0.5×0.5 + level 10×0.5×0.1 = 40.5, which is
		// truncated to 40 and then capped at maxHeight.
		return Mathf.Min((int)(minHeight + randomHeight * Random.value * heightRandomnes + Game.Instance.CurrentLevel * Random.value * maxAdditionalHighByLevel), maxHeight);
	}
}
