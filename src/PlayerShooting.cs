/*
 * Fires simple bullets at fireRate while input is held, and charges super shot levels: each
 * further supershotIn seconds of holding raises the level by one, up to the last entry of
 * supershotColors, while the head mask blends toward the next level's color. Releasing drains a
 * partial charge back at the same rate. A super shot spends one level, a rewarded video adds one,
 * and a player reset clears them all.
 */
using System;
using UnityEngine;

public class PlayerShooting : MonoBehaviour
{
	public const string SHOT = "Shot";

	public const string SUPER_SHOT = "SuperShot";

	[Header("References")]
	[SerializeField]
	private Transform muzzle;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private PaintableMask head;

	[SerializeField]
	private Player player;

	[SerializeField]
	private ParticleSystem shotParticles;

	[Header("Settings")]
	[SerializeField]
	private float fireRate = 0.5f;

	[SerializeField]
	private float supershotIn = 1f;

	[Header("Colors")]
	[SerializeField]
	private Color32 startColor;

	[SerializeField]
	private Color32[] supershotColors;

	[SerializeField]
	private int headMaskIndex;

	/// <summary>
	/// -1 means no super shot; otherwise the value indexes supershotColors.
	/// </summary>
	private int currentSupershot = -1;

	private float lastShotTime;

	private float startShootingTime;

	private bool handleSupershot;

	private bool isSupershotActive;

	private bool isShooting;

	private int CurrentSuperShot
	{
		get
		{
			return currentSupershot;
		}
		// Any negative value clamps to -1 and disables super shots; the head is repainted on every
		// assignment.
		set
		{
			if (value < 0)
			{
				currentSupershot = -1;
				isSupershotActive = false;
				if (EventOnSuperShotDisabled != null)
				{
					EventOnSuperShotDisabled();
				}
			}
			else
			{
				currentSupershot = value;
				isSupershotActive = true;
				if (EventOnSuperShotHasReached != null)
				{
					EventOnSuperShotHasReached(currentSupershot);
				}
			}
			head.Paint(HeadColor, headMaskIndex);
		}
	}

	private Color32 HeadColor
	{
		get
		{
			if (currentSupershot >= 0)
			{
				return supershotColors[currentSupershot];
			}
			return startColor;
		}
	}

	public Color32[] SupershotColors
	{
		get
		{
			return supershotColors;
		}
	}

	public bool CanAddSuperShot
	{
		get
		{
			// With three colors this is true only while the level is below 2.
			return currentSupershot < supershotColors.Length - 1;
		}
	}

	public event Action<int> EventOnSuperShotHasReached;

	public event Action<int> EventOnSuperShot;

	public event Action EventOnSuperShotDisabled;

	private void Awake()
	{
		Singleton<InputManager>.Instance.EventOnStartShooting += OnStartShooting;
		Singleton<InputManager>.Instance.EventOnEndShooting += OnEndShooting;
		Singleton<SuperShotButton>.Instance.EventOnSupershot += OnSuperShot;
		Singleton<RewardedVideoShower>.Instance.EventOnExtraSupershotVideoWathced += AddSuperShot;
	}

	private void Start()
	{
		player.EventOnPlayerReseted += OnPlayerReseted;
		head.Paint(startColor, headMaskIndex);
	}

	private void OnSuperShot()
	{
		// The level is spent only when BulletsManager accepts the shot.
		if (isSupershotActive && Singleton<BulletsManager>.Instance.ShotSupershot(muzzle.position, muzzle.forward, HeadColor))
		{
			animator.SetTrigger(SUPER_SHOT);
			PlayShotParticles();
			if (EventOnSuperShot != null)
			{
				EventOnSuperShot(currentSupershot);
			}
			CurrentSuperShot--;
		}
	}

	private void OnStartShooting()
	{
		isShooting = true;
		startShootingTime = Time.time;
		// Charge is tracked only while a further level can still be reached.
		handleSupershot = currentSupershot < supershotColors.Length - 1;
	}

	private void OnEndShooting()
	{
		if (isShooting)
		{
			isShooting = false;
			// Mirrors the held time into the future so that charge counts down: after 0.6 s of
			// holding, the start becomes now + 0.6, and the charge drains to zero 0.6 s later.
			startShootingTime = Time.time + (Time.time - startShootingTime);
		}
	}

	private void PlayShotParticles()
	{
		shotParticles.Play();
	}

	private void Update()
	{
		// A bullet fires when fireRate seconds have passed since the last one and BulletsManager
		// accepts it; only then does the timer restart.
		if (isShooting && lastShotTime + fireRate < Time.time && Singleton<BulletsManager>.Instance.ShootSimpleBullet(muzzle.position, muzzle.forward))
		{
			animator.SetTrigger(SHOT);
			PlayShotParticles();
			lastShotTime = Time.time;
		}
		if (!handleSupershot)
		{
			return;
		}
		float charge = ((!isShooting) ? (startShootingTime - Time.time) : (Time.time - startShootingTime));
		// With supershotIn 2, holding for 1 s gives a charge of 0.5.
		charge /= supershotIn;
		if (charge < 0f)
		{
			charge = 0f;
			handleSupershot = false;
		}
		else if (charge > 1f)
		{
			// A full charge grants a level and restarts the timing for the next level while more
			// remain.
			CurrentSuperShot++;
			if (CanAddSuperShot)
			{
				startShootingTime = Time.time;
			}
			else
			{
				handleSupershot = false;
			}
			charge = 1f;
		}
		if (charge == 1f)
		{
			head.Paint(HeadColor, headMaskIndex);
		}
		else
		{
			// Blends from the current level's color, or startColor at -1, toward the next level's;
			// a charge of 0.25 lands a quarter of the way.
			head.Paint(Color.Lerp(HeadColor, supershotColors[currentSupershot + 1], charge), headMaskIndex);
		}
	}

	private void OnPlayerReseted()
	{
		isShooting = false;
		isSupershotActive = false;
		CurrentSuperShot = -1;
		handleSupershot = false;
		head.Paint(startColor, headMaskIndex);
	}

	public void AddSuperShot()
	{
		if (CanAddSuperShot)
		{
			CurrentSuperShot++;
		}
	}
}
