/*
 * Runs a daily reward streak. Opening the panel first refreshes network time; then each slot is
 * marked received, claimable, counting down or locked, from the number of reward periods since the
 * last claim. Claiming pays money or a car, advances the stored day and saves the claim time, then
 * rebuilds every slot. The day, claim time, first-start flag and number of cars given live in
 * PlayerPrefs, so they persist across sessions.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardsDaily : MonoBehaviour {

    /// <summary>
    /// These are the PlayerPrefs keys for the streak state; keyDate holds the claim time as
    /// DateTime.ToBinary text.
    /// </summary>
    private static string keyDate = "RewardDailyTime";
    private static string keyDayStrick = "RewardedDay";
    private static string keyFirstStart = "FirstStart";
    private static string keyCarRewardsCount = "CarRewardsCount";

    public DurationSettings timeSettings;
    public List<RewardsDailyItem> rewards;
    public static RewardsDaily instance;

    /// <summary>
    /// Caps how many cars this reward may give; at 0, every car item turns into money.
    /// </summary>
    public int MaxCarRewardsCount;

    public GameObject rewardPanel;
    public Button buttonBack;
    public Button buttonOpen;

    [Serializable]
    public class DurationSettings {
        public int days;
        public int hours;
        public int minutes;
        public int seconds;
    }

    [Serializable]
    public class RewardsDailyItem {
        public RewardsDailyContent content;
        public int day;
        public RewardDailyType rewardType;
        public int moneyOrCarId;
    }

    private void Awake() {
        Init();
    }

    public void Init() {
        // A second instance removes only its own component, yet it still hides its panel and
        // rewires the buttons below.
        if (instance) {
            Destroy(this);
        } else {
            instance = this;
        }
        rewardPanel.SetActive(false);
        // Listeners are cleared before they are added, so repeated Init calls do not stack
        // handlers.
        buttonBack.onClick.RemoveAllListeners();
        buttonOpen.onClick.RemoveAllListeners();
        buttonBack.onClick.AddListener(() => {
            rewardPanel.SetActive(false);
        });
        buttonOpen.onClick.AddListener(() => {
            Open();
        });
    }

    private void Open() {
        // The button stays disabled until network time answers; the handler unsubscribes itself,
        // so each Open handles one update.
        buttonOpen.interactable = false;
        NetworkTime.OnUpdate += OnTimeUpdated;
        NetworkTime.UpdateTime();
    }

    private void OnTimeUpdated(bool isActive) {
        buttonOpen.interactable = true;
        NetworkTime.OnUpdate -= OnTimeUpdated;
        if (isActive) {
            // On success the regular rewards are rebuilt as well, because their timers also read
            // NetworkTime.RealTime.
            RewardsRegular.instance.InitRewards();
            instance.InitRewards();
        } else {
            VersionController.Message(ScriptLocalization.rewardFailedInternetConnection, ScriptLocalization.rewardEnableInternetConnection);
        }
    }

    private void InitRewards() {
        rewardPanel.SetActive(true);
        InitRewardsContent();
        CheckRewardsButtonsState();
    }

    private void InitRewardsContent() {
        foreach (RewardsDailyItem reward in rewards) {
            // A CAR item becomes MONEY when no car can be given. The change is written back to the
            // item, so later rebuilds of this list keep it as MONEY.
            reward.rewardType = reward.rewardType == RewardDailyType.CAR ? AvailableRewardedCar ? RewardDailyType.CAR : RewardDailyType.MONEY : RewardDailyType.MONEY;
            reward.content.Init(reward);
            reward.content.buttonClaim.onClick.RemoveAllListeners();
            // Each listener captures its own item and reads rewardType and moneyOrCarId at click
            // time.
            reward.content.buttonClaim.onClick.AddListener(() => {
                ClaimDailyReward(reward.rewardType, reward.moneyOrCarId);
            });
        }
    }

    private void CheckRewardsButtonsState() {
        // periods is the whole number of reward durations since the last claim. With a one-day
        // duration: 10 h gives 0 (TIMER), 30 h gives 1 (CLAIM), and 50 h gives 2, which resets the
        // streak to day 0. On first start, TimeSaved is not read, which matters because the key
        // may not exist yet.
        int periods = FirstStart ? 1 : Mathf.Abs((int)((NetworkTime.RealTime - TimeSaved).Ticks / RewardsDuration.Ticks));
        int countTimerState = periods > 1 ? 1 : periods;
        RewardDay = (FirstStart || periods > 1) ? 0 : RewardDay;
        for (int i = 0; i < rewards.Count; i++) {
            RewardDailyState state = RewardDailyState.RECEIVED;
            // Slots before the current day are RECEIVED and slots after it are LOCKED; the current
            // one is CLAIM or TIMER.
            if (i < RewardDay) {
                state = RewardDailyState.RECEIVED;
            } else if (i > RewardDay) {
                state = RewardDailyState.LOCKED;
            } else {
                state = (FirstStart || countTimerState == 1) ? RewardDailyState.CLAIM : RewardDailyState.TIMER;
                if (countTimerState > 1) {
                    UnityEngine.Debug.LogWarning("Rewards Period Over 2 Times! p=" + countTimerState);
                }
            }
            rewards[i].content.Activate(state);
        }
    }

    private void ClaimDailyReward(RewardDailyType type, int value) {
        // The state is saved before paying, so the next CheckRewardsButtonsState sees 0 periods
        // and shows TIMER for the new day; past the last item, RewardDay wraps to 0.
        FirstStart = false;
        RewardDay++;
        TimeSaved = NetworkTime.RealTime;
        switch (type) {
            case RewardDailyType.MONEY:
                UIMenuManager.instance.CurrencyTransfer(value);
                VersionController.Message(ScriptLocalization.rewardCongratulations, ScriptLocalization.rewardEarned + " " + value + "$");
                break;
            case RewardDailyType.CAR:
                if (AvailableRewardedCar) {
                    // The ID is read once and reused for the transfer, the message, the load and
                    // the selection.
                    int rewardedCarIndex = RewardedCarID;
                    UIMenuManager.instance.CarTransfer(true, rewardedCarIndex);
                    VersionController.Message(ScriptLocalization.rewardNewCar, ContentManager.NamesCar[rewardedCarIndex]);
                    ChangeItem.instance.LoadCar(rewardedCarIndex);
                    PlayerPrefs.SetInt("selectcar", rewardedCarIndex);
                    ReceivedCarsCount++;
                } else {
                    // With no car available, this pays the money amount of the second-to-last item
                    // instead. That needs at least two items. The call counts the day again.
                    RewardDay--;
                    ClaimDailyReward(RewardDailyType.MONEY, rewards[rewards.Count - 2].moneyOrCarId);
                }
                break;
            default:
                break;
        }
        InitRewardsContent();
        CheckRewardsButtonsState();
    }

    private bool AvailableRewardedCar {
        // True only for an index from 1 to the last car, and only while fewer than
        // MaxCarRewardsCount cars have been given.
        get { return RewardedCarID > 0 && RewardedCarID < ContentManager.NamesCar.Count && MaxCarRewardsCount > 0 && ReceivedCarsCount < MaxCarRewardsCount; }
    }

    public int ReceivedCarsCount {
        get { return PlayerPrefs.GetInt(keyCarRewardsCount); }
        set { PlayerPrefs.SetInt(keyCarRewardsCount, value); }
    }

    private int RewardedCarID {
        get {
            // Finds the highest owned car (opencarN == 1) and offers the next one. With five cars
            // and 0, 1 and 3 owned, it returns 4. With 0 and 4 owned, the top car is owned, so it
            // returns the highest unowned below it, 3. With all five owned it returns 5, which
            // AvailableRewardedCar rejects.
            int carID = 0;
            int maxIndex = ContentManager.NamesCar.Count - 1;
            for (int i = maxIndex; i >= 0; i--) {
                if (PlayerPrefs.GetInt("opencar" + i) == 1) {
                    carID = i;
                    break;
                }
            }
            if (carID == maxIndex) {
                for (int i = maxIndex - 1; i >= 0; i--) {
                    if (PlayerPrefs.GetInt("opencar" + i) == 0) {
                        return i;
                    }
                }
                return maxIndex + 1;
            } else {
                return carID + 1;
            }
        }
    }

    public static DateTime TimeSaved {
        get { return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(keyDate))); }
        set { PlayerPrefs.SetString(keyDate, value.ToBinary().ToString()); }
    }

    public int RewardDay {
        get { return PlayerPrefs.GetInt(keyDayStrick); }
        // Writing rewards.Count or more stores 0, which restarts the streak.
        set { PlayerPrefs.SetInt(keyDayStrick, value < rewards.Count ? value : 0); }
    }

    public bool FirstStart {
        // The flag is stored inverted (0 means true), so it starts true by default; a missing
        // claim time also counts as first start.
        get { return PlayerPrefs.GetInt(keyFirstStart) == 0 || !PlayerPrefs.HasKey(keyDate); }
        set { PlayerPrefs.SetInt(keyFirstStart, value ? 0 : 1); }
    }

    /// <summary>
    /// Time left until the next claim. When it goes negative, the button states are
    /// recomputed so the timer slot can turn to CLAIM.
    /// </summary>
    public TimeSpan CountTimer {
        get {
            TimeSpan remaining = TimeSaved.Add(RewardsDuration) - NetworkTime.RealTime;
            if (remaining.Ticks < 0) { CheckRewardsButtonsState(); }
            return remaining;
        }
    }

    public TimeSpan RewardsDuration {
        get {
            return new TimeSpan(timeSettings.days, timeSettings.hours, timeSettings.minutes, timeSettings.seconds);
        }
    }

    [ContextMenu("RUN")]
    public void RUN() {
        // Editor context-menu action that deletes the ownership keys for car indices 10 to 17,
        // which RewardedCarID then reads as not owned.
        PlayerPrefs.DeleteKey("opencar10");
        PlayerPrefs.DeleteKey("opencar11");
        PlayerPrefs.DeleteKey("opencar12");
        PlayerPrefs.DeleteKey("opencar13");
        PlayerPrefs.DeleteKey("opencar14");
        PlayerPrefs.DeleteKey("opencar15");
        PlayerPrefs.DeleteKey("opencar16");
        PlayerPrefs.DeleteKey("opencar17");
    }
}
