/*
 * Drives the ad plugin for the whole game through static state. InitAds writes the platform's unit
 * IDs into the plugin settings, starts the plugin once, subscribes the handlers and requests the
 * first banner, interstitial and rewarded video; later calls only reset per-level state. While an
 * ad is open, the plugin callbacks pause time and audio, and they restore both on close. They
 * request the next ad after a close or a failure, and switch the reward slots between CLAIM and
 * LOADING as ads become ready or are used. Rewards are paid on close, and only when a flag set by
 * an earlier callback says the view earned one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Static wrapper over the GoogleMobileAd plugin. Its handlers pause the game while an ad shows,
/// reload ads after use and pay the video reward and the AD reward (RewardsRegular index 1 and 2).
/// </summary>
public class AdsSystem {

    /// <summary>
    /// Set only by OnInterstitialLeftApplication and cleared by every interstitial close, so the AD
    /// slot pays only when the user left the app from the interstitial before closing it.
    /// </summary>
    private static bool getAdReward;
    /// <summary>
    /// Set by the plugin's OnRewarded callback and consumed by the next rewarded video close, which
    /// gives at most one payout per close.
    /// </summary>
    private static bool getVideoAdReward;
    /// <summary>
    /// Holds one entry per AudioSource found at pause time, in the order found; 1 means that source
    /// was playing and was paused.
    /// </summary>
    private static int[] sourcesIDs;
    private static bool isZeroTimeScale;
    private static bool IsBannerStartUp;
    private static bool IsInterstitialStartUp;
    /// <summary>
    /// A one-shot request to show an interstitial when the next level starts;
    /// CheckInterstitialStartup clears it.
    /// </summary>
    public static bool ForceInterstitialOnLoadLevel;
    private static bool InterstitialRun;
    /// <summary>
    /// Holds the timeSinceLevelLoad of the last timed interstitial. It is reset to 0 on each level
    /// init because that clock restarts with every level.
    /// </summary>
    private static float InterstitialLastTime;

    public static void InitAds() {
        // Once the plugin is running, a repeat call only refreshes per-level state and does not
        // subscribe the handlers again.
        if (GoogleMobileAd.IsInited) { InitOnLevelLoadded(); return; }
        // The unit IDs are written before Init is called. Platforms other than these two keep
        // whatever the settings already hold.
        switch (VersionController.Platform) {
            case VersionController.Platforms.ANDROID:
                GoogleMobileAdSettings.Instance.Android_BannersUnitId = AdvancedAds.instance.CurrentAdID.BannerID;
                GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = AdvancedAds.instance.CurrentAdID.InterstitialID;
                GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId = AdvancedAds.instance.CurrentAdID.RewardedVideoID;
                break;
            case VersionController.Platforms.IOS:
                GoogleMobileAdSettings.Instance.IOS_BannersUnitId = AdvancedAds.instance.CurrentAdID.BannerID;
                GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = AdvancedAds.instance.CurrentAdID.InterstitialID;
                GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId = AdvancedAds.instance.CurrentAdID.RewardedVideoID;
                break;
        }
        GoogleMobileAd.Init();
        if (VersionController.IsAdsEnabled && VersionController.instance.IsDebug) {
            GoogleMobileAd.AddTestDevice(VersionController.DeviceID);
        }
        // The banner and the interstitial are created only when ads are enabled, while the
        // rewarded video is set up in both cases.
        if (VersionController.IsAdsEnabled) { CreateBanner(); CreateInterstitial(); }
        CreateRewardedVideo();
    }

    private static GoogleMobileAdBanner banner = null;

    private static void CreateBanner() {
        // Creates a smart banner anchored bottom-center. Banner() leaves it alone until the plugin
        // reports it loaded.
        banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        banner.OnLoadedAction += OnBannerLoaded;
        banner.OnOpenedAction += OnBannerOpened;
        banner.OnClosedAction += OnBannerClosed;
        banner.OnFailedLoadingAction += OnBannerFailedLoading;
        banner.OnLeftApplicationAction += OnBannerLeftApplication;
    }

    /// <summary>
    /// Detaches every handler before destroying the banner, so the replaced banner cannot call back
    /// into these static handlers.
    /// </summary>
    private static void DestroyBanner() {
        banner.OnLoadedAction -= OnBannerLoaded;
        banner.OnOpenedAction -= OnBannerOpened;
        banner.OnClosedAction -= OnBannerClosed;
        banner.OnFailedLoadingAction -= OnBannerFailedLoading;
        banner.OnLeftApplicationAction -= OnBannerLeftApplication;
        GoogleMobileAd.DestroyBanner(banner.id);
    }

    private static void CreateInterstitial() {
        GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
        GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
        GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        GoogleMobileAd.OnInterstitialLeftApplication += OnInterstitialLeftApplication;
        GoogleMobileAd.LoadInterstitialAd();
    }

    private static void CreateRewardedVideo() {
        GoogleMobileAd.OnRewarded += OnRewarded;
        GoogleMobileAd.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
        GoogleMobileAd.OnRewardedVideoStarted += OnRewardedVideoStarted;
        GoogleMobileAd.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
        GoogleMobileAd.OnRewardedVideoAdClosed += OnRewardedVideoClosed;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
        GoogleMobileAd.OnRewardedVideoAdLeftApplication += OnRewardedVideoAdLeftApplication;
        GoogleMobileAd.LoadRewardedVideo();
    }

    /// <summary>
    /// InterstitialRun marks that an interstitial was requested at least once. From then on,
    /// InterstitialTimer waits out its interval instead of showing at once.
    /// </summary>
    public static void Interstitial() {
        if (VersionController.IsAdsEnabled) {
            GoogleMobileAd.ShowInterstitialAd();
            InterstitialRun = true;
        }
    }

    /// <summary>
    /// Does nothing until the banner has loaded; after that it shows or hides the banner and tells
    /// VersionController to reserve or release its space.
    /// </summary>
    public static void Banner(bool isActive) {
        if (VersionController.IsAdsEnabled && banner != null && banner.IsLoaded) {
            if (isActive)
                banner.Show();
            else
                banner.Hide();
            VersionController.instance.BanerSpace(isActive);
        }
    }

    public static void RewardedVideoAd() {
        GoogleMobileAd.ShowRewardedVideo();
    }

    /// <summary>
    /// Shows the same interstitial used elsewhere; whether the AD slot pays depends on getAdReward,
    /// not on this call.
    /// </summary>
    public static void RewardedAd() {
        GoogleMobileAd.ShowInterstitialAd();
    }

    #region BANNER

    private static void OnBannerLoaded(GoogleMobileAdBanner banner) {
        CheckBannerStartUp();
    }

    private static void OnBannerOpened(GoogleMobileAdBanner banner) {
    }

    /// <summary>
    /// Closing the banner, or leaving the app from it, requests fresh content for the same banner
    /// instead of recreating it.
    /// </summary>
    private static void OnBannerClosed(GoogleMobileAdBanner banner) {
        banner.Refresh();
    }

    /// <summary>
    /// A failed load destroys and recreates the banner, which issues a new request; with ads
    /// disabled the failed banner is left as it is.
    /// </summary>
    private static void OnBannerFailedLoading(GoogleMobileAdBanner banner) {
        if (VersionController.IsAdsEnabled) {
            DestroyBanner();
            CreateBanner();
        }
    }

    private static void OnBannerLeftApplication(GoogleMobileAdBanner banner) {
        banner.Refresh();
    }

    #endregion

    #region INTERSTITIAL

    private static void OnInterstitialLoaded() {
        InterstitialReady(true);
        CheckInterstitialStartup();
    }

    /// <summary>
    /// While the interstitial shows, the AD slot reads LOADING; it returns to CLAIM only when the
    /// next load completes.
    /// </summary>
    private static void OnInterstitialOpened() {
        InterstitialReady(false);
        PauseGame(true);
    }

    private static void OnInterstitialClosed() {
        // The payout is checked before resuming, so getAdReward is evaluated and cleared once per
        // close; the next interstitial is requested only while ads are enabled.
        GetAdReward();
        PauseGame(false);
        if (VersionController.IsAdsEnabled) {
            GoogleMobileAd.LoadInterstitialAd();
        }
    }

    /// <summary>
    /// Retries at once after every failure, with no delay or limit.
    /// </summary>
    private static void OnInterstitialFailedLoading(int AdID) {
        GoogleMobileAd.LoadInterstitialAd();
    }

    private static void OnInterstitialLeftApplication() {
        GoogleMobileAd.LoadInterstitialAd();
        getAdReward = true;
    }

    #endregion

    #region REWARDED

    /// <summary>
    /// Only records that the reward was earned; the money is paid later, in OnRewardedVideoClosed.
    /// </summary>
    private static void OnRewarded(string rewardName, int reward) {
        getVideoAdReward = true;
    }

    private static void OnRewardedVideoLoaded() {
        RewardedVideoReady(true);
    }

    private static void OnRewardedVideoStarted() {
    }

    private static void OnRewardedVideoAdOpened() {
        PauseGame(true);
        RewardedVideoReady(false);
    }

    private static void OnRewardedVideoClosed() {
        GetVideoAdReward();
        PauseGame(false);
        GoogleMobileAd.LoadRewardedVideo();
    }

    private static void OnRewardedVideoAdFailedToLoad(int count) {
        GoogleMobileAd.LoadRewardedVideo();
    }

    private static void OnRewardedVideoAdLeftApplication() {
        GoogleMobileAd.LoadRewardedVideo();
    }

    #endregion

    public static void DisableAds() {
        Banner(false);
        PlayerPrefs.SetInt("noads", 1);
    }

    /// <summary>
    /// Remembers whether timeScale was already 0, so closing the ad does not resume a game that was
    /// paused before it. sourcesIDs marks the sources that were playing, and resuming replays only
    /// those; sources that appear while the ad shows are left as they are.
    /// </summary>
    private static void PauseGame(bool isPause) {
        // Sources are fetched again on resume, and index i of sourcesIDs is applied to index i of
        // the new list.
        List<AudioSource> sources = GetAllAudioSources();
        if (isPause) {
            // Example: a game already at timeScale 0 sets isZeroTimeScale to true, so the resume
            // branch puts timeScale back to 0, not 1.
            isZeroTimeScale = Time.timeScale == 0;
            Time.timeScale = 0;
            // A fresh all-zero array on each pause, so sources that were stopped are not
            // restarted.
            sourcesIDs = new int[sources.Count];
            for (int i = 0; i < sources.Count; i++) {
                if (sources[i].isPlaying) { 
                    sourcesIDs[i] = 1;
                    sources[i].Pause(); 
                }
            }
        } else {
            // Any timeScale other than 0 before the ad comes back as 1.
            Time.timeScale = isZeroTimeScale ? 0 : 1;
            isZeroTimeScale = false;
            // Bounded by both lengths: with three sources at pause and two on resume, only indices
            // 0 and 1 are checked.
            for (int i = 0; i < Mathf.Min(sources.Count, sourcesIDs.Length); i++) {
                if (sourcesIDs[i] == 1) {
                    sources[i].Play();
                }
            }
        }
    }

    private static List<AudioSource> GetAllAudioSources() {
        // FindObjectsOfType finds sources on active objects only. An empty result logs a warning
        // and leaves both pause loops with nothing to do.
        List<AudioSource> sources = new List<AudioSource>(Object.FindObjectsOfType<AudioSource>());
        if (sources.Count == 0) { Debug.LogWarning("There aren't any audiosources setted in"); }
        return sources;
    }

    #region INTERFACE

    /// <summary>
    /// Index 2 must be the AD slot in RewardsRegular.
    /// </summary>
    private static void InterstitialReady(bool isActive) {
        if (RewardsRegular.instance) RewardsRegular.instance.rewards[2].content.Activate(isActive ? RewardRegularState.CLAIM : RewardRegularState.LOADING);
    }

    private static void RewardedVideoReady(bool isActive) {
        if (RewardsRegular.instance) RewardsRegular.instance.rewards[1].content.Activate(isActive ? RewardRegularState.CLAIM : RewardRegularState.LOADING);
        // The video slot's state is mirrored onto UIManager's video reward control when a
        // UIManager exists.
        if (UIManager.instance) UIManager.instance.videoReward.Activate(isActive ? RewardRegularState.CLAIM : RewardRegularState.LOADING); 
    }

    #endregion

    #region REWARD

    /// <summary>
    /// The AD slot pays only while it is shown, so only for the interstitial its own button opened.
    /// </summary>
    private static void GetAdReward() {
        if (getAdReward) {
            // The flag is cleared whether or not anything was paid, so a close while the slot is
            // hidden forfeits that reward.
            if (RewardsRegular.instance && RewardsRegular.instance.rewards[2].content.gameObject.activeInHierarchy) RewardsRegular.instance.rewards[2].content.ClaimReward();
        }
        getAdReward = false;
    }

    private static void GetVideoAdReward() {
        if (getVideoAdReward) {
            // Slot 1's ClaimReward pays its plain startReward, because only TIME slots scale the
            // amount; UIManager.GetReward also runs when a UIManager is present.
            if (RewardsRegular.instance) RewardsRegular.instance.rewards[1].content.ClaimReward();
            if (UIManager.instance) UIManager.instance.GetReward();
        }
        getVideoAdReward = false;
    }

    #endregion

    private static void InitOnLevelLoadded() {
        // Resets the per-level state, then re-applies the forced banner and interstitial rules. It
        // pushes the plugin's current readiness into the slots instead of waiting for the next
        // load event.
        InterstitialLastTime = 0;
        IsInterstitialStartUp = false;
        IsBannerStartUp = false;
        CheckInterstitialStartup();
        CheckBannerStartUp();
        InterstitialReady(GoogleMobileAd.IsInterstitialReady);
        RewardedVideoReady(GoogleMobileAd.IsRewardedVideoReady);
    }

    private static void CheckBannerStartUp() {
        // Shows the banner when the active scene's build index is in adsForced and hides it
        // otherwise. Both go through Banner, so nothing changes until the banner has loaded, which
        // is why OnBannerLoaded calls this again.
        if (!IsBannerStartUp) {
            bool value = false;
            foreach (int forceID in AdvancedAds.instance.adsForced) {
                if (forceID == SceneManager.GetActiveScene().buildIndex) { Banner(true); value = true; }
            }
            if (!value) Banner(false);
        }
    }

    private static void CheckInterstitialStartup() {
        // Consumes the force flag, so one request leads to one show; Interstitial is called even
        // if no interstitial has loaded yet.
        if (!IsInterstitialStartUp && ForceInterstitialOnLoadLevel) {
            ForceInterstitialOnLoadLevel = false;
            IsInterstitialStartUp = true;
            Interstitial();
        }
    }

    public static void InterstitialTimer(float sec) {
        // Shows at once if no interstitial was requested yet, otherwise after sec seconds.
        // Example: sec 60, last show at 10 s, now 75 s; since 75 > 70 it shows and records 75.
        if (!InterstitialRun || Time.timeSinceLevelLoad > sec + InterstitialLastTime) {
            InterstitialLastTime = Time.timeSinceLevelLoad;
            Interstitial();
        }
    }

}
