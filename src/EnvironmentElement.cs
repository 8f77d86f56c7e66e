/*
 * A pooled scenery piece that is activated with its scale reset to one when taken from the pool,
 * and deactivated when returned.
 */
using UnityEngine;

public class EnvironmentElement : MonoBehaviour, IPoolable
{
	public void OnGet()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
	}

	public void OnPut()
	{
		gameObject.SetActive(false);
	}
}
