using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test scene for interstitials. Loading was started by AdinCube.Interstitial.Init in the example
/// scene, so this scene only shows the ad and logs its events.
/// </summary>
public class InterstitialScene : MonoBehaviour
{
    private GUIStyle buttonStyle;
    private GUIStyle labelStyle;

	private void Start() {
	}

    public void OnGUI()
    {
        CreateStyles();

        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Interstitial", labelStyle);

        // Show is called even if no ad is cached yet. The result is reported only through the
        // events below.
        if (GUI.Button(new Rect(40, 180, Screen.width - 80, 120), "Show", buttonStyle))
        {
            AdinCube.Interstitial.Show();
        }
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable, so only the active scene reacts to the
    /// static SDK events.
    /// </summary>
    private void OnEnable()
    {
        // Listen to AdinCube interstitial events
        AdinCubeInterstitialEventManager.OnAdCached += OnAdCached;
        AdinCubeInterstitialEventManager.OnAdShown += OnAdShown;
        AdinCubeInterstitialEventManager.OnError += OnError;
        AdinCubeInterstitialEventManager.OnAdClicked += OnAdClicked;
        AdinCubeInterstitialEventManager.OnAdHidden += OnAdHidden;
    }

    private void OnDisable()
    {
        // Remove listeners for AdinCube interstitial events
        AdinCubeInterstitialEventManager.OnAdCached -= OnAdCached;
        AdinCubeInterstitialEventManager.OnAdShown -= OnAdShown;
        AdinCubeInterstitialEventManager.OnError -= OnError;
        AdinCubeInterstitialEventManager.OnAdClicked -= OnAdClicked;
        AdinCubeInterstitialEventManager.OnAdHidden -= OnAdHidden;
    }

    // Called when an interstitial is cached and ready to be displayed
    private void OnAdCached()
    {
        AdinCube.NativeLog("OnAdCached");
        AdinCube.NativeToast("OnAdCached");
    }

    // Called when an interstitial is completed and displayed on the user's screen
    private void OnAdShown()
    {
        AdinCube.NativeLog("OnAdShown");
        AdinCube.NativeToast("OnAdShown");
    }

    // Called when an error occured while loading or displaying an interstitial
    // Returns the error code
    private void OnError(string errorCode)
    {
        AdinCube.NativeLog("OnError: " + errorCode);
        AdinCube.NativeToast("OnError: " + errorCode);
    }

    // Called when an interstitial is clicked
    private void OnAdClicked()
    {
        AdinCube.NativeLog("OnAdClicked");
        AdinCube.NativeToast("OnAdClicked");
    }

    // Called when an interstitial is hidden
    private void OnAdHidden()
    {
        AdinCube.NativeLog("OnAdHidden");
        AdinCube.NativeToast("OnAdHidden");
    }

    // Go back to main scene
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("AdinCubeExample");
        }
    }

    public void CreateStyles() {
        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = 50;

        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = 50;
        labelStyle.normal.textColor = Color.black;
    }
}
