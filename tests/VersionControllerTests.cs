/*
 * Builds a Canvas in the Start scene that carries VersionController, BannerInstance, AdvancedAds
 * and AdvancedBilling. Against it the tests check the ads switch, the platform popups, the banner
 * spacing and the object's survival across scene loads. Kept is the scene builder passed to
 * TestGame.Scene, and it stores the BannerInstance in the static banner field so tests can inspect
 * the panels it moves. Each test rebuilds the scene, so the field points at the current scene's
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules of VersionController, on a kept object like the Menu scene's.</summary>
public class VersionControllerTests
{
    static BannerInstance banner;

    static void Kept()
    {
        var kept = new GameObject("Canvas", typeof(RectTransform));
        kept.AddComponent<VersionController>();
        banner = kept.AddComponent<BannerInstance>();
        banner.CANVASSCALER = kept.AddComponent<UnityEngine.UI.CanvasScaler>();
        banner.BANNER = Child("BANNER", kept);
        // The banner is 150 high and starts hidden. Showing it must push the content panels up by
        // that height.
        banner.BANNER.sizeDelta = new Vector2(0, 150);
        banner.BANNER.gameObject.SetActive(false);
        banner.CONTENT = Child("CONTENT", kept);
        banner.listBG = new[] { Child("ListBG", kept) };
        kept.AddComponent<AdvancedAds>();
        kept.AddComponent<AdvancedBilling>();
    }

    /// <summary>
    /// Children get a RectTransform so their offsetMin can be read and changed.
    /// </summary>
    static RectTransform Child(string name, GameObject parent)
    {
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent.transform);
        return child.GetComponent<RectTransform>();
    }

    [Fact]
    public void AdsAreOnlyForTheFreeVersionWithoutNoAds()
    {
        TestGame.Scene("Start", Kept);
        Assert.True(VersionController.IsAdsEnabled);
        // Ads need both the free version and no noads flag. Deleting the key lets the PAID case be
        // checked on its own.
        PlayerPrefs.SetInt("noads", 1);
        Assert.False(VersionController.IsAdsEnabled);
        PlayerPrefs.DeleteKey("noads");
        VersionController.instance.version = VersionController.Versions.PAID;
        Assert.False(VersionController.IsAdsEnabled);
    }

    [Fact]
    public void MessagesReachThePlatformsPopup()
    {
        TestGame.Scene("Start", Kept);
        VersionController.Message("Title", "Text");
        Assert.True(TestGame.Logged("AndroidMessage: Title: Text"));
        // Reporting the platform as iPhone routes messages to the iOS popup instead of the Android
        // one.
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal(VersionController.Platforms.IOS, VersionController.Platform);
        VersionController.Message("Title", "Text");
        Assert.True(TestGame.Logged("IOSMessage: Title: Text"));
    }

    [Fact]
    public void TheShownBannerKeepsItsHeightFree()
    {
        TestGame.Scene("Start", Kept);
        VersionController.instance.BanerSpace(true);
        Assert.True(banner.BANNER.gameObject.activeSelf);
        Assert.Equal(150, banner.CONTENT.offsetMin.y);
        Assert.Equal(150, banner.listBG[0].offsetMin.y);
        VersionController.instance.BanerSpace(false);
        Assert.False(banner.BANNER.gameObject.activeSelf);
        Assert.Equal(0, banner.CONTENT.offsetMin.y);
        Assert.Equal(0, banner.listBG[0].offsetMin.y);
    }

    [Fact]
    public void TheKeptObjectOutlivesLoadsAndDropsWhatWasParked()
    {
        TestGame.Scene("Start", Kept);
        VersionController first = VersionController.instance;
        // Anything parented under CONTENT is gone after the reload, while the controller stays the
        // same single instance.
        var parked = new GameObject("Loading");
        parked.transform.SetParent(banner.CONTENT);
        SceneManager.LoadScene("Start");
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.True(parked == null);
        Assert.Same(first, VersionController.instance);
        Assert.Single(Object.FindObjectsOfType<VersionController>());
        Assert.True(GoogleMobileAd.IsInited);
    }
}
