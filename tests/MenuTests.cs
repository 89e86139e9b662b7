/*
 * Drives the Menu scene through clicks, slider and dropdown changes, and simulated mouse and touch
 * input, then checks PlayerPrefs, the texts shown and the current car or arena. Each test starts
 * from its own state: TestGame.Fresh with Scenes.Start for the intro, or TestGame.Menu with an
 * optional sum of money for everything after it. Money and ownership are kept in PlayerPrefs keys,
 * so most checks read them there as well as on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J1–J8: the Menu scene as the example builds it.</summary>
public class MenuTests
{
    /// <summary>
    /// An object counts as shown when a search by its name finds it.
    /// </summary>
    static bool Shown(string name) { return Scenes.Find(name) != null; }

    static int Money { get { return PlayerPrefs.GetInt("money"); } }

    /// <summary>
    /// A refused purchase plays the animation on the money text, and its playing state is what the
    /// tests check.
    /// </summary>
    static bool MoneyShakes { get { return Scenes.Find<Animation>("textStatusMoney").isPlaying; } }

    /// <summary>
    /// The tests call this after a car change so that the new car has finished loading.
    /// </summary>
    static void Waits() { EngineHost.Frame(); }

    /// <summary>The cars tab; the interstitial its button may show closes on the next frame.</summary>
    static void OpenCars()
    {
        TestGame.Click("ButtonCars");
        EngineHost.Run(0.04f);
    }

    [Fact]
    public void IntroFliesThroughToTheNicknameMenuAndSkipGetsThereFaster()
    {
        TestGame.Fresh();
        Scenes.Start();
        // At four seconds the intro is still running with its Skip text. By six it has ended on
        // the nickname menu, and the showroom cannot be turned yet.
        EngineHost.Run(4);
        Assert.False(Shown("Menus"));
        Assert.Equal("Skip", TestGame.Text("textSkip"));
        EngineHost.Run(2);
        Assert.True(Shown("MenuNick"));
        Assert.False(Shown("MenuMain"));
        Assert.False(Shown("ButSkip"));
        Assert.False(Scenes.Find<TouchRotate>("Showroom").enabled);

        // A second fresh start checks that Skip removes its button at once and reaches the
        // nickname menu within one second.
        TestGame.Fresh();
        Scenes.Start();
        EngineHost.Frame();
        TestGame.Click("ButtonSkip");
        Assert.False(Shown("ButSkip"));
        EngineHost.Run(1);
        Assert.True(Shown("MenuNick"));
    }

    [Fact]
    public void NicknameIsSavedWithTheStartMoneyButAnEmptyOneIsIgnored()
    {
        TestGame.Fresh();
        Scenes.Start();
        EngineHost.Frame();
        TestGame.Click("ButtonSkip");
        EngineHost.Run(1);
        InputField nick = Scenes.Find<InputField>("NickName");
        // The save button is shown only while the field holds text.
        Assert.False(Shown("ButtonSaveNick"));
        nick.text = "Bob";
        Assert.True(Shown("ButtonSaveNick"));
        nick.text = "";
        Assert.False(Shown("ButtonSaveNick"));
        UIMenuManager.instance.ButtonSaveNickName(); // the hidden button's handler, reached anyway
        // An empty nickname saves neither the name nor the start money, and the nickname menu
        // stays up.
        Assert.False(PlayerPrefs.HasKey("nickname"));
        Assert.False(PlayerPrefs.HasKey("money"));
        Assert.True(Shown("MenuNick"));

        nick.text = "Bob";
        // A real name saves the nickname together with Scenes.StartMoney, closes the nickname menu
        // and shows both in the status texts.
        TestGame.Click("ButtonSaveNickName");
        Assert.Equal("Bob", PlayerPrefs.GetString("nickname"));
        Assert.Equal(Scenes.StartMoney, Money);
        Assert.False(Shown("MenuNick"));
        Assert.True(Shown("Menu"));
        Assert.Equal("Bob", TestGame.Text("textStatusNick"));
        Assert.Equal("$ " + Scenes.StartMoney, TestGame.Text("textStatusMoney"));
    }

    [Fact]
    public void CarsCycleThroughTheNewSlotAndTheShowroomCarIsFrozen()
    {
        TestGame.Menu();
        OpenCars();
        Assert.Equal("Malice", TestGame.Text("textCarNames"));
        TestGame.Click("CarPlus");
        TestGame.Click("CarPlus"); // pressed again while the car loads: ignored
        Waits();
        // Because the second press is ignored, the ID moves from 0 to 1 and not to 2.
        Assert.Equal(1, ChangeItem.instance.CurrentCarID);
        Assert.Equal("VAZ-2103V3", TestGame.Text("textCarNames"));
        Assert.Equal("$1000", TestGame.Text("textCarPrices"));
        Assert.Equal("Buy car", TestGame.Text("textCarBuySelect"));
        Transform car = ContentManager.instance.carCurrent;
        // The showroom car can only rise, fall and turn. Its hinged door, listed in hjRbs, can
        // only rise and fall.
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, car.GetComponent<Rigidbody>().constraints);
        Rigidbody door = System.Array.Find(car.GetComponentsInChildren<Rigidbody>(), b => b.name == "DoorLeft");
        Assert.Contains(door, car.GetComponent<RCCCarControllerV2>().hjRbs);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, door.constraints);

        // Two steps down from 1 pass 0 and wrap to ID NamesCar.Count, the slot for adding your own
        // car, so IDs run from 0 to NamesCar.Count inclusive. In that slot the add button stays
        // hidden.
        TestGame.Click("CarMinus");
        Waits();
        TestGame.Click("CarMinus");
        Waits();
        Assert.Equal(ContentManager.NamesCar.Count, ChangeItem.instance.CurrentCarID);
        Assert.Equal("NEW(Clone)", ContentManager.instance.carCurrent.name);
        Assert.Equal("Your favourite car", TestGame.Text("textCarNames"));
        Assert.Equal("Add your car", TestGame.Text("textCarPrices"));
        Assert.Equal("Add", TestGame.Text("textCarBuySelect"));
        Assert.False(Shown("buttonAddCar"));

        // One step up from the last slot wraps back to car 0, and the add button is shown again.
        TestGame.Click("CarPlus");
        Waits();
        Assert.Equal(0, ChangeItem.instance.CurrentCarID);
        Assert.True(Shown("buttonAddCar"));
    }

    [Fact]
    public void BuyingACarTakesItsCostAndTheSecondPressSelectsIt()
    {
        TestGame.Menu(1500);
        OpenCars();
        TestGame.Click("CarPlus");
        Waits();
        // With 1500 in hand and car 1 priced at $1000, buying leaves 500, saves opencar1 and turns
        // the button into Select. A second press saves selectcar without charging again and
        // returns to the main menu.
        TestGame.Click("ButtonBuySelect");
        Assert.Equal(500, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("opencar1"));
        Assert.Equal("$ 500", TestGame.Text("textStatusMoney"));
        Assert.Equal("Select", TestGame.Text("textCarBuySelect"));
        Assert.False(Shown("textCarPrices"));
        Assert.True(Shown("MenuCars"));

        TestGame.Click("ButtonBuySelect");
        Assert.Equal(1, PlayerPrefs.GetInt("selectcar"));
        Assert.Equal(500, Money);
        Assert.False(Shown("MenuCars"));
        Assert.True(Shown("Menu"));
    }

    [Fact]
    public void TooLittleMoneyForACarShakesTheMoneyAndBackReloadsTheSelectedCar()
    {
        TestGame.Menu(1500);
        PlayerPrefs.SetInt("selectcar", 0); // as the nickname's save leaves it
        OpenCars();
        TestGame.Click("CarPlus");
        Waits();
        TestGame.Click("CarPlus");
        Waits();
        // Car 2 costs more than 1500, so the press buys nothing and only shakes the money.
        TestGame.Click("ButtonBuySelect");
        Assert.Equal(1500, Money);
        Assert.False(PlayerPrefs.HasKey("opencar2"));
        Assert.True(MoneyShakes);

        // Back reloads the selected car 0 in place of the car that was browsed to.
        TestGame.Click("ButtonBackCars");
        Waits();
        Assert.True(Shown("Menu"));
        Assert.Equal(0, ChangeItem.instance.CurrentCarID);
        Assert.Equal("Malice(Clone)", ContentManager.instance.carCurrent.name);
    }

    [Fact]
    public void ArenasWrapAndOneCanBeBoughtWithEnoughMoney()
    {
        TestGame.Menu(5000);
        TestGame.Click("ButtonArenas");
        // One step down from arena 0 wraps to the last arena, whose sprite carries its name. One
        // step up returns to arena 0.
        Assert.Equal("Derby Arena #1", TestGame.Text("textArenaNames"));
        Assert.Equal("$500", TestGame.Text("textArenaPrices"));
        TestGame.Click("ArenaMinus");
        Assert.Equal("Parking Derby Arena", TestGame.Text("textArenaNames"));
        Assert.Equal("$80000", TestGame.Text("textArenaPrices"));
        Assert.Equal("Parking Derby Arena", Scenes.Find<Image>("arenaIMG").sprite.name);
        TestGame.Click("ArenaPlus");
        Assert.Equal(0, ChangeItem.instance.CurrentArenaID);
        Assert.Equal("Open", TestGame.Text("textOpenArena"));

        // Starting from 5000, arena 0's $500 leaves 4500, and both the open button and the price
        // disappear.
        TestGame.Click("ButtonOpenArena");
        Assert.Equal(4500, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("openarena0"));
        Assert.False(Shown("ButtonArenaOpen"));
        Assert.False(Shown("textArenaPrices"));
        Assert.Equal("Start", UIMenuManager.instance.textArenaStartSelect.text); // on the start tab

        TestGame.Click("ArenaPlus");
        Assert.Equal("Derby Arena #2", TestGame.Text("textArenaNames"));
        // Arena 1 costs more than the 4500 left, so it stays closed, keeps its open button and the
        // money shakes.
        TestGame.Click("ButtonOpenArena");
        Assert.Equal(4500, Money);
        Assert.False(PlayerPrefs.HasKey("openarena1"));
        Assert.True(MoneyShakes);
        Assert.True(Shown("ButtonArenaOpen"));
    }

    [Fact]
    public void StartingADerbyWithOwnedCarAndArenaLoadsTheGame()
    {
        TestGame.Menu();
        OpenCars();
        TestGame.Click("CarPlus");
        Waits();
        TestGame.Click("ButtonBuySelect");
        TestGame.Click("ButtonBuySelect");
        TestGame.Click("ButtonStart");
        TestGame.Click("ArenaPlus");
        TestGame.Click("ButtonStartDerby"); // not owned yet: buys it
        // The expected sum is the starting money minus 1000 for car 1 and 5000 for arena 1. The
        // first start press bought the arena instead of starting the race.
        Assert.Equal(10000 - 1000 - 5000, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("openarena1"));
        Assert.Equal("Start", TestGame.Text("textArenaStartSelect"));

        // The second press starts the race: the loading image sits under CONTENT, and the chosen
        // car and arena are saved as gamecar and gamearena.
        TestGame.Click("ButtonStartDerby");
        GameObject loading = Scenes.Find("ImageLoading");
        Assert.Equal("CONTENT", loading.transform.parent.name);
        Assert.Equal(1, PlayerPrefs.GetInt("gamecar"));
        Assert.Equal(1, PlayerPrefs.GetInt("gamearena"));
        EngineHost.Run(0.1f);
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the loading
        // image went away with the Menu scene.
        Assert.True(loading == null);
        RCCCarCamera chase = Scenes.Find<RCCCarCamera>("Main Camera");
        Assert.Equal("VAZ-2103V3(Clone)", chase.Player.name);
        Assert.Equal("Derby Arena #2", chase.arenaManager.ArenaName);
    }

    [Fact]
    public void DerbyWithoutMoneyOrWithoutAnOwnedCarStaysInTheMenu()
    {
        TestGame.Menu(600);
        TestGame.Click("ButtonStart");
        TestGame.Click("ArenaPlus");
        // 600 is not enough for arena 1, so nothing is bought.
        TestGame.Click("ButtonStartDerby");
        Assert.Equal(600, Money);
        Assert.True(MoneyShakes);
        Assert.False(PlayerPrefs.HasKey("openarena1"));

        TestGame.Click("ArenaMinus");
        // Back on arena 0, 500 is charged and 100 remains. The next press finds car 0 not owned,
        // so it opens the cars menu instead of loading, and the menu music keeps playing.
        TestGame.Click("ButtonStartDerby");
        Assert.Equal(100, Money);
        TestGame.Click("ButtonStartDerby"); // car 0 is not owned
        Assert.True(Shown("MenuCars"));
        Assert.False(Shown("MenuStart"));
        Assert.False(PlayerPrefs.HasKey("gamecar"));
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        EngineHost.Frame();
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsSetVolumesAndQualityWithTextsFromI2()
    {
        TestGame.Menu();
        TestGame.Click("ButtonSettings");
        Assert.Equal("Quality", TestGame.Text("textQuality"));
        Assert.Equal("Music", TestGame.Text("textMusic"));
        Assert.Equal("Sound", TestGame.Text("textSound"));
        Assert.Equal("Back", TestGame.Text("textsBack3"));

        Scenes.Find<Slider>("MusicSlider").value = 0.3f;
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(0.3f, Scenes.Find<AudioSource>("MenuMusic").volume);
        Scenes.Find<Slider>("SoundSlider").value = 0.4f;
        // A sound slider value of 0.4 is stored as 2 and reaches PlaySounds as 2.
        Assert.Equal(2f, PlayerPrefs.GetFloat("soundvolume"), 4);
        Assert.Equal(2f, Camera.main.GetComponent<PlaySounds>().soundVolume, 4);

        Dropdown quality = Scenes.Find<Dropdown>("dropDownMenuQuality");
        // Quality starts at level 2. After a frame, level 0 removes the fire, snow and loading
        // objects and saves the level; level 2 brings back the fire and a playing snow system.
        Assert.Equal(2, quality.value);
        quality.value = 0;
        Waits();
        Assert.False(Shown("uiFire0"));
        Assert.False(Shown("psSnow"));
        Assert.False(Shown("ImageLoading"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0, PlayerPrefs.GetInt("quality"));
        quality.value = 2;
        Waits();
        Assert.True(Shown("uiFire1"));
        Assert.True(Scenes.Find<ParticleSystem>("psSnow").isPlaying);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void ShowroomTurnsByMouseTouchAndOnItsOwnButNotOnTheStartTab()
    {
        TestGame.Menu();
        TouchRotate rotate = Scenes.Find<TouchRotate>("Showroom");
        Transform platform = rotate.transform;
        Transform car = ContentManager.instance.carCurrent;
        Vector3 centre = new Vector3(960, 540, 0);
        float start = platform.eulerAngles.y;
        // Wraps the turn since start into the range -180 to 180. For example, a raw difference of
        // 355 gives (355 + 540) % 360 - 180 = -5.
        float Turned() { float d = (platform.eulerAngles.y - start + 540) % 360 - 180; return d; }

        // A press without movement turns nothing. Dragging 10 pixels right turns the platform by
        // -5 degrees, dragging back undoes it, and the car keeps the platform's angle.
        EngineHost.SetMouse(centre, true);
        EngineHost.Frame();
        Assert.Equal(0, Turned(), 3);
        EngineHost.SetMouse(centre + new Vector3(10, 0, 0), true);
        EngineHost.Frame();
        Assert.Equal(-5, Turned(), 3);
        EngineHost.SetMouse(centre, true);
        EngineHost.Frame();
        Assert.Equal(0, Turned(), 3);
        Assert.Equal(platform.eulerAngles.y, car.eulerAngles.y, 3);
        // Once released, the platform turns on its own by 0.2 degrees in one frame.
        EngineHost.SetMouse(centre, false);
        EngineHost.Frame();
        Assert.Equal(0.2f, Turned(), 3);

        rotate.type = TouchRotate.RotationType.TOUCH;
        start = platform.eulerAngles.y;
        // In touch mode, a one-finger move of 20 turns the platform by -10, the same half degree
        // per unit as the mouse.
        EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20, 0) });
        EngineHost.Frame();
        Assert.Equal(-10, Turned(), 3);
        start = platform.eulerAngles.y;
        EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20, 0) }, new Touch { phase = TouchPhase.Moved });
        EngineHost.Frame();
        Assert.Equal(0.2f, Turned(), 3); // two fingers: autorotation
        EngineHost.SetTouches();

        // On the start tab, half a second passes with no turn at all.
        TestGame.Click("ButtonStart");
        start = platform.eulerAngles.y;
        EngineHost.Run(0.5f);
        Assert.Equal(0, Turned(), 3);
        Assert.Equal(platform.eulerAngles.y, car.eulerAngles.y, 3);
    }
}
