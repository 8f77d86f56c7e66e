/*
 * Backs PaintableMask's mesh with a serialized Mesh field, read and written directly.
 */
using UnityEngine;

public class MeshPaintableMask : PaintableMask
{
    [SerializeField] Mesh sourceMesh;

    public override Mesh Mesh {
        get { return sourceMesh; }
        set { sourceMesh = value; }
    }
}
