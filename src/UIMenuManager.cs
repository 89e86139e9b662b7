using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/*-------------------- Использование UI пользователя ---------------------*/
public class UIMenuManager : MonoBehaviour
{
    public GameObject ButSkip; //кнопка пропуска анимации
    public GameObject Menus; //используется для отключения всех меню при старте
    public GameObject MenuNick; //Ник
    public GameObject MenuMain; //Главное меню
    public GameObject Menu;
    public GameObject MenuStart;
    public GameObject MenuCars;
    public GameObject MenuArenas;
    public GameObject MenuSettings;
    public GameObject MenuMarket;
    public GameObject ButtonArenaOpen; //кнопка Open арен
    public GameObject ButtonSaveNick; //кнопка Save ника
    public GameObject garageManager; //объект с bool parcing
    public GameObject ImageLoading; //Картинка с логотипом при смене качества
    public GameObject buttonAddCar; //кнопка меню Для установки машины из посторонних источников
    public GameObject imageLoadingCar;
    public GameObject[] uiFire;

    //Меню пользователя
    [HideInInspector] public Text textStatusNick; //имя пользователя
    [HideInInspector] public Text textStatusMoney; //счет пользователя
    [HideInInspector] public Text textCarBuySelect; //подтвердить выбор
    [HideInInspector] public Text textArenaStartSelect; //подтвердить выбор арены
    [HideInInspector] public Text textCarNames; //Название машины
    [HideInInspector] public Text textArenaNames; //Название арены
    [HideInInspector] public Text textCarPrices; //Стоимость машины или перезагрузка
    [HideInInspector] public Text textArenaPrices; //Стоимость арены
    public Transform panelArenasDescription; //панелька с названием Номер арены
    [HideInInspector] public Image arenaIMG; //картинка арены

    //Slider
    [HideInInspector] public Slider MusicSlider; //слайдеры громкости музыки и звуков
    [HideInInspector] public Slider SoundSlider; //слайдеры громкости музыки и звуков
    public Dropdown dropDownMenuLang;
    public Dropdown dropDownMenuQuality;
    [HideInInspector] public CamTransform camTransfScript; //инициализация скрипта для пропуска трансформации
    [HideInInspector] public int startMoney; //стартовый капитал
    public string[] arenaNames; //Имена арен
    public int[] arenaCosts; //Стоимост арен
    private float MusicVolume; //громкость клипов
    private float SoundVolume;
    public PlaySounds playSoundScript; //инициализация скрипта для проигрывания звуков

    public Text textSkip;
    public Text textEnterNick;
    public Text textSaveNick;
    public Text textMenuStart;
    public Text textMenuCars;
    public Text textMenuArenas;
    public Text textMenuSettings;
    public Text textMenuLike;
    public Text textStart;
    public Text textOpenArena;
    public Text textLanguage;
    public Text textQuality;
    public Text textAudio;
    public Text textMusic;
    public Text textSound;
    public Text textAddMyCar;
    public Text[] textsBack;
    private string strStart;
    private string strOpen;
    private string strSelectCar;
    private string strBuyCar;

    public GameObject[] imageNoAds; //объекты без рекламы
    public Color fontsColor; //цвет шрифтов Выбераем желтоватый или черный
    public InputField NickName;
    public TouchRotate touchRotate; //скрипт крутящего меню
    public ParticleSystem psSnow;

    public static UIMenuManager instance;

    //AdvancedBilling Control
    public Button[] buttonPurchases;
    public Text[] textPrices; //Цены в магазине
    public Button buttonRestore;
    public Text textDELETESAVES; //Только для тестов
    public Text textDELETESAVES2; //Только для тестов

