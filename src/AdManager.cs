/*
 * Wraps the AdinCube SDK and keeps the ads-disabled and consent-prompt flags in PlayerPrefs. Start
 * asks for consent and initializes interstitials once. Interstitials are shown on continue or
 * restart, at most once per interval. Awake subscribes rewarded-video reloads to the
 * internet-enabled, ad-hidden and fetch-error events. Initialize adds the interstitial hooks only
 * while ads are enabled, and OnDisableAds removes them and persists the flag.
 */
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    public bool IsAdsDisabled
    {
        // A missing key reads as 0, so ads count as enabled until the flag is written.
        get => PlayerPrefs.GetInt(adsMemoryID) == 1;
        private set
        {
            PlayerPrefs.SetInt(adsMemoryID, value ? 1 : 0);
        }
    }

    public const string adsMemoryID = "no_ads";
    public const string userConsentID = "user_consent";

    private bool AskUserConsent
    {
        // This defaults to 1, so consent is asked on first launch until an accept or decline
        // clears it through DisableConsentAsk.
        get => PlayerPrefs.GetInt(userConsentID, 1) == 1;
        set => PlayerPrefs.SetInt(userConsentID, value ? 1 : 0);
    }

    [SerializeField] private float showInterstitialInterval = 15f;

    private float interstitialTimer;

    private bool isInitialized;

    protected override void Awake()
    {
        base.Awake();

        InternetManager.Instance.EventOnInternetEnabled += LoadRewarded;

        AdinCubeRewardedEventManager.OnAdHidden += LoadRewarded;
        AdinCubeRewardedEventManager.OnFetchError += LoadRewarded;
        AdinCubeUserConsentEventManager.OnAccepted += DisableConsentAsk;
        AdinCubeUserConsentEventManager.OnDeclined += DisableConsentAsk;
    }

    private void Start()
    {
        if (!isInitialized)
        {
            Initialize();
        }
    }
    private void DisableConsentAsk()
    {
        AskUserConsent = false;
    }

    private void Initialize()
    {
        isInitialized = true;

        AdinCube.SetAndroidAppKey("ADINCUBE_ANDROID_APP_KEY");
        if (AskUserConsent)
        {
            AdinCube.UserConsent.Ask();
        }

        if (!IsAdsDisabled)
        {
            InputManager.Instance.EventOnContinueGame += ShowInterstetial;
            InputManager.Instance.EventOnRestartGame += ShowInterstetial;
            AdinCube.Interstitial.Init();
        }
    }
    private void OnIsAdsDisabledInitialized(bool isAdsDisabled)
    {
        if (isAdsDisabled)
        {
            OnDisableAds();
        }
    }

    private void OnDisableAds()
    {
        InputManager.Instance.EventOnContinueGame -= ShowInterstetial;
        InputManager.Instance.EventOnRestartGame -= ShowInterstetial;

        IsAdsDisabled = true;
    }

    public bool HasRewardedVideo
    {
        get => AdinCube.Rewarded.IsReady();
    }

    public void ShowRewardedVideo()
    {
        AdinCube.Rewarded.Show();
    }

    private void ShowInterstetial()
    {
        // interstitialTimer starts at 0, so the first call can show. A show at 30s with the
        // default 15s interval blocks further shows until after 45s.
        if (Time.time > interstitialTimer && AdinCube.Interstitial.IsReady())
        {
            AdinCube.Interstitial.Show();
            interstitialTimer = Time.time + showInterstitialInterval;
        }
    }

    private void LoadRewarded()
    {
        if (!AdinCube.Rewarded.IsReady())
        {
            AdinCube.Rewarded.Fetch();
        }
    }

    /// <summary>
    /// This overload takes the string-carrying events, such as fetch errors. It refetches whenever
    /// the internet is available, without checking readiness first.
    /// </summary>
    private void LoadRewarded(string status)
    {
        if (InternetManager.Instance.IsAvailable)
        {
            AdinCube.Rewarded.Fetch();
        }
    }

    public void ShowPrivacyDialog()
    {
        AdinCube.UserConsent.Ask();
    }
}
