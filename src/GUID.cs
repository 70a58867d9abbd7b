/*
 * Central access point for the game's windows. It holds inspector references to each window and
 * offers show and hide methods that mostly toggle a window's visible flag, often together with
 * Control.Disable or Enable so world input pauses while a window is open, and often gated by
 * Training.isEnabled. Many openers first call closeAllInterfaces. Awake publishes the singleton
 * and static shortcuts and collects the widgets that HideButtons and ShowButtons fade. LockButtons
 * and UnlockButtons switch the colliders of GUIButtons groups, and the blackScreen setter uses
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUID : MonoBehaviour
{

    /// <summary>
    /// Set at the end of Awake; other classes reach the windows through it.
    /// </summary>
    public static GUID instance;

    public void ShowComix(int pNr)
    {
        comixSlides.showSlide(pNr);
    }
    public Shop shopObject;
	public GameObject storeObject;
	public DragButton ShopButton;
	public BoardDelivery boardObject;
	public UIFilledSprite BgFill;
	public DropContainer DropContainer;
	public Hint HintObject;
	public SeedMenuContainer SeedMenuObject;
    public EntityCar Car;

    public StoreInc storeInc;
    public NAWindow naw;
    public QuestWindow questWindow;
    public LUWindow LevelUpWindow;
    public BankWindow Bank;

    public RepairWindow repairWindow;
    public TerrainBuyWindow buyTerrWND;
    public SettingsWindow settingsWindow;
    public FriendsMenu friendsMenu;
    public TraningWindow traningWindow;
    public FriendsDragButton friendsButton;
    public StoryWindow storyWind;

    public LastSeed LSWindow;
    public QuestList facedQList;
    public FriendsWindow friendsWindow;

    public RateWindow rateWnd;
    public PresentWindow presents;
    public DailyBonus bonusWindow;
    public CasinoWindow casinoWindow;
    public VillaWindow villaWindow;
    public WharfWindow wharfWindow;
    public WharfRewardWindow wharfRewardWindow;

    public MessageWindow messageWindow;

    public TrainWindow trainWindow;

    public CarWindow carWindow;
    public ComixSlides comixSlides;

    public TownShop townShopWindow;
    /// <summary>
    /// Static copies of HintObject and SeedMenuObject, assigned in Awake.
    /// </summary>
    public static Hint Hint;
    public static SeedMenuContainer SeedMenu;

    /// <summary>
    /// The setter does nothing if the value is unchanged; true locks every button group and false
    /// unlocks every group, since 0 means all.
    /// </summary>
    public bool blackScreen
    {
        get
        {
            return isBlackScreen;
        }
        set
        {
            if (value == isBlackScreen) return;

            isBlackScreen = value;

            if (value)
            {
                LockButtons(0);
            }
            else
            {
                UnlockButtons(0);
            }

        }

    }

    private static GameObject sCurrentWindow;

    public static GameObject currentWindow
    {
        get
        {
            return sCurrentWindow;
        }
        set
        {
            sCurrentWindow = value;
        }
    }

    /// <summary>
    /// The first two GUIButtons entries are the groups faded and locked by HideButtons and
    /// ShowButtons, so GUIButtons needs at least two entries.
    /// </summary>
    const int HideObjectsCount = 2;

    public GameObject[] GUIButtons;

    /// <summary>
    /// Filled once in Awake; widgets added to those groups later are not faded.
    /// </summary>
    List<UIWidget> HideWidgets;

    bool isBlackScreen;
    private void Awake()
    {
        SeedMenu = SeedMenuObject;
        Hint = HintObject;

        HideWidgets = new List<UIWidget>();

        for (int i = 0; i < HideObjectsCount; i++)
        {
            foreach (var wid in GUIButtons[i].GetComponentsInChildren<UIWidget>())
            {
                HideWidgets.Add(wid);
            }
        }

        instance = this;
    }

    /// <summary>
    /// Opens only when training allows; closes the other windows first and pauses world control.
    /// </summary>
    public void openStory(StoryQuest quest)
    {
        if (Training.isEnabled(EnableAction.QUEST_OPEN))
        {
            Control.instance.closeAllInterfaces();
            this.storyWind.init(quest);
            this.storyWind.visible = true;
            Control.Disable();
        }
    }

    public void closeStory()
    {

        storyWind.visible = false;
        Control.Enable();
    }

    #region Car
    /// <summary>
    /// Removes each required item with the car as the source, marks the quest as on its way and
    /// dispatches the car. The result of RemoveItem is not checked here.
    /// </summary>
    public void doSendCar(QuestType pQuest)
    {
        foreach (var qi in pQuest.requiredItems)
        {
            PlayerItems.RemoveItem(qi.itemName, qi.count, Car.gameObject, "sendCar");
        }
        pQuest.onWay = true;
        Car.setQuest(pQuest, carDestEnum.SIMPLE);
        Training.changeState(EnableAction.CAR_SEND);
    }
    #endregion

    #region Shop
    /// <summary>
    /// Opens the shop by simulating a press and release of its button; an empty page name keeps the
    /// current page.
    /// </summary>
    public void OpenShop(string pPageName = "")
    {
        if (Training.isEnabled(EnableAction.SHOP_OPEN))
        {
            ShopButton.OnPress(true);
            ShopButton.OnPress(false);
            if (pPageName != string.Empty)
            {
                Shop.instance.changePage(pPageName);
            }

        }
    }

    public void CloseShop()
    {
        ShopButton.ClosePanel();
    } 
    #endregion

    #region Board
    public void OpenBoard()
    {
        boardObject.visible = true;
        Control.Disable();
    }

    public void CloseBoard()
    {
        boardObject.visible = false;
        Control.Enable();
    }
    #endregion

    #region Store
    /// <summary>
    /// The Store is looked up by component name. It is re-initialised only when a storage is
    /// passed, and the training gate also applies when hiding.
    /// </summary>
    public void ShowStore(bool vis, EntityStorage storage = null)
    {

        if (Training.isEnabled(EnableAction.STORE_OPEN))
        {
            Store store = storeObject.GetComponent("Store") as Store;
            if (storage != null)
                store.Init(storage);

            store.visible = vis;
        }
    }

    /// <summary>
    /// Hides the plain store first, then opens the storage-upgrade window with control paused.
    /// </summary>
    public void ShowStoreInc(EntityStorage storage)
    {
        ShowStore(false);
        Control.instance.closeAllInterfaces();
        Control.Disable();
        storeInc.Init(storage);
        storeInc.visible = true;
    }

    public void HideStoreInc()
    {
        storeInc.visible = false;
        Control.Enable();
    } 
    #endregion

    #region Bank
    public void HideBank()
    {
        Bank.visible = false;
        Control.Enable();
    }

    /// <summary>
    /// The source is stored statically on BankWindow. Other windows are closed only when the bank
    /// is not yet visible, so calling again while it is open just switches the content. forceTab
    /// chooses TabChange; otherwise changeGoods runs.
    /// </summary>
    public void ShowBank(string pItem, bool forceTab, string from)
    {
        if(Training.isEnabled(EnableAction.BANK_OPEN)){
            BankWindow.from = from;
            Bank.item = pItem;
            if (!Bank.visible)
            {
                Control.instance.closeAllInterfaces();
                Bank.visible = true;
            }
            if (forceTab)
            {
                Bank.TabChange();
            }
            else
            {
                Bank.changeGoods();
            }
        }
    } 
    #endregion

    #region Shops_Buttons_GUI
    /// <summary>
    /// Fades every collected widget from 1 to 0 over 0.5 seconds and locks only the first two
    /// groups; ShowButtons reverses this.
    /// </summary>
    public void HideButtons()
    {
        int num = HideWidgets.Count;
        for (int i = 0; i < num; i++)
        {
            TweenAlpha tw = TweenAlpha.Begin(HideWidgets[i].gameObject, 0.5f, 0);
            tw.from = 1;
        }

        LockButtons(HideObjectsCount);
    }

    
    #endregion

    #region NAwindow

    
    public void closeNAW()
    {
        naw.visible = false;
        Control.Enable();
    }

    public void lastSeed(List<string> names)
    {
        Control.instance.closeAllInterfaces();
        LSWindow.init(names);
        LSWindow.visible = true;
        Control.Disable();
    }

    public void lastSeed(List<string> names, EntityBase pEntity, string pState)
    {
        Control.instance.closeAllInterfaces();
        LSWindow.init(names, pEntity, pState);
        LSWindow.visible = true;
        Control.Disable();
    }

    public void closeLastSeed()
    {
        LSWindow.visible = false;
        Control.Enable();
    }

    public void openNAW()
    {
        naw.visible = true;
        Control.Disable();
    }

    /// <summary>
    /// Some not-enough overloads close all windows first; the entity, room and quest ones open on
    /// top of whatever is showing.
    /// </summary>
    public void notEnought(ItemPrice[] items, EntityBase es, string pState)
    {
        Control.instance.closeAllInterfaces();
        openNAW();
        naw.init(items, es, pState);
    }

    public void notEnought(closedTerrain terr)
    {
        Control.instance.closeAllInterfaces();
        openNAW();
        naw.init(terr);
    }

    public void notEnought(EntityBase ent)
    {
        openNAW();
        naw.init(ent);
    }

    public void notEnoughtRoom(EntityBase ent, EntityBase yard)
    {
        openNAW();
        naw.initRoom(ent, yard);
    }

    /// <summary>
    /// Only "ruby" and "coin" go to the bank with the tab forced; any other name is just logged.
    /// </summary>
    public void notEnought(string pName, int pCount, string from)
    {
        if (pName == "ruby" || pName == "coin")
        {
            ShowBank(pName, true, from);
        }
        else
            Debug.Log("Not Enought not supported type " + pName);
    }

    /// <summary>
    /// Coroutine: it must be started with StartCoroutine. It gives control back, waits half a
    /// second, then opens the bank.
    /// </summary>
    public IEnumerator notEnoughtDelay(string pName, int pCount, string from)
    {
        Control.Enable();
        yield return new WaitForSeconds(0.5f);
        ShowBank(pName, true, from);
    }

    public void notEnought(EntityTypes pType, EntityBase pEntity)
    {
        Control.instance.closeAllInterfaces();
        openNAW();
        naw.init(pType, pEntity);
    }

    public void notEnought(QuestType quest, bool type = false, bool isTrain = false)
    {
        openNAW();
        naw.init(quest, type, isTrain);
    }
    
	#endregion
    #region QuestWindow
    public void showMobQuest(EntityBase mob)
    {
        if (Training.isEnabled(EnableAction.MOB_QUEST_OPEN))
        {
            Control.Disable();
            questWindow.init(mob);
            questWindow.visible = true;
        }
    }

    public void hideMobQuest()
    {
        questWindow.visible = false; 
        Control.Enable();
    }

    /// <summary>
    /// Uses EntityMOB when present, otherwise EntityTourist. It clears the entity reference
    /// afterwards, and it always closes the window and restores control, even with no entity.
    /// </summary>
    public void sendMob()
    {
        Training.changeState(EnableAction.MOB_SALE);

        if (questWindow.es)
        {

            if (questWindow.es.gameObject.GetComponent<EntityMOB>() != null)
            {
                questWindow.es.gameObject.GetComponent<EntityMOB>().execQuest(false);
            }
            else
            {
                questWindow.es.gameObject.GetComponent<EntityTourist>().execQuest(false);
            }
            questWindow.es = null;
        }
        else
        {
            UnityEngine.Debug.Log("no entity");
        }
        questWindow.visible = false;
        Control.Enable();
    }
    #endregion

    #region levelUp

    public void showLevelUp()
    {
        facedQList.gameObject.SetActive(false);
        LevelUpWindow.visible = true;
    }

    /// <summary>
    /// The quest list reappears only when changeState returns false.
    /// </summary>
    public void hideLevelUp()
    {
        LevelUpWindow.visible = false;

        if (!Training.changeState(EnableAction.LEVELUP_HIDE))
        {
            facedQList.gameObject.SetActive(true);
        }
    }
    #endregion

    #region terrain
    /// <summary>
    /// For sale and level reached: the buy window opens if checkElders passes, otherwise NETerrs.
    /// For sale but level too high: for example, level 10 required with the player at 7 shows
    /// NELevel(10). Not for sale: nothing happens.
    /// </summary>
    public void showTerrainWindow(closedTerrain terr)
    {
        if (Training.isEnabled(EnableAction.TERRAIN_OPEN))
        {
            if (Terrains.instance.isForSale[terr.terrainNumber] && Terrains.terrLevels[terr.terrainNumber] <= Player.instance.level)
            {
                if (Terrains.instance.checkElders(terr.terrainNumber))
                {
                    buyTerrWND.init(terr);
                }
                else
                {
                    buyTerrWND.NETerrs();
                }

                buyTerrWND.visible = true;
            }
            else if (Terrains.instance.isForSale[terr.terrainNumber] && Terrains.terrLevels[terr.terrainNumber] > Player.instance.level)
            {
                buyTerrWND.NELevel(Terrains.terrLevels[terr.terrainNumber]);
                buyTerrWND.visible = true;
            }
        }
    }
    #endregion

    #region rate
    public void showRateWindow()
    {
        if (Training.isEnabled(EnableAction.RATE_OPEN))
        {
            Control.instance.closeAllInterfaces();
            // Needs a loaded profile, needLike, no earlier request, an online connection and level
            // 5 or above. wasLikeReq makes it ask only once, while other windows are closed even
            // when it does not show.
            if (Profile.loaded && Player.needLike && !RateWindow.wasLikeReq && Onliner.isOnline && Player.instance.level > 4)
            {
                rateWnd.visible = true;
                RateWindow.wasLikeReq = true;
                rateWnd.init(Language.GetValue("RATE_TEXT"), Language.GetValue("RATE_OK"), Player.instance.doRate, null);
                    

            }
        }
    }

    public void showLoadNetProfileWindow(System.Action pOkFunction, System.Action pCancelfunction)
    {
         
        rateWnd.visible = true;
        rateWnd.init(Language.GetValue("PROFILE_LOAD_TEXT"), Language.GetValue("LOAD"), pOkFunction, pCancelfunction);
    }

    public void hideRateWindow()
    {
        rateWnd.visible = false;
    }

    /// <summary>
    /// Reuses the terrain window in message mode, hiding the preloader first if it is active.
    /// </summary>
    public void message(string pTitle, string pText, string goButtonText = "", string pLink = "")
    {
        if (preloader.instance.gameObject.activeSelf)
            preloader.instance.hide();
        Control.instance.closeAllInterfaces();
        buyTerrWND.MSG(pTitle, pText, goButtonText, pLink);
        buyTerrWND.visible = true;
    }
    #endregion
    #region TerrainQuick
    /// <summary>
    /// Opens for the first child terrain whose number matches; with no match nothing happens.
    /// </summary>
    public void showTerrainWindow(int id)
    {
        if (Training.isEnabled(EnableAction.TERRAIN_OPEN))
        {
            foreach (var terrInfo in Terrains.instance.gameObject.GetComponentsInChildren<closedTerrain>())
            {
                if (terrInfo.terrainNumber == id)
                {
                    showTerrainWindow(terrInfo);
                    break;
                }
            }
        }
    }

    public void hideTerrainWindow(bool act)
    {
        // DoIt runs only when act is true; the window always closes.
        if(act)
            buyTerrWND.DoIt();
        buyTerrWND.visible = false;
    } 
	#endregion
    #region repair
    /// <summary>
    /// If the entity's building has a Section whose operation is not enabled, the required-level
    /// window opens with section.userLevel instead of the repair window.
    /// </summary>
    public void showRepairWindow(EntityBase pEntity, string stateName)
    {
        if (pEntity.myBuildingObject)
        {
            Section section = pEntity.myBuildingObject.GetComponent<Section>();
            if (section)
            {
                if (!section.operationEnabled())
                {
                    buyTerrWND.QuartLev(section.userLevel);
                    buyTerrWND.visible = true;
                    return;
                }
            }
        }

        repairWindow.init(pEntity, stateName);
        repairWindow.visible = true;
    }

    public void blockWait(int level)
    {
        buyTerrWND.QuartLev(level);
        buyTerrWND.visible = true;
    }

    public void hideRepairWindow()
    {
        repairWindow.visible = false;
    }
    #endregion

    #region settings
    public void ShowSettingsWindow(bool OnOff)
    {
        Control.instance.closeAllInterfaces();
        settingsWindow.visible = OnOff;
    } 
    #endregion

    public void closedBuilding(int level, string keyName)
    {
        buyTerrWND.BuildLev(level, keyName);
        buyTerrWND.visible = true;
    }

    #region villa

    public void showVillaWindow(EntityVilla pEntity, bool showUpgradeButton = true)
    {
        villaWindow.init(pEntity, showUpgradeButton);
        villaWindow.visible = true;
    }
    

    #endregion
    #region friends
    /// <summary>
    /// Shows a message when friends are not ready or are still loading from the social network;
    /// otherwise it starts an invite with an empty argument.
    /// </summary>
    public void ShowInviteFriends()
    {
        Control.instance.closeAllInterfaces(); 
                

        if (Friends.notReady)
        {
            message(Language.GetValue("FRIEND_INVITION_TITLE"), Language.GetValue("NOT_ENOUGHT_FRIENDS"));
        }
        else if (Friends.fromSocial)
            message(Language.GetValue("FRIEND_INVITION_TITLE"), Language.GetValue("FRIENDS_LOADING"));
        else
            FBProc.instance.inviteFriends(string.Empty);
    }

    public void HideInviteFriends()
    {
        friendsWindow.visible = false;
    } 
    #endregion

    #region Presents
    public void showPresents()
    {
        Control.instance.closeAllInterfaces();
        presents.visible = true;
    }

    public void hidePresents()
    {
        presents.visible = false;
    } 
    #endregion

    #region bonus

    /// <summary>
    /// Skipped at level 3 or below or during training.
    /// </summary>
    public void showDailyBonusWindow()
    {
        if (Player.instance.level <= 3)
            return;



        if (Training.Active)
            return; 

        // Fixed-width "yyyy-MM-dd" strings compare in the same order as dates, so this shows the
        // bonus when today is later than the last bonus day or no bonus was ever taken.
        if (System.DateTime.Now.ToString("yyyy-MM-dd").CompareTo(Player.lastBonusDay) > 0 || Player.lastBonusDay == string.Empty)
        {
            string yesterDay = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            
            // If the last bonus was not yesterday, the streak counter restarts at 0; a bonus taken
            // the day before keeps it.
            if (yesterDay != Player.lastBonusDay)
            {
                Player.BonusDayNo = 0;
            }
            
            bonusWindow.visible = true;
            bonusWindow.init();
        }
    }

    #endregion

    #region Buttons

    /// <summary>
    /// Opening simulates a press and release of the friends button; each direction has its own
    /// training gate.
    /// </summary>
    public void callFriends(bool OnOff)
    {
        if (OnOff && Training.isEnabled(EnableAction.FRIENDS_OPEN))
        {
            friendsButton.OnPress(true);
            friendsButton.OnPress(false);
        }
        else
            if (!OnOff && Training.isEnabled(EnableAction.FRIENDS_CLOSE))
                friendsButton.doClosePanel();
    }

    public void ShowButtons()
    {
        int num = HideWidgets.Count;
        for (int i = 0; i < num; i++)
        {
            TweenAlpha tw = TweenAlpha.Begin(HideWidgets[i].gameObject, 0.5f, 1f);
            tw.from = 0;
        }
        UnlockButtons(HideObjectsCount);
    }

    /// <summary>
    /// num 0 means every group; otherwise only the first num groups. With their colliders off, the
    /// buttons get no pointer hits.
    /// </summary>
    public void LockButtons(int num = 0)
    {
        if(num == 0)
        {
            num = GUIButtons.Length;
        }
        for (int i = 0; i < num; i++)
        {
            foreach (var button in GUIButtons[i].GetComponentsInChildren<Collider>())
            {
                button.enabled = false;
            }
        }
    }

    public void UnlockButtons(int num = 0)
    {
        if (num == 0)
        {
            num = GUIButtons.Length;
        }
        for (int i = 0; i < num; i++)
        {
            foreach (var button in GUIButtons[i].GetComponentsInChildren<Collider>())
            {
                button.enabled = true;
            }
        }
    }

    Vector2 lastScreenSize = Vector2.zero;
    /// <summary>
    /// Broadcasts OnResize to this object and its children when the screen size differs from the
    /// last one seen; the first call with a non-zero screen always broadcasts.
    /// </summary>
    void CheckScreenResized()
    {
        if (lastScreenSize.x != Screen.width ||
            lastScreenSize.y != Screen.height)
            BroadcastMessage("OnResize");
        lastScreenSize.x = Screen.width;
        lastScreenSize.y = Screen.height;
    }
	#endregion
}
