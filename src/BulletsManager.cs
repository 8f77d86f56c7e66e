/*
 * Fires and moves bullets and resolves their hits. Simple bullets come from a pool and are tracked
 * in a list, while the one supershot is a scene object switched on and off. Each frame Update
 * moves every live bullet, then tests walls before the tower, and turns hits into events for
 * score, audio, camera shake and end of round.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletsManager : Singleton<BulletsManager>
{
    [Header("References")]
    [SerializeField] SimpleBullet simpleBulletPrefab;
    [SerializeField] SupershotBullet superBullet; 

    [Header("Settings")]
	[SerializeField] float bulletSpeed = 4;

    [Header("Audio")]
    [SerializeField] AudioClip simpleBulletShotAudio;
    [SerializeField] AudioClip superBulletShotAudio;
    [SerializeField] AudioClip bulletHitWallAudio;

    public const int poolStartCapacity = 10;

    public SupershotBullet SuperBullet { get { return superBullet; } }
    /// <summary>
    /// Example: with BulletsCapacity 3 and two simple bullets in flight, 3 - 2 = 1 &gt; 0, so one
    /// more shot is allowed unless the supershot is active.
    /// </summary>
    bool CanShot { get { return Singleton<Level>.Instance.Tower.BulletsCapacity - activeSimpleBullets.Count > 0 && !superBullet.gameObject.activeSelf; } }

    public event System.Action EventOnBulletHitWall;

    public event System.Action EventOnLastBulletDestroyed;
    public event System.Action<int> EventOnBulletHitTower;
    public event System.Action<int> EventOnBulletHitReward;

    Pool<SimpleBullet> simpleBulletsPool;
    List<SimpleBullet> activeSimpleBullets = new List<SimpleBullet>();

    void Start()
    {
        simpleBulletsPool = new Pool<SimpleBullet>(simpleBulletPrefab, poolStartCapacity);
    }

    public bool ShootSimpleBullet(Vector3 startPosition, Vector3 direction)
    {
        if (CanShot)
        {
            SimpleBullet bullet = simpleBulletsPool.Get();
            activeSimpleBullets.Add(bullet);
            bullet.Shot(startPosition, direction, bulletSpeed);
            Singleton<AudioManager>.Instance.Play(simpleBulletShotAudio);
            return true;
        }
        return false;
    }
    public bool ShotSupershot(Vector3 startPosition, Vector3 direction, Color32 superbulletColor)
    {
        if (CanShot)
        {
            superBullet.Color = superbulletColor;
            superBullet.gameObject.SetActive(true);
            superBullet.Shot(startPosition, direction, bulletSpeed);
            Singleton<AudioManager>.Instance.Play(superBulletShotAudio);
            return true;
        }
        return false;
    }

    void Update()
    {
        foreach (var b in activeSimpleBullets)
            b.Upd();
        if (superBullet.gameObject.activeSelf)
            superBullet.Upd();

        CheckBulletsCollisions(activeSimpleBullets, simpleBulletsPool); 
        // The supershot counts as the last bullet and is switched off rather than pooled.
        if (superBullet.gameObject.activeSelf && CheckBulletCollision(superBullet, true))
            superBullet.gameObject.SetActive(false);
    }

    void CheckBulletsCollisions<T>(List<T> activeBullets, Pool<T> pool) where T : Bullet
    {
        // The loop ends at the first bullet that has not hit anything. Each bullet that has hit is
        // pooled and removed, and i-- keeps the index on the element that shifted into the freed
        // slot.
        for (int i = 0; i < activeBullets.Count; i++)
        {
            T bullet = activeBullets[i];

            if (!CheckBulletCollision(bullet, i == activeBullets.Count - 1))
                return;

            pool.Put(bullet);
            activeBullets.RemoveAt(i--);
        }
    }
    bool CheckBulletCollision<T>(T bullet, bool isLastBullet) where T : Bullet
    {
        // Walls are tested first, so only a bullet that no wall consumed can reach the tower.
        if (!CheckBulletCollsionWithWalls(bullet))
        {

            if (Singleton<Level>.Instance.Tower.CheckCollisionWithBullet(bullet))
            {
                // Read before the hit, so points go to the reward event only when the tower had no
                // active elements as the bullet arrived.
                int activeItemCount = Singleton<Level>.Instance.Tower.ActiveCount;
                int points = bullet.HandleTowerCollision(Singleton<Level>.Instance.Tower);

                if (activeItemCount > 0)
                {
                    if (EventOnBulletHitTower != null)
                        EventOnBulletHitTower(points);
                }
                else
                {
                    EventOnBulletHitReward?.Invoke(points);
                }
                
                return true;
            }
            return false;
        }

        // A wall hit on the last bullet subscribes to its destroyed event, which fires after the
        // destroy effect ends and then raises EventOnLastBulletDestroyed.
        if (isLastBullet)
            bullet.EventOnBulletDestroyed += OnLastBulletDestroyed;
        
        return true;
    }
    bool CheckBulletCollsionWithWalls(Bullet b)
    {
        var wallLines = Singleton<Obstacles>.Instance.WallsRows;
        foreach(var line in wallLines)
        {
            var wall = line.CheckCollisions(b);
            // A hit counts only if the bullet reports itself consumed; a bullet that passes
            // through is tested against the remaining lines.
            if (wall != null && b.HandleWallCollision(line, wall))
            {
                Singleton<AudioManager>.Instance.Play(bulletHitWallAudio);

                if (EventOnBulletHitWall != null)
                    EventOnBulletHitWall();
                return true;
            }
        }
        return false;
    }

    void OnLastBulletDestroyed(Bullet b)
    {
        if (EventOnLastBulletDestroyed != null)
            EventOnLastBulletDestroyed();
        // Unsubscribing lets the same pooled bullet be subscribed again in a later round without
        // duplicate calls.
        b.EventOnBulletDestroyed -= OnLastBulletDestroyed;
    }
}
