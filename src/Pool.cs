/*
 * A stack-based pool of prefab instances. Get pops an instance, or instantiates one when the stack
 * is empty, and calls OnGet. Put calls OnPut and pushes the instance back, so the most recently
 * returned instance comes out first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<T> where T : Object, IPoolable
{
	private T prefab;
	private Stack<T> instances;

	public Pool(T prefab, int startCount)
	{
		this.prefab = prefab;
		instances = new Stack<T>();
		for (int i = 0; i < startCount; i++)
		{
			// Prewarmed copies skip OnPut, so they keep the prefab's active state until their
			// first Get.
			instances.Push(Object.Instantiate(prefab));
		}
	}

	public T Get()
	{
		T instance;
		if (instances.Count > 0)
		{
			instance = instances.Pop();
		}
		else
		{
			instance = Object.Instantiate(prefab);
		}
		instance.OnGet();
		return instance;
	}

	public void Put(T instance)
	{
		instance.OnPut();
		instances.Push(instance);
	}
}
