/*
 * A wall whose colour paints the first mask group of its FilterPaintableMask. Its Mesh reports a
 * separately serialized clear mesh, not the painted one.
 */
using Ext;
using UnityEngine;

[RequireComponent(typeof(FilterPaintableMask))]
public class SnowWall : Wall
{
    [SerializeField] public FilterPaintableMask paint;
    [SerializeField] public Mesh clearMesh;

    public override Mesh Mesh
    {
        get { return clearMesh; }
    }

    public override Color Color
    {
        set { paint.Paint(value, 0); }
    }
}
