/*
 * Drives the Game scene through the end of a race and checks what the player sees and is paid.
 * Each test starts from TestGame.Game. Racing then advances the engine and writes the player's
 * score straight into its Scores component, so the tables and payouts depend on that number alone.
 * CarCamera reaches the player's car through the main camera's RCCCarCamera, and the finish test
 * also drives that camera to force the switch to the next target.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>J17 results: score popups, car timer, results table, finish, payout with the video multiplier.</summary>
public class ResultsTests
{
    static RCCCarCamera CarCamera() { return Camera.main.GetComponent<RCCCarCamera>(); }

    /// <summary>The player's race has run into the countdown (HUD shown) with this score.</summary>
    static void Racing(int score)
    {
        EngineHost.Run(2.5f);
        CarCamera().Player.GetComponent<Scores>().pScore = score;
    }

    [Fact]
    public void ScorePopupsStackAndTheCarTimerCountsDown()
    {
        TestGame.Game();
        Racing(0);
        UIManager ui = UIManager.instance;
        ui.ScoresAnimation("", 30, 1);
        ui.ScoresAnimation("", 120, 1);
        ScoresAnimation[] popups = Object.FindObjectsOfType<ScoresAnimation>();
        // Two popups raised back to back stack upward: the first sits at y 30 and the second one
        // step higher at 60, so the sorted heights must be exactly 30, 60.
        Assert.Equal(new float[] { 30, 60 }, popups.Select(p => p.transform.localPosition.y).OrderBy(y => y));
        EngineHost.Frame();
        // The text of the 120-point popup is read one frame later and carries a leading space and
        // a plus sign.
        Assert.Contains(popups, p => p.textComponent.text == " +120");
        EngineHost.Run(1);
        Assert.Empty(Object.FindObjectsOfType<ScoresAnimation>());

        var car = CarCamera().Player.GetComponent<RCCCarControllerV2>();
        // The label counts down from 60: 15.2 seconds elapsed gives 60 - 15.2 = 44.8, shown as 45
        // in white.
        car.carTimeTimer = 15.2f;
        ui.DefineCurCarTimer(car);
        Assert.Equal("45", TestGame.Text("carTimer"));
        Assert.Equal(Color.white, ui.carTimer.color);
        // At 40 seconds the label reads 20, and at that moment its colour has alpha 0.
        car.carTimeTimer = 40;
        ui.DefineCurCarTimer(car);
        Assert.Equal("20", TestGame.Text("carTimer"));
        Assert.Equal(0, ui.carTimer.color.a);
    }

    [Fact]
    public void TableSortsHighestFirstAndTheLastCarStandingFinishes()
    {
        TestGame.Game();
        Racing(95);
        Scores player = CarCamera().Player.GetComponent<Scores>();
        Scores[] others = Object.FindObjectsOfType<Scores>().Where(c => c != player).ToArray();
        // One entry per rival, so three other cars are expected. The resulting order is the
        // player's 95, then 40, 25, 10, which ranks others[1] second and others[0] fourth.
        int[] points = { 10, 40, 25 };
        for (int i = 0; i < others.Length; i++) others[i].pScore = points[i];
        UIManager.instance.CountScoreInit();
        UIManager.instance.CountScoresTable();
        Assert.Equal("1. " + player.pName + " 95", TestGame.Text("scorePlaces0"));
        Assert.Equal("2. " + others[1].pName + " 40", TestGame.Text("scorePlaces1"));
        Assert.Equal("4. " + others[0].pName + " 10", TestGame.Text("scorePlaces3"));

        EngineHost.Run(6);
        // Untagging every rival leaves the player as the last car standing. Shortening the
        // camera's target-change delay lets the switch happen within the 0.2 s run, and the switch
        // replaces the HUD with the finish screen.
        foreach (Scores other in others) other.gameObject.tag = "Untagged";
        CarCamera().TimeToChangeNextTarget = 0.1f;
        CarCamera().timeToChange = true;
        EngineHost.Run(0.2f);
        Assert.NotNull(Scenes.Find("FinishUI"));
        Assert.Null(Scenes.Find("HUDUI"));
        Assert.Equal(player.pName, TestGame.Text("playerNames0"));
        // Row 2 of the finish table is third place, the rival with 25.
        Assert.Equal("25", TestGame.Text("scores2"));
        TestGame.Click("ButtonSpectate");
        Assert.Null(Scenes.Find("FinishUI"));
        // Pausing from the spectate view brings back the finish screen, not the pause menu, and
        // time keeps running at scale 1.
        TestGame.Click("ButtonPause");
        Assert.NotNull(Scenes.Find("FinishUI"));
        Assert.Null(Scenes.Find("PauseUI"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuPayoutUsesTheVideoMultiplier()
    {
        TestGame.Game();
        Racing(95);
        TestGame.Click("ButtonPause");
        TestGame.Click("videoRewardClaim");
        EngineHost.Frame();
        Assert.True(TestGame.Logged("AndroidMessage: Congratulations: Earned x1.5 multiplier"));
        Assert.Null(Scenes.Find("videoReward"));
        TestGame.Click("ButtonMenu");
        // 95 points at x1.5 make 142.5, stored as 142 money.
        Assert.Equal(142, PlayerPrefs.GetInt("money"));
        EngineHost.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Restart pays the score at x1; the video watched in the pause menu keeps the game paused and
    /// makes the next payout x1.5, for that race only.
    /// </summary>
    [Fact]
    public void RestartPaysTheScoreAndTheMultiplierLastsOneRace()
    {
        TestGame.Game();
        int[] paid = { 95, 95 + 142, 95 + 142 + 95 };
        for (int race = 0; race < 3; race++)
        {
            Racing(95);
            TestGame.Click("ButtonPause");
            if (race == 1)
            {
                TestGame.Click("videoRewardClaim");
                EngineHost.Run(0.1f);
                Assert.Equal(0, Time.timeScale);
                Assert.NotNull(Scenes.Find("menuPauseUI"));
            }
            TestGame.Click("ButtonRestart");
            Assert.Equal(paid[race], PlayerPrefs.GetInt("money"));
            EngineHost.Frame();
        }
    }
}
