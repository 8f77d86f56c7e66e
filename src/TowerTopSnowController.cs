/*
 * Places a random snow object on top of each tower once its build animation ends, and hides it
 * with a particle burst when that tower is destroyed. On a tower change the subscriptions move
 * from the former tower to the current one, so only the active tower's events act.
 */
using System;
using UnityEngine;

public class TowerTopSnowController : Singleton<TowerTopSnowController>
{
	[SerializeField]
	private GameObject[] snowPrefabs;

	[SerializeField]
	private ParticleSystem snowDestroyParticles;

	private GameObject[] snow;

	private Tower activeTower;

	private int activeSnow = -1;

	protected override void Awake()
	{
		base.Awake();
		Singleton<Level>.Instance.EventOnTowerChanged += OnTowerChanged;
	}

	private void Start()
	{
		snow = new GameObject[snowPrefabs.Length];
		for (int i = 0; i < snow.Length; i++)
		{
			snow[i] = Instantiate(snowPrefabs[i]);
		}
	}

	private void OnTowerChanged(Tower former, Tower current)
	{
		if (former != null)
		{
			former.Animator.EventOnTowerBuildAnimationEnded -= OnTowerBuildAnimationEnded;
			former.EventOnTowerDestroyed -= OnTowerDestroyed;
		}
		current.Animator.EventOnTowerBuildAnimationEnded += OnTowerBuildAnimationEnded;
		current.EventOnTowerDestroyed += OnTowerDestroyed;
		activeTower = current;
	}

	private void OnTowerBuildAnimationEnded()
	{
		TowerElement topElement = activeTower.TopElement;
		activeSnow = UnityEngine.Random.Range(0, snow.Length);
		snow[activeSnow].SetActive(true);
		// Offsets the snow from the top surface by a random distance, up to
		// SnowParticlesMaxRadius, in a random horizontal direction.
		snow[activeSnow].transform.position = topElement.SurfacePosition + QuaternionExtensions.RandomYRotation() * (Vector3.forward * UnityEngine.Random.Range(0f, topElement.SnowParticlesMaxRadius));
		snow[activeSnow].transform.rotation = QuaternionExtensions.RandomYRotation();
		// Parenting the snow to the top element makes it move with that element.
		snow[activeSnow].transform.SetParent(topElement.transform);
	}

	private void OnTowerDestroyed()
	{
		snow[activeSnow].SetActive(false);
		// The emitter moves to the hidden snow's pose, so the burst appears where the snow lay.
		transform.position = snow[activeSnow].transform.position;
		transform.rotation = snow[activeSnow].transform.rotation;
		snowDestroyParticles.Play();
	}
}
