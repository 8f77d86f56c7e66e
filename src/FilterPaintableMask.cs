/*
 * Supplies PaintableMask's mesh through a MeshFilter, reading and replacing its shared mesh
 * directly.
 */
using Ext;
using UnityEngine;

public class FilterPaintableMask : PaintableMask
{
    [SerializeField] public MeshFilter meshFilter;

    public override Mesh Mesh
    {
        get { return meshFilter.sharedMesh; }
        set {meshFilter.sharedMesh = value; }
    }
}
