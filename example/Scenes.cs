// The scene files' part: builds the Menu and Game scenes and the prefabs out of the game's own
// components, wired as the Inspector would wire them. Art is placeholders (see Art).
// Naming: an object that fills a field is named after the field ("textStatusMoney", "MenuCars");
// a button is named after the method its onClick calls ("ButtonSkip", "CarPlus"). Where a field
// holds a button's object under another name (ButSkip, ButtonSaveNick, ButtonArenaOpen,
// buttonAddCar) that object is a holder with the button as its child. Array entries get the
// field name plus the index ("textPrices0"). Names are unique within a scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the Menu and Game scenes and every prefab entirely in code, and registers them with the
/// engine host under build indices 0 and 1 and under Resources paths. Register stores builder
/// delegates, so nothing is constructed until a scene is loaded or a prefab is requested. Start
/// sequences engine reset, registration and boot. The Find helpers look objects up by name, which
/// is why names must be unique within a scene. The private helpers Node, Ui, Label, Img, Btn,
/// Slide, Tog and Drop create one named object each. They attach it under a parent, optionally
/// start it inactive, and wire a callback. Art supplies blank sprites, materials and silent clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The player count sizes the race camera's player number, the score rows and the finish lists,
    /// and sets how many start positions each arena gets.
    /// </summary>
    public const int Players = 4;
    public const int StartMoney = 10000;
    /// <summary>
    /// Arena unlock prices, one per arena in NamesArena order; the menu gets a copy of this array.
    /// </summary>
    public static readonly int[] ArenaCosts = { 500, 5000, 10000, 20000, 40000, 80000 };
    public const string ScoresTextPath = "Prefabs/UI/ScoresText";

    /// <summary>Car id's cost: the first car is free, then 1000 per id.</summary>
    public static int CarCost(int id) { return 1000 * id; }

    public static void Register()
    {
        // The build indices matter: Menu is 0 and Game is 1.
        EngineHost.RegisterScene("Menu", 0, BuildMenu);
        EngineHost.RegisterScene("Game", 1, BuildGame);
        List<string> cars = ContentManager.NamesCar;
        for (int i = 0; i < cars.Count; i++)
        {
            // The loop variable is copied because a C# for loop shares i across iterations.
            // Without the copy, every delegate would read i as cars.Count when the prefab is
            // finally built.
            int id = i;
            // Each car's cost follows its index, so the third name in NamesCar (id 2) costs 2000.
            EngineHost.RegisterPrefab("Prefabs/Vehicles/" + cars[id], () => Car(cars[id], CarCost(id)));
        }
        // An extra "NEW" car prefab is registered with cost 0, separate from the named cars.
        EngineHost.RegisterPrefab("Prefabs/Vehicles/NEW", () => Car("NEW", 0));
        foreach (string arena in ContentManager.NamesArena)
        {
            string name = arena;
            // One arena prefab is registered per arena name, and each builds its own start circle.
            EngineHost.RegisterPrefab("Prefabs/Arenas/" + name, () => Arena(name));
        }
        EngineHost.RegisterPrefab("Prefabs/AndroidRateAppPanel", RatePanel);
        EngineHost.RegisterPrefab(ScoresTextPath, ScoresText);
    }

    /// <summary>Fresh engine, scenes and prefabs registered, Menu loaded (no frame run yet).</summary>
    public static void Start()
    {
        // First the engine is reset, then scenes and prefabs are registered, then Boot runs.
        // Running a frame is left to the caller.
        EngineHost.Reset();
        Register();
        EngineHost.Boot();
    }

    /// <summary>The first active GameObject with this name, or null.</summary>
    public static GameObject Find(string name)
    {
        // FindObjectsOfType returns only active objects. Menus built inactive, and everything
        // under them, cannot be found until something activates them.
        return Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    }

    /// <summary>Component T on the active GameObject with this name, or null.</summary>
    public static T Find<T>(string name) where T : Component
    {
        GameObject go = Find(name);
        // Returns null both when no active object has the name and when the object lacks a T
        // component.
        return go ? go.GetComponent<T>() : null;
    }

    // ------------------------------------------------------------------ Menu (build index 0)
    static void BuildMenu()
    {
        // The kept object: version, banner layout, ad units and products.
        GameObject keep = Ui("Canvas", null);
        VersionController vc = keep.AddComponent<VersionController>();
        vc.version = VersionController.Versions.FREE;
        vc.IsDebug = false;
        vc.appIcon = Art.Sprite("AppIcon");
        BannerInstance bi = keep.AddComponent<BannerInstance>();
        // The CanvasScaler is added to the kept object and handed straight to BannerInstance.
        bi.CANVASSCALER = keep.AddComponent<CanvasScaler>();
        // The banner slot starts inactive and is 150 units tall; its width delta is 0.
        bi.BANNER = Rt(Ui("BANNER", keep.transform, false));
        bi.BANNER.sizeDelta = new Vector2(0, 150);
        bi.CONTENT = Rt(Ui("CONTENT", keep.transform));
        bi.listBG = new[] { Rt(Ui("listBG0", keep.transform)), Rt(Ui("listBG1", keep.transform)) };
        AdvancedAds ads = keep.AddComponent<AdvancedAds>();
        ads.adsVersion = new List<AdvancedAds.AdsVersion>();
        AdvancedBilling billing = keep.AddComponent<AdvancedBilling>();
        billing.purchaseVersions = new List<AdvancedBilling.PurchaseVersions>();
        billing.keys = new List<AdvancedBilling.Base64KeysInfo>();
        foreach (VersionController.Platforms p in new[] { VersionController.Platforms.ANDROID, VersionController.Platforms.IOS })
            foreach (VersionController.Versions v in new[] { VersionController.Versions.FREE, VersionController.Versions.PAID })
            {
                // Each enum pair gives a lowercase id, so ANDROID with FREE becomes
                // "android-free". That id names the entries and prefixes ad units such as
                // "android-free-banner".
                string id = (p + "-" + v).ToLowerInvariant();
                ads.adsVersion.Add(new AdvancedAds.AdsVersion { name = id, PLATFORM = p, VERSION = v,
                    BannerID = id + "-banner", InterstitialID = id + "-interstitial", RewardedVideoID = id + "-video" });
                // Every one of the four platform and version entries gets the same three money
                // packs and the one "noads" product, with only the entry name differing.
                billing.purchaseVersions.Add(new AdvancedBilling.PurchaseVersions { name = id, PLATFORM = p, VERSION = v,
                    Consumable = new List<AdvancedBilling.PurchaseProduct> {
                        Product("money_small", 0.99f, 5000, false), Product("money_medium", 1.99f, 10000, false),
                        Product("money_big", 4.99f, 30000, false) },
                    NonConsumable = new List<AdvancedBilling.PurchaseProduct> { Product("noads", 2.99f, 0, true) } });
            }
        // The forced-ads list holds the single value 0.
        ads.adsForced = new List<int> { 0 };

        // Main Camera: intro fly-through over three waypoints, button and music sources.
        GameObject cam = Node("Main Camera", null, new Vector3(0, 6, -25));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        AudioSource click = cam.AddComponent<AudioSource>();
        click.clip = Art.Clip("Click", 0.2f);
        AudioSource music = Node("MenuMusic", cam.transform, Vector3.zero).AddComponent<AudioSource>();
        music.clip = Art.Clip("MenuMusic", 120);
        music.loop = true;
        // Menu music is started as soon as the scene is built and loops.
        music.Play();
        PlaySounds sounds = cam.AddComponent<PlaySounds>();
        sounds.buttonSourse = click;
        sounds.musicSourse = music;
        CamTransform camT = cam.AddComponent<CamTransform>();
        camT.speed = 5000;
        camT.lookPoint = Node("LookPoint", null, new Vector3(0, 1, 0)).transform;
        // The fly-through has three waypoints, each closer to and lower than the last, and all are
        // root objects looked at through LookPoint.
        camT.testPos = new[] { Node("CamPoint0", null, new Vector3(10, 4, -15)).transform,
            Node("CamPoint1", null, new Vector3(5, 3, -10)).transform, Node("CamPoint2", null, new Vector3(0, 2, -8)).transform };

        // ContentManager with ChangeItem, made before UIMenuManager so its Start creates the car first.
        GameObject content = Node("ContentManager", null, Vector3.zero);
        ContentManager cm = content.AddComponent<ContentManager>();
        // Arena sprites are made one per name in NamesArena, in the same order, so indexes match
        // ArenaCosts.
        cm.arenas = ContentManager.NamesArena.Select(n => Art.Sprite(n)).ToArray();
        ChangeItem change = content.AddComponent<ChangeItem>();
        // CarSpot is a root object half a unit above the origin, and it is handed to ChangeItem.
        change.transformPos = Node("CarSpot", null, new Vector3(0, 0.5f, 0)).transform;

        // Showroom platform turning with the mouse.
        GameObject platform = Node("Showroom", null, Vector3.zero);
        // The platform is driven by the mouse on its horizontal axis and also turns by itself.
        // Program.Drag moves the mouse over it.
        TouchRotate rotate = platform.AddComponent<TouchRotate>();
        rotate.type = TouchRotate.RotationType.MOUSE;
        rotate.axis = TouchRotate.Axis.HORIZONTAL;
        rotate.TouchSpeed = 0.5f;
        rotate.AutoSpeed = 0.2f;
        rotate.autorotation = true;
        rotate.platform = platform.transform;

        ParticleSystem snow = Node("psSnow", null, new Vector3(0, 10, 0)).AddComponent<ParticleSystem>();

        // UIMenuManager and its canvas.
        UIMenuManager m = Node("UIMenuManager", null, Vector3.zero).AddComponent<UIMenuManager>();
        // The camera script and the menu manager reference each other; both links are set here.
        camT.UIMMScript = m;
        m.camTransfScript = camT;
        m.playSoundScript = sounds;
        m.touchRotate = rotate;
        m.psSnow = snow;
        m.startMoney = StartMoney;
        m.arenaNames = ContentManager.NamesArena.ToArray();
        // A copy is given, so changes the menu makes to its costs do not reach Scenes.ArenaCosts.
        m.arenaCosts = (int[])ArenaCosts.Clone();
        m.fontsColor = new Color(1f, 0.85f, 0.3f, 1f);
        Transform ui = Ui("MenuCanvas", null).transform;

        m.ButSkip = Ui("ButSkip", ui);
        // The nesting pattern used throughout puts the label under the button's object, and the
        // button under its holder.
        m.textSkip = Label("textSkip", Btn("ButtonSkip", m.ButSkip.transform, m.ButtonSkip).transform);

        m.Menus = Ui("Menus", ui);
        // MenuNick starts inactive, so NickName and ButtonSaveNickName cannot be found by name
        // until it is shown.
        m.MenuNick = Ui("MenuNick", m.Menus.transform, false);
        m.textEnterNick = Label("textEnterNick", m.MenuNick.transform);
        m.NickName = Ui("NickName", m.MenuNick.transform).AddComponent<InputField>();
        // The lambda drops the new text, so OnNickNameChange is called with no argument.
        m.NickName.onValueChanged.AddListener(s => m.OnNickNameChange());
        m.ButtonSaveNick = Ui("ButtonSaveNick", m.MenuNick.transform, false);
        m.textSaveNick = Label("textSaveNick", Btn("ButtonSaveNickName", m.ButtonSaveNick.transform, m.ButtonSaveNickName).transform);

        m.MenuMain = Ui("MenuMain", m.Menus.transform, false);
        Transform main = m.MenuMain.transform;
        m.textStatusNick = Label("textStatusNick", main);
        m.textStatusMoney = Label("textStatusMoney", main);
        m.textStatusMoney.gameObject.AddComponent<Animation>();
        // Five back labels, one per submenu, are filled below in Start, Cars, Arenas, Settings and
        // Market order. All of those back buttons call ButtonBack.
        m.textsBack = new Text[5];

        m.Menu = Ui("Menu", main);
        m.textMenuStart = Label("textMenuStart", Btn("ButtonStart", m.Menu.transform, m.ButtonStart).transform);
        m.textMenuCars = Label("textMenuCars", Btn("ButtonCars", m.Menu.transform, m.ButtonCars).transform);
        m.textMenuArenas = Label("textMenuArenas", Btn("ButtonArenas", m.Menu.transform, m.ButtonArenas).transform);
        m.textMenuSettings = Label("textMenuSettings", Btn("ButtonSettings", m.Menu.transform, m.ButtonSettings).transform);
        m.textMenuLike = Label("textMenuLike", Btn("ButtonRate", m.Menu.transform, m.ButtonRate).transform);
        // The market label is not kept in any field; its text "Market" is set here instead.
        Label("textMenuMarket", Btn("ButtonMarket", m.Menu.transform, m.ButtonMarket).transform, "Market");
        // The daily-rewards open button gets no listener here; it is handed to RewardsDaily as
        // buttonOpen.
        Button dailyOpen = Btn("ButtonDailyOpen", m.Menu.transform, null);

        m.MenuStart = Ui("MenuStart", main, false);
        m.arenaIMG = Ui("arenaIMG", m.MenuStart.transform).AddComponent<Image>();
        m.panelArenasDescription = Ui("panelArenasDescription", m.MenuStart.transform).transform;
        m.textArenaNames = Label("textArenaNames", m.panelArenasDescription);
        m.textArenaPrices = Label("textArenaPrices", m.panelArenasDescription);
        // Arena stepping calls ChangeItem, not UIMenuManager. The car steppers below do the same.
        Btn("ArenaPlus", m.panelArenasDescription, change.ArenaPlus);
        Btn("ArenaMinus", m.panelArenasDescription, change.ArenaMinus);
        m.textArenaStartSelect = Label("textArenaStartSelect", Btn("ButtonStartDerby", m.MenuStart.transform, m.ButtonStartDerby).transform);
        m.textsBack[0] = Label("textsBack0", Btn("ButtonBackStart", m.MenuStart.transform, m.ButtonBack).transform);

        m.MenuCars = Ui("MenuCars", main, false);
        m.textCarNames = Label("textCarNames", m.MenuCars.transform);
        m.textCarPrices = Label("textCarPrices", m.MenuCars.transform);
        Btn("CarPlus", m.MenuCars.transform, change.CarPlus);
        Btn("CarMinus", m.MenuCars.transform, change.CarMinus);
        m.textCarBuySelect = Label("textCarBuySelect", Btn("ButtonBuySelect", m.MenuCars.transform, m.ButtonBuySelect).transform);
        m.buttonAddCar = Ui("buttonAddCar", m.MenuCars.transform);
        m.textAddMyCar = Label("textAddMyCar", Btn("ButtonAddMyCar", m.buttonAddCar.transform, m.ButtonAddMyCar).transform);
        m.textsBack[1] = Label("textsBack1", Btn("ButtonBackCars", m.MenuCars.transform, m.ButtonBack).transform);

        m.MenuArenas = Ui("MenuArenas", main, false);
        m.ButtonArenaOpen = Ui("ButtonArenaOpen", m.MenuArenas.transform);
        m.textOpenArena = Label("textOpenArena", Btn("ButtonOpenArena", m.ButtonArenaOpen.transform, m.ButtonOpenArena).transform);
        m.textsBack[2] = Label("textsBack2", Btn("ButtonBackArenas", m.MenuArenas.transform, m.ButtonBack).transform);

        m.MenuSettings = Ui("MenuSettings", main, false);
        Transform set = m.MenuSettings.transform;
        m.textLanguage = Label("textLanguage", set);
        // The language dropdown starts at 0 with no listener; the quality dropdown starts at 2 and
        // calls DropDownQuality.
        m.dropDownMenuLang = Drop("dropDownMenuLang", set, null, 0);
        m.textQuality = Label("textQuality", set);
        m.dropDownMenuQuality = Drop("dropDownMenuQuality", set, m.DropDownQuality, 2);
        m.textAudio = Label("textAudio", set);
        m.textMusic = Label("textMusic", set);
        m.MusicSlider = Slide("MusicSlider", set, m.SliderMusic);
        m.textSound = Label("textSound", set);
        m.SoundSlider = Slide("SoundSlider", set, m.SliderSounds);
        m.textsBack[3] = Label("textsBack3", Btn("ButtonBackSettings", set, m.ButtonBack).transform);

        m.MenuMarket = Ui("MenuMarket", main, false);
        m.buttonPurchases = new Button[3];
        m.textPrices = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // The purchase buttons get no listener here.
            m.buttonPurchases[i] = Btn("buttonPurchases" + i, m.MenuMarket.transform, null);
            m.textPrices[i] = Label("textPrices" + i, m.buttonPurchases[i].transform);
        }
        m.buttonRestore = Btn("buttonRestore", m.MenuMarket.transform, null);
        m.textsBack[4] = Label("textsBack4", Btn("ButtonBackMarket", m.MenuMarket.transform, m.ButtonBack).transform);
        // Two no-ads images: one on the main menu and one in the market.
        m.imageNoAds = new[] { Img("imageNoAds0", m.Menu.transform).gameObject, Img("imageNoAds1", m.MenuMarket.transform).gameObject };

        m.ImageLoading = Img("ImageLoading", ui, false).gameObject;
        m.imageLoadingCar = Img("imageLoadingCar", ui, false).gameObject;
        m.uiFire = new[] { Img("uiFire0", ui).gameObject, Img("uiFire1", ui).gameObject };
        m.garageManager = Ui("garageManager", ui);
        // TestTexts starts inactive, and its two labels with it.
        GameObject tests = Ui("TestTexts", ui, false);
        m.textDELETESAVES = Label("textDELETESAVES", tests.transform);
        m.textDELETESAVES2 = Label("textDELETESAVES2", tests.transform);

        BuildRewards(ui, dailyOpen);
    }

    static AdvancedBilling.PurchaseProduct Product(string sku, float price, int money, bool noAds)
    {
        // The localized price is left empty.
        return new AdvancedBilling.PurchaseProduct { name = sku, SKU = sku, PRICE = price, PRICE_LOCALIZED = string.Empty, MONEY = money, DISABLE_ADS = noAds };
    }

    // Daily rewards (seven days, day 4 a car) and regular rewards (TIME, VIDEOAD, AD) in one panel.
    static void BuildRewards(Transform ui, Button open)
    {
        RewardsDaily daily = Ui("RewardsDaily", ui).AddComponent<RewardsDaily>();
        daily.rewardPanel = Ui("rewardPanel", daily.transform);
        daily.buttonOpen = open;
        daily.buttonBack = Btn("ButtonDailyBack", daily.rewardPanel.transform, null);
        // The daily timer is set to one day.
        daily.timeSettings = new RewardsDaily.DurationSettings { days = 1 };
        daily.MaxCarRewardsCount = 3;
        daily.rewards = new List<RewardsDaily.RewardsDailyItem>();
        // Reward amounts are indexed by day minus one. Day 1 gets 1000, day 7 gets 12000, and day
        // 4 becomes a CAR reward with moneyOrCarId 4000.
        int[] money = { 1000, 2000, 3000, 4000, 5000, 7500, 12000 };
        for (int d = 1; d <= 7; d++)
        {
            string n = "DailyDay" + d;
            RewardsDailyContent c = Ui(n, daily.rewardPanel.transform).AddComponent<RewardsDailyContent>();
            c.imageGlow = Img(n + "Glow", c.transform);
            c.imageSunburst = Img(n + "Sunburst", c.transform);
            c.imageCoins = Img(n + "Coins", c.transform);
            c.imageCar = Img(n + "Car", c.transform);
            c.textDays = Label(n + "Days", c.transform);
            c.textReward = Label(n + "Reward", c.transform);
            c.buttonClaim = Btn(n + "Claim", c.transform, null);
            c.textButtonClaim = Label(n + "ClaimText", c.buttonClaim.transform);
            bool car = d == 4;
            daily.rewards.Add(new RewardsDaily.RewardsDailyItem { content = c, day = d,
                rewardType = car ? RewardDailyType.CAR : RewardDailyType.MONEY, moneyOrCarId = money[d - 1] });
        }

        // The regular rewards have their own component object, but their content is built inside
        // the daily reward panel. They start at 100 (TIME), 500 (VIDEOAD) and 250 (AD).
        RewardsRegular regular = Ui("RewardsRegular", ui).AddComponent<RewardsRegular>();
        regular.rewards = new List<RewardsRegular.RewardsRegularItem> {
            Regular("RegularTime", daily.rewardPanel.transform, RewardRegularType.TIME, 100),
            Regular("RegularVideo", daily.rewardPanel.transform, RewardRegularType.VIDEOAD, 500),
            Regular("RegularAd", daily.rewardPanel.transform, RewardRegularType.AD, 250) };
    }

    static RewardsRegular.RewardsRegularItem Regular(string n, Transform parent, RewardRegularType type, int start)
    {
        return new RewardsRegular.RewardsRegularItem { content = RegularContent(n, parent), type = type, startReward = start };
    }

    /// <summary>
    /// Shared by the regular rewards and the Game scene's pause-menu video reward. Child names are
    /// all prefixed with n.
    /// </summary>
    static RewardsRegularContent RegularContent(string n, Transform parent)
    {
        RewardsRegularContent c = Ui(n, parent).AddComponent<RewardsRegularContent>();
        c.imageGlow = Img(n + "Glow", c.transform);
        c.imageSunburst = Img(n + "Sunburst", c.transform);
        c.textName = Label(n + "Name", c.transform);
        c.textBust = Label(n + "Bust", c.transform);
        c.buttonClaim = Btn(n + "Claim", c.transform, null);
        c.textClaim = Label(n + "ClaimText", c.buttonClaim.transform);
        return c;
    }

    // ------------------------------------------------------------------ Game (build index 1)
    static void BuildGame()
    {
        GameObject cam = Node("Main Camera", null, new Vector3(0, 5, -10));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        RCCCarCamera cc = cam.AddComponent<RCCCarCamera>();
        MotionBlur blur = cam.AddComponent<MotionBlur>();
        // Motion blur and the fps component are added but start disabled.
        blur.enabled = false;
        cam.AddComponent<RCCCamManager>();
        cam.AddComponent<fpsO>().enabled = false;
        cc.numberOfPlayers = Players;
        // The target tag "Car" matches the tag every car prefab gets.
        cc.TargetsTagName = "Car";
        cc.TargetsTagNames = new[] { "Car" };
        cc.isSetPos = true;
        cc.EnableTimer = true;
        cc.TimerTime = 60;
        cc.EnableNames = true;
        cc.EnableArrows = true;
        cc.musicOn = true;
        // Both music tracks are silent placeholder clips, 150 and 180 seconds long.
        cc.MusicList = new[] { Art.Clip("Track1", 150), Art.Clip("Track2", 180) };
        cc.maxMusicsVolume = 1;
        cc.maxSoundsVolume = 5;
        cc.skyboxes = new[] { Art.Material("ParkingSky") };

        GameObject sun = Node("Directional Light", null, new Vector3(0, 30, 0));
        cc.dirLight = sun.AddComponent<Light>();
        GameObject radarCam = Node("radarCamera", null, new Vector3(0, 100, 0));
        cc.radarScript = radarCam.AddComponent<radar>();

        UIManager u = Node("UIManager", null, Vector3.zero).AddComponent<UIManager>();
        cc.UIManagerScript = u;
        u.radarCamera = radarCam;
        Transform ui = Ui("GameCanvas", null).transform;
        // The start countdown label starts empty and inactive.
        u.startCountText = Label("startCountText", ui, "", false);

        u.HUDUI = Ui("HUDUI", ui, false);
        Transform hud = u.HUDUI.transform;
        u.scoreUI = Label("scoreUI", hud);
        u.carTimer = Label("carTimer", hud);
        u.carTimer.resizeTextMaxSize = 60;
        u.healthBar = Ui("healthBar", hud);
        u.healthBar.AddComponent<Scrollbar>();
        u.speedometr = Ui("speedometr", hud);
        u.radarUI = Ui("radarUI", hud);
        // The pause button sits on the canvas rather than in the HUD. ButtonContinue in the pause
        // menu calls the same ButtonPause handler.
        u.buttPause = Btn("ButtonPause", ui, u.ButtonPause);
        u.buttCamera = Btn("buttCamera", hud, null);
        u.scoresUI = Ui("scoresUI", hud);
        u.textScoresTitle = Label("textScoresTitle", u.scoresUI.transform);
        u.scorePlaces = Enumerable.Range(0, Players).Select(i => Label("scorePlaces" + i, u.scoresUI.transform)).ToArray();
        u.animationScores = Ui("animationScores", hud);
        // This loads the prefab registered under ScoresTextPath in Register, so registration must
        // happen before the Game scene is built.
        u.textScoresGo = (GameObject)Resources.Load(ScoresTextPath);
        u.DashboardUI = Ui("DashboardUI", ui, false);

        u.PauseUI = Ui("PauseUI", ui, false);
        u.menuPauseUI = Ui("menuPauseUI", u.PauseUI.transform);
        Transform pause = u.menuPauseUI.transform;
        u.textContinue = Label("textContinue", Btn("ButtonContinue", pause, u.ButtonPause).transform);
        u.textRestart = Label("textRestart", Btn("ButtonRestart", pause, u.ButtonRestart).transform);
        u.textSettings = Label("textSettings", Btn("ButtonSettings", pause, u.ButtonSettings).transform);
        u.textMenu = Label("textMenu", Btn("ButtonMenu", pause, u.ButtonMenu).transform);
        // The pause menu reuses RegularContent, so its children are named "videoRewardGlow",
        // "videoRewardClaim" and so on.
        u.videoReward = RegularContent("videoReward", pause);

        u.menuPauseSettingsUI = Ui("menuPauseSettingsUI", u.PauseUI.transform, false);
        Transform set = u.menuPauseSettingsUI.transform;
        u.textCamPos = Label("textCamPos", set);
        u.textDistance = Label("textDistance", set);
        u.DistanceSlider = Slide("DistanceSlider", set, u.SliderDistance);
        u.textHeight = Label("textHeight", set);
        u.HeightSlider = Slide("HeightSlider", set, u.SliderHeight);
        u.textAngle = Label("textAngle", set);
        u.AngleSlider = Slide("AngleSlider", set, u.SliderAngle);
        u.textDefCamPos = Label("textDefCamPos", set);
        u.DefaultCamToggle = Tog("DefaultCamToggle", set, u.ToggleCamEnabled);
        u.textSlowMotion = Label("textSlowMotion", set);
        u.SlowMotionToggle = Tog("SlowMotionToggle", set, u.ToggleSlowMotion);
        u.textAudio = Label("textAudio", set);
        u.textMusic = Label("textMusic", set);
        u.MusicsSlider = Slide("MusicsSlider", set, u.SliderMusic);
        u.textSounds = Label("textSounds", set);
        u.SoundsSlider = Slide("SoundsSlider", set, u.SliderSounds);
        u.textBack = Label("textBack", Btn("ButtonBack", set, u.ButtonBack).transform);

        u.FinishUI = Ui("FinishUI", ui, false);
        u.menuFinishUI = Ui("menuFinishUI", u.FinishUI.transform);
        Transform fin = u.menuFinishUI.transform;
        u.textFinishRank = Label("textFinishRank", fin);
        u.textFinishName = Label("textFinishName", fin);
        u.textFinishScores = Label("textFinishScores", fin);
        u.playerNames = Enumerable.Range(0, Players).Select(i => Label("playerNames" + i, fin)).ToArray();
        u.scores = Enumerable.Range(0, Players).Select(i => Label("scores" + i, fin)).ToArray();
        u.buttSpectate = Btn("ButtonSpectate", fin, u.ButtonSpectate);
        u.textFinishSpectate = Label("textFinishSpectate", u.buttSpectate.transform);
        // The finish buttons take the "Finish" suffix because ButtonRestart and ButtonMenu already
        // exist under the pause menu in this scene.
        u.textFinishRestart = Label("textFinishRestart", Btn("ButtonRestartFinish", fin, u.ButtonRestart).transform);
        u.textFinishMenu = Label("textFinishMenu", Btn("ButtonMenuFinish", fin, u.ButtonMenu).transform);

        u.loadingPanel = Img("loadingPanel", ui, false).gameObject;
    }

    // ------------------------------------------------------------------ Prefabs
    /// <summary>A car: tag Car, body, controller with camera defaults and sounds, name plate, a hinged door.</summary>
    static GameObject Car(string name, int cost)
    {
        GameObject car = Node(name, null, Vector3.zero);
        car.tag = "Car";
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.mass = 1200;
        // The collider is marked convex, as Unity requires for a mesh collider on a non-kinematic
        // Rigidbody.
        car.AddComponent<MeshCollider>().convex = true;
        RCCCarControllerV2 ctl = car.AddComponent<RCCCarControllerV2>();
        // These are camera distance, height and angle defaults: 6, 2 and 0.75.
        ctl.CamSetD = 6;
        ctl.CamSetH = 2;
        ctl.CamSetA = 0.75f;
        ctl.engineSound = Node("EngineSound", car.transform, Vector3.zero).AddComponent<AudioSource>();
        ctl.engineSound.clip = Art.Clip("Engine", 2);
        ctl.engineSound.loop = true;
        ctl.skidSound = Node("SkidSound", car.transform, Vector3.zero).AddComponent<AudioSource>();
        ctl.skidSound.clip = Art.Clip("Skid", 1);
        // The name plate sits 2.5 units above the car's origin.
        ctl.UIobjs = new[] { Node("NamePlate", car.transform, new Vector3(0, 2.5f, 0)) };
        // The price comes from the registration call, and the score name is the prefab name.
        car.AddComponent<CarInfo>().Cost = cost;
        car.AddComponent<Scores>().pName = name;

        GameObject door = Node("DoorLeft", car.transform, new Vector3(-0.9f, 0.6f, 0.4f));
        door.AddComponent<Rigidbody>().mass = 20;
        HingeJoint hinge = door.AddComponent<HingeJoint>();
        // The door swings from -60 to 0 degrees around its hinge.
        hinge.limits = new JointLimits { min = -60, max = 0 };
        door.AddComponent<MeshCollider>().convex = true;
        FinishHingeJoint fh = door.AddComponent<FinishHingeJoint>();
        // The ignore list is empty rather than null.
        fh.ignorColliders = new Collider[0];
        return car;
    }

    /// <summary>An arena: one start position per player on a circle facing the centre.</summary>
    static GameObject Arena(string name)
    {
        GameObject arena = Node(name, null, Vector3.zero);
        ArenaManager am = arena.AddComponent<ArenaManager>();
        am.ArenaName = name;
        am.mapCenter = Node("mapCenter", arena.transform, Vector3.zero);
        am.positions = new GameObject[Players];
        for (int i = 0; i < Players; i++)
        {
            // The angle step is 2π / Players. With 4 players, i=0 gives (0, 0.5, 20), i=1 gives
            // (20, 0.5, 0) and i=2 gives about (0, 0.5, -20).
            float a = i * 2 * Mathf.PI / Players;
            am.positions[i] = Node("StartPosition" + i, arena.transform, new Vector3(20 * System.MathF.Sin(a), 0.5f, 20 * System.MathF.Cos(a)));
            // mapCenter is at the arena origin, so every start position turns to face the middle.
            am.positions[i].transform.LookAt(am.mapCenter.transform);
        }
        return arena;
    }

    /// <summary>Android rating panel: StarsPointer on the star row, five stars, close and rate buttons.</summary>
    static GameObject RatePanel()
    {
        GameObject root = Ui("AndroidRateAppPanel", null);
        Transform r = root.transform;
        GameObject row = Ui("Stars", r);
        StarsPointer sp = row.AddComponent<StarsPointer>();
        sp.rectPanel = Rt(row);
        // The star row is 500 by 100 with 20 horizontal and 10 vertical padding, and lays out five
        // stars named _stars0 to _stars4.
        sp.rectPanel.sizeDelta = new Vector2(500, 100);
        sp._layoutGroup = row.AddComponent<HorizontalLayoutGroup>();
        sp._layoutGroup.padding = new RectOffset(20, 20, 10, 10);
        sp._active = Art.Sprite("StarActive");
        sp._inActive = Art.Sprite("StarInactive");
        sp._stars = Enumerable.Range(0, 5).Select(i => Img("_stars" + i, row.transform)).ToArray();
        sp._panelMain = Rt(root);
        sp._imgIcon = Img("_imgIcon", r);
        sp._txtTitle = Label("_txtTitle", r);
        sp._txtMessage = Label("_txtMessage", r);
        sp._buttonClose = Btn("_buttonClose", r, null);
        sp._txtClose = Label("_txtClose", sp._buttonClose.transform);
        sp._buttonRate = Btn("_buttonRate", r, null);
        sp._txtRate = Label("_txtRate", sp._buttonRate.transform);
        return root;
    }

    /// <summary>The score popup UIManager.ScoresAnimation instantiates (textScoresGo).</summary>
    static GameObject ScoresText()
    {
        GameObject go = Ui("textScoresGo", null);
        ScoresAnimation sa = go.AddComponent<ScoresAnimation>();
        sa.rTrans = Rt(go);
        // The popup's Text is added to the same object that carries ScoresAnimation and its
        // RectTransform.
        sa.textComponent = go.AddComponent<Text>();
        sa.speed = 1;
        return go;
    }

    // ------------------------------------------------------------------ Helpers
    static GameObject Node(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        // Local position is set after parenting, so it is relative to the parent, or world
        // position for a root object.
        if (parent) go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // The RectTransform is there from creation. Deactivation comes after parenting, and an
        // inactive object hides all children added later.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent) go.transform.SetParent(parent);
        if (!active) go.SetActive(false);
        return go;
    }

    static RectTransform Rt(GameObject go) { return go.GetComponent<RectTransform>(); }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, bool active = true)
    {
        Image i = Ui(name, parent, active).AddComponent<Image>();
        // Each image gets a blank sprite named after the object.
        i.sprite = Art.Sprite(name);
        return i;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Ui(name, parent);
        // An Image is added before the Button to give it a graphic. A null onClick leaves the
        // button without listeners.
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Slider Slide(string name, Transform parent, UnityAction onChange)
    {
        Slider s = Ui(name, parent).AddComponent<Slider>();
        // The slider's new value is dropped, so the handler takes no argument.
        s.onValueChanged.AddListener(v => onChange());
        return s;
    }

    static Toggle Tog(string name, Transform parent, UnityAction onChange)
    {
        Toggle t = Ui(name, parent).AddComponent<Toggle>();
        t.onValueChanged.AddListener(v => onChange());
        return t;
    }

    static Dropdown Drop(string name, Transform parent, UnityAction onChange, int value)
    {
        Dropdown d = Ui(name, parent).AddComponent<Dropdown>();
        // The starting value is set before the listener is added, so setting it does not call
        // onChange.
        d.value = value;
        if (onChange != null) d.onValueChanged.AddListener(v => onChange());
        return d;
    }
}

/// <summary>Placeholder art: empty sprites, materials and silent clips of a given length.</summary>
static class Art
{
    public static Sprite Sprite(string name)
    {
        // Each call creates a new 64 by 64 texture and a full-size sprite with a centre pivot.
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static Material Material(string name)
    {
        return new Material(Shader.Find("Skybox/Procedural")) { name = name };
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // This is a mono clip at 44100 Hz, with the sample count truncated from seconds × 44100.
        // For example, 0.2 s gives 8820 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
