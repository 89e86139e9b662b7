using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J9 market: prices, purchases (paid only when the test allows it), restore; the ads-off rules.</summary>
public class MarketTests
{
    /// <summary>The example's Menu after the intro on this platform, for a player with a nickname.</summary>
    static void Menu(RuntimePlatform platform, int money, bool noAds = false)
    {
        TestGame.Fresh();
        PlayerPrefs.SetString("nickname", "Tester");
        PlayerPrefs.SetInt("money", money);
        if (noAds) PlayerPrefs.SetInt("noads", 1);
        Scenes.Register();
        EngineHost.Platform = platform;
        EngineHost.Boot();
        EngineHost.Frame();
        TestGame.Click("ButtonSkip");
        EngineHost.Run(1.5f);
    }

    static string BuyFor(float price) { return "Buy for " + price + "$"; }

    [Fact]
    public void MarketShowsPricesAndOnlyAPaidPurchaseAddsMoney()
    {
        TestGame.Menu(1000);
        TestGame.Click("ButtonMarket");
        Assert.Equal(BuyFor(0.99f), TestGame.Text("textPrices0"));
        Assert.Equal(BuyFor(1.99f), TestGame.Text("textPrices1"));
        Assert.Equal(BuyFor(4.99f), TestGame.Text("textPrices2"));
        Assert.Null(Scenes.Find("buttonRestore"));

        TestGame.Click("buttonPurchases0");
        Assert.True(TestGame.Logged("purchase money_small: Payment not made"));
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));

        AndroidInAppPurchaseManager.Client.AllowNextPurchase();
        TestGame.Click("buttonPurchases0");
        Assert.Equal(6000, PlayerPrefs.GetInt("money"));
        Assert.Equal("$ 6000", TestGame.Text("textStatusMoney"));
    }

    [Fact]
    public void RestoreOnIPhoneGivesBackOnlyTheAdsOff()
    {
        Menu(RuntimePlatform.IPhonePlayer, 1000);
        // Bought before (another install): the store still lists them.
        AndroidInAppPurchaseManager.Client.Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = "money_small" });
        AndroidInAppPurchaseManager.Client.Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = "noads" });
        TestGame.Click("ButtonMarket");
        Assert.NotNull(Scenes.Find("imageNoAds1"));
        TestGame.Click("buttonRestore");

        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
        Assert.Null(Scenes.Find("imageNoAds1"));
        Assert.True(TestGame.Logged("IOSMessage: Completed successful"));
    }

    /// <summary>
    /// Ads-off bought in an earlier run stays in force: no banner, no no-ads images, no
    /// interstitial on load, and the iPhone market sells the three money packs instead.
    /// </summary>
    [Fact]
    public void AdsOffFromAnEarlierRunStaysInForce()
    {
        Menu(RuntimePlatform.IPhonePlayer, 1000, noAds: true);
        Assert.Null(Scenes.Find("imageNoAds0"));
        Assert.Null(Scenes.Find("BANNER"));
        TestGame.Click("ButtonMarket");
        Assert.Equal(BuyFor(4.99f), TestGame.Text("textPrices2"));
        AndroidInAppPurchaseManager.Client.AllowNextPurchase();
        TestGame.Click("buttonPurchases2");
        Assert.Equal(31000, PlayerPrefs.GetInt("money"));

        PlayerPrefs.SetInt("opencar0", 1);
        PlayerPrefs.SetInt("openarena0", 1);
        TestGame.Click("ButtonBackMarket");
        TestGame.Click("ButtonStart");
        TestGame.Click("ButtonStartDerby");
        EngineHost.Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(TestGame.Logged("GoogleMobileAd: banner"));
        Assert.False(TestGame.Logged("interstitial shown"));
    }
}
