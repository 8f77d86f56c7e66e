using System;
using GameReward;

public class Ruby : Reward, IPoolable
{
	public override event Action EventOnOpened;

	protected override void OnOpen()
	{
		// The ruby hides itself and reports opened at once, with no animation.
		base.gameObject.SetActive(false);
		if (this.EventOnOpened != null)
		{
			this.EventOnOpened();
		}
	}

	protected override void OnShot()
	{
		Singleton<RubyParticleManager>.Instance.PlayParticle(base.transform.position);
	}

	public override void Pool()
	{
		// Returns itself to the shared ruby pool.
		Singleton<RewardManager>.Instance.PutRuby(this);
	}
}
