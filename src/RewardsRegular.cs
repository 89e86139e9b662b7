using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the regular reward slots. AdsSystem addresses the slot at index 1 as the rewarded video
/// slot and index 2 as the AD slot, so list order matters.
/// </summary>
public class RewardsRegular : MonoBehaviour {

    public List<RewardsRegularItem> rewards;
    public static RewardsRegular instance;

    [Serializable]
    public class RewardsRegularItem {
        public RewardsRegularContent content;
        public  RewardRegularType type;
        public int startReward;
    }

    private void Awake() {
        Init();
    }

    /// <summary>
    /// The first instance becomes the singleton. Later ones remove their own component.
    /// </summary>
    private void Init() {
        if (instance) {
            Destroy(this);
        } else {
            instance = this;
        }
    }

    public void InitRewards() {
        foreach (RewardsRegularItem reward in rewards) {
            reward.content.Init(reward);
        }
    }

}
