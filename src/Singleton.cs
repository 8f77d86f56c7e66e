/*
 * A MonoBehaviour singleton. Instance lazily finds the object in the scene, and Awake keeps the
 * first instance and destroys the GameObject of any duplicate.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}

			return instance;
		}
	}
	
	protected virtual void Awake()
	{
		// The getter may already have found this object or another one; if another was found, this
		// one is destroyed.
		if (Instance == null)
		{
			instance = this as T;
		}
		else if (instance != this)
		{
			// Destroys the whole GameObject, along with its other components.
			Destroy(gameObject);
		}
	}
}
