// Stand-in for the AdinCube ad SDK: no real ads and no network; it keeps the SDK's state, loads
// ads on the next frame when an app key is set and the device is online, and raises the SDK's events.
using System;
using UnityEngine;

/// <summary>The SDK's entry point (global namespace, as in the real SDK).</summary>
public class AdinCube
{
    private const string NoAppKeyError = "NO_APP_KEY";
    private const string NoInternetError = "NO_INTERNET_CONNECTION";
    private const string NoAdReadyError = "NO_AD_AVAILABLE";

    private static string androidAppKey;
    private static string iosAppKey;

    // Bumped by Host.Reset so that loads scheduled before a reset are dropped.
    private static int generation;

    public static void SetAndroidAppKey(string appKey)
    {
        androidAppKey = appKey;
    }

    public static void SetIOSAppKey(string appKey)
    {
        iosAppKey = appKey;
    }

    public static void NativeLog(string message)
    {
        EngineHost.Print("AdinCube log: " + message);
    }

    public static void NativeToast(string message)
    {
        EngineHost.Print("AdinCube toast: " + message);
    }

    private static bool HasAppKey => !string.IsNullOrEmpty(androidAppKey) || !string.IsNullOrEmpty(iosAppKey);

    private static bool IsOnline => Application.internetReachability != NetworkReachability.NotReachable;

    /// <summary>Why a load cannot succeed now, or null when it can.</summary>
    private static string LoadError()
    {
        if (!HasAppKey)
        {
            return NoAppKeyError;
        }
        return IsOnline ? null : NoInternetError;
    }

    /// <summary>Runs <paramref name="action"/> next frame, unless the SDK was reset in between.</summary>
    private static void Later(Action action)
    {
        int scheduled = generation;
        EngineHost.NextFrame(() =>
        {
            if (scheduled == generation)
            {
                action();
            }
        });
    }

    public static class Interstitial
    {
        private static bool initialized;
        private static bool ready;
        private static bool loading;
        // Set after a failed load: the next try waits until a key is set and the device is online.
        private static bool waitingToRetry;

        /// <summary>From now on the SDK keeps one interstitial cached.</summary>
        public static void Init()
        {
            initialized = true;
            // Subscribing this way keeps a single subscription however often Init is called.
            EngineHost.EveryFrame -= KeepCached;
            EngineHost.EveryFrame += KeepCached;
            if (!ready && !loading)
            {
                StartLoad();
            }
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
            {
                AdinCubeInterstitialEventManager.RaiseError(NoAdReadyError);
                return;
            }
            ready = false;
            EngineHost.Print("ad shown: interstitial");
            AdinCubeInterstitialEventManager.RaiseAdShown();
            AdinCubeInterstitialEventManager.RaiseAdHidden();
            if (initialized && !ready && !loading)
            {
                StartLoad();
            }
        }

        private static void StartLoad()
        {
            loading = true;
            waitingToRetry = false;
            Later(() =>
            {
                loading = false;
                string error = LoadError();
                if (error != null)
                {
                    waitingToRetry = true;
                    AdinCubeInterstitialEventManager.RaiseError(error);
                    return;
                }
                ready = true;
                AdinCubeInterstitialEventManager.RaiseAdCached();
            });
        }

        /// <summary>Once a frame: after a failed load, tries again when a load can succeed.</summary>
        private static void KeepCached()
        {
            if (initialized && waitingToRetry && !ready && !loading && LoadError() == null)
            {
                StartLoad();
            }
        }

        internal static void Reset()
        {
            EngineHost.EveryFrame -= KeepCached;
            initialized = false;
            ready = false;
            loading = false;
            waitingToRetry = false;
        }
    }

    public static class Rewarded
    {
        private static bool ready;
        private static bool fetching;
        internal static bool skipNext;

        public static void Fetch()
        {
            if (fetching)
            {
                return;
            }
            fetching = true;
            Later(() =>
            {
                fetching = false;
                if (ready)
                {
                    // Already cached: report it again.
                    AdinCubeRewardedEventManager.RaiseAdFetched();
                    return;
                }
                string error = LoadError();
                if (error != null)
                {
                    AdinCubeRewardedEventManager.RaiseFetchError(error);
                    return;
                }
                ready = true;
                AdinCubeRewardedEventManager.RaiseAdFetched();
            });
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
            {
                AdinCubeRewardedEventManager.RaiseError(NoAdReadyError);
                return;
            }
            ready = false;
            bool closedEarly = skipNext;
            skipNext = false;
            EngineHost.Print("ad shown: rewarded video");
            AdinCubeRewardedEventManager.RaiseAdShown();
            if (!closedEarly)
            {
                AdinCubeRewardedEventManager.RaiseAdCompleted();
            }
            AdinCubeRewardedEventManager.RaiseAdHidden();
        }

        internal static void Reset()
        {
            ready = false;
            fetching = false;
            skipNext = false;
        }
    }

    public static class Banner
    {
        public enum Size
        {
            Banner,
            MRec
        }

        public enum Position
        {
            Bottom,
            Top
        }

        /// <summary>Height in pixels of a shown banner.</summary>
        private const int ShownHeight = 150;

