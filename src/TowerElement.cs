/*
 * One poolable piece of a tower, exposing its mesh, a hit particle effect and an active flag.
 * Deactivating it while its particles play detaches them so they can finish, and reactivating it
 * brings them back to its origin.
 */
using UnityEngine;

public class TowerElement : MonoBehaviour, IPoolable
{
	[SerializeField] float snowParticlesMaxRadius = 0.08f;

	[SerializeField] public ParticleSystem hitParticles;

	MeshFilter meshFilter;
	bool isInitialized;
	bool active;

	public float SnowParticlesMaxRadius => snowParticlesMaxRadius;
	public Vector3 SurfacePosition
	{
		get
		{
			var position = transform.position;
			// The top is taken as position plus y-scale, which matches how HeightBehaviour stacks
			// elements.
			position.y += transform.localScale.y;
			return position;
		}
	}
	public virtual Mesh Mesh
	{
		get
		{
			// MeshFilter is looked up lazily, so the mesh can be set right after the element
			// leaves the pool.
			if (!isInitialized) Initialize();
			return meshFilter.sharedMesh;
		}

		set
		{
			if (!isInitialized) Initialize();
			meshFilter.sharedMesh = value;
		}
	}

	void Initialize()
	{
		meshFilter = GetComponent<MeshFilter>();
		isInitialized = true;
	}

	public bool Active
	{
		get
		{
			return active;
		}

		set
		{
			if (value)
			{
				// Particles left without a parent by an earlier deactivation are brought back and
				// reset to the element's origin.
				if (hitParticles.transform.parent == null)
				{
					var ptcsTransform = hitParticles.transform;
					ptcsTransform.SetParent(transform);
					ptcsTransform.localEulerAngles = ptcsTransform.localPosition = Vector3.zero;
					ptcsTransform.localScale = Vector3.one;
				}

			}
			else
			{
				if (hitParticles.isPlaying)
				{
					//Preventing particles disable with parrent object
					hitParticles.transform.SetParent(null);
				}
			}

			gameObject.SetActive(value);
			active = value;
		}
	}

	public void OnHit()
	{
		hitParticles.Play();
	}

	public void OnGet()
	{
		gameObject.SetActive(true);
	}

	public void OnPut()
	{
		gameObject.SetActive(false);
	}

	public Color Color
	{
		set
		{
			var main = hitParticles.main;
			// Only the hit particles' start color changes, and the mesh is untouched.
			main.startColor = new ParticleSystem.MinMaxGradient(value);
		}
	}
}
