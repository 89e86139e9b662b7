/*
 * Drives the game's ads through a scene flow and checks the results by reading the shared TestGame
 * log, the ad settings and the scene. Each test first calls Menu, which resets the game, seeds a
 * nickname and money, picks the platform and version, boots, skips the intro and lets 1.5 s pass.
 * Shown counts the logged "shown" lines for one ad kind, and the log is cumulative across scenes,
 * so the expected counts only ever grow within a test. Assertions about timing rest on
 * EngineHost.Run and Frame, which advance Time and so the scene time the ad timer measures.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J12 ads: start per platform and version, banner, interstitials, sound, ads off; the interstitial timer.</summary>
public class AdsTests
{
    /// <summary>The example's Menu after the intro, on this platform and (as its Inspector would say) version.</summary>
    static void Menu(RuntimePlatform platform, VersionController.Versions version)
    {
        TestGame.Fresh();
        PlayerPrefs.SetString("nickname", "Tester");
        PlayerPrefs.SetInt("money", 1000);
        Scenes.Register();
        EngineHost.Platform = platform;
        // The handler stays subscribed after the first load, so the chosen version is applied
        // again to each scene loaded later in the test, such as Game or a reloaded Menu.
        SceneManager.sceneLoaded += (scene, mode) => VersionController.instance.version = version;
        EngineHost.Boot();
        EngineHost.Frame();
        TestGame.Click("ButtonSkip");
        EngineHost.Run(1.5f);
    }

    static int Shown(string ad) { return TestGame.Log.Count(line => line.Contains(ad + " shown")); }

    [Fact]
    public void BannerAndInterstitialsFollowTheScenesAndPauseTheSound()
    {
        Menu(RuntimePlatform.Android, VersionController.Versions.FREE);
        Assert.Equal("android-free-banner", GoogleMobileAdSettings.Instance.Android_BannersUnitId);
        Assert.Equal("android-free-interstitial", GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId);
        Assert.Equal("android-free-video", GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId);
        Assert.NotNull(Scenes.Find("BANNER"));
        // The menu content is pushed up by 150 while the banner is there; the Game scene part of
        // this test expects 0 once it is gone.
        Assert.Equal(150, BannerInstance.instance.CONTENT.offsetMin.y);

        AudioSource music = Scenes.Find<AudioSource>("MenuMusic");
        TestGame.Click("ButtonCars");
        // The first request in the scene shows at once; while it is up the music is stopped and
        // timeScale is 0, and one more frame restores both.
        Assert.Equal(1, Shown("interstitial"));
        Assert.False(music.isPlaying);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Frame();
        Assert.True(music.isPlaying);
        Assert.Equal(1, Time.timeScale);
        EngineHost.Run(0.1f);

        // These unlock car 0 and arena 0, so that the start buttons can load the Game scene.
        PlayerPrefs.SetInt("opencar0", 1);
        PlayerPrefs.SetInt("openarena0", 1);
        TestGame.Click("ButtonBackCars");
        TestGame.Click("ButtonStart");
        TestGame.Click("ButtonStartDerby");
        EngineHost.Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Shown("interstitial"));
        Assert.Null(Scenes.Find("BANNER"));
        Assert.Equal(0, BannerInstance.instance.CONTENT.offsetMin.y);
        Assert.DoesNotContain(TestGame.Log, line => line.StartsWith("Exception"));
        Assert.True(GoogleMobileAd.IsInterstitialReady);
    }

    [Fact]
    public void ThePaidVersionGetsOnlyTheRewardedVideo()
    {
        // With the paid version only the rewarded video is ready, and neither interstitials nor
        // any banner activity ever reach the log.
        Menu(RuntimePlatform.Android, VersionController.Versions.PAID);
        Assert.Equal("android-paid-video", GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId);
        Assert.True(GoogleMobileAd.IsRewardedVideoReady);
        Assert.False(GoogleMobileAd.IsInterstitialReady);
        Assert.Null(Scenes.Find("BANNER"));
        TestGame.Click("ButtonCars");
        Assert.Equal(0, Shown("interstitial"));
        Assert.False(TestGame.Logged("banner"));
    }

    [Fact]
    public void OnIPhoneTheAdsUseItsUnitsUntilNoAdsIsBought()
    {
        Menu(RuntimePlatform.IPhonePlayer, VersionController.Versions.FREE);
        Assert.Equal("ios-free-banner", GoogleMobileAdSettings.Instance.IOS_BannersUnitId);
        Assert.Equal("ios-free-interstitial", GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId);
        Assert.Equal("ios-free-video", GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId);
        Assert.NotNull(Scenes.Find("BANNER"));
        TestGame.Click("ButtonMarket");
        Assert.Equal(new[] { "money_small", "money_medium", "noads" }, AdvancedBilling.instance.ProductList.Select(p => p.SKU));
        // A float joined to a string is formatted with the current culture, so the expected text
        // is built the same way instead of hard-coding a decimal separator.
        Assert.Equal("Buy for " + 2.99f + "$", TestGame.Text("textPrices2"));

        // Lets the following purchase succeed, so buying "noads" stores the flag, turns ads off
        // and hides the banner, while money stays at the seeded 1000.
        AndroidInAppPurchaseManager.Client.AllowNextPurchase();
        TestGame.Click("buttonPurchases2");
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.False(VersionController.IsAdsEnabled);
        Assert.Null(Scenes.Find("imageNoAds1"));
        Assert.Null(Scenes.Find("BANNER"));
        Assert.True(TestGame.Logged("GoogleMobileAd: banner 1 hidden"));
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
    }

    /// <summary>
    /// The first call shows at once; then one only after 60 s of scene time since the last
    /// (shown at 10 s: not at 65 s, at 71 s); in a new scene the 60 s count from its start.
    /// </summary>
    [Fact]
    public void InterstitialTimerWaitsSixtySecondsOfSceneTime()
    {
        Menu(RuntimePlatform.Android, VersionController.Versions.FREE);
        PlayerPrefs.SetInt("keyRated", 1);
        // Scene times for each click, paired with the cumulative count expected after it: 10 s
        // shows the first, 65 s is only 55 s later and shows nothing, and 71 s is 61 s later and
        // shows the second.
        int[] at = { 10, 65, 71 };
        int[] shown = { 1, 1, 2 };
        for (int i = 0; i < at.Length; i++)
        {
            // Subtracting the current scene time lands each click exactly on its target, even
            // though the previous pass has already moved time on by 0.1 s plus the menu's start.
            EngineHost.Run(at[i] - Time.timeSinceLevelLoad);
            TestGame.Click("ButtonCars");
            Assert.Equal(shown[i], Shown("interstitial"));
            EngineHost.Run(0.1f);
            TestGame.Click("ButtonBackCars");
        }

        // After the reload, 30 s of scene time is too early (the count stays 2), and a further
        // 31.5 s puts it past 60 s, so the third is shown.
        SceneManager.LoadScene("Menu");
        EngineHost.Frame();
        TestGame.Click("ButtonSkip");
        EngineHost.Run(30);
        TestGame.Click("ButtonCars");
        Assert.Equal(2, Shown("interstitial"));
        TestGame.Click("ButtonBackCars");
        EngineHost.Run(31.5f);
        TestGame.Click("ButtonCars");
        Assert.Equal(3, Shown("interstitial"));
    }
}
