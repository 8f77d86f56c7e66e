/*
 * Keeps at most one instance per prefab index. Get instantiates on the first request and
 * reactivates the instance afterwards, and Pool only deactivates it.
 */
using UnityEngine;

public class PlayerPool : Singleton<PlayerPool>
{
	[SerializeField]
	private Player[] prefabs;

	private Player[] instances;

	private bool isInitialized;

	private void Initialize()
	{
		instances = new Player[prefabs.Length];
		isInitialized = true;
	}

	public Player Get(int index)
	{
		if (!isInitialized)
		{
			Initialize();
		}
		// An index outside the prefabs array throws here, because instances has the same length.
		if (instances[index] == null)
		{
			instances[index] = Object.Instantiate(prefabs[index]);
		}
		else
		{
			instances[index].gameObject.SetActive(true);
		}
		return instances[index];
	}

	public void Pool(Player instance)
	{
		instance.gameObject.SetActive(false);
	}
}
