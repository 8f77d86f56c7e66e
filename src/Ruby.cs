/*
 * A pooled reward that hides itself and raises EventOnOpened when opened. When shot it plays a
 * particle at its position, and it returns itself to RewardManager's pool.
 */
using System;
using GameReward;

public class Ruby : Reward, IPoolable
{
	public override event Action EventOnOpened;

	protected override void OnOpen()
	{
		gameObject.SetActive(false);
		if (EventOnOpened != null)
		{
			EventOnOpened();
		}
	}

	protected override void OnShot()
	{
		Singleton<RubyParticleManager>.Instance.PlayParticle(transform.position);
	}

	public override void Pool()
	{
		Singleton<RewardManager>.Instance.PutRuby(this);
	}
}
