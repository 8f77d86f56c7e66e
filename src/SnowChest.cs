/*
 * A snow-covered box whose skinned renderer shows the snowy painted mesh until it is opened, then
 * the plain one. Theme changes paint both meshes with the same indices.
 */
using UnityEngine;

public class SnowChest : Box
{
	[Header("References")]
	[SerializeField]
	private ParticleSystem snowDestroy;

	[SerializeField]
	private PaintableMask usualMeshPaint;

	[SerializeField]
	private SkinnedMeshRenderer meshRenderer;

	private bool isOpened;

	private bool reassingMeshes = true;

	public override void OnGet()
	{
		base.OnGet();
		meshRenderer.sharedMesh = paintable.Mesh;
		isOpened = false;
	}

	protected override void OnOpen()
	{
		base.OnOpen();
		meshRenderer.sharedMesh = usualMeshPaint.Mesh;
		snowDestroy.Play();
		isOpened = true;
	}

	protected override void OnColorThemeChanged(ColorTheme theme)
	{
		base.OnColorThemeChanged(theme);
		usualMeshPaint.Paint(theme.evenColor, evenIndex);
		usualMeshPaint.Paint(theme.oddColor, oddIndex);
		if (reassingMeshes)
		{
			// The renderer's mesh is chosen here only on the first theme change; after that, OnGet
			// and OnOpen switch it.
			meshRenderer.sharedMesh = (isOpened ? usualMeshPaint.Mesh : paintable.Mesh);
			reassingMeshes = false;
		}
	}

	protected override void OnShot()
	{
		// While hardness remains, the normal shot particles play; at zero, the snow bursts and its
		// sound plays instead.
		if (CurrentHardness > 0)
		{
			base.OnShot();
			return;
		}
		snowDestroy.Play();
		Singleton<AudioManager>.Instance.OnSnowDestroy();
	}
}
