/*
 * Moves the single particle system 0.1109 units above the given point and plays it there.
 */
using UnityEngine;

public class RubyParticleManager : Singleton<RubyParticleManager>
{
	public const float rubyParticleOffset = 0.1109f;

	[SerializeField]
	private ParticleSystem particle;

	public void PlayParticle(Vector3 position)
	{
		position.y += rubyParticleOffset;
		transform.position = position;
		particle.Play();
	}
}
