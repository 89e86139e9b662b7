/*
 * Loads the Game scene from the Menu with TestGame.Game and advances simulated time with
 * EngineHost. It then checks the race start, the chase camera's following, field of view, roll,
 * music and slow motion, its switch of target, and the pause menu with its camera and volume
 * settings. The static helpers find the chase camera and named objects, and they reduce angles and
 * positions to the single numbers the assertions compare. Most tests first run six or eight
 * seconds, so that the countdown is over and the cars can move.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J14–J16: the Game scene as the example builds it, loaded from the Menu.</summary>
public class GameTests
{
    /// <summary>
    /// Each read searches again, so it finds the camera of whichever Game scene is loaded at that
    /// moment.
    /// </summary>
    static RCCCarCamera Chase { get { return Scenes.Find<RCCCarCamera>("Main Camera"); } }

    static bool Shown(string name) { return Scenes.Find(name) != null; }

    /// <summary>
    /// Turns a 0 to 360 euler angle into a signed one, so a roll that reads 350 compares as -10.
    /// </summary>
    static float Angle(float degrees) { return degrees > 180 ? degrees - 360 : degrees; }

    static AudioSource Music(RCCCarCamera chase)
    {
        // Array.Find gives null when no child source is named Music Track.
        return System.Array.Find(chase.GetComponentsInChildren<AudioSource>(), s => s.name == "Music Track");
    }

    /// <summary>
    /// Measures distance in the ground plane only, so the camera's height above the car does not
    /// count.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) { return new Vector2(a.x - b.x, a.z - b.z).magnitude; }

    [Fact]
    public void RaceStartsWithCarsOnTheirSlotsAndCountsDown()
    {
        TestGame.Game();
        EngineHost.Frame();
        RCCCarCamera chase = Chase;
        GameObject[] cars = GameObject.FindGameObjectsWithTag("Car");
        Assert.Equal(Scenes.Players, cars.Length);
        GameObject[] slots = chase.arenaManager.positions;
        // The player stands on the last starting slot, and each enemy stands on the slot with its
        // own index.
        Assert.Equal(slots[Scenes.Players - 1].transform.position, chase.Player.transform.position);
        for (int i = 0; i < Scenes.Players - 1; i++)
            Assert.Equal(slots[i].transform.position, chase.enemies[i].transform.position);
        Assert.Equal("Tester", chase.scriptCar.playerName);
        Assert.All(cars, car => Assert.True(car.GetComponent<Rigidbody>().isKinematic));
        Assert.Equal("Derby Arena #1", TestGame.Text("startCountText"));
        Assert.False(Shown("HUDUI"));

        // The countdown reads 3 at two seconds and drops by one each second. At five seconds it
        // shows Fight! and the cars stop being kinematic, and by seven seconds its text is gone.
        EngineHost.Run(2);
        Assert.Equal("3", TestGame.Text("startCountText"));
        Assert.True(Shown("HUDUI"));
        EngineHost.Run(1);
        Assert.Equal("2", TestGame.Text("startCountText"));
        EngineHost.Run(1);
        Assert.Equal("1", TestGame.Text("startCountText"));
        Assert.All(cars, car => Assert.True(car.GetComponent<Rigidbody>().isKinematic));
        EngineHost.Run(1);
        Assert.Equal("Fight!", TestGame.Text("startCountText"));
        Assert.All(cars, car => Assert.False(car.GetComponent<Rigidbody>().isKinematic));
        Assert.True(Shown("DashboardUI"));
        Assert.True(Shown("ButtonPause"));
        EngineHost.Run(2);
        Assert.False(Shown("startCountText"));
    }

    [Fact]
    public void ChaseCameraFollowsWidensTiltsAndPlaysMusic()
    {
        TestGame.Game();
        EngineHost.Run(6);
        RCCCarCamera chase = Chase;
        Transform player = chase.Player.transform;
        Rigidbody body = player.GetComponent<Rigidbody>();
        Camera cam = chase.GetComponent<Camera>();
        Assert.Same(player, chase.GetComponent<RCCCamManager>().target);
        // At rest the camera keeps its configured flat distance behind the car, with a field of
        // view of 50.
        Assert.Equal(chase.distance, Flat(chase.transform.position, player.position), 3);
        Assert.Equal(50, cam.fieldOfView, 3);

        // Driving forward at 25 widens the view to 60 within one frame. Sliding sideways at 20 for
        // three seconds rolls the camera to -10 degrees.
        body.velocity = player.forward * 25;
        EngineHost.Frame();
        Assert.Equal(60, cam.fieldOfView, 3);
        body.velocity = player.rotation * Vector3.right * 20;
        EngineHost.Run(3);
        Assert.Equal(-10, Angle(chase.transform.eulerAngles.z), 2);

        AudioSource music = Music(chase);
        Assert.True(music.isPlaying);
        Assert.Equal(chase.maxMusicsVolume, music.volume);

        // A camera config added at run time sets distance 10 and height 5 on its first frame, and
        // the flat distance follows at once.
        new GameObject("CameraConfig").AddComponent<RCCCarCameraConfig>();
        EngineHost.Frame();
        Assert.Equal(10, chase.distance);
        Assert.Equal(5, chase.height);
        Assert.Equal(10, Flat(chase.transform.position, player.position), 3);
    }

    [Fact]
    public void SlowMotionSlowsTimeWithBlurThenComesBack()
    {
        TestGame.Game();
        EngineHost.Run(8);
        RCCCarCamera chase = Chase;
        // Slow motion drops the time scale to 0.2, turns motion blur on and hides the HUD. Six
        // seconds later all three are back and the flag is cleared.
        chase.isSlowMotion = true;
        EngineHost.Frame();
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(chase.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled);
        Assert.False(Shown("HUDUI"));
        EngineHost.Run(6);
        Assert.False(chase.isSlowMotion);
        Assert.Equal(1, Time.timeScale);
        Assert.False(chase.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled);
        Assert.True(Shown("HUDUI"));
    }

    [Fact]
    public void CameraSwitchesTargetOnlyWhileTimeToChangeIsSet()
    {
        TestGame.Game();
        EngineHost.Run(6);
        RCCCarCamera chase = Chase;
        radar map = chase.radarScript;
        // While timeToChange is false, waiting past the change interval must leave the radar
        // without a main target.
        EngineHost.Run(chase.TimeToChangeNextTarget + 1);
        Assert.Null(map.mainTarget);

        chase.timeToChange = true;
        EngineHost.Run(chase.TimeToChangeNextTarget - 0.5f);
        Assert.Null(map.mainTarget);
        // The player's car is wrecked and gone; every other car drives at 25 m/s.
        Object.Destroy(chase.Player);
        foreach (GameObject car in chase.enemies)
            car.GetComponent<Rigidbody>().velocity = car.transform.forward * 25;
        EngineHost.Run(1);
        // Once the interval passes, the radar targets one of the chase targets and the camera
        // follows that car. The dashboard is told to restart, and the view widens to 60 for the
        // car's speed of 25.
        Assert.Contains(map.mainTarget, chase.Targets);
        Assert.Same(map.mainTarget.transform, chase.playerCar);
        Assert.True(chase.scriptCar.restartDashBoard);
        Assert.Equal(60, chase.GetComponent<Camera>().fieldOfView, 3);
    }

    [Fact]
    public void PauseStopsTimeAndContinueResumes()
    {
        TestGame.Game();
        EngineHost.Run(6);
        TestGame.Click("ButtonPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseUI"));
        Assert.False(Shown("HUDUI"));
        Assert.True(Shown("BANNER"));
        Assert.Equal("Continue", TestGame.Text("textContinue"));
        // With the time scale at zero, a second of frames must add nothing to the level time.
        float before = Time.timeSinceLevelLoad;
        EngineHost.Run(1);
        Assert.Equal(before, Time.timeSinceLevelLoad);

        TestGame.Click("ButtonContinue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseUI"));
        Assert.True(Shown("HUDUI"));
        Assert.False(Shown("BANNER"));
    }

    [Fact]
    public void PauseSettingsMoveTheCameraAndTheDefaultToggleRestoresTheCar()
    {
        TestGame.Game();
        EngineHost.Run(6);
        RCCCarCamera chase = Chase;
        TestGame.Click("ButtonPause");
        TestGame.Click("ButtonSettings");
        Assert.True(Shown("menuPauseSettingsUI"));
        Toggle def = Scenes.Find<Toggle>("DefaultCamToggle");
        Assert.True(def.isOn);
        Assert.False(def.interactable);

        // Each slider sets both its camera field and its saved key, and moving any of them turns
        // the default toggle off and makes it usable.
        Scenes.Find<Slider>("DistanceSlider").value = 0.5f;
        Scenes.Find<Slider>("HeightSlider").value = 1;
        Scenes.Find<Slider>("AngleSlider").value = 0;
        Assert.Equal(8, chase.distance);
        Assert.Equal(7, chase.height);
        Assert.Equal(-3, chase.heightOffset);
        Assert.Equal(8, PlayerPrefs.GetFloat("SetCamD"));
        Assert.Equal(7, PlayerPrefs.GetFloat("SetCamH"));
        Assert.Equal(-3, PlayerPrefs.GetFloat("SetCamA"));
        Assert.False(def.isOn);
        Assert.True(def.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("DefaultCam"));

        // Turning the default back on restores distance 6, height 2 and offset 0.75, saves
        // DefaultCam as 1 and locks the toggle again.
        def.isOn = true;
        Assert.Equal(6, chase.distance);
        Assert.Equal(2, chase.height);
        Assert.Equal(0.75f, chase.heightOffset);
        Assert.Equal(1, PlayerPrefs.GetInt("DefaultCam"));
        Assert.False(def.interactable);

        Scenes.Find<Toggle>("SlowMotionToggle").isOn = false;
        Assert.False(chase.enableSlowMotion);
        Assert.Equal(0, PlayerPrefs.GetInt("isSlowMotion"));
        // Music volume is stored as the slider value and applied to the music track. A sound
        // slider value of 0.4 is stored as 2 and becomes each car's engine-sound minimum distance.
        Scenes.Find<Slider>("MusicsSlider").value = 0.4f;
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(0.4f, Music(chase).volume);
        Scenes.Find<Slider>("SoundsSlider").value = 0.4f;
        Assert.Equal(2, PlayerPrefs.GetFloat("soundvolume"), 4);
        Assert.All(chase.carContolTargets, car => Assert.Equal(2, car.engineSound.minDistance, 4));
    }
}
