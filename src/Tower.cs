/*
 * Builds and runs one tower. Build takes elements from a pool, resets them to the base element's
 * transform, hands them to a generation behaviour, puts the reward on top and starts the
 * appearance animation. Count is the number of elements in use, and lastActive counts how many
 * have been shot off from the bottom. Bullet hits deactivate elements upward, tell the animator to
 * lower the tower and report the remaining capacity. Start and Paint each run Initialize once,
 * which hooks the animator and creates the mesh copies that new elements use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tower : PoolableMonoBehaviour
{
	[Header("References")]
	[SerializeField] public TowerElement baseElement;
	[SerializeField] public Mesh originalMesh;
	[SerializeField] TowerGenerationBehaviour[] generators;
	[SerializeField] TowerAnimatior animator;

	[Header("Debug")]
	[SerializeField] TowerGenerationBehaviour debugGenerator;

	Pool<TowerElement> pool;
	List<TowerElement> elements;
	Vector3 originPostion;
	TowerGenerationBehaviour currentGenerator;
	bool isInitialized;

	public event Action<int> EventOnTowerCountChanged;
	public event Action EventOnTowerDestroyed;

	public TowerAnimatior Animator => animator;
	public int Count { get; private set; }
	/// <summary>
	/// Example: Count 40 with lastActive 12 leaves 28 active elements.
	/// </summary>
	public int ActiveCount => Count - lastActive;
	public int BulletsCapacity
	{
		get
		{
			// The reward's hardness is added to the remaining elements, and a negative sum is
			// clamped to zero.
			int value = ActiveCount + reward.CurrentHardness;
			if (value < 0) return 0;
			return value;
		}
	}
	public TowerElement TopElement => elements[Count - 1];
	/// <summary>
	/// Computed from the base element's y-scale times Count, so it does not depend on the scale a
	/// generator applies.
	/// </summary>
	public float Height => baseElement.transform.localScale.y * Count;

	int lastActive;
	float moveDownTime;
	GameReward.Reward reward;

	public const float towerRadius = 0.3f;

	Color32 oddColor;
	Color32 evenColor;

	MeshPainter oddMesh;
	MeshPainter evenMesh;

	void Start()
	{
		if (!isInitialized) Initialize();
	}

	void Initialize()
	{
		// Adds the current reward's hardness to the count the animator reports during the rise, so
		// reward must already be set by Build when the animator raises this.
		animator.EventOnTowerCountChanged += (count) => { EventOnTowerCountChanged?.Invoke(count + reward.CurrentHardness); };

		// Instantiate copies the mesh, so odd and even elements get separate meshes that are
		// distinct from originalMesh.
		oddMesh = new MeshPainter(Instantiate(originalMesh));
		evenMesh = new MeshPainter(Instantiate(originalMesh));

		isInitialized = true;
	}

	public void Build(Vector3 position, int newCount, GameReward.Reward reward)
	{
		// An assigned debug generator overrides the random pick, and the choice is stored so
		// Rebuild can reuse it.
		var generator = debugGenerator != null ? debugGenerator : generators.GetRandom();
		currentGenerator = generator;
		Build(position, generator, newCount, reward);
	}

	/// <summary>
	/// Builds a tower from the bottom to the top
	/// </summary>
	void Build(Vector3 position, TowerGenerationBehaviour generator, int newCount, GameReward.Reward reward)
	{
		transform.position = position;
		originPostion = position;

		if (elements == null)
			elements = new List<TowerElement>();

		if (pool == null)
			pool = new Pool<TowerElement>(baseElement, 45);

		// Elements above the new count are deactivated but stay in the list, so a later taller
		// build reactivates them before it takes new ones from the pool.
		if (Count < newCount)
		{
			AddTower(elements, newCount);
		}
		else if (Count > newCount)
		{
			CutTower(elements, newCount);
			// Clamped so that Enable below cannot reactivate shot elements that lie above the new
			// count.
			if (lastActive > newCount) lastActive = newCount;
		}

		//Apply base element's transform properties
		for (int i = 0; i < newCount; i++)
		{
			// Each element in use starts from the base element's local transform, so the shape
			// left by an earlier generator does not carry over.
			var t1 = elements[i].transform;
			var t2 = baseElement.transform;

			t1.localPosition = t2.localPosition;
			t1.localRotation = t2.localRotation;
			t1.localScale = t2.localScale;
		}

		// Runs before generation because it reactivates elements shot in the previous round and
		// resets lastActive to zero.
		Enable();

		// The generator receives the whole list, including inactive elements above Count.
		generator.GenerateRandom(elements, baseElement);

		this.reward = reward;
		// Parented and placed at Height, so the reward sits on top and moves with the rising and
		// sinking animation.
		reward.transform.SetParent(transform);
		reward.transform.localPosition = new Vector3(0, Height, 0);

		animator.StartAnimation();
	}

	public void Rebuild(Vector3 position, int newCount, GameReward.Reward reward)
	{
		// Reuses the generator chosen by the last public Build.
		Build(position, currentGenerator, newCount, reward);
	}

	/// <summary>
	/// Compares the ToXZ projections of the two positions, so height is ignored, and subtracts half
	/// the bullet's z-scale before testing against towerRadius. Example: 0.35 apart with a z-scale
	/// of 0.2 gives 0.25, which is a hit.
	/// </summary>
	internal bool CheckCollisionWithBullet(Bullet bullet)
	{
		//minusing half of bullet height to adjust collision point to make it seems more natural
		return (transform.position.ToXZ() - bullet.transform.position.ToXZ()).magnitude - bullet.transform.localScale.z / 2 < towerRadius;
	}

	void MoveDownElements(int elementIndex)
	{
		if (elementIndex >= Count)
		{
			return;
		}

		var elementTransform = elements[elementIndex].transform;
		// The distance that brings the top of this element down to the build height. Example:
		// origin y 0, element at 2.4 with scale 0.2 gives 2.6.
		var targetHeight = elementTransform.position.y - originPostion.y + elementTransform.localScale.y;
		animator.MoveDown(targetHeight);

		// Lowering through the top element means the whole tower is gone.
		if (elementIndex + 1 == Count)
		{
			EventOnTowerDestroyed?.Invoke();
		}
	}

	public void OnBulletHit(int elementsCutCount)
	{
		// Cuts proceed upward from lastActive. Example: lastActive 5, a cut of 3 and Count 40
		// destroy 5, 6 and 7 and move lastActive to 8.
		int cutedIndexTo = elementsCutCount + lastActive;
		bool towerIsCuted = cutedIndexTo > Count;
		// A cut past the top stops at Count. Example: lastActive 38 and a cut of 5 destroy 2
		// elements and pass an overshoot of 3 to the reward.
		if (towerIsCuted) cutedIndexTo = Count;

		if (lastActive < Count)
		{
			for (int i = lastActive; i < cutedIndexTo; i++)
			{
				DestroyElement(i);
			}

			// The tower sinks by the height of the highest element destroyed.
			MoveDownElements(cutedIndexTo - 1);
		}

		if (towerIsCuted)
		{
			var exceedCount = (elementsCutCount + lastActive) - Count;
			reward.OnShot(exceedCount);
		}

		lastActive = cutedIndexTo;

		//Apply tower height changed
		EventOnTowerCountChanged?.Invoke(BulletsCapacity);
	}

	void DestroyElement(int index)
	{
		// The particles start before deactivation, so the Active setter detaches them and they
		// finish instead of vanishing with the element.
		elements[index].OnHit();
		elements[index].Active = false;
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public void Enable()
	{
		gameObject.SetActive(true);

		// Reactivates elements shot in the previous round, which occupy indices below lastActive.
		for (int i = 0; i < lastActive; i++)
			elements[i].Active = true;

		lastActive = 0;
	}

	void CutTower(List<TowerElement> list, int to)
	{
		// Deactivates from index Count-1 down to index to, and the elements stay in the list for
		// reuse.
		for (int i = Count; i > to; i--)
			list[i - 1].Active = false;

		Count = to;
	}

	void AddTower(List<TowerElement> list, int to)
	{
		for (int i = Count; i < to; i++)
		{
			// Indices inside the list belong to elements left by an earlier taller build and are
			// reused. Beyond that, a pooled instance is appended and parented to the tower.
			if (i < elements.Count)
			{
				elements[i].Active = true;
			}
			else
			{
				var newInstance = GetNewTowerElement(i);
				list.Add(newInstance);
				newInstance.transform.SetParent(transform);
			}

			//Apply color
			elements[i].Color = (i % 2 == 0 ? evenColor : oddColor);
		}

		Count = to;
	}

	/// <summary>
	/// Stores the colors for later AddTower calls, sets them on both mesh painters and recolors
	/// every element in use, with even indices taking the even color.
	/// </summary>
	public void Paint(Color32 odd, Color32 even)
	{
		if (!isInitialized) Initialize();

		oddColor = odd;
		evenColor = even;

		oddMesh.Color = odd;
		evenMesh.Color = even;

		for (int i = 0; i < Count; i++)
		{
			elements[i].Color = (i % 2 == 0 ? evenColor : oddColor);
		}
	}

	TowerElement GetNewTowerElement(int index)
	{
		var instance = pool.Get();
		bool even = index % 2 == 0;
		// The mesh is chosen by index parity, and a reused element keeps the mesh it got at the
		// same index.
		instance.Mesh = (even ? evenMesh.Mesh : oddMesh.Mesh);

		return instance;
	}
}
