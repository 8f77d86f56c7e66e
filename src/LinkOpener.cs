/*
 * Opens the serialized link through Application.OpenURL when the button listener is called.
 */
using UnityEngine;

public class LinkOpener : MonoBehaviour {

	[SerializeField] private string link = "market://details?id=com.exampledev.game";

	public void ButtonListener()
	{
		Application.OpenURL(link);
	}
}