        private static bool shown;
        // Counts Show calls, so that Hide (or a newer Show) drops a load still on its way.
        private static int request;

        public static void Show(Size size, Position position)
        {
            int thisRequest = ++request;
            Later(() =>
            {
                if (thisRequest != request)
                {
                    return;
                }
                string error = LoadError();
                if (error != null)
                {
                    AdinCubeBannerEventManager.RaiseError(error);
                    return;
                }
                AdinCubeBannerEventManager.RaiseAdLoaded();
                shown = true;
                EngineHost.Print("ad shown: banner");
                AdinCubeBannerEventManager.RaiseAdShown();
            });
        }

        public static void Hide()
        {
            request++;
            if (shown)
            {
                shown = false;
                EngineHost.Print("banner hidden");
            }
        }

        public static int GetHeight()
        {
            return shown ? ShownHeight : 0;
        }

        internal static void Reset()
        {
            shown = false;
            request = 0;
        }
    }

    public static class UserConsent
    {
        /// <summary>Shows the consent form; the user accepts it, answered on the next frame.</summary>
        public static void Ask()
        {
            EngineHost.Print("consent asked");
            Later(AdinCubeUserConsentEventManager.RaiseAccepted);
        }
    }

    /// <summary>Host side (used only by the example and the tests); the real SDK has no such API.</summary>
    public static class Host
    {
        /// <summary>The user closes the next rewarded video early: shown and hidden, not completed.</summary>
        public static void SkipNextVideo()
        {
            Rewarded.skipNext = true;
        }

        /// <summary>Fresh SDK state for a new run: no keys, no ads, nothing pending, no subscribers.</summary>
        public static void Reset()
        {
            generation++;
            androidAppKey = null;
            iosAppKey = null;
            Interstitial.Reset();
            Rewarded.Reset();
            Banner.Reset();
            AdinCubeInterstitialEventManager.Clear();
            AdinCubeRewardedEventManager.Clear();
            AdinCubeBannerEventManager.Clear();
            AdinCubeUserConsentEventManager.Clear();
        }
    }
}

public static class AdinCubeInterstitialEventManager
{
    public static event Action OnAdCached;
    public static event Action OnAdShown;
    public static event Action OnAdClicked;
    public static event Action OnAdHidden;
    public static event Action<string> OnError;

    internal static void RaiseAdCached() => OnAdCached?.Invoke();
    internal static void RaiseAdShown() => OnAdShown?.Invoke();
    internal static void RaiseAdClicked() => OnAdClicked?.Invoke();
    internal static void RaiseAdHidden() => OnAdHidden?.Invoke();
    internal static void RaiseError(string errorCode) => OnError?.Invoke(errorCode);

    internal static void Clear()
    {
        OnAdCached = null;
        OnAdShown = null;
        OnAdClicked = null;
        OnAdHidden = null;
        OnError = null;
    }
}

public static class AdinCubeRewardedEventManager
{
    public static event Action OnAdFetched;
    public static event Action OnAdShown;
    public static event Action OnAdCompleted;
    public static event Action OnAdClicked;
    public static event Action OnAdHidden;
    public static event Action<string> OnError;
    public static event Action<string> OnFetchError;

    internal static void RaiseAdFetched() => OnAdFetched?.Invoke();
    internal static void RaiseAdShown() => OnAdShown?.Invoke();
    internal static void RaiseAdCompleted() => OnAdCompleted?.Invoke();
    internal static void RaiseAdClicked() => OnAdClicked?.Invoke();
    internal static void RaiseAdHidden() => OnAdHidden?.Invoke();
    internal static void RaiseError(string errorCode) => OnError?.Invoke(errorCode);
    internal static void RaiseFetchError(string errorCode) => OnFetchError?.Invoke(errorCode);

    internal static void Clear()
    {
        OnAdFetched = null;
        OnAdShown = null;
        OnAdCompleted = null;
        OnAdClicked = null;
        OnAdHidden = null;
        OnError = null;
        OnFetchError = null;
    }
}

public static class AdinCubeBannerEventManager
{
    public static event Action OnAdLoaded;
    public static event Action OnAdShown;
    public static event Action OnAdClicked;
    public static event Action<string> OnError;

    internal static void RaiseAdLoaded() => OnAdLoaded?.Invoke();
    internal static void RaiseAdShown() => OnAdShown?.Invoke();
    internal static void RaiseAdClicked() => OnAdClicked?.Invoke();
    internal static void RaiseError(string errorCode) => OnError?.Invoke(errorCode);

    internal static void Clear()
    {
        OnAdLoaded = null;
        OnAdShown = null;
        OnAdClicked = null;
        OnError = null;
    }
}

public static class AdinCubeUserConsentEventManager
{
    public static event Action OnAccepted;
    public static event Action OnDeclined;
    public static event Action<string> OnError;

    internal static void RaiseAccepted() => OnAccepted?.Invoke();
    internal static void RaiseDeclined() => OnDeclined?.Invoke();
    internal static void RaiseError(string errorCode) => OnError?.Invoke(errorCode);

    internal static void Clear()
    {
        OnAccepted = null;
        OnDeclined = null;
        OnError = null;
    }
}
