/*
 * Reuses MonoBehaviour instances in list order. A pass starts with OnStartPooling, takes instances
 * with Get and creates new ones when the list runs out, then ends with OnEndPooling, which
 * deactivates those not taken. After a pass, the taken instances are at the front of Instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimplePool<T> where T : MonoBehaviour
{
    private int lastActive;
    private Func<T> instantiate;

    public List<T> Instances { get => instances; }

    private List<T> instances = new List<T>();

    public SimplePool(Func<T> instantiate, int startCount)
    {
        this.instantiate = instantiate;
        for (int i = 0; i < startCount; i++)
        {
            instances.Add(instantiate.Invoke());
        }
    }

    public T Get()
    {
        var nextInstance = default(T);
        if (lastActive < instances.Count)
        {
            nextInstance = instances[lastActive];
        }
        else
        {
            nextInstance = instantiate.Invoke();
            instances.Add(nextInstance);
        }
        lastActive++;
        nextInstance.gameObject.SetActive(true);
        return nextInstance;
    }

    public void OnStartPooling()
    {
        lastActive = 0;
    }

    public void OnEndPooling()
    {
        // E.g. with 7 instances and 3 taken, instances 3 to 6 are deactivated.
        for (int i = lastActive; i < instances.Count; i++)
        {
            instances[i].gameObject.SetActive(false);
        }
    }
}
