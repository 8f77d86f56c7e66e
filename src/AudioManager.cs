/*
 * Plays one-shot sound effects through a single AudioSource in answer to bullet and shooting
 * events. It also moves its shooting subscription to each new player that the store makes active.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    [Header("Audio clips")]
    [SerializeField] AudioClip rewardImpact;
    [SerializeField] AudioClip supershotCollectAudio;
    [SerializeField] AudioClip snowDestroy;

    [Header("References")]
    [SerializeField] AudioSource source;

    PlayerShooting playerShooting;
    /// <summary>
    /// Setting detaches the handler from the previous shooter before attaching it to the new one,
    /// so one player's supershot event reaches it at a time; value must not be null.
    /// </summary>
    PlayerShooting PlayerShooting
    {
        set
        {
            if(playerShooting != null) playerShooting.EventOnSuperShotHasReached -= OnSuperShotHasReached;
            value.EventOnSuperShotHasReached += OnSuperShotHasReached;

            playerShooting = value;
        }
    }    

    protected override void Awake()
    {
        base.Awake();
        Singleton<BulletsManager>.Instance.SuperBullet.EventOnDestroyObstacle += OnSnowDestroy;
        Singleton<BulletsManager>.Instance.EventOnBulletHitReward += (p) => { Play(rewardImpact); };
        Singleton<StoreManager>.Instance.EventOnActiveItemChanged += (i) => { PlayerShooting = i.Player.PlayerShooting; };
        // Subscribes to the player present at startup; later players arrive through the store
        // event above.
        PlayerShooting = Singleton<Game>.Instance.Player.PlayerShooting;
    }

    void OnSuperShotHasReached(int i)
    {
        Play(supershotCollectAudio);
    }

    public void Play(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }

    public void OnSnowDestroy()
    {
        //sound making snow shatter
        source.PlayOneShot(snowDestroy);
    }
}
