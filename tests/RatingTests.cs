/*
 * Checks when each rating prompt appears. On the default platform these are the menu's rate
 * button, which opens the store page, and the stars panel shown on return from a race. On iPhone
 * either the popup or a review request appears, chosen by system version. BackFromARace makes each
 * return, PickStars taps the star row, and StorePages counts the store-page lines in the test log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J13 rating: the Android stars panel, the iOS popup and review prompt, the store page from the menu.</summary>
public class RatingTests
{
    /// <summary>A race, then back to the Menu through the pause menu.</summary>
    static void BackFromARace()
    {
        SceneManager.LoadScene("Game");
        EngineHost.Run(2.1f);
        TestGame.Click("ButtonPause");
        TestGame.Click("ButtonMenu");
        EngineHost.Run(0.1f);
    }

    /// <summary>A tap on the star row that picks this many stars (row 500 wide, padding 20 and 20).</summary>
    static void PickStars(int stars)
    {
        GameObject row = Scenes.Find("Stars");
        // Aims at the centre of the chosen star's fifth of the 460-wide inner row, measured from
        // the row's middle. For 2 stars: 1.5 / 5 * 460 - 230 = -92.
        float x = (stars - 0.5f) / 5 * 460 - 230;
        EngineHost.PointerDown(row, (Vector2)row.transform.position + new Vector2(x, 0));
    }

    static int StorePages() { return TestGame.Log.FindAll(line => line.Contains("MNAndroidNative: open store page")).Count; }

    [Fact]
    public void BackFromARaceTheStarsPanelAsksForARatingAndTheMenuOpensTheStore()
    {
        TestGame.Menu();
        TestGame.Click("ButtonRate");
        Assert.Equal(1, StorePages());
        Assert.Equal("market://details?id=com.example.game", MNAndroidNative.LastUrl);

        PlayerPrefs.SetInt("noads", 1); // no interstitial on the way back, whose close would start time again
        BackFromARace();
        Assert.NotNull(Scenes.Find("Stars"));
        Assert.Equal(0, Time.timeScale);
        // Two stars close the panel and restart time, but open no store page and leave keyRated at
        // 0. Five stars open the store and set keyRated, and after that no panel comes back.
        PickStars(2);
        TestGame.Click("_buttonRate");
        EngineHost.Frame();
        Assert.Null(Scenes.Find("Stars"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, StorePages());
        Assert.Equal(0, PlayerPrefs.GetInt("keyRated"));

        BackFromARace();
        PickStars(5);
        Assert.Equal(5, Scenes.Find<StarsPointer>("Stars").stars);
        TestGame.Click("_buttonRate");
        Assert.Equal(2, StorePages());
        Assert.Equal(1, PlayerPrefs.GetInt("keyRated"));
        EngineHost.Frame();
        Assert.Equal(1, Time.timeScale);

        BackFromARace();
        Assert.Null(Scenes.Find("Stars"));
    }

    [Fact]
    public void OnIPhoneThePopupBelow10_3AndTheReviewPromptThreeTimesFrom10_3()
    {
        TestGame.Fresh();
        PlayerPrefs.SetString("nickname", "Tester");
        Scenes.Register();
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        EngineHost.Boot();
        IOSNativeSettings.Instance.AppleId = "123456";
        ISN_Device.CurrentDevice.SystemVersion = "9.3";
        BackFromARace();
        // On a system version below 10.3 the popup appears, and answering Remind opens no page.
        IOSRateUsPopUp.Last.Answer(IOSDialogResult.REMIND);
        Assert.Null(SA.IOSNative.System.SharedApplication.LastUrl);

        ISN_Device.CurrentDevice.SystemVersion = "11.0";
        // From 10.3, each of the first three returns sends one review request and shows no popup.
        // The fourth shows the popup, whose Rated answer opens the write-review page, and no
        // prompt follows after that.
        for (int i = 0; i < 3; i++) BackFromARace();
        Assert.Equal(3, SKStoreReviewController.Requests);
        Assert.Null(IOSRateUsPopUp.Last);
        BackFromARace();
        Assert.Equal(3, SKStoreReviewController.Requests);
        IOSRateUsPopUp.Last.Answer(IOSDialogResult.RATED);
        Assert.Equal("itms-apps://itunes.apple.com/app/id123456?action=write-review", SA.IOSNative.System.SharedApplication.LastUrl);

        BackFromARace();
        Assert.Null(IOSRateUsPopUp.Last);
        Assert.Equal(3, SKStoreReviewController.Requests);
    }
}
