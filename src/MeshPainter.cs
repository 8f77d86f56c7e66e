/*
 * Paints every vertex of a mesh with one Color32 by writing a shared color array back to the mesh.
 */
using UnityEngine;

public class MeshPainter
{
	private Mesh mesh;
	public Mesh Mesh
	{
		get { return mesh; }
	}
	
	private Color32[] colors;
	public Color32 Color
	{
		// The array is not filled from the mesh, so this returns the default color until the first
		// set.
		get { return colors[0]; }
		set
		{
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = value;
			}

			mesh.colors32 = colors;
		}
	}

	public MeshPainter(Mesh mesh)
	{
		// Sized from the vertex count at construction; later changes to the vertex count are not
		// tracked.
		colors = new Color32[mesh.vertexCount];
		this.mesh = mesh;
	}
}
