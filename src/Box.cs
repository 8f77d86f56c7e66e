/*
 * Runs a reward box. OnOpen sets the animator's opening flag and starts a rotation from the
 * current rotation toward Forward, which Update then advances each frame until it completes. Color
 * theme changes repaint two mask indices and tint the shot particles. AnimationEventOnPlayConfetti
 * plays every confetti system and the opening sound, and AnimationEventOnOpened raises
 * EventOnOpened. OnGet clears the rotation and the opening flag so a reused box starts closed.
 */
using System;
using GameReward;
using UnityEngine;

public class Box : Reward
{
	[Header("References")]
	[SerializeField]
	private ParticleSystem shotParticles;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	protected PaintableMask paintable;

	[SerializeField]
	private ParticleSystem[] confetti;

	[Header("Settings")]
	[SerializeField]
	protected int evenIndex = 1;

	[SerializeField]
	protected int oddIndex;

	[SerializeField]
	private float rotationTime;

	[Header("Audio")]
	[SerializeField]
	protected AudioClip openingSound;

	private Interpolator<Quaternion> rotationInterpolator = new Interpolator<Quaternion>(Quaternion.Lerp);

	private bool isOpeningRotation;

	private Quaternion forward;

	public const string isOpening = "isOpening";

	public Quaternion Forward
	{
		get
		{
			return forward;
		}
		set
		{
			forward = value;
			// Setting Forward also snaps the box to it immediately, so OnOpen interpolates from
			// wherever the box has turned since.
			transform.rotation = value;
		}
	}

	public override event Action EventOnOpened;

	private void Awake()
	{
		Singleton<ColorThemeManager>.Instance.EventOnColorThemeChanged += OnColorThemeChanged;
		// The box starts hidden but stays subscribed, so it is already painted for the current
		// theme when shown.
		gameObject.SetActive(false);
	}

	protected override void OnOpen()
	{
		animator.SetBool(isOpening, true);
		rotationInterpolator.Reuse(transform.rotation, Forward, 0f);
		isOpeningRotation = true;
	}

	private void Update()
	{
		if (isOpeningRotation)
		{
			if (rotationInterpolator.IsInterpolated)
			{
				isOpeningRotation = false;
			}
			else
			{
				// The step is the frame's share of rotationTime: with rotationTime 0.5 at 60 fps,
				// each frame passes about 0.033.
				transform.rotation = rotationInterpolator.Interpolate(Time.deltaTime / rotationTime);
			}
		}
	}

	protected override void OnShot()
	{
		shotParticles.Play();
	}

	public override void Pool()
	{
		OnPut();
	}

	public override void OnGet()
	{
		base.OnGet();
		isOpeningRotation = false;
		animator.SetBool(isOpening, false);
	}

	protected virtual void OnColorThemeChanged(ColorTheme theme)
	{
		paintable.Paint(theme.evenColor, evenIndex);
		paintable.Paint(theme.oddColor, oddIndex);
		ParticleSystem.MainModule main = shotParticles.main;
		main.startColor = new ParticleSystem.MinMaxGradient(theme.evenColor);
	}

	public void AnimationEventOnPlayConfetti()
	{
		for (int i = 0; i < confetti.Length; i++)
		{
			confetti[i].Play();
		}
		Singleton<AudioManager>.Instance.Play(openingSound);
	}

	public void AnimationEventOnOpened()
	{
		if (EventOnOpened != null)
		{
			EventOnOpened();
		}
	}
}
