using UnityEngine;

public class InstantiatingTest : MonoBehaviour
{
	[SerializeField]
	private GameObject reference;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.I))
		{
			Instantiate(reference);
		}
	}
}
