/*
 * Base for wall pieces in a row: subclasses supply a mesh and a colour setter, and Circumference
 * gives the arc length one piece covers.
 */
using Ext;
using UnityEngine;

using static UnityEngine.Mathf;

public abstract class Wall : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] int segments;

    public const int circleSegments = 64;
    public const float halfWallThickness = 0.017216f;

    public abstract Mesh Mesh { get; }
    public abstract Color Color { set; }

    public float Circumference
    {
        get
        {
            // Computed once, as segments out of 64 of the parent row's circumference, with NaN
            // meaning not yet computed. Example: 16 segments at radius 0.3 give 0.25 * 1.885 ≈
            // 0.471.
            if (float.IsNaN(circumference))
                circumference = segments / (float)circleSegments * transform.parent.GetComponent<WallsLine>().Circumference;
            return circumference;
        }
    }
    float circumference = float.NaN;
}
