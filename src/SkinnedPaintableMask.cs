/*
 * Makes the mask read and assign its Mesh through a SkinnedMeshRenderer's shared mesh.
 */
using UnityEngine;

public class SkinnedPaintableMask : PaintableMask
{
	[SerializeField]
	private SkinnedMeshRenderer meshRenderer;

	public override Mesh Mesh
	{
		get
		{
			return meshRenderer.sharedMesh;
		}
		set
		{
			meshRenderer.sharedMesh = value;
		}
	}
}
