/*
 * Boots the game. Awake hides the plugin objects and picks the game name and bank suffix, and
 * Start stores the singleton and runs StartGame. StartGame initialises Mage, loads the profile and
 * the main scene, unserializes each subsystem in a fixed order and marks the profile as loaded. It
 * then runs the post-load steps, raises gameLoaded, saves, and turns the plugin objects back on.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class Game : MonoBehaviour
{

    public static float version = 1.01f;
    public static string gameName = "FT2";
    public static string ANDROID_FARM_TOWN_NAME = "FT2";
    public static string AMAZON_FARM_TOWN_NAME = "FT2_amazon";
    public static string WEB_FARM_TOWN_NAME = "FT2_web";
    public static string IOS_FARM_TOWN_NAME = "FT2_ios";

    public static int freeSpeedUpTime = 160;

    public static Game instance;
    /// <summary>
    /// Raised by doGameLoaded.
    /// </summary>
    public static event PlayerItemsHandler gameLoaded;

    /// <summary>
    /// Deactivated in Awake and reactivated at the end of StartGame, after the first save.
    /// </summary>
    public GameObject[] pluginsOnGameStart;

    public static PlatformTypes platform;
    

    private void Awake()
    {
        foreach (GameObject go in pluginsOnGameStart)
        {
            if (go != null && go.activeSelf)
                go.SetActive(false);
        }

        // The name constants and the bank suffix depend on whether the data path contains this
        // package identifier.
        if (Application.dataPath.Contains("com.mimenia.farmtown2"))
        {
            gameName = ANDROID_FARM_TOWN_NAME;
            BankAssets.suffix = "_ft";
        }
        else
        {
            gameName = AMAZON_FARM_TOWN_NAME;
            BankAssets.suffix = "_ft2";
        }

    }
    
    /// <summary>
    /// Coroutine: on a non-empty, error-free response it shrinks the window height by 160 pixels
    /// and hands the text to the host page's JavaScript. After a frame and a physics step it
    /// restarts the preloader if it is showing.
    /// </summary>
    IEnumerator injectionJiHack()
    {
        // Создаем запрос объекта WWW
        WWW www = new WWW(Profile.server + "injection.html");
        // Ждем окончания загрузки
        yield return www;
        // Если ошибок нет и есть текст
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            Screen.SetResolution(Screen.width, Screen.height - 160, false);
            // Выполняем JS код из загруженного файла
            Application.ExternalEval(www.text);
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            if (preloader.instance != null && preloader.instance.gameObject.activeSelf)
                preloader.instance.Start();
        }

    }

    /// <summary>
    /// Any window-closing call forces an immediate profile save.
    /// </summary>
    public void windowClosing(string pParam)
    {
        Profile.instance.SaveNow(true, true);
    }


    public void Start()
    {


        // Set before StartGame runs, because ChangeScene and doGameLoaded start coroutines through
        // Game.instance.
        instance = this;
        StartCoroutine(StartGame());

    }

    public static string text = string.Empty;

    public IEnumerator StartGame()
    {
        
        NerdFlurry.log("Loading complete", string.Empty, true);
        
        yield return StartCoroutine(Mage.Init());
        
        
        
        // The finally block marks the profile as loaded even if a step throws; the exception still
        // ends the coroutine, so the steps after it do not run.
        try
        {
            Profile.Load();
            // The unserializers that follow run with the main scene already loaded.
            yield return StartCoroutine(ChangeScene());
            StoryList.unSerialize();
            Player.Unserialize();
            SoundControl.Unserialize();
            yield return new WaitForEndOfFrame();
            PlayerItems.Unserialize();
            FBProc.instance.unSerialize();
            Quests.Unserialize();
            EntityCar.Unserialize();
            Friends.instance.unSerialize();

            Sections.instance.loadData();
            Terrains.instance.doLoadData(new JSONObject(Terrains.SerializedObjects));

            Gifts.Unserialize();
        }
        finally
        {
            Profile.loaded = true;
        }

        Entities.postLoader(FBProc.instance.myAcc);
        Control.Enable();
        if (HiddenObjectProcessor.instance != null)
            HiddenObjectProcessor.instance.Regenerate(true);

        GUID.instance.facedQList.zeroProgress();

        Gifts.instance.checkGifts();

        // During training it only checks for a profile transfer when online; otherwise players
        // above level 3 get the daily bonus check.
        if (Training.Active)
        {
            if (Onliner.isOnline)
                StartCoroutine(NetworkProfile.instance.CheckTransfer());
        }
        else
        {
            if (Player.instance.level > 3)
                GUID.instance.showDailyBonusWindow();
        }

        doGameLoaded();

        // Saves the freshly loaded state before the plugins are reactivated.
        Profile.instance.SaveNow(true, true);

        foreach (GameObject go in pluginsOnGameStart)
        {
            if (go != null)
                go.SetActive(true);
        }

        TapJoyInit.init();

        Profile.instance.checkNeedTransfer();

        NerdFlurry.EndTimedEvent("Loading complete");
        Control.Enable();
    }

    /// <summary>
    /// Raises gameLoaded if anyone subscribed, fills the quest list, queues LateOn, runs the mob
    /// level-up and restores control.
    /// </summary>
    public static void doGameLoaded()
    {
        if (gameLoaded != null)
        {
            gameLoaded();
        }
        GUID.instance.facedQList.init();
        Game.instance.StartCoroutine(Game.instance.LateOn());

        Mobs.levelUpEvent();
        Control.Enable();
    }

    /// <summary>
    /// Waits for a physics step and the end of the frame so entity visibility is set after the
    /// scene has settled.
    /// </summary>
    IEnumerator LateOn()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForEndOfFrame();

        IsoCameraMove.setEntetiesVisible();
    }

    /// <summary>
    /// Loads the named scene from the "scenes" source, "main" by default, and finishes only when
    /// loading completes.
    /// </summary>
    public IEnumerator ChangeScene(string sceneName = "main")
    {
        yield return Game.instance.StartCoroutine(Scenes.LoadScene(sceneName, "scenes"));
    }

    public static void Log(string pText)
    {
        Debug.Log(pText);
    }

}
