/*
 * The default IPoolable behaviour: the object is activated on Get and deactivated on Put; the
 * methods are virtual so subclasses can add work.
 */
using UnityEngine;

public class PoolableMonoBehaviour : MonoBehaviour, IPoolable
{
	public virtual void OnGet()
	{
		gameObject.SetActive(true);
	}

	public virtual void OnPut()
	{
		gameObject.SetActive(false);
	}
}
