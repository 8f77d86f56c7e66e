/*
 * Pools objects built from randomly chosen prefabs and hands them out in batches. OnStartPooling
 * resets the cursor and shuffles, Get returns the next instance or creates one, and OnEndPooling
 * deactivates whatever the batch did not use.
 */
using System.Collections.Generic;
using UnityEngine;

public class BatchPool<T> where T : MonoBehaviour, IPoolable
{
    T[] prefabs;
    List<T> instances = new List<T>();

    /// <summary>
    /// Index of the next instance Get hands out; everything before it is in use this batch.
    /// </summary>
    int lastActive = 0;

    public BatchPool (T[] prefabs, int startCount)
    {
        this.prefabs = prefabs;
        for (int i = 0; i < startCount; i++)
        {
            instances.Add(GameObject.Instantiate(prefabs.GetRandom()));
        }
    }
    public T Get()
    {
        T instance = default(T);
        if (lastActive < instances.Count)
        {
            instance = instances[lastActive];
        }
        else
        {
            instance = GameObject.Instantiate(prefabs.GetRandom());
            instances.Add(instance);
        }
        lastActive++;

        instance.OnGet();

        return instance;
    }
    public void OnStartPooling()
    {
        lastActive = 0;
        for (int i = 0; i < instances.Count; i++)
        {
            // Swaps each slot with a random one, so every batch reuses instances in a new order.
            int randomIndex = UnityEngine.Random.Range(0, instances.Count);
            T item = instances[i];
            instances[i] = instances[randomIndex];
            instances[randomIndex] = item;
        }
    }
    public void OnEndPooling()
    {
        // Only instances past the cursor are put away; the ones handed out stay active.
        for (int i = lastActive; i < instances.Count; i++)
        {
            instances[i].OnPut();
        }
    }
}