    /// <summary>
    /// The first instance becomes the static reference that ChangeCurrency and outside callbacks
    /// use. A later duplicate removes this component.
    /// </summary>
    private void Awake()
    {
        //Скрипт самостоятельно создает статический объект при старте сцены
        //Если в сцене при старте уже есть копия этого скрипта, то она будет удалена
        //Это делается для того, чтобы правильно отрабатывали коллбефки  
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    //----------------------------------------------------------------------------
    void Start()
    {
        Init();
    }
    //----------------------------------------------------------------------------------------
    //Обязательная настройка игрового интерфейса пользователя
    private void Init()
    {
        // Menus stays hidden until StartMenuSystem turns it on.
        Menus.SetActive(false); //Стартовая отключение меню пользователя
        #region Что то из обучающих настроек
        // Defaults are written before the sliders read them. Music is stored on a 0..1 scale and
        // sound on a 0..5 scale.
        if (!PlayerPrefs.HasKey("musicvolume"))
            PlayerPrefs.SetFloat("musicvolume", 1);
        if (!PlayerPrefs.HasKey("soundvolume"))
            PlayerPrefs.SetFloat("soundvolume", 5);
        MusicSlider.value = PlayerPrefs.GetFloat("musicvolume");
        // The stored sound value is scaled back to the slider's 0..1 range, e.g. a stored 5 gives
        // 1 and a stored 2.5 gives 0.5.
        SoundSlider.value = PlayerPrefs.GetFloat("soundvolume") / 5;
        // These calls write the slider values back to PlayerPrefs and push them to the audio
        // sources.
        SliderMusic();
        SliderSounds();
        ChangeQualitySettings();
        // Must run before ArenaStatusButton below, because it fills the localized strings that
        // method reads.
        ChangeLanguageKeys();
        #endregion
        
        #region Количество арен
        ArenaStatusButton();
        #endregion

        #region Инициализация обработчиков событий
        InitPurchaseUI();
        #endregion

        InitTest();
    }


    void InitPurchaseUI()
    {
        //Активация самостоятельных кнопок покупок puchases
        for(int k = 0; k < buttonPurchases.Length; k++)
        {
            // The closure gets its own copy of the loop index. Capturing k itself would give every
            // button the final value of k.
            int tempID = k;
            // Earlier handlers are cleared so that running this again does not fire two purchases
            // per click.
            buttonPurchases[k].onClick.RemoveAllListeners();
            buttonPurchases[k].onClick.AddListener(()=> {
                // The SKU is looked up at click time, so ProductList must hold at least as many
                // entries as there are buttons.
                BillingSystem.PurchaseProduct(AdvancedBilling.instance.ProductList[tempID].SKU);
            });
        }
        
        //Оптимизация кнопки восстановления для Android
        buttonRestore.gameObject.SetActive((VersionController.Platform == VersionController.Platforms.IOS));

        //Активация кнопки восстановления
        buttonRestore.onClick.AddListener(()=> { BillingSystem.RestoreProduct(); });
    }

    //Рекомендуемый метод для установки цен локализирующий их
    public void LocalizePrices()
    {
        for (int k = 0; k < AdvancedBilling.instance.ProductList.Count; k++)
        {
            string sku = AdvancedBilling.instance.ProductList[k].SKU; //Получаем строку SKU

            // Products beyond the number of price labels get no text. Labels beyond the product
            // count are left as they are.
            if (k < textPrices.Length)
                textPrices[k].text = I2.Loc.ScriptLocalization.buyfor + " " + BillingSystem.GetLocalizedPrice(sku);
        }
    }

    //Купить товар
    public void PurchaseItem(string SKU)
    {
        //Получить SKU продукта
        AdvancedBilling.PurchaseProduct pp = AdvancedBilling.instance.GetProduct(SKU);

        //Все бонусы доступные для покупки
        if (pp.DISABLE_ADS)
            AdsSystem.DisableAds();

        // Product money is added even when ad removal was also granted, because the two bonuses
        // are independent.
        CurrencyTransfer(pp.MONEY); //поменять валюту
    }

    //Восстановить товар
    public void RestoreItem(string SKU)
    {
        //Получить SKU продукта
        AdvancedBilling.PurchaseProduct pp = AdvancedBilling.instance.GetProduct(SKU);

        //Все бонусы доступные для покупки
        if (pp.DISABLE_ADS)
            AdsSystem.DisableAds();

        // A restore re-applies only ad removal. Product money is not granted again.
        UpdateStatus();
    }

    public void GetReward() { }

    //Перевод валюты
    public void CurrencyTransfer(int value)
    {
        // The value may be negative. No lower bound is applied to the balance.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + value);
        UpdateStatus();
    }

    //Перевод машины
    public void CarTransfer(bool purchase, int id)
    {
        // Stores 1 for owned and 0 for not owned. Ownership checks elsewhere compare against 1.
        PlayerPrefs.SetInt("opencar" + id, purchase ? 1 : 0);
    }

    //кнопка пропустить заставку Unity
    public void ButtonSkip()
    {
        camTransfScript.i = camTransfScript.testPos.Length - 1; //если больше не будет трансформировать
        camTransfScript.speed *= 5; //Ускоримся
        ButSkip.SetActive(false); //выключим кнопку пропусна
    }

    //логин регистрации
    public void ButtonSaveNickName()
    {
        // Empty input is ignored, and OnNickNameChange hides the save button in that case as well.
        if(NickName.text != string.Empty)
        {
            //регистрация  PlayerPrefs.Save ник и выбранную машину
            PlayerPrefs.SetString("nickname", NickName.text);
            // The balance is set only when the key is absent, so saving a new nickname keeps the
            // existing money.
            if (!PlayerPrefs.HasKey("money")) PlayerPrefs.SetInt("money", startMoney);
            // The selection is always reset to the first car.
            PlayerPrefs.SetInt("selectcar", 0); //Выберем первую машину
            UpdateStatus();
            MenuActive();
            MenuNick.SetActive(false); //отключим меню ника
            MenuMain.SetActive(true); //включим меню выбора и настроек
            // Rotation is turned back on only after the main menu is shown.
            touchRotate.enabled = true; //господи, ну я просто замучился Помним, что если меню не активено и скрипт вылезает!
        }
    }
    //изменение ника - показать или скрыть кнопку сохранения
    public void OnNickNameChange()
    {
        if (NickName.text != string.Empty)
        {
            ButtonSaveNick.SetActive(true);
        }
        else
        {
            ButtonSaveNick.SetActive(false);
        }
    }

    //выбор арены
    public void ButtonStart()
    {
        MenuStartActive();
        // The arena image and its description panel are shared by the start and arena menus. They
        // are moved into whichever menu is opened.
        arenaIMG.gameObject.transform.SetParent(MenuStart.transform); //задать картинки новый объект
        panelArenasDescription.SetParent(MenuStart.transform); //задать фон нового объекта меню
    }

    //старт игры или покупка арены
    public void ButtonStartDerby()
    {
        //если арена куплена
        if (PlayerPrefs.GetInt("openarena" + ChangeItem.instance.CurrentArenaID) == 1)
        {
            // Both the arena and the car must be owned before the match starts.
            if (PlayerPrefs.GetInt("opencar" + ChangeItem.instance.CurrentCarID) == 1) //если машина куплена и открыла пустую арену
            {
                // These keys carry the chosen car and arena into the Game scene.
                PlayerPrefs.SetInt("gamecar", ChangeItem.instance.CurrentCarID);
                PlayerPrefs.SetInt("gamearena", ChangeItem.instance.CurrentArenaID);
                
                //Загружаем загрузочный экран
                ButtonBack();
                Menus.SetActive(false);
                AdsSystem.Banner(false);
                ImageLoading.SetActive(true);
                // The logo image is placed under the banner content for the scene switch, in the
                // same way StartDropDownLoading does it.
                ImageLoading.transform.SetParent(BannerInstance.instance.CONTENT);
                AdsSystem.ForceInterstitialOnLoadLevel = true;
                SceneManager.LoadScene("Game");
            }
            else
            {
                // Leaves the current tab first and then opens the car menu so an owned car can be
                // picked.
                ButtonBack(); //фикс бага если мы не активируем машину и не закрываем меню
                ButtonCars();

                Camera.main.GetComponent<PlaySounds>().PlayAudio(Camera.main.GetComponent<AudioSource>().clip);
            }
        }
        else
        if (PlayerPrefs.GetInt("money") >= arenaCosts[ChangeItem.instance.CurrentArenaID]) //если хватает денег для покупки арены
        {
            // Buying the arena does not start the match. ArenaStatusButton switches the button
            // text to start, and a second press is needed.
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - arenaCosts[ChangeItem.instance.CurrentArenaID]);
            PlayerPrefs.SetInt("openarena" + ChangeItem.instance.CurrentArenaID, 1);
            UpdateStatus();
            ArenaStatusButton();
            
        }
        else
        {
            AnimateNotEnoughMoney();
        }
    }

