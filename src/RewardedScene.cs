using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test scene for rewarded video. Show can be pressed only between a successful fetch and the
/// moment the ad is shown.
/// </summary>
public class RewardedScene : MonoBehaviour
{
    private GUIStyle buttonStyle;
    private GUIStyle labelStyle;

	private bool showEnabled;

	private void Start() {
		// Show stays disabled until OnAdFetched reports a cached video.
		showEnabled = false;
	}

    public void OnGUI()
    {
        CreateStyles();

        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Rewarded video", labelStyle);

        if (GUI.Button(new Rect(40, 180, Screen.width - 80, 120), "Fetch", buttonStyle))
        {
	        AdinCube.Rewarded.Fetch();
        }

        // GUI.enabled applies to every control drawn after it, so it is reset to true at once to
        // keep the change limited to the Show button.
        GUI.enabled = showEnabled;
        if (GUI.Button(new Rect(40, 340, Screen.width - 80, 120), "Show", buttonStyle))
        {
	        AdinCube.Rewarded.Show();
        }
        GUI.enabled = true;
    }

    /// <summary>
    /// As in the other scenes, each handler added here is removed in OnDisable to keep the static
    /// events from holding on to this object.
    /// </summary>
    private void OnEnable()
    {
        // Listen to AdinCube rewarded videos events
        AdinCubeRewardedEventManager.OnAdCompleted += OnAdCompleted;
        AdinCubeRewardedEventManager.OnAdFetched += OnAdFetched;
        AdinCubeRewardedEventManager.OnFetchError += OnFetchError;
        AdinCubeRewardedEventManager.OnAdShown += OnAdShown;
        AdinCubeRewardedEventManager.OnError += OnError;
        AdinCubeRewardedEventManager.OnAdClicked += OnAdClicked;
        AdinCubeRewardedEventManager.OnAdHidden += OnAdHidden;
    }

    private void OnDisable()
    {
        // Remove listeners for AdinCube rewarded videos events
        AdinCubeRewardedEventManager.OnAdCompleted -= OnAdCompleted;
        AdinCubeRewardedEventManager.OnAdFetched -= OnAdFetched;
        AdinCubeRewardedEventManager.OnFetchError -= OnFetchError;
        AdinCubeRewardedEventManager.OnAdShown -= OnAdShown;
        AdinCubeRewardedEventManager.OnError -= OnError;
        AdinCubeRewardedEventManager.OnAdClicked -= OnAdClicked;
        AdinCubeRewardedEventManager.OnAdHidden -= OnAdHidden;
    }

    // Called when a rewarded video is completed and should be rewarded to the user
    public void OnAdCompleted()
    {
        AdinCube.NativeLog("OnAdCompleted");
        AdinCube.NativeToast("OnAdCompleted");
    }

    // Called when a rewarded video is cached and ready to be displayed
    private void OnAdFetched()
    {
        AdinCube.NativeLog("OnAdFetched");
        AdinCube.NativeToast("OnAdFetched");
        showEnabled = true;
    }

    // Called when an error occured while loading a rewarded video
    // Returns the error code
    private void OnFetchError(string errorCode)
    {
        AdinCube.NativeLog("OnFetchError: " + errorCode);
        AdinCube.NativeToast("OnFetchError: " + errorCode);
    }

	// Called when a rewarded video is actually shown
    private void OnAdShown()
    {
        AdinCube.NativeLog("OnAdShown");
        AdinCube.NativeToast("OnAdShown");
		// A shown video is used up, so Show is disabled again until the next fetch succeeds.
		showEnabled = false;
    }

    // Called when an error occured while loading or displaying a rewarded video
    // Returns the error code
    private void OnError(string errorCode)
    {
        AdinCube.NativeLog("OnError: " + errorCode);
        AdinCube.NativeToast("OnError: " + errorCode);
    }

    // Called when a rewarded video is is clicked
    private void OnAdClicked()
    {
        AdinCube.NativeLog("OnAdClicked");
        AdinCube.NativeToast("OnAdClicked");
    }

    // Called when a rewarded video is hidden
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
