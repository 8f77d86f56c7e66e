/*
 * Plays a particle burst where a tower appears and then, audioDelay seconds later, one appearance
 * sound through the AudioManager singleton. Particle start colors follow the active theme: each
 * theme change rebuilds a fixed-mode gradient from the theme's odd and even colors, and the
 * particles pick random colors from it.
 */
using UnityEngine;

public class TowerAppearenceParticlesManager : Singleton<TowerAppearenceParticlesManager>
{
	[Header("References")]
	[SerializeField] ParticleSystem particles;

	[Header("Audio")]
	[SerializeField] AudioClip towerAppearenceSound;
	[SerializeField] float audioDelay = 0.5f;

	Gradient gradient = new Gradient();
	GradientColorKey[] colors;
	GradientAlphaKey[] alphas;

	bool isInitialized;
	bool isActive;
	float startedTime;

	void Initialize()
	{
		colors = new GradientColorKey[2];

		// Both alpha keys are opaque, so only the colors vary.
		alphas = new GradientAlphaKey[]
		{
			new GradientAlphaKey(1.0f, 0f),
			new GradientAlphaKey(1.0f, 1f)
		};

		gradient.mode = GradientMode.Fixed;

		isInitialized = true;
	}

	protected override void Awake()
	{
		base.Awake();
		Singleton<ColorThemeManager>.Instance.EventOnColorThemeChanged += OnColorThemeChanged;
	}

	void OnColorThemeChanged(ColorTheme theme)
	{
		if (!isInitialized) Initialize();

		// In Fixed mode, times up to 0.5 take the odd color and later times take the even color,
		// so random sampling splits roughly evenly between the two.
		colors[0] = new GradientColorKey(theme.oddColor, 0.5f);
		colors[1] = new GradientColorKey(theme.evenColor, 1f);
		gradient.SetKeys(colors, alphas);

		var main = particles.main;
		main.startColor = new ParticleSystem.MinMaxGradient(gradient)
		{
			mode = ParticleSystemGradientMode.RandomColor
		};
	}

	public void Play(Vector3 position)
	{
		transform.position = position;
		particles.Play();
		isActive = true;
		startedTime = Time.time;
	}

	void Update()
	{
		// The sound plays on the first frame after the delay, once per Play, and a second Play
		// before then restarts the wait.
		if (isActive && startedTime + audioDelay < Time.time)
		{
			Singleton<AudioManager>.Instance.Play(towerAppearenceSound);
			isActive = false;
		}
	}
}
