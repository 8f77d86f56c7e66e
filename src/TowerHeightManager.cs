/*
 * Shows the current tower's count on a TextMesh. It rebinds to each new tower announced by Level,
 * moves in front of each arriving island and fades the text color around island transitions.
 * Continue and restart reset the text to zero and its start color.
 */
using UnityEngine;

public class TowerHeightManager : Singleton<TowerHeightManager>
{
	[Header("References")]
	[SerializeField] TextMesh textMesh;
	[SerializeField] Color startColor;
	[SerializeField] Color finalColor;

	[Header("Settings")]
	[SerializeField] float islandOffset = 0.5f;
	[SerializeField] float fadeTime = 0.5f;

	ColorInterpolator colorInterpolator = new ColorInterpolator(Color.Lerp);
	bool isFirstIsland = true;

	protected override void Awake()
	{
		base.Awake();
		Singleton<Level>.Instance.EventOnTowerChanged += OnTowerChanged;
		Singleton<Level>.Instance.EventOnEndIslandTransition += OnNewIslandEnabled;
		Singleton<Level>.Instance.EventOnStartIslandTransition += OnIslandDisabled;
		Singleton<InputManager>.Instance.EventOnContinueGame += Reset;
		Singleton<InputManager>.Instance.EventOnRestartGame += Reset;
	}

	void Reset()
	{
		textMesh.text = 0.CachedString();
		textMesh.color = startColor;
		// Marking the interpolator finished stops Update from overwriting the reset color.
		colorInterpolator.IsInterpolated = true;
		isFirstIsland = true;
	}

	void OnTowerChanged(Tower formerTower, Tower newTower)
	{
		if (formerTower != null)
		{
			// Unsubscribing the former tower keeps only the current tower's counts on display.
			formerTower.EventOnTowerCountChanged -= OnTowerHeightChanged;
		}

		newTower.EventOnTowerCountChanged += OnTowerHeightChanged;
	}

	void OnTowerHeightChanged(int height)
	{
		textMesh.text = height.CachedString();
	}

	void OnNewIslandEnabled()
	{
		colorInterpolator.FadeIn(startColor, finalColor);

		var islandTransform = Singleton<Level>.Instance.CurrentIsland.transform;
		var forward = islandTransform.forward;
		// Placed islandOffset along the island's forward direction from its surface point, and
		// turned to face the same way.
		transform.position = forward * islandOffset + islandTransform.GetSurfacePosition();
		transform.forward = forward;
	}

	void OnIslandDisabled()
	{
		// The first transition start after a reset leaves the color alone, and later ones fade the
		// text out.
		if (isFirstIsland)
		{
			isFirstIsland = false;
			return;
		}

		colorInterpolator.FadeOut(startColor, finalColor);
	}

	void Update()
	{
		if (!colorInterpolator.IsInterpolated)
		{
			// Advances the fade by the share of fadeTime that passed this frame.
			textMesh.color = colorInterpolator.Interpolate(Time.deltaTime / fadeTime);
		}
	}
}
