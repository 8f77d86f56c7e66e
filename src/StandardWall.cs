/*
 * A wall that forwards colour to its PaintableVertexColor component and reports that component's
 * mesh.
 */
using Ext;
using UnityEngine;

[RequireComponent(typeof(PaintableVertexColor))]
public class StandardWall : Wall
{
    [SerializeField] PaintableVertexColor paint;

    public override Mesh Mesh
    {
        get { return paint.Mesh; }
    }

    public override Color Color
    {
        set { paint.Color = value; }
    }
}
