using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sample entry scene. It sets the app keys, asks for ad consent, starts interstitial loading and
/// opens one test scene for each ad type.
/// </summary>
public class AdinCubeExample : MonoBehaviour
{
    private GUIStyle buttonStyle;
    private GUIStyle labelStyle;

	/// <summary>
	/// Both platform keys are set before UserConsent.Ask and Interstitial.Init so the SDK has its
	/// key when those calls run.
	/// </summary>
	private void Start() {
		// This will prevent the application from running in full-screen mode just in case
		Screen.fullScreen = false;

		// Set your AdinCube ad-app ID below 
		AdinCube.SetAndroidAppKey("TEST_ANDROID_APP_KEY");
		AdinCube.SetIOSAppKey("TEST_IOS_APP_KEY");
		// Ask the user for ad networks consent and return the result through AdinCubeUserConsent event manager
		AdinCube.UserConsent.Ask();
		// Init interstitial ads
		AdinCube.Interstitial.Init();
	}

	/// <summary>
	/// The handlers are added in OnEnable and removed in OnDisable, so a disabled or unloaded scene
	/// object is not left on the static event lists.
	/// </summary>
	private void OnEnable() {

		// Listen to AdinCube user consent events
		AdinCubeUserConsentEventManager.OnAccepted += OnAccepted;
		AdinCubeUserConsentEventManager.OnDeclined += OnDeclined;
		AdinCubeUserConsentEventManager.OnError += OnError;
	}

	private void OnDisable() {
		// Remove listeners for AdinCube user consent events
		AdinCubeUserConsentEventManager.OnAccepted -= OnAccepted;
		AdinCubeUserConsentEventManager.OnDeclined -= OnDeclined;
		AdinCubeUserConsentEventManager.OnError -= OnError;
	}

	// Called when user accepted the ad networks
	private void OnAccepted() {
		AdinCube.NativeLog("OnAccepted");
		AdinCube.NativeToast("OnAccepted");
	}

	// Called when user declined the ad networks
	private void OnDeclined() {
		AdinCube.NativeLog("OnDeclined");
		AdinCube.NativeToast("OnDeclined");
	}

	// Called when an error occured while initializing the user consent form
	private void OnError(string errorCode) {
		AdinCube.NativeLog("OnError: " + errorCode);
		AdinCube.NativeToast("OnError: " + errorCode);
	}

    public void OnGUI()
    {
        CreateStyles();

        // OnGUI can run several times a frame, so every rectangle is rebuilt from Screen.width
        // with a 40-pixel margin on each side.
        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Select your ad type", labelStyle);

        // Open InterstitialScene on Interstitital button click.
        if (GUI.Button(new Rect(40, 180, Screen.width - 80, 120), "Interstitial", buttonStyle))
        {
            SceneManager.LoadScene("InterstitialScene");
        }

        // Open BannerScene on Banner button click.
        if (GUI.Button(new Rect(40, 340, Screen.width - 80, 120), "Banner", buttonStyle))
        {
            SceneManager.LoadScene("BannerScene");
        }

        // Open RewardedScene on Rewarded button click.
        if (GUI.Button(new Rect(40, 500, Screen.width - 80, 120), "Rewarded video", buttonStyle))
        {
            SceneManager.LoadScene("RewardedScene");
        }
    }

    /// <summary>
    /// New styles are built on every OnGUI call because GUI.skin can only be read inside OnGUI, so
    /// they cannot be made once in Start.
    /// </summary>
    public void CreateStyles() {
        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = 50;

        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = 50;
        labelStyle.normal.textColor = Color.black;
    }
}
