/*
 * Base for components that apply a Color32. Start initializes once and, if paintOnStart is set,
 * applies the serialized color.
 */
using UnityEngine;

public abstract class Paintable : MonoBehaviour
{
	[SerializeField]
	protected Color32 color;

	[SerializeField]
	protected bool paintOnStart;

	protected bool isInitialized;

	public abstract Color32 Color { get; set; }

	protected abstract void Initialize();

	protected void Start()
	{
		if (!isInitialized)
		{
			Initialize();
			isInitialized = true;
		}
		if (paintOnStart)
		{
			Color = color;
		}
	}
}
