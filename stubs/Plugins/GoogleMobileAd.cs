// Stand-in for the Google Mobile Ads plugin (GoogleMobileAd, its banners and settings): no
// network, every load succeeds on the next frame, shows open at once and close on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

// Failures, banner clicks and leaving the app from a video never happen here: those events are never raised.
#pragma warning disable CS0067, CS0414

public enum GADBannerSize { SMART_BANNER }

/// <summary>The ad unit ids the game sets before GoogleMobileAd.Init.</summary>
public class GoogleMobileAdSettings {
    static GoogleMobileAdSettings instance;
    static GoogleMobileAdSettings() { EngineHost.Resetting += () => instance = null; }
    public static GoogleMobileAdSettings Instance { get { return instance ?? (instance = new GoogleMobileAdSettings()); } }

    public string Android_BannersUnitId, Android_InterstisialsUnitId, Android_RewardedVideoAdUnitId;
    public string IOS_BannersUnitId, IOS_InterstisialsUnitId, IOS_RewardedVideoAdUnitId;
}

public class GoogleMobileAdBanner {
    public event Action<GoogleMobileAdBanner> OnLoadedAction, OnOpenedAction, OnClosedAction,
        OnFailedLoadingAction, OnLeftApplicationAction;

    public int id { get; private set; }
    public bool IsLoaded { get; private set; }
    public bool IsOnScreen { get; private set; }

    internal GoogleMobileAdBanner(int id) {
        this.id = id;
        Load();
    }

    void Load() {
        GoogleMobileAd.NextFrame(() => {
            if (!GoogleMobileAd.IsAlive(this)) return;
            IsLoaded = true;
            OnLoadedAction?.Invoke(this);
        });
    }

    public void Show() {
        if (IsOnScreen) return;
        IsOnScreen = true;
        Debug.Log("GoogleMobileAd: banner " + id + " shown");
    }

    public void Hide() {
        if (!IsOnScreen) return;
        IsOnScreen = false;
        Debug.Log("GoogleMobileAd: banner " + id + " hidden");
    }

    /// <summary>Asks for a new ad: the banner stays loaded and where it is; the new ad answers on the next frame.</summary>
    public void Refresh() {
        Load();
    }
}

public static class GoogleMobileAd {
    public static event Action OnInterstitialLoaded, OnInterstitialOpened, OnInterstitialClosed, OnInterstitialLeftApplication;
    public static event Action<int> OnInterstitialFailedLoading;
    public static event Action<string, int> OnRewarded;
    public static event Action OnRewardedVideoLoaded, OnRewardedVideoStarted, OnRewardedVideoAdOpened,
        OnRewardedVideoAdClosed, OnRewardedVideoAdLeftApplication;
    public static event Action<int> OnRewardedVideoAdFailedToLoad;

    public static bool IsInited { get; private set; }
    public static bool IsInterstitialReady { get; private set; }
    public static bool IsRewardedVideoReady { get; private set; }
    /// <summary>Host-facing: an interstitial is open (between ShowInterstitialAd and its close on the next frame).</summary>
    public static bool IsInterstitialShowing { get; private set; }
    static bool IsRewardedVideoShowing;

    static readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
    static int nextBannerId;
    static readonly List<(int frame, Action action)> queue = new List<(int, Action)>();
    static Runner runner;

    static GoogleMobileAd() { EngineHost.Resetting += Drop; }

    static void Drop() {
        OnInterstitialLoaded = OnInterstitialOpened = OnInterstitialClosed = OnInterstitialLeftApplication = null;
        OnInterstitialFailedLoading = OnRewardedVideoAdFailedToLoad = null;
        OnRewarded = null;
        OnRewardedVideoLoaded = OnRewardedVideoStarted = OnRewardedVideoAdOpened = OnRewardedVideoAdClosed = OnRewardedVideoAdLeftApplication = null;
        IsInited = IsInterstitialReady = IsRewardedVideoReady = IsInterstitialShowing = IsRewardedVideoShowing = false;
        banners.Clear();
        nextBannerId = 0;
        queue.Clear();
        runner = null;
    }

    public static void Init() {
        IsInited = true;
        Debug.Log("GoogleMobileAd: initialised");
    }

    public static void AddTestDevice(string deviceId) { }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
        var banner = new GoogleMobileAdBanner(++nextBannerId);
        banners[banner.id] = banner;
        return banner;
    }

    public static void DestroyBanner(int id) { banners.Remove(id); }

    internal static bool IsAlive(GoogleMobileAdBanner banner) {
        return banners.TryGetValue(banner.id, out var b) && b == banner;
    }

    public static void LoadInterstitialAd() {
        NextFrame(() => { IsInterstitialReady = true; OnInterstitialLoaded?.Invoke(); });
    }

    public static void ShowInterstitialAd() {
        if (!IsInterstitialReady || IsInterstitialShowing) return;
        IsInterstitialReady = false;
        IsInterstitialShowing = true;
        Debug.Log("GoogleMobileAd: interstitial shown");
        OnInterstitialOpened?.Invoke();
        NextFrame(() => { IsInterstitialShowing = false; OnInterstitialClosed?.Invoke(); });
    }

    /// <summary>
    /// Host-facing: the user taps the interstitial that is open, which leaves the app
    /// (OnInterstitialLeftApplication). The ad still closes on the next frame. Returns whether one was open.
    /// </summary>
    public static bool ClickInterstitial() {
        if (!IsInterstitialShowing) return false;
        OnInterstitialLeftApplication?.Invoke();
        return true;
    }

    public static void LoadRewardedVideo() {
        NextFrame(() => { IsRewardedVideoReady = true; OnRewardedVideoLoaded?.Invoke(); });
    }

    public static void ShowRewardedVideo() {
        if (!IsRewardedVideoReady || IsRewardedVideoShowing) return;
        IsRewardedVideoReady = false;
        IsRewardedVideoShowing = true;
        Debug.Log("GoogleMobileAd: rewarded video shown");
        OnRewardedVideoAdOpened?.Invoke();
        OnRewardedVideoStarted?.Invoke();
        NextFrame(() => {
            IsRewardedVideoShowing = false;
            OnRewarded?.Invoke("coins", 1);
            OnRewardedVideoAdClosed?.Invoke();
        });
    }

    /// <summary>Runs the action in the first frame after the current one, whatever the timeScale.</summary>
    internal static void NextFrame(Action action) {
        if (!runner) {
            var go = new GameObject("GoogleMobileAd");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        queue.Add((Time.frameCount, action));
    }

    /// <summary>Keeps the plugin's answers coming; Update runs even while timeScale is 0.</summary>
    internal sealed class Runner : MonoBehaviour {
        void Update() {
            var due = queue.FindAll(q => q.frame < Time.frameCount);
            queue.RemoveAll(q => q.frame < Time.frameCount);
            foreach (var q in due) {
                try { q.action(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
