/*
 * Colors a mesh by writing one color to every vertex of the MeshFilter's shared mesh, and
 * initializes lazily so the Color setter works even before Start.
 */
using UnityEngine;

public class PaintableVertexColor : Paintable
{
	private MeshFilter meshFilter;

	private Color32[] colors;

	public virtual Mesh Mesh
	{
		get
		{
			return meshFilter.sharedMesh;
		}
		set
		{
			meshFilter.sharedMesh = value;
		}
	}

	public override Color32 Color
	{
		get
		{
			return colors[0];
		}
		set
		{
			if (!isInitialized)
			{
				Initialize();
			}
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = value;
			}
			// This writes to the shared mesh, so every object using that mesh takes the new color.
			Mesh.colors32 = colors;
		}
	}

	protected override void Initialize()
	{
		meshFilter = GetComponent<MeshFilter>();
		colors = new Color32[Mesh.vertexCount];
		isInitialized = true;
	}
}
