/*
 * Cycles a VideoPlayer through clip ads and opens the current ad's URL on click. Awake ties the
 * GameObject's active state to start, menu, level, game-over, store and settings events. Enabling
 * happens only while the internet is available.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoAdsPlayer : MonoBehaviour
{
    [Header("References")]

    [SerializeField] private VideoPlayer player;
    [SerializeField] private VideoAd[] ads;

    [Header("Settings")]
    [SerializeField] private int currentAd;

    private void Awake()
    {
        InputManager.Instance.EventOnStartGame += Disable;
        InputManager.Instance.EventOnMenu += Enable;
        Level.Instance.EventOnLevelCompleted += Enable;
        FinalMenu.Instance.EventOnGameOver += Enable;
        StoreManager.Instance.EventOnViewOpened += Disable;
        StoreManager.Instance.EventOnViewClosed += Enable;
        QualitySettingsMenuController.Instance.EventOnViewOpened += Disable;
        QualitySettingsMenuController.Instance.EventOnViewClosed += Enable;
    }

    void Start()
    {
        gameObject.SetActive(InternetManager.Instance.IsAvailable);
        player.loopPointReached += OnVideoPlayed;
        // The direct call loads the first clip. It advances past currentAd, so with 3 ads and
        // currentAd 0 it loads ads[1].
        OnVideoPlayed(player);
    }

    private void Enable()
    {
        if (InternetManager.Instance.IsAvailable)
        {
            gameObject.SetActive(true);
        }
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }

    private void OnVideoPlayed(VideoPlayer source)
    {
        // The index wraps after the last ad; with 3 ads, index 2 becomes 0.
        currentAd = (currentAd + 1) % ads.Length;
        source.clip = ads[currentAd].Clip;
    }

    public void ButtonClickHandler()
    {
        Application.OpenURL(ads[currentAd].URL);
    }
}
