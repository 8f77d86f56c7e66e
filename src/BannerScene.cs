using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test scene that shows a bottom banner and moves the Back button above it once the banner height
/// is known.
/// </summary>
public class BannerScene : MonoBehaviour
{

    private string text = "Currently loading banner...";

    private GUIStyle labelStyle;
    private GUIStyle smallLabelStyle;
    private int bannerHeight;



	private void Start() {
		// The banner is requested from Start, after OnEnable has added the handlers, so the load
		// and show events are not missed.
		AdinCube.Banner.Show(AdinCube.Banner.Size.Banner, AdinCube.Banner.Position.Bottom);
	}


    public void OnGUI()
    {
        CreateStyles();

        GUI.Label(new Rect(40, 40, Screen.width - 80, 80), "Banner", labelStyle);
        GUI.Label(new Rect(40, 180, Screen.width - 80, 80), text, smallLabelStyle);

        // bannerHeight stays 0 until OnAdShown runs, so at first the button sits 80 pixels above
        // the bottom edge and then rises by the banner height.
        if (GUI.Button(new Rect(40, Screen.height - 80 - bannerHeight, Screen.width - 80, 120), "Back", labelStyle))
        {
            SceneManager.LoadScene("AdinCubeExample");
        }
    }

    // Go back to main scene
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("AdinCubeExample");
        }
    }

    private void OnEnable()
    {
        // Listen to AdinCube banner events
        AdinCubeBannerEventManager.OnAdLoaded += OnAdLoaded;
        AdinCubeBannerEventManager.OnAdShown += OnAdShown;
        AdinCubeBannerEventManager.OnError += OnError;
        AdinCubeBannerEventManager.OnAdClicked += OnAdClicked;
    }

    /// <summary>
    /// The banner is hidden here because it is drawn natively and would otherwise stay on screen
    /// after this scene is unloaded.
    /// </summary>
    private void OnDisable()
    {
        // Hide banner when scene is disabled
        AdinCube.Banner.Hide();

        // Remove listeners for AdinCube banner events
        AdinCubeBannerEventManager.OnAdLoaded -= OnAdLoaded;
        AdinCubeBannerEventManager.OnAdShown -= OnAdShown;
        AdinCubeBannerEventManager.OnError -= OnError;
        AdinCubeBannerEventManager.OnAdClicked -= OnAdClicked;
    }

    // Called when a banner is loaded and ready to be displayed
    // Should call Show function to actually display the banner
    private void OnAdLoaded()
    {
        text = "Banner Loaded.";
        AdinCube.NativeLog("OnAdLoaded");
        AdinCube.NativeToast("OnAdLoaded");
    }

    // Called when a banner is actually shown
    private void OnAdShown()
    {
        text = "Banner displayed.";
        AdinCube.NativeLog("OnAdShown");
        AdinCube.NativeToast("OnAdShown");
        // The height is read only once the banner is actually shown, because before that it has no
        // size.
        bannerHeight = AdinCube.Banner.GetHeight();
    }

    // Called when an error occured while loading or displaying a banner
    // Returns the error code
    private void OnError(string errorCode)
    {
        AdinCube.NativeLog("OnError: " + errorCode);
        AdinCube.NativeToast("OnError: " + errorCode);
    }

    // Called when a banner is clicked
    private void OnAdClicked()
    {
        AdinCube.NativeLog("OnAdClicked");
        AdinCube.NativeToast("OnAdClicked");
    }

    public void CreateStyles() {
        labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = 50;
        labelStyle.normal.textColor = Color.black;

        smallLabelStyle = new GUIStyle(GUI.skin.label);
        smallLabelStyle.fontSize = 40;
        smallLabelStyle.normal.textColor = Color.black;
    }
}
