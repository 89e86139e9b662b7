/*
 * Exercises the rewards panel opened from the Menu: daily rewards gated by network time, and
 * regular rewards for waiting, for a rewarded video and for a clicked interstitial. Tests steer
 * time by rewriting the saved claim moments, RewardsDaily.TimeSaved for the daily streak and the
 * RewardsRegularTime preference for the time reward. Reopen then closes and reopens the panel so
 * it reads the new state. Countdown labels are compared through Clock, so the expected text
 * follows the current culture's long time format.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>J10 daily rewards over network time, J11 regular rewards; the streak and time-reward rules.</summary>
public class RewardsTests
{
    /// <summary>What a countdown label shows for this much time left.</summary>
    static string Clock(TimeSpan left) { return new DateTime().Add(left).ToLongTimeString(); }

    static void Reopen()
    {
        TestGame.Click("ButtonDailyBack");
        TestGame.Click("ButtonDailyOpen");
    }

    /// <summary>The last daily claim happened this many hours earlier.</summary>
    static void DailyClaimedHoursAgo(int hours)
    {
        // Hours are counted back from network time, the same clock the panel compares against.
        RewardsDaily.TimeSaved = NetworkTime.RealTime.AddHours(-hours);
        Reopen();
    }

    [Fact]
    public void DailyRewardsOpenOverNetworkTimeAndPayTheDay()
    {
        TestGame.Menu(1000);
        Assert.Null(Scenes.Find("rewardPanel"));
        TestGame.Click("ButtonDailyOpen");
        Assert.NotNull(Scenes.Find("rewardPanel"));
        Assert.Equal("Claim", TestGame.Text("DailyDay1ClaimText"));
        Assert.Equal("Locked", TestGame.Text("DailyDay2ClaimText"));
        Assert.Equal("Locked", TestGame.Text("DailyDay7ClaimText"));

        TestGame.Click("DailyDay1Claim");
        // Day 1 pays 1000, so the starting 1000 becomes 2000.
        Assert.Equal(2000, PlayerPrefs.GetInt("money"));
        Assert.True(TestGame.Logged("AndroidMessage: Congratulations!: You earned 1000$"));
        EngineHost.Run(1.5f);
        Assert.Equal("✓", TestGame.Text("DailyDay1ClaimText"));
        // After 1.5 s the next day's slot shows the 24-hour wait minus one elapsed second,
        // 23:59:59, and it cannot be clicked.
        Assert.Equal(Clock(new TimeSpan(23, 59, 59)), TestGame.Text("DailyDay2ClaimText"));
        Assert.False(EngineHost.Click(Scenes.Find("DailyDay2Claim")));

        TestGame.Click("ButtonDailyBack");
        // With an unreachable time server, opening the panel fails with the no-internet popup, and
        // network time still stays within an hour of UTC.
        PlayerPrefs.SetString("NtpServer", "no-such-host.invalid");
        TestGame.Click("ButtonDailyOpen");
        Assert.True(TestGame.Logged("AndroidMessage: No internet connection: Please enable the internet connection"));
        Assert.Null(Scenes.Find("rewardPanel"));
        Assert.InRange(NetworkTime.RealTime, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(1));
    }

    [Fact]
    public void RegularRewardsPayForTimeVideoAndAClickedAd()
    {
        TestGame.Menu(0);
        TestGame.Click("ButtonDailyOpen");
        TestGame.Click("RegularTimeClaim");
        // The first time claim pays 100 and starts a 10-minute wait, which shows as 0:09:59 after
        // 1.5 s.
        Assert.Equal(100, PlayerPrefs.GetInt("money"));
        EngineHost.Run(1.5f);
        Assert.Equal(Clock(new TimeSpan(0, 9, 59)), TestGame.Text("RegularTimeClaimText"));

        TestGame.Click("RegularVideoClaim");
        Assert.True(TestGame.Logged("rewarded video shown"));
        EngineHost.Frame();
        // The video pays 500 one frame after it is shown, taking money from 100 to 600. Its label
        // reads Loading... for one frame before it returns to Claim.
        Assert.Equal(600, PlayerPrefs.GetInt("money"));
        Assert.Equal("Loading...", TestGame.Text("RegularVideoClaimText"));
        EngineHost.Frame();
        Assert.Equal("Claim", TestGame.Text("RegularVideoClaimText"));

        Assert.Equal("Claim", TestGame.Text("RegularAdClaimText"));
        TestGame.Click("RegularAdClaim");
        Assert.True(TestGame.Logged("interstitial shown"));
        Assert.Equal("Loading...", TestGame.Text("RegularAdClaimText"));
        // Showing the interstitial alone pays nothing. Clicking the slot again with the ad tapped
        // pays 250, from 600 to 850.
        EngineHost.Run(0.1f);
        Assert.Equal(600, PlayerPrefs.GetInt("money"));
        TestGame.Click("RegularAdClaim");
        Assert.True(GoogleMobileAd.ClickInterstitial());
        EngineHost.Frame();
        Assert.Equal(850, PlayerPrefs.GetInt("money"));
    }

    /// <summary>An interstitial tapped in the Menu before the rewards panel was opened pays nothing and resumes the Menu.</summary>
    [Fact]
    public void AnInterstitialTappedOutsideTheAdSlotPaysNothing()
    {
        TestGame.Menu(0);
        TestGame.Click("ButtonCars");
        // The ad is tapped while the Cars screen is open, outside the rewards panel's ad slot.
        Assert.True(GoogleMobileAd.ClickInterstitial());
        EngineHost.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        Assert.DoesNotContain(TestGame.Log, line => line.StartsWith("Exception"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Scenes.Find<AudioSource>("MenuMusic").isPlaying);
    }

    /// <summary>
    /// The streak: the next day after one period, a car on day 4 (the next locked one, selected),
    /// back to day 1 after two periods, and money instead of a car once no car may be given.
    /// </summary>
    [Fact]
    public void DailyStreakGivesACarOnDayFourAndRestartsAfterAMissedDay()
    {
        TestGame.Menu(0);
        TestGame.Click("ButtonDailyOpen");
        TestGame.Click("DailyDay1Claim");
        // 30 hours is past one daily period but short of two, so the streak moves on to the next
        // day.
        DailyClaimedHoursAgo(30);
        TestGame.Click("DailyDay2Claim");
        DailyClaimedHoursAgo(30);
        TestGame.Click("DailyDay3Claim");
        // Days 1 to 3 together pay 6000, starting from zero.
        Assert.Equal(6000, PlayerPrefs.GetInt("money"));
        DailyClaimedHoursAgo(30);
        Assert.Equal("?", TestGame.Text("DailyDay4Reward"));
        TestGame.Click("DailyDay4Claim");
        EngineHost.Run(0.1f);
        Assert.True(TestGame.Logged("You won a new car!: " + ContentManager.NamesCar[1]));
        Assert.Equal(1, PlayerPrefs.GetInt("opencar1"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectcar"));
        Assert.Equal(1, ChangeItem.instance.CurrentCarID);
        // Day 4 opens car 1 and selects it in both the preferences and ChangeItem, and money stays
        // at 6000.
        Assert.Equal(6000, PlayerPrefs.GetInt("money"));

        // 50 hours spans two periods, which resets the streak to day 1.
        DailyClaimedHoursAgo(50);
        Assert.Equal("Claim", TestGame.Text("DailyDay1ClaimText"));
        Assert.Equal("Locked", TestGame.Text("DailyDay2ClaimText"));

        // On day 4 again with the car rewards used up: the slot turns to money and pays its own.
        PlayerPrefs.SetInt("RewardedDay", 3);
        PlayerPrefs.SetInt("CarRewardsCount", 3);
        DailyClaimedHoursAgo(30);
        // The money amount is written with a space as the thousands separator.
        Assert.Equal("4 000", TestGame.Text("DailyDay4Reward"));
        TestGame.Click("DailyDay4Claim");
        Assert.Equal(6000 + 4000, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, PlayerPrefs.GetInt("opencar2"));
    }

    /// <summary>The time reward pays 100, 200, 300, 400, then stays at 400; the waits grow 10 min, 30 min, 1 h.</summary>
    [Fact]
    public void TimeRewardGrowsThenStaysAtItsCap()
    {
        TestGame.Menu(0);
        TestGame.Click("ButtonDailyOpen");
        // Totals are cumulative: 100, +200, +300, +400, +400 reaches 1400. After each claim the
        // stored claim time is moved back by that step's wait, so the next claim is open at once.
        int[] paid = { 100, 300, 600, 1000, 1400 };
        int[] waitMinutes = { 10, 30, 60, 60, 60 };
        for (int i = 0; i < paid.Length; i++)
        {
            TestGame.Click("RegularTimeClaim");
            Assert.Equal(paid[i], PlayerPrefs.GetInt("money"));
            Assert.False(EngineHost.Click(Scenes.Find("RegularTimeClaim")));
            EngineHost.Run(1.5f);
            Assert.Equal(Clock(TimeSpan.FromMinutes(waitMinutes[i]) - TimeSpan.FromSeconds(1)), TestGame.Text("RegularTimeClaimText"));
            // The claim moment is stored as DateTime.ToBinary text, so it is parsed, moved back
            // and written in the same form.
            DateTime claimed = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("RewardsRegularTime")));
            PlayerPrefs.SetString("RewardsRegularTime", claimed.AddMinutes(-waitMinutes[i]).ToBinary().ToString());
            Reopen();
        }
        // Once the reward stops growing at its fourth step, the bonus label reads x4.
        Assert.Equal("x4", TestGame.Text("RegularTimeBust"));
    }
}
