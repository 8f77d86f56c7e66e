/*
 * Plays one shared destroy particle at a bullet's position and rotation, then calls the given
 * callback once the particle stops, which Update checks each frame.
 */
using System;
using UnityEngine;

public class SimpleBulletAnimationManager : Singleton<SimpleBulletAnimationManager>
{
    [SerializeField] ParticleSystem destroyParticle;
    bool isDestroyPlaying = false;
    /// <summary>
    /// Holds one callback at a time; a new PlayDestroy replaces one still pending.
    /// </summary>
    Action onDestroyed;

    public void PlayDestroy(Bullet bullet, Action onDestroyed)
    {
        isDestroyPlaying = true;
        this.onDestroyed = onDestroyed;
        destroyParticle.transform.position = bullet.transform.position;
        destroyParticle.transform.rotation = bullet.transform.rotation;
        destroyParticle.Play();
    }

    void Update()
    {
        if (isDestroyPlaying)
        {
            if (destroyParticle.isPlaying == false)
            {
                onDestroyed?.Invoke();
                // Cleared before the flag drops, so the callback fires once.
                onDestroyed = null;
                isDestroyPlaying = false;
            }
        }
    }
}
