/*
 * Shows one daily reward slot. Init fills in the amount, day label and coin or car icon from its
 * item, and Activate applies a state's button, text and colours. While the slot is in TIMER,
 * Update rewrites the button text every frame from the owner's countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;

public class RewardsDailyContent : MonoBehaviour {

    public Image imageGlow;
    public Image imageSunburst;
    public Image imageCoins;
    public Image imageCar;
    public Button buttonClaim;
    public Text textDays;
    public Text textReward;
    public Text textButtonClaim;

    private bool rewardTimer;

    private void Update() {
        RewardTimer();
    }

    public void Init(RewardsDaily.RewardsDailyItem reward) {
        // Thousands are grouped with a space, so 12000 shows as "12 000" and 500 as "500". A car
        // reward shows "?".
        textReward.text = reward.rewardType == RewardDailyType.MONEY ? reward.moneyOrCarId.ToString("#,0", new System.Globalization.NumberFormatInfo { NumberGroupSeparator = " " }) : "?";
        textDays.text = ScriptLocalization.rewardDay + " " + reward.day;
        imageCoins.gameObject.SetActive(reward.rewardType == RewardDailyType.MONEY);
        imageCar.gameObject.SetActive(reward.rewardType == RewardDailyType.CAR);
    }

    public void Activate(RewardDailyState state) {
        // Only TIMER turns on the countdown in Update, and only CLAIM makes the button clickable.
        rewardTimer = state == RewardDailyState.TIMER;
        buttonClaim.interactable = state == RewardDailyState.CLAIM;
        imageGlow.gameObject.SetActive(state == RewardDailyState.CLAIM);
        // TIMER leaves the text empty for RewardTimer to fill.
        textButtonClaim.text = state == RewardDailyState.CLAIM ? ScriptLocalization.rewardClaim : (state == RewardDailyState.LOCKED ? ScriptLocalization.rewardLocked : (state == RewardDailyState.RECEIVED ? '✓'.ToString(): string.Empty));
        textButtonClaim.color = state == RewardDailyState.CLAIM ? new Color(1f, 0.6431373f, 0f, 1f) : (state == RewardDailyState.RECEIVED ? new Color(0f, 0.52156866f, 0.10980392f, 1f) : Color.white);
        imageSunburst.color = state == RewardDailyState.CLAIM ? new Color(1f, 0.6431373f, 0f, 0.5f) : (state == RewardDailyState.RECEIVED ? new Color(0f, 0.52156866f, 0.10980392f, 0.2f) : new Color(1f, 1f, 1f, 0.2f));
    }

    private void RewardTimer() {
        if (rewardTimer) {
            // Reading CountTimer once it is negative recomputes every slot's state, which moves
            // this slot out of TIMER and stops the countdown. The remaining time is printed as a
            // time of day in the current culture's long format.
            if (RewardsDaily.instance.CountTimer.Ticks >= 0) {
                textButtonClaim.text = new DateTime().Add(RewardsDaily.instance.CountTimer).ToLongTimeString();
            }
        }
    }

}
