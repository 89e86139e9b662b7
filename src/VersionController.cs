using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Platform and version of the build, kept across scenes on the Menu scene's object together with
/// BannerInstance, AdvancedAds and AdvancedBilling. Starts billing and network time, and runs the
/// ads start-up on every scene load.
/// </summary>
public class VersionController : MonoBehaviour
{
    public enum Platforms { ANDROID, IOS }
    public enum Versions { FREE, PAID }

    public static VersionController instance;

    public Versions version;
    public bool IsDebug;
    public Sprite appIcon;

    private bool menuLoadedBefore;

    public static Platforms Platform
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer ? Platforms.IOS : Platforms.ANDROID; }
    }

    public static Versions Version { get { return instance.version; } }

    public static Sprite AppIcon { get { return instance.appIcon; } }

    public static string DeviceID { get { return SystemInfo.deviceUniqueIdentifier; } }

    /// <summary>
    /// Ads show only in the FREE version, until the "noads" purchase is made.
    /// </summary>
    public static bool IsAdsEnabled
    {
        get { return Version == Versions.FREE && PlayerPrefs.GetInt("noads") != 1; }
    }

    /// <summary>
    /// The first instance is kept across scenes; the copy in a reloaded Menu removes its object.
    /// It subscribes here so the first scene's load is seen too.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        BillingSystem.InitBillling();
        NetworkTime.OnUpdate += NetworkTime_OnUpdate;
        NetworkTime.UpdateTime();
    }

    void NetworkTime_OnUpdate(bool successfull)
    {
        NetworkTime.OnUpdate -= NetworkTime_OnUpdate;
    }

    /// <summary>
    /// Removes what the previous scene parked under CONTENT for the load, starts the ads for this
    /// scene and, on each return to the Menu, offers the rating.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (Transform parked in BannerInstance.instance.CONTENT)
            Destroy(parked.gameObject);
        AdsSystem.InitAds();
        if (scene.name == "Menu")
        {
            if (menuLoadedBefore) RateSystem.RateOpen();
            menuLoadedBefore = true;
        }
    }

    /// <summary>
    /// While the banner shows, its height is kept free at the bottom of CONTENT and of each listBG.
    /// </summary>
    public void BanerSpace(bool isActive)
    {
        BannerInstance banner = BannerInstance.instance;
        banner.BANNER.gameObject.SetActive(isActive);
        float bottom = isActive ? banner.BANNER.sizeDelta.y : 0;
        banner.CONTENT.offsetMin = new Vector2(banner.CONTENT.offsetMin.x, bottom);
        foreach (RectTransform bg in banner.listBG)
            bg.offsetMin = new Vector2(bg.offsetMin.x, bottom);
    }

    public static void Message(string title, string message)
    {
        Message(title, message, AndroidDialogTheme.Holo);
    }

    public static void Message(string title, string message, AndroidDialogTheme theme)
    {
        if (Platform == Platforms.IOS)
            IOSMessage.Create(title, message);
        else
            AndroidMessage.Create(title, message, theme);
    }

    public static void CheckInternet(Action<bool> answer)
    {
        answer(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
