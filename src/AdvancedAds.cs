/*
 * Holds ad unit IDs for each platform and build version in a scene-wide singleton, and picks the
 * set that matches the running build from VersionController's static platform and version.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvancedAds : MonoBehaviour
{
    #region Static
    public bool canEditID;
    public static AdvancedAds instance;

    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate removes only this component, not its GameObject, so the first registered
            // instance stays the shared one.
            Destroy(this);
        }
    }
    #endregion

    public List<AdsVersion> adsVersion;
    public List<int> adsForced;

    #region Class getter
    /// <summary>
    /// Every entry is scanned, so the last match wins; with no match the result is a blank entry
    /// whose IDs are null.
    /// </summary>
    public AdsVersion CurrentAdID
    {
        get
        {
            AdsVersion ad = new AdsVersion();
            foreach (AdsVersion var in adsVersion)
            {
                if (var.PLATFORM == VersionController.Platform && var.VERSION == VersionController.Version)
                {
                    ad = var;
                }
            }
            return ad;
        }
    }
    #endregion

    [System.Serializable]
    public class AdsVersion
    {
        [HideInInspector]
        public string name;
        public VersionController.Platforms PLATFORM;
        public VersionController.Versions VERSION;
        public string BannerID;
        public string InterstitialID;
        public string RewardedVideoID;
    }
}
