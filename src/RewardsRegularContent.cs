/*
 * Drives one regular reward slot of type TIME, AD or VIDEOAD. A TIME slot pays startReward times
 * one more than the stored claim count, then counts down a cooldown picked from Durations by that
 * count. AD and VIDEOAD slots pass the click to AdsSystem, whose ad callbacks later call Activate
 * and ClaimReward. The claim count and the claim time are static PlayerPrefs keys, so all TIME
 * slots share them.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardsRegularContent : MonoBehaviour {

    private RewardsRegular.RewardsRegularItem reward;
    private static string keyRewardTimeCount = "RewardsRegularTimeCount";
    private static string keyRewardDate = "RewardsRegularTime";

    public Button buttonClaim;
    public Image imageGlow;
    public Image imageSunburst;
    public Text textName;
    public Text textClaim;
    public Text textBust;

    private bool rewardTimer;
  

    private void Update() {
        RewardTimer();
    }

    public void Init(RewardsRegular.RewardsRegularItem item) {
        reward = item;
        textName.text = reward.type == RewardRegularType.TIME ? ScriptLocalization.rewardTimeReward : (reward.type == RewardRegularType.AD ? ScriptLocalization.rewardAdRewards : ScriptLocalization.rewardVideoAdRewards);
        buttonClaim.onClick.RemoveAllListeners();
        buttonClaim.onClick.AddListener(() => { ButtonReward(); }); 
        switch (reward.type) {
            // A TIME slot can be claimed on first use or once its cooldown has run out; TimeSaved
            // is not read while the count is 0. AD is left unchanged, because AdsSystem sets it
            // from interstitial readiness.
            case RewardRegularType.TIME: Activate(TimeRewardsCount == 0 || CountTimer.Ticks < 0 ? RewardRegularState.CLAIM : RewardRegularState.TIMER); break;
            case RewardRegularType.AD: break;
            case RewardRegularType.VIDEOAD: Activate(GoogleMobileAd.IsRewardedVideoReady ? RewardRegularState.CLAIM : RewardRegularState.LOADING); break;
        }
    }

    public void Activate(RewardRegularState state) {
        rewardTimer = state == RewardRegularState.TIMER;
        buttonClaim.interactable = state == RewardRegularState.CLAIM;
        imageGlow.gameObject.SetActive(state == RewardRegularState.CLAIM);
        imageSunburst.color = state == RewardRegularState.CLAIM ? new Color(1f, 0.6431373f, 0f, 0.5f) : new Color(1f, 1f, 1f, 0.2f);
        textClaim.text = state == RewardRegularState.CLAIM ? ScriptLocalization.rewardClaim : (state == RewardRegularState.LOADING ? ScriptLocalization.rewardLoading + "..." : string.Empty);
        switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name) {
            case "Menu":
                // reward is null when AdsSystem calls Activate before Init, and the multiplier
                // label is then left unchanged.
                if (reward != null) { 
                    textBust.text = reward.type == RewardRegularType.TIME && TimeRewardsCount > 0 ? "x" + (TimeRewardsCount + 1) : string.Empty;
                }
                break;
            case "Game": textBust.text = "x1.5"; break;
        }
    }

    private void RewardTimer() {
        if (rewardTimer) {
            if (CountTimer.Ticks >= 0) {
                textClaim.text = new DateTime().Add(CountTimer).ToLongTimeString();
            }
        }
    }

    private void ButtonReward() {
        switch (reward.type) {
            case RewardRegularType.TIME: {
                    // The count goes up after paying, so the payout uses the old count while the
                    // new cooldown uses the new one. Example: startReward 100 and count 1 pay 200,
                    // the count becomes 2, and the next wait is 30 minutes.
                    TimeSaved = NetworkTime.RealTime;
                    Activate(RewardRegularState.TIMER);
                    ClaimReward();
                    TimeRewardsCount++;
                    break;
                }
            case RewardRegularType.AD: AdsSystem.RewardedAd(); break;
            case RewardRegularType.VIDEOAD: AdsSystem.RewardedVideoAd(); break;
        }
    }

    public void ClaimReward() {
        UIMenuManager.instance.CurrencyTransfer(RewardValue);
        VersionController.Message(ScriptLocalization.rewardCongratulations, ScriptLocalization.rewardEarned + " " + RewardValue + "$");
    }

    private int RewardValue {
        get {
            return reward.type == RewardRegularType.TIME ? (TimeRewardsCount + 1) * reward.startReward : reward.startReward;
        }
    }

    private static int TimeRewardsCount {
        get { return PlayerPrefs.GetInt(keyRewardTimeCount); }
        // Capped at 3, the last Durations index, so payouts top out at four times startReward and
        // the wait at one hour.
        set { PlayerPrefs.SetInt(keyRewardTimeCount, value < Durations.Length ? value : Durations.Length - 1); }
    }

    private static TimeSpan[] Durations {
        get {
            return new TimeSpan[] {
                new TimeSpan(0, 5, 0),
                new TimeSpan(0, 10, 0),
                new TimeSpan(0, 30, 0),
                new TimeSpan(1, 0, 0)
            };
        }
    }

    public TimeSpan CountTimer {
        get {
            TimeSpan remaining = TimeSaved.Add(Durations[TimeRewardsCount]) - NetworkTime.RealTime;
            // Switching to CLAIM clears rewardTimer, so the per-frame countdown stops once the
            // time is up.
            if (remaining.Ticks < 0) { Activate(RewardRegularState.CLAIM); }
            return remaining;
        }
    }

    private DateTime TimeSaved {
        get { return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(keyRewardDate))); }
        set { PlayerPrefs.SetString(keyRewardDate, value.ToBinary().ToString()); }
    }

    [ContextMenu("Claim")]
    private void Claim() {
        // Context-menu action that clears the claim count, so the next Init shows CLAIM.
        PlayerPrefs.DeleteKey(keyRewardTimeCount);
    }

    [ContextMenu("Loading")]
    private void Loading() {
        Activate(RewardRegularState.LOADING);
    }

}
