/*
 * Manages one ring of walls at a fixed radius. It tracks occupied arc length, picks and shows
 * walls, moves through its assigned Movement, tests bullets against visible walls and plays
 * particles when a wall is destroyed. CanPutWall picks a wall and holds it in nextWall until
 * PutNextWall shows it, so the two are meant to be called in that order.
 */
using Ext;
using UnityEngine;

using static UnityEngine.Mathf;
using static Math;

public class WallsLine : MonoBehaviour
{
    [Header("References")]
    [SerializeField] Wall[] walls;
    [SerializeField] GameObject background;
    [Header("Settings")]
    [SerializeField] float radius = 0.3f;
    [Header("Particles")]
    [SerializeField] ParticleSystem destroyParticles;
    [SerializeField] ParticleSystemRenderer destroyParticlesRenderer;
    [SerializeField] Transform destroyParticlesT;

    public Wall[] Walls { get { return walls; } }
    public float Radius { get { return radius; } }

    float circumference = float.NaN, occupancy;
    float maxOccupancy = 0.5f;
    bool active;
    int nextWall = -1;

    public float Circumference
    {
        get
        {
            if (float.IsNaN(circumference))
                circumference = 2 * PI * radius;
            return circumference;
        }
    }

    /// <summary>
    /// Uses the cached field, which stays NaN until Circumference has been read; the MaxOccupancy
    /// setter reads it.
    /// </summary>
    public float NormalizedOccupancy { get { return occupancy / circumference; } }

    public float MaxOccupancy
    {
        get { return maxOccupancy; }
        set
        {
            // Stores an arc length, not a fraction, so the getter returns a length. Example:
            // radius 0.3 and value 0.5 give about 0.942.
            maxOccupancy = Circumference * value;
        }
    }

    public bool CanPutWall(float maxOccupancy)
    {
        // A wall already picked is kept, and true is returned whatever limit is passed.
        if (nextWall != -1)
            return true;
        nextWall = SelectNextWall(maxOccupancy);
        return nextWall != -1;
    }

    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            // The row's background is shown and hidden with it.
            gameObject.SetActive(value);
            background.SetActive(value);
            active = value;
        }
    }

    public Movement Movement { get; set; }

    public Wall CheckCollisions(Bullet bullet)
    {
        Transform bulletT = bullet.transform;
        foreach (Wall wall in walls)
            if (wall.gameObject.activeInHierarchy)
            {
                Vector2 center = new Vector2(transform.position.x, transform.position.z);
                Vector2 toBullet = new Vector2(bulletT.position.x, bulletT.position.z) - center;
                Vector2 toWall = new Vector2(wall.transform.position.x, wall.transform.position.z) - center;

                float dist = toBullet.magnitude;
                float bulletRadius = bulletT.localScale.x / 2;

                // Radial test: the bullet's disc must overlap the band radius ± halfWallThickness.
                // At radius 0.3 that band is about 0.283 to 0.317.
                if (dist - bulletRadius < radius + Wall.halfWallThickness && dist + bulletRadius > radius - Wall.halfWallThickness)
                {
                    float segmentHalf = wall.Circumference / 2;
                    // Angular test: CircleArc's result for the wall and bullet directions, less
                    // the bullet radius, must be under half the wall's arc.
                    if (CircleArc(toWall, toBullet, radius) - bulletRadius < segmentHalf)
                        return wall;
                }
            }
        // Returns the first hit wall in array order, or null when no visible wall is hit.
        return null;
    }

    public void PutNextWall(Color32 color)
    {
        if (nextWall != -1)
        {
            walls[nextWall].gameObject.SetActive(true);
            walls[nextWall].Color = color;
            occupancy += walls[nextWall].Circumference;
            nextWall = -1;
        }
    }

    private int SelectNextWall(float maxOccupancy)
    {
        // Free space inside this row's own limit is capped by the overall remaining fraction times
        // this circumference. Example: 0.942 - 0.471 leaves 0.471, but an overall remainder of 0.1
        // caps it at about 0.188.
        float freeSpace = MaxOccupancy - occupancy;
        if (freeSpace > 0)
        {
            float maxFreeSpace = maxOccupancy * Circumference;
            if (freeSpace > maxFreeSpace)
                freeSpace = maxFreeSpace;
            // Only hidden walls that fit in the free arc are candidates, and -1 comes back when
            // none fit.
            return walls.GetRandomByParameter(w => w.Circumference <= freeSpace && !w.gameObject.activeInHierarchy);
        }
        return -1;
    }

    public void OnReset()
    {
        // Hides every wall, clears occupancy and lets the movement deactivate.
        foreach (Wall wall in walls)
            if (wall.gameObject.activeSelf)
                wall.gameObject.SetActive(false);
        occupancy = 0;
        if (Movement != null)
            Movement.OnDeactivate();
    }

    public void Upd()
    {
        if (Movement != null)
            Movement.Move(transform);
    }

    public void DestroyWall(Wall wall)
    {
        // The particle emitter copies the wall's local pose and mesh before the wall is hidden,
        // and its arc is freed for new walls.
        destroyParticlesT.localPosition = wall.transform.localPosition;
        destroyParticlesT.localRotation = wall.transform.localRotation;
        destroyParticlesRenderer.mesh = wall.Mesh;
        occupancy -= wall.Circumference;
        wall.gameObject.SetActive(false);
        destroyParticles.Play();
    }

    public void OnColorThemeChanged(Color32 color)
    {
        // The main module accessor writes straight through to the particle system, so setting
        // startColor on the copy takes effect.
        ParticleSystem.MainModule particlesMain = destroyParticles.main;
        particlesMain.startColor = new ParticleSystem.MinMaxGradient(color);
    }
}
