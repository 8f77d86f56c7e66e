/*
 * Ordinary bullet: a tower hit removes one element and scores one point. A wall hit plays the
 * shared destroy effect and raises EventOnBulletDestroyed once it ends.
 */
using System;

public class SimpleBullet : Bullet
{
    public const int destroyTowerElementsByHit = 1;

    public override event Action<Bullet> EventOnBulletDestroyed;

    public override int HandleTowerCollision(Tower t)
	{   
		t.OnBulletHit(destroyTowerElementsByHit);
        return destroyTowerElementsByHit;
	}
	
	public override bool HandleWallCollision(WallsLine line, Wall wall)
	{
        Singleton<SimpleBulletAnimationManager>.Instance.PlayDestroy(this, OnBulletDestroyed);
        // True lets the manager pool the bullet at once while the effect plays at its last
        // position.
        return true;
	}

 	void OnBulletDestroyed()
	{
		if (EventOnBulletDestroyed != null)
			EventOnBulletDestroyed(this);
	}
}
