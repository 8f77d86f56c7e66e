/*
 * Base for pooled bullets: Shot places and aims one, Upd moves it along its direction, and
 * subclasses decide what a tower or wall hit does.
 */
using System;
using UnityEngine;

public abstract class Bullet : MonoBehaviour, IPoolable
{
    protected float speed;
    protected Vector3 direction;

    public abstract event Action<Bullet> EventOnBulletDestroyed;
    public void OnGet() {gameObject.SetActive(true);}
    public void OnPut() {gameObject.SetActive(false);}    
    /// <summary>
    /// Called by the manager each frame; a speed of 4 covers 4 units per second.
    /// </summary>
    public void Upd() { transform.position += direction * (speed * Time.deltaTime); }

    public virtual void Shot(Vector3 position, Vector3 direction, float speed)
    {
        transform.position = position;
        transform.forward = direction;
        this.direction = direction;
        this.speed = speed;
    }

    public abstract int HandleTowerCollision(Tower t);
    /// <summary>
    /// Returning true tells the manager the bullet is finished and can be pooled.
    /// </summary>
    public abstract bool HandleWallCollision(WallsLine line, Wall wall);
}
