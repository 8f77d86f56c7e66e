using UnityEngine;
using UnityEngine.UI;

public class FPSMeter : MonoBehaviour
{
	[SerializeField]
	private Text fpsText;

	[SerializeField]
	private int maxFPS = 60;

	private static string[] fpsStrings;

	/// <summary>
	/// Table covers 0..maxFPS; higher rates are clamped to maxFPS in Update.
	/// </summary>
	void Start()
	{
		fpsStrings = new string[maxFPS + 1];
		for (int i = 0; i < maxFPS + 1; i++)
		{
			fpsStrings[i] = i.ToString();
		}
	}
	
	void Update()
	{
		// A zero deltaTime gives infinity, which may convert to a negative int; either way it is
		// clamped to the top entry.
		int fps = Mathf.RoundToInt(1 / Time.deltaTime);

		if (fps > fpsStrings.Length - 1 || fps < 0)
		{
			fps = fpsStrings.Length - 1;
		}
		fpsText.text = fpsStrings[fps];
	}
}
