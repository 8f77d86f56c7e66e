/*
 * Hands out rewards. Every read of Box resets the single box through OnGet, and rubies come from a
 * pool that is created on the first request.
 */
using GameReward;
using UnityEngine;

public class RewardManager : Singleton<RewardManager>
{
	[SerializeField]
	private int startPoolSize = 4;

	[SerializeField]
	private Ruby rubyPrefab;

	[SerializeField]
	private Box box;

	private Pool<Ruby> rubyPool;

	public Box Box
	{
		get
		{
			box.OnGet();
			return box;
		}
	}

	public Reward GetRuby()
	{
		if (rubyPool == null)
		{
			rubyPool = new Pool<Ruby>(rubyPrefab, startPoolSize);
		}
		return rubyPool.Get();
	}

	public void PutRuby(Ruby instance)
	{
		// This needs GetRuby to have been called first, because the pool is created there.
		rubyPool.Put(instance);
	}
}