    //кнопка машин
    public void ButtonCars()
    {
        MenuCarsActive();
        CarStatusButton();
        AdsSystem.InterstitialTimer(60); //компенсация за то что пользователь может нажать на кнопку заново
    }

    //кнопка выбора или покупки машины
    public void ButtonBuySelect()
    {
        CarInfo ci = ContentManager.instance.carCurrent.GetComponent<CarInfo>(); //простывал объекта с картинки
        // An id equal to the car count is the extra slot after the last car. On that slot the
        // button opens the app store page.
        if (ChangeItem.instance.CurrentCarID == ContentManager.NamesCar.Count)
        {
            ButtonRate();
        }
        else
        {
            if (PlayerPrefs.GetInt("opencar" + ChangeItem.instance.CurrentCarID) == 1) //если машина была открыта
            {
                // Only an owned car can be selected. A purchase below does not select it.
                PlayerPrefs.SetInt("selectcar", ChangeItem.instance.CurrentCarID); //текущаяя машина
                MenuActive(); //откроем стартовое меню
            }
            else
            if (PlayerPrefs.GetInt("money") >= ci.Cost)
            {
                PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - ci.Cost); //стоимость машины
                PlayerPrefs.SetInt("opencar" + ChangeItem.instance.CurrentCarID, 1);
                UpdateStatus();
            }
            else
            {
                AnimateNotEnoughMoney();
            }
            // Refreshes after any of the branches so the button reads select or buy correctly.
            CarStatusButton();
        }
    }

    //кнопка установки своей машины
    public void ButtonAddMyCar()
    {
        // Loads the extra slot past the last car.
        ChangeItem.instance.LoadCar(ContentManager.NamesCar.Count);
    }
    //метод сочетания валюты пользователя Изменение по пути
    public static void ChangeCurrency(int value)
    {
        // This method is static and relies on the instance set in Awake.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + value);
        instance.UpdateStatus();
    }

    //выбор арены
    public void ButtonArenas()
    {
        MenuArenasActive();
        arenaIMG.gameObject.transform.SetParent(MenuArenas.transform); //задать картинки новый объект
        panelArenasDescription.SetParent(MenuArenas.transform); //задать фон нового объекта меню
    }

    //кнопка покупки арены
    public void ButtonOpenArena()
    {
        // Same purchase rule as in ButtonStartDerby.
        if (PlayerPrefs.GetInt("money") >= arenaCosts[ChangeItem.instance.CurrentArenaID])
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - arenaCosts[ChangeItem.instance.CurrentArenaID]);
            PlayerPrefs.SetInt("openarena" + ChangeItem.instance.CurrentArenaID, 1);
            UpdateStatus();
            ArenaStatusButton();
        }
        else
        {
            AnimateNotEnoughMoney();
        }
    }

    //кнопка настроек
    public void ButtonSettings()
    {
        MenuSettingsActive();
    }

    public void ButtonRate()
    {
        RateSystem.OpenAppInMarket();
    }

    //кнопка магазина
    public void ButtonMarket()
    {
        MenuMarketActive();
    }

    //кнопка назад
    public void ButtonBack()
    {
        // If the player leaves the car menu while an unselected car is previewed, the saved car is
        // reloaded so the preview matches the choice.
        if (MenuCars.activeInHierarchy) //если мы находимся в меню машин и нажимаем на кнопку назад то выбираем следующую машину
        {
            if (PlayerPrefs.HasKey("selectcar"))
            {
                // A nonzero difference means the previewed id differs from the saved one.
                if (PlayerPrefs.GetInt("selectcar") - ChangeItem.instance.CurrentCarID != 0) //если мы не выбрали текущую машину
                {
                    ChangeItem.instance.LoadCar(PlayerPrefs.GetInt("selectcar"));
                }
            }
        }
        MenuActive();

    }

    //слайдер музыки
    public void SliderMusic()
    {
        MusicVolume = MusicSlider.value;
        // Music is saved as the raw 0..1 slider value.
        PlayerPrefs.SetFloat("musicvolume", MusicVolume);
        playSoundScript.musicSourse.volume = MusicVolume;
    }

    //слайдер звука
    public void SliderSounds()
    {
        // Maps the slider's 0..1 range to a 0..5 volume, e.g. 0.4 gives 2.
        SoundVolume = Mathf.Lerp(0, 5, SoundSlider.value);
        PlayerPrefs.SetFloat("soundvolume", SoundVolume);
        playSoundScript.soundVolume = SoundVolume;
    }


    public void DropDownQuality()
    {
        StartCoroutine(StartDropDownLoading());
    }

    IEnumerator StartDropDownLoading()
    {
        ImageLoading.SetActive(true); //покажем анимацию
        ImageLoading.transform.SetParent(BannerInstance.instance.CONTENT);
        // The new level is saved first because ChangeQualitySettings reads it from PlayerPrefs.
        PlayerPrefs.SetInt("quality", dropDownMenuQuality.value); //режим ожидания установки качества
        // The yield separates showing the loading image from applying the quality level.
        yield return new WaitForFixedUpdate(); //ждем между этими кадрами
        ChangeQualitySettings();
        ImageLoading.SetActive(false);
    }

    //обновление пользователя. активниаровать все интерфейсы. Для перевода на I2
    public void StartMenuSystem()
    {
        ButSkip.SetActive(false); //выключим кнопку
        Menus.SetActive(true); //включим все меню

        // Without a saved nickname, only registration is shown and rotation is off.
        if (PlayerPrefs.HasKey("nickname") == false) //если ник не был установлен
        {
            MenuNick.SetActive(true); //покажем меню регистрации
            MenuMain.SetActive(false); //выключим главное меню
            touchRotate.enabled = false; //выключим скрипт крутящегося меню
        }
        else//если ник уже был установлен
        {
            MenuNick.SetActive(false); //отключим регистрацию
            MenuMain.SetActive(true); //включим главное меню
            UpdateStatus(); //обновим данные
            MenuActive(); //включим стартовое меню
        }
    }

    //обновление пользователя.
    public void UpdateStatus()
    {
        // Also hides the no-ads objects once ads are disabled. Nothing here shows them again.
        textStatusNick.text = PlayerPrefs.GetString("nickname"); //текущий ник
        textStatusMoney.text = "$ " + PlayerPrefs.GetInt("money"); //текущие счета
        /*Стоимость арены и проверка ее открытия производится в ArenaStatusButton*/
        /*Стоимость машин и проверка ее открытия производится в CarStatusButton*/
        /*Картинки и описание арены производится в ArenaStatusButton при прокрутки арен*/

        //отключим рекламу
        if (imageNoAds.Length > 0 && !VersionController.IsAdsEnabled)
            foreach (GameObject t in imageNoAds)
                t.SetActive(false);

    }

    //активация начальной вкладки главного меню
    public void MenuActive()
    {
        // Tabs are exclusive. Each *Active method turns one tab on and the others off.
        Menu.SetActive(true); //включим основные элементы
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuSettings.SetActive(false);
        MenuMarket.SetActive(false);

        touchRotate.enabled = true; //активируем крутящий объект
    }
    //активация вкладки выбора арены
    public void MenuStartActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(true);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuSettings.SetActive(false);
        MenuMarket.SetActive(false);

        touchRotate.enabled = false; //деактивируем крутящий объект, а то мы начнем крутить машинки в ущерб выбору
    }
    //активация вкладки выбора машины
    public void MenuCarsActive()
    {
        // Leaves touchRotate as it was, unlike the other tabs.
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(true);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(false);
    }
    //активация вкладки выбора арены
    public void MenuArenasActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(true);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(false);

        touchRotate.enabled = false; //деактивируем крутящий объект
    }
    //активация вкладки настройки
    public void MenuSettingsActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(false);
        MenuSettings.SetActive(true);

        touchRotate.enabled = false;

    }
    //активация вкладки магазина
    public void MenuMarketActive()
    {
        Menu.SetActive(false);
        MenuStart.SetActive(false);
        MenuCars.SetActive(false);
        MenuArenas.SetActive(false);
        MenuMarket.SetActive(true);

        touchRotate.enabled = false;

    }
    //статус машины и кнопки выбрать или купить
    public void CarStatusButton()
    {
        CarInfo ci = ContentManager.instance.carCurrent.GetComponent<CarInfo>(); //простывал объекта с картинки
        // On the extra slot past the last car, the add-your-own texts are shown, the price label
        // stays visible as a caption and the add button is hidden.
        if (ChangeItem.instance.CurrentCarID == ContentManager.NamesCar.Count)
        {
            textCarPrices.text = I2.Loc.ScriptLocalization.addcar;
            textCarNames.text = I2.Loc.ScriptLocalization.favcar;
            textCarBuySelect.text = I2.Loc.ScriptLocalization.add;
            textCarPrices.gameObject.SetActive(true); //отключим game object если есть Лучше отключить весь объект
            buttonAddCar.SetActive(false);
        }
        else
        {
            textCarPrices.text = "$" + ci.Cost; //cost
            // Instantiated objects carry a "(Clone)" suffix in their name, which is stripped for
            // display.
            textCarNames.text = ci.name.Replace("(Clone)", string.Empty); //name
            // The price is shown only for cars not yet owned.
            if (PlayerPrefs.GetInt("opencar" + ChangeItem.instance.CurrentCarID) == 1)
            {
                textCarBuySelect.text = strSelectCar;
                textCarPrices.gameObject.SetActive(false); //отключим game object если есть Лучше отключить весь объект
            }
            else
            {
                textCarBuySelect.text = strBuyCar;
                textCarPrices.gameObject.SetActive(true); //отключим game object если есть Лучше отключить весь объект
            }

            buttonAddCar.SetActive(true);
        }
    }

    //статус арены и кнопки выбрать или купить
    public void ArenaStatusButton()
    {
        // arenaCosts, arenaNames and ContentManager.instance.arenas are read with the same arena
        // id, so they must keep the same length and order.
        arenaIMG.sprite = ContentManager.instance.arenas[ChangeItem.instance.CurrentArenaID]; //в последнюю очередь поменяем картинку и номер арены
        textArenaPrices.text = "$" + arenaCosts[ChangeItem.instance.CurrentArenaID];
        textArenaNames.text = arenaNames[ChangeItem.instance.CurrentArenaID];
        // strOpen and strStart are unset until ChangeLanguageKeys has run.
        textOpenArena.text = strOpen;
        if (PlayerPrefs.GetInt("openarena" + ChangeItem.instance.CurrentArenaID) == 1)
        {
            ButtonArenaOpen.SetActive(false);
            textArenaStartSelect.text = strStart;
            // An owned arena shows the start text in red. Otherwise it uses the configured
            // fontsColor.
            textArenaStartSelect.color = Color.red;
            textArenaPrices.gameObject.SetActive(false); //отключим game object если есть Лучше отключить весь объект
        }
        else
        {
            ButtonArenaOpen.SetActive(true);
            textArenaStartSelect.text = strOpen;
            textArenaStartSelect.color = fontsColor;
            textArenaPrices.gameObject.SetActive(true); //отключим game object если есть Лучше отключить весь объект
        }
    }
    //анимация не достаточно средств
    public void AnimateNotEnoughMoney()
    {
        // Needs an Animation component on the money text.
        textStatusMoney.GetComponent<Animation>().Play();
    }

    //метод установки язвыков вручную
    public void ChangeLanguageKeys()
    {
        
        textSkip.text = I2.Loc.ScriptLocalization.skip;
        if (PlayerPrefs.HasKey("nickname"))
            NickName.text = PlayerPrefs.GetString("nickname");
        textEnterNick.text = I2.Loc.ScriptLocalization.enternick;
        textSaveNick.text = I2.Loc.ScriptLocalization.savenick;
        textMenuStart.text = I2.Loc.ScriptLocalization.menustart;
        textMenuCars.text = I2.Loc.ScriptLocalization.menucars;
        textMenuArenas.text = I2.Loc.ScriptLocalization.menuarenas;
        textMenuSettings.text = I2.Loc.ScriptLocalization.menusettings;
        textMenuLike.text = I2.Loc.ScriptLocalization.menulike;
        strStart = I2.Loc.ScriptLocalization.start;
        strOpen = I2.Loc.ScriptLocalization.open;
        strSelectCar = I2.Loc.ScriptLocalization.selectcar;
        strBuyCar = I2.Loc.ScriptLocalization.buycar;
        textLanguage.text = I2.Loc.ScriptLocalization.language;
        textQuality.text = I2.Loc.ScriptLocalization.quality;
        textAudio.text = I2.Loc.ScriptLocalization.audio;
        textMusic.text = I2.Loc.ScriptLocalization.music;
        textSound.text = I2.Loc.ScriptLocalization.sound;
        textAddMyCar.text = I2.Loc.ScriptLocalization.addmycar;

        foreach (Text t in textsBack)
            t.text = I2.Loc.ScriptLocalization.back;

        LocalizePrices(); //Локализируем цены

        // Runs last so that both status panels are rewritten with the strings just set.
        CarStatusButton(); //перезаписать в игру срабатывает при задержке входа, поэтому он должен быть
        ArenaStatusButton(); //избежать бага перевода
    }

    //смена качества
    public void ChangeQualitySettings()
    {
        if (PlayerPrefs.HasKey("quality") == false)
        {
            // The first launch defaults to level 2.
            PlayerPrefs.SetInt("quality", 2);
        }
        // The dropdown mirrors the stored level.
        dropDownMenuQuality.value = PlayerPrefs.GetInt("quality");

        // Levels 1 and 2 show the same menu effects. Level 0 turns off the fire objects and the
        // snow.
        switch (PlayerPrefs.GetInt("quality"))
        {
            case 0:
                foreach (GameObject t in uiFire)
                    t.SetActive(false);
                psSnow.Stop();
                psSnow.gameObject.SetActive(false);
                break;
            case 1:
                foreach (GameObject t in uiFire)
                    t.SetActive(true);
                psSnow.Play();
                psSnow.gameObject.SetActive(true);
                break;
            case 2:
                foreach (GameObject t in uiFire)
                    t.SetActive(true);
                psSnow.Play();
                psSnow.gameObject.SetActive(true);
                break;
        }

        // The stored value is used directly as a quality level index, so it must exist in the
        // project's quality list.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"));
    }



    //-----------------------------Only for test-------------------------------------
    private void InitTest()
    {
    }
    
    public void DELETESAVES()
    {
    }

    public void DELETESAVES2()
    {
    }

}
