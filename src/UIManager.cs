/*
 * Runs the in-match interface: an opening countdown timed from level load, pause and finish
 * panels, camera and audio settings, floating score popups, the ranked results table and a
 * rewarded-ad score multiplier. Camera and audio settings flow from sliders, through 0–1 mappings,
 * into the main camera's RCCCarCamera and into PlayerPrefs, and Start reloads them from there.
 * Per-car default camera values are read from the camera's scriptCar and compared with the live
 * camera to drive the default-camera toggle. Leaving the match by restart or menu banks the
 * player's score times boost as money.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    //Game panels
    public GameObject HUDUI;
    public GameObject DashboardUI;
    public GameObject PauseUI;
    public GameObject FinishUI;
    public GameObject menuPauseUI;
    public GameObject menuPauseSettingsUI;
    public GameObject menuFinishUI;
    public GameObject radarUI;
    public GameObject radarCamera;
    public GameObject textScoresGo;
    public GameObject animationScores;
    public GameObject healthBar;
    public GameObject scoresUI;
    public GameObject speedometr;
    public GameObject loadingPanel;

    //Game Buttons
    public Button buttSpectate;
    public Button buttPause;
    public Button buttCamera;

    //Game Texts
    public Text scoreUI;
    public Text startCountText;
    public Text carTimer;
    //Finish Texts
    public Text textFinishRank;
    public Text textFinishName;
    public Text textFinishScores;
    public Text[] scorePlaces;
    public Text[] playerNames;
    public Text[] scores;
    public Text textFinishSpectate;
    public Text textFinishRestart;
    public Text textFinishMenu;

    //Settings panel
    public Slider DistanceSlider;
    public Slider HeightSlider;
    public Slider AngleSlider;
    public Slider MusicsSlider;
    public Slider SoundsSlider;
    public Toggle DefaultCamToggle;
    public Toggle SlowMotionToggle;
    [HideInInspector]public float DistanceCam;
    [HideInInspector]public float HeightCam;
    [HideInInspector]public float AngleCam;
    [HideInInspector]public float MusicsVolume;     // Изменение громкости музыки
    [HideInInspector]public float SoundsVolume;     // Изменение громкости звуков
    /// <summary>
    /// Slider ranges are distance 4 to 12, height 0 to 7 and angle −3 to 5; SetCamD, SetCamH and
    /// SetCamA hold the current car's defaults from ReadCarCameraSettings.
    /// </summary>
    private float SetCamD, SetCamD1 = 4, SetCamD2 = 12, SetCamH, SetCamH1, SetCamH2 = 7, SetCamA, SetCamA1 = -3, SetCamA2 = 5;
    /// <summary>
    /// True while the settings panel is open.
    /// </summary>
    [HideInInspector]public bool isCamSet = false;
    [HideInInspector]public bool isFinished = false;              // Arena is finished
    private RCCCarCamera carCameraScript;
    /// <summary>
    /// Sort keys for CountScoresTable, which replaces the array with one sized to the player count.
    /// </summary>
    private int[] temp = new int[6];
    [HideInInspector] public Scores[] scoresScripts;

    [Header("Translations")]
    public Text textScoresTitle;
    public Text textContinue;
    public Text textRestart;
    public Text textSettings;
    public Text textMenu;
    public Text textBack;
    public Text textCamPos;
    public Text textDistance;
    public Text textHeight;
    public Text textAngle;
    public Text textDefCamPos;
    public Text textSlowMotion;
    public Text textAudio;
    public Text textMusic;
    public Text textSounds;
    private string fight;
    /// <summary>
    /// Multiplies the player's score when it is banked as money; GetReward raises it from 1 to 1.5.
    /// </summary>
    public float boost = 1;

    #region Reward Variables
    public RewardsRegularContent videoReward;

    #endregion

    public static UIManager instance;
    private void Awake()
    {
        // The first UIManager becomes instance; a later one removes only its own component.
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    void Start()
    {
        scoresScripts = FindObjectsOfType<Scores>();
        // Ссылка на скрипт камеры
        carCameraScript = Camera.main.GetComponent<RCCCarCamera>();
        // The defaults must be read before the seeding below, so that a first run stores the car's
        // own values rather than zeros.
        ReadCarCameraSettings();

        // Настройки камеры
        if (!PlayerPrefs.HasKey("SetCamD"))
        {
            PlayerPrefs.SetFloat("SetCamD", SetCamD);
        }
        if (!PlayerPrefs.HasKey("SetCamH"))
        {
            PlayerPrefs.SetFloat("SetCamH", SetCamH);
        }
        if (!PlayerPrefs.HasKey("SetCamA"))
        {
            PlayerPrefs.SetFloat("SetCamA", SetCamA);
        }
        // Stored values map back to 0–1 slider positions: a saved distance of 8 gives (8 − 4) /
        // (12 − 4) = 0.5.
        DistanceSlider.value = (PlayerPrefs.GetFloat("SetCamD") - SetCamD1) / (SetCamD2 - SetCamD1);
        HeightSlider.value = (PlayerPrefs.GetFloat("SetCamH") - SetCamH1) / (SetCamH2 - SetCamH1);
        AngleSlider.value = (PlayerPrefs.GetFloat("SetCamA") - SetCamA1) / (SetCamA2 - SetCamA1);
        // Параметры камеры
        if (PlayerPrefs.HasKey("DefaultCam"))
        { if (PlayerPrefs.GetInt("DefaultCam") == 1) { DefaultCamToggle.isOn = true; } else { DefaultCamToggle.isOn = false; } }
        else
        { DefaultCamToggle.isOn = true; }
        // With no saved choice the default-camera toggle starts on; ToggleCamEnabled then reloads
        // the car defaults and, while the toggle is on, moves the sliders to them.
        ToggleCamEnabled();

        // Настройки звуков
        MusicsSlider.value = PlayerPrefs.GetFloat("musicvolume");
        // Sound volume is saved on a 0–5 scale, so it is divided by 5 for the slider; music is
        // saved as the slider value itself. A missing key reads as 0.
        SoundsSlider.value = PlayerPrefs.GetFloat("soundvolume") / 5f;

        // Режим изменения скорости и эффекты.
        if (PlayerPrefs.HasKey("isSlowMotion"))
        { if (PlayerPrefs.GetInt("isSlowMotion") == 1) SlowMotionToggle.isOn = true; else SlowMotionToggle.isOn = false; }
        else
        { SlowMotionToggle.isOn = true; }

        videoReward.buttonClaim.onClick.AddListener(() => { OpenReward(); });
        // The claim button shows CLAIM when a rewarded video is ready and LOADING otherwise.
        videoReward.Activate(GoogleMobileAd.IsRewardedVideoReady ? RewardRegularState.CLAIM : RewardRegularState.LOADING);
        // Pushes the restored slow-motion choice to the camera.
        ToggleSlowMotion();
        InitLanguageKeys();
    }

    private void Update()
    {
        StartText();
    }

    public void ButtonPause()
    {
        // After the finish, the button only shows or hides the results panel and never touches the
        // time scale.
        if (isFinished)
        {
            if (FinishUI.activeInHierarchy == true)
            {
                FinishUI.SetActive(false);
            }
            else
            {
                FinishUI.SetActive(true);
            }
        }
        else
        {
            // The pause panel's own state picks the direction; pausing sets the time scale to 0,
            // which stops FixedUpdate and scaled time, and shows the ad banner.
            if (PauseUI.activeSelf)
            {
                HUDUI.SetActive(true);
                DashboardUI.SetActive(true);
                PauseUI.SetActive(false);
                radarCamera.SetActive(true);
                buttPause.gameObject.SetActive(true);
                Time.timeScale = 1;
                AdsSystem.Banner(false);
            }
            else
            {
                Time.timeScale = 0;
                HUDUI.SetActive(false);
                DashboardUI.SetActive(false);
                PauseUI.SetActive(true);
                radarCamera.SetActive(false);
                buttPause.gameObject.SetActive(false);
                AdsSystem.Banner(true);
            }
        }
    }

    private void OpenReward ()
    {
        AdsSystem.RewardedVideoAd();
    }

    public void GetReward ()
    {
        // The multiplier stays at 1.5 for the rest of the match, and the reward widget is hidden.
        boost = 1.5f;
        VersionController.Message ("Congratulations", "Earned x" + boost + " multiplier");
        videoReward.gameObject.SetActive (false);
    }

    public void ButtonRestart()
    {
        // The time scale is global and survives scene loads, so it is reset before leaving a
        // paused match.
        Time.timeScale = 1;
        // Banked money truncates: a score of 75 with boost 1.5 adds 112.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (int)(carCameraScript.Player.GetComponent<Scores>().pScore * boost));
        AdsSystem.Banner(false);
        loadingPanel.SetActive(true);
        loadingPanel.transform.SetParent(BannerInstance.instance.CONTENT);
        AdsSystem.ForceInterstitialOnLoadLevel = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ButtonMenu()
    {
        Time.timeScale = 1;
        // Banks the score the same way as ButtonRestart before loading the Menu scene.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (int)(carCameraScript.Player.GetComponent<Scores>().pScore * boost));
        menuPauseUI.SetActive(false);
        AdsSystem.Banner(false);
        loadingPanel.SetActive(true);
        loadingPanel.transform.SetParent(BannerInstance.instance.CONTENT);
        AdsSystem.ForceInterstitialOnLoadLevel = true;
        SceneManager.LoadScene("Menu");
    }

    public void ButtonSettings()
    {
        isCamSet = true;
        menuPauseUI.SetActive(false);
        menuPauseSettingsUI.SetActive(true);
    }

    public void ButtonBack()
    {
        isCamSet = false;
        menuPauseUI.SetActive(true);
        menuPauseSettingsUI.SetActive(false);
    }

    public void ButtonSpectate()
    {
        FinishUI.SetActive(false);
    }

    public void SliderDistance()
    {
        // A slider at 0.25 gives 4 + 0.25 × (12 − 4) = 6; the value goes to the camera, the
        // default toggle is checked again, then the value is saved.
        DistanceCam = Mathf.Lerp(SetCamD1, SetCamD2, DistanceSlider.value);
        carCameraScript.distance = DistanceCam;
        onChangeDefaultCamSettings();
        PlayerPrefs.SetFloat("SetCamD", DistanceCam);
    }

    public void SliderHeight()
    {
        HeightCam = Mathf.Lerp(SetCamH1, SetCamH2, HeightSlider.value);
        carCameraScript.height = HeightCam;
        onChangeDefaultCamSettings();
        PlayerPrefs.SetFloat("SetCamH", HeightCam);
    }

    public void SliderAngle()
    {
        AngleCam = Mathf.Lerp(SetCamA1, SetCamA2, AngleSlider.value);
        carCameraScript.heightOffset = AngleCam;
        onChangeDefaultCamSettings();
        PlayerPrefs.SetFloat("SetCamA", AngleCam);
    }

    public void SliderMusic()
    {
        MusicsVolume = MusicsSlider.value;
        PlayerPrefs.SetFloat("musicvolume", MusicsVolume);
        carCameraScript.maxMusicsVolume = MusicsVolume;
        carCameraScript.onChangeMusicVolume();
    }

    public void SliderSounds()
    {
        // Sound volume spans 0 to 5, so a slider at 0.4 stores 2.
        SoundsVolume = Mathf.Lerp(0f, 5f, SoundsSlider.value);
        PlayerPrefs.SetFloat("soundvolume", SoundsVolume);
        carCameraScript.maxSoundsVolume = SoundsVolume;
        carCameraScript.onChangeSoundVolume();
    }

    public void ToggleCamEnabled()
    {
        ReadCarCameraSettings();
        // Turning the toggle off only saves that choice; the sliders keep their positions.
        if (DefaultCamToggle.isOn)
        {
            DistanceSlider.value = (SetCamD - SetCamD1) / (SetCamD2 - SetCamD1);
            HeightSlider.value = (SetCamH - SetCamH1) / (SetCamH2 - SetCamH1);
            AngleSlider.value = (SetCamA - SetCamA1) / (SetCamA2 - SetCamA1);
            PlayerPrefs.SetInt("DefaultCam", 1);
        }
        else { PlayerPrefs.SetInt("DefaultCam", 0); }
    }

    public void ToggleSlowMotion()
    {
        carCameraScript.enableSlowMotion = SlowMotionToggle.isOn;
        PlayerPrefs.SetInt("isSlowMotion", SlowMotionToggle.isOn == true ? 1 : 0);
    }

    public void ScoresAnimation(string description, int scores, float duration)
    {
        // The fields are set right after Instantiate, before the popup's Start runs, so Start
        // styles the popup with these values.
        GameObject ScoreText = Instantiate(textScoresGo, Vector2.zero, Quaternion.identity);
        ScoresAnimation Animation = ScoreText.GetComponent<ScoresAnimation>();
        Animation.scores = scores;
        Animation.description = description;
        Animation.duration = duration;
        ScoreText.transform.SetParent(animationScores.transform);
        // Popups stack 30 units apart, and the count includes the new one, so with two already
        // showing it sits 90 above the anchor.
        ScoreText.GetComponent<RectTransform>().localPosition = new Vector2(animationScores.GetComponent<RectTransform>().localPosition.x, animationScores.GetComponent<RectTransform>().localPosition.y + 30 * FindObjectsOfType<ScoresAnimation>().Length);
        // Destroyed after duration, when its fade reaches zero alpha.
        Destroy(ScoreText, duration);
    }

    public void StartText()
    {
        // Whole seconds since level load drive the countdown. The call runs every frame, so each
        // case repeats through its second, and seconds 1 and 6 keep the previous text.
        int timer = (int)Time.timeSinceLevelLoad;
        switch (timer)
        {
            case 0:
                startCountText.gameObject.SetActive(true);
                startCountText.text = carCameraScript.arenaManager.ArenaName;
                break;
            case 2:
                HUDUI.SetActive(true);
                startCountText.text = "3";
                break;
            case 3:
                startCountText.text = "2";
                break;
            case 4:
                startCountText.text = "1";
                break;
            case 5:
                // Second 5 brings up the full HUD and calls the camera's ActivatedTargets(true).
                ActiveUI(1, true);
                carCameraScript.ActivatedTargets(true);
                startCountText.text = fight;
                break;
            case 7:
                startCountText.gameObject.SetActive(false);
                break;
        }
        // After the countdown, targets are switched back on whenever the camera reports them
        // inactive.
        if(timer > 7 && !carCameraScript.IsTargetsActivated)
        {
            carCameraScript.ActivatedTargets(true);
        }
    }

    /// <summary>
    /// Refreshes the list that CountScoresTable ranks.
    /// </summary>
    public void CountScoreInit()
    {
        scoresScripts = FindObjectsOfType<Scores>();
    }

    public void CountScoresTable()
    {
        temp = new int[scoresScripts.Length];
        for (int i = 0; i < scoresScripts.Length; i++)
        {
            temp[i] = scoresScripts[i].pScore;
        }
        // Array.Sort orders the players by their copied scores, lowest first, and the reverse puts
        // the highest first: scores 10, 40, 25 end as 40, 25, 10. Tied scores have no fixed order.
        Array.Sort(temp, scoresScripts);
        Array.Reverse(scoresScripts);
        // scores and playerNames need an entry for every player.
        for (int i = 0; i < scoresScripts.Length; i++)
        {
            scores[i].text = scoresScripts[i].pScore.ToString();
            playerNames[i].text = scoresScripts[i].pName;
        }
        for (int i = 0; i < scorePlaces.Length; i++)
        {
            // Places are numbered from 1, and there must be at least as many players as
            // scorePlaces entries.
            scorePlaces[i].text = (i + 1) + ". " + scoresScripts[i].pName + " " + scoresScripts[i].pScore.ToString();
        }
    }

    public void Finish() //Активация таблицы результатов когда один из игроков заканчивает забег
    {
        HUDUI.SetActive(false);
        FinishUI.SetActive(true);
        // isFinished turns the pause button into a toggle for the results panel.
        isFinished = true;
    }

    public void DefineCurCarTimer(RCCCarControllerV2 target)
    {
        // Shows the time left rounded up: TimerTime 60 and carTimeTimer 12.3 give 47.7, shown as
        // 48.
        carTimer.text = Mathf.Ceil(carCameraScript.TimerTime - target.carTimeTimer) + string.Empty;
        if (target.carTimeTimer < 30)
        {
            // Lerp clamps its factor, so the text stays white until carTimeTimer passes 30% of
            // TimerTime; with TimerTime 60 and carTimeTimer 24 it is 0.1 of the way to red. At 30
            // or more the text is fully transparent.
            carTimer.color = Color.Lerp(Color.white, Color.red, (target.carTimeTimer / carCameraScript.TimerTime) - 0.3f);
        }
        else
        {
            carTimer.color = new Color(0, 0, 0, 0);
        }
        // The font size grows linearly from 20 toward resizeTextMaxSize as carTimeTimer approaches
        // TimerTime.
        carTimer.fontSize = (int)Mathf.Lerp(20, carTimer.resizeTextMaxSize, target.carTimeTimer / carCameraScript.TimerTime);
    }

    public void onChangeDefaultCamSettings()
    {

        // Uses exact float equality with the car's defaults: a match turns the toggle on and locks
        // it, and any difference unlocks it and turns it off.
        if (carCameraScript.distance == SetCamD && carCameraScript.height == SetCamH && carCameraScript.heightOffset == SetCamA)
        {
            DefaultCamToggle.isOn = true;
            DefaultCamToggle.interactable = false;
        }
        else
        {
            DefaultCamToggle.isOn = false;
            DefaultCamToggle.interactable = true;
        }
    }

    public void ActiveUI(int groupUI, bool active)
    {
        // Group 0 switches the HUD, dashboard, radar and pause button together, and only when the
        // dashboard's state differs from the request.
        if (groupUI == 0 && DashboardUI.activeSelf != active)
        {
            HUDUI.SetActive(active);
            DashboardUI.SetActive(active);
            radarUI.SetActive(active);
            buttPause.gameObject.SetActive(active);
        }
        // Group 1 always forces the HUD and dashboard on and sets the rest to active; any other
        // group number does nothing.
        if (groupUI == 1)
        {
            HUDUI.SetActive(true);
            DashboardUI.SetActive(true);
            radarUI.SetActive(active);
            buttPause.GetComponent<Image>().enabled = active;
            buttCamera.gameObject.SetActive(active);
            buttPause.gameObject.SetActive(active);
            healthBar.SetActive(active);
            speedometr.SetActive(active);
        }
    }

    public void ReadCarCameraSettings()
    {
        // Reads the per-car defaults from the car script that the camera holds.
        SetCamD = carCameraScript.scriptCar.CamSetD;
        SetCamH = carCameraScript.scriptCar.CamSetH;
        SetCamA = carCameraScript.scriptCar.CamSetA;
    }

    public void CameraSettingsStandart()
    {
        ReadCarCameraSettings();
        carCameraScript.distance = SetCamD;
        carCameraScript.height = SetCamH;
        carCameraScript.heightOffset = SetCamA;
    }

    void CameraSettingsSaved()
    {
        carCameraScript.distance = PlayerPrefs.GetFloat("SetCamD");
        carCameraScript.height = PlayerPrefs.GetFloat("SetCamH");
        carCameraScript.heightOffset = PlayerPrefs.GetFloat("SetCamA");
    }

    /// <summary>
    /// Applies the car defaults when the default toggle is on, otherwise the values saved in
    /// PlayerPrefs.
    /// </summary>
    public void OnChangeCarCameraSettings()
    {
        if (DefaultCamToggle.isOn)
        {
            CameraSettingsStandart();
        }
        else
        {
            CameraSettingsSaved();
        }
    }

    public void InitLanguageKeys()
    {
        // fight is kept for the countdown's second 5; the other keys fill the panel labels
        // directly.
        fight = I2.Loc.ScriptLocalization.fight;
        textScoresTitle.text = I2.Loc.ScriptLocalization.scores;
        textContinue.text = I2.Loc.ScriptLocalization.menucontinue;
        textRestart.text = I2.Loc.ScriptLocalization.restart;
        textSettings.text = I2.Loc.ScriptLocalization.menusettings;
        textMenu.text = I2.Loc.ScriptLocalization.menu;
        textBack.text = I2.Loc.ScriptLocalization.back;
        textCamPos.text = I2.Loc.ScriptLocalization.campos;
        textDistance.text = I2.Loc.ScriptLocalization.distance;
        textHeight.text = I2.Loc.ScriptLocalization.height;
        textAngle.text = I2.Loc.ScriptLocalization.angle;
        textDefCamPos.text = I2.Loc.ScriptLocalization.defcampos;
        textSlowMotion.text = I2.Loc.ScriptLocalization.slowmotion;
        textAudio.text = I2.Loc.ScriptLocalization.audio;
        textMusic.text = I2.Loc.ScriptLocalization.music;
        textSounds.text = I2.Loc.ScriptLocalization.sound;
        textFinishRank.text = I2.Loc.ScriptLocalization.finishrank;
        textFinishName.text = I2.Loc.ScriptLocalization.finishname;
        textFinishScores.text = I2.Loc.ScriptLocalization.finishscores;
        textFinishSpectate.text = I2.Loc.ScriptLocalization.spectate;
        textFinishRestart.text = I2.Loc.ScriptLocalization.restart;
        textFinishMenu.text = I2.Loc.ScriptLocalization.menu;
    }
}
