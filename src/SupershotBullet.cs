/*
 * The supershot is painted in a chosen colour and destroys walls without stopping, raising
 * EventOnDestroyObstacle for each. Each tower hit removes several elements.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PaintableVertexColor))]
public class SupershotBullet : Bullet
{
    [Header("Settigns")]
    [SerializeField] int destroyTowerElementsByHit = 5;

    [Header("References")]
    [SerializeField] TrailRenderer trail;
    [SerializeField] PaintableVertexColor painter;

    public override event Action<Bullet> EventOnBulletDestroyed;

    public Color Color
    {
        set
        {
            painter.Color = value;

            // Each end of the trail keeps its own alpha and takes only the new colour's RGB.
            value.a = trail.startColor.a;
            trail.startColor = value;
            value.a = trail.endColor.a;
            trail.endColor = value;
        }
    }

    public event Action EventOnDestroyObstacle;

    public override int HandleTowerCollision(Tower t)
    {
        t.OnBulletHit(destroyTowerElementsByHit);
        return destroyTowerElementsByHit; 
    }

    public override bool HandleWallCollision(WallsLine line, Wall wall)
    {
        line.DestroyWall(wall);
        EventOnDestroyObstacle?.Invoke();
        // False keeps the bullet flying, so the manager goes on to test the other wall lines and
        // the tower.
        return false;
    }
    public override void Shot(Vector3 position, Vector3 direction, float speed)
    {
        base.Shot(position, direction, speed);
        // Clearing the trail keeps it from streaking from the old position to the new start.
        trail.Clear();
    }
}
