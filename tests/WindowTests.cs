/*
 * Xunit tests drive the game's windows through a small scene built by WindowScene. Every test
 * first calls World, which resets the world through TestWorld.Reset, clears the static player,
 * profile and bonus state, and builds a GUI root holding GUID, Control, Player, PlayerItems and
 * Profile. Helpers then add windows and components whose empty fields TestWorld.Wire fills. Tests
 * act through TestWorld.Click and Tap or by sending OnPress and OnDrag directly. They advance time
 * with Frames.Step and Frames.Run so tweened windows finish closing before asserts on visibility,
 * labels, item counts and the Control flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using W = WindowScene;

public class WindowTests
{
	/// <summary>
	/// Local date as yyyy-MM-dd shifted by offset days, for example Day(-1) for yesterday; tests
	/// set and compare Player.lastBonusDay with it.
	/// </summary>
	static string Day(int offset) { return DateTime.Now.AddDays(offset).ToString("yyyy-MM-dd"); }

	[Fact]
	public void NotEnoughListsTheMissingGoodsAndSendsShortCoinsToTheBankOnTheCoinTab()
	{
		GUID g = W.World();
		g.naw = W.Naw();
		BankWindow bank = g.Bank = W.Bank();
		// The bed needs 3 wheat and 50 coins, but the player holds only 5 coins and no wheat.
		EntityGardenBed bed = W.Bed(new ItemPrice("wheat", 3), new ItemPrice("coin", 50));
		PlayerItems.AddItem("coin", 5, null);

		// The failed job leaves the coins and the empty state untouched. The test expects a single
		// row for the wheat, while the coin shortfall is sent to the bank button instead.
		Assert.False(bed.setJob("wheat"));
		Assert.Equal(5, PlayerItems.itemCount("coin"));
		Assert.Equal("empty", bed.currentState.name);
		Assert.True(g.naw.visible);
		IncItem row = Assert.Single(g.naw.Items.getItems());
		Assert.Equal("wheat 3", row.sprite.spriteName + " " + row.label.text);
		Assert.Equal("bed needs more items.", g.naw.text.text);
		Assert.Equal(Language.GetValue("TO_BANK"), g.naw.buttonLabel.text);

		TestWorld.Click(g.naw.button);
		// 0.9 seconds of frames let the window's close tween finish before visibility is checked.
		Frames.Run(0.9f);
		Assert.False(g.naw.visible);
		Assert.True(bank.visible && bank.coinTab.status);
	}

	[Fact]
	public void ARubyButtonBuysTheShortGoodsAndWithoutRubiesOpensTheBankOnTheRubyTab()
	{
		GUID g = W.World();
		W.Gui(g);
		g.naw = W.Naw();
		BankWindow bank = g.Bank = W.Bank();
		W.Entity<EntityStorageToolsAndProds>("store");
		EntityGardenBed bed = W.Bed(new ItemPrice("wheat", 3));
		PlayerItems.AddItem("ruby", 5, null);
		// The test expects a second click on the same ruby button to fire nothing and spend
		// nothing, so rubies go from 5 to 4 only once.
		RubyButton button = W.Make<RubyButton>();
		int fired = 0;
		button.init("corn", 1, 0);
		button.ClickEvent += delegate { fired++; };
		TestWorld.Click(button);
		TestWorld.Click(button);
		Assert.Equal(1, fired);
		Assert.Equal(4, PlayerItems.itemCount("ruby"));

		bed.setJob("wheat");
		IncItem row = g.naw.Items.getItems()[0];

		// A press on the row's ruby button buys the 3 short wheat for 3 rubies, taking the count
		// from 4 to 1. The row then shows its ok icon in place of the ruby button.
		row.ruby.gameObject.SendMessage("OnPress", true);
		Assert.Equal(1, PlayerItems.itemCount("ruby"));
		Assert.Equal(3, PlayerItems.itemCount("wheat"));
		Assert.True(row.okIcon.gameObject.activeSelf);
		Assert.False(row.ruby.gameObject.activeSelf);

		// With the wheat removed and only 1 ruby left, the same press cannot pay. The test expects
		// the ruby count to stay 1 and the bank to open on its ruby tab.
		PlayerItems.RemoveItem("wheat", 3);
		bed.setJob("wheat");
		row.ruby.gameObject.SendMessage("OnPress", true);
		Frames.Run(0.5f);
		Assert.Equal(1, PlayerItems.itemCount("ruby"));
		Assert.False(g.naw.visible);
		Assert.True(bank.visible && bank.rubyTab.status);
	}

	[Fact]
	public void ReachingALevelShowsTheLevelUpWindowWithTheGoodsItOpens()
	{
		GUID g = W.World();
		// The shop table is loaded so the level-up window has goods to list for the new level.
		ShopTable.Load();
		LUWindow w = g.LevelUpWindow = W.Window<LUWindow>();
		w.newItems = new[] { W.Make<SimpleItem>(w.gameObject), W.Make<SimpleItem>(w.gameObject) };
		g.facedQList = W.Make<QuestList>();

		// After 100 experience the test expects level label "3". The first slot shows garden_bed
		// with a count, and the second slot has its label hidden.
		Player.AddExperience(100);
		Assert.True(w.visible);
		Assert.False(g.facedQList.gameObject.activeSelf);
		Assert.Equal("3", w.levelLabel.text);
		Assert.Equal("garden_bed x4", w.newItems[0].icon.spriteName + " " + w.newItems[0].label.text);
		Assert.True(w.newItems[0].label.gameObject.activeSelf);
		Assert.False(w.newItems[1].label.gameObject.activeSelf);

		TestWorld.Click(w.okButton);
		Frames.Run(0.5f);
		Assert.False(w.visible);
		Assert.True(g.facedQList.gameObject.activeSelf);
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void TheRateWindowAsksOnceAndSavesTheLike()
	{
		GUID g = W.World();
		RateWindow w = g.rateWnd = W.Window<RateWindow>();
		W.Make<PlayerEntities>();
		W.Make<StoryList>();
		// World turns these conditions off, so they are set here to let the rate window show.
		Profile.loaded = true;
		Onliner.isOnline = true;
		Player.instance.level = 5;

		g.showRateWindow();
		Assert.True(w.visible);
		Assert.Equal(Language.GetValue("RATE_TEXT"), w.text.text);
		TestWorld.Click(w.okButton);
		Frames.Run(0.5f);
		Assert.False(w.visible);
		Assert.False(Player.needLike);
		Assert.Contains("like", PlayerPrefs.GetString(Profile.PREFS_KEY));
		// needLike is now false, so a second request shows nothing.
		g.showRateWindow();
		Assert.False(w.visible);
	}

	[Fact]
	public void ThePresentsWindowClosesByItsButtonWhichKeepsTheTapOffTheWorld()
	{
		GUID g = W.World();
		PresentWindow w = g.presents = W.Window<PresentWindow>();
		g.showPresents();
		Assert.Equal(Language.GetValue("PRESENTS"), w.label.text);
		TestWorld.Click(w.closeButton);
		// The close click is expected to set GUIClick at once, before any frame runs.
		Assert.True(Control.GUIClick);
		Frames.Run(0.5f);
		Assert.False(w.visible);
	}

	[Fact]
	public void TheDailyBonusPaysTheDayInARowFromLevelFour()
	{
		GUID g = W.World();
		DailyBonus w = g.bonusWindow = W.Window<DailyBonus>();
		Player.instance.level = 4;
		// A bonus taken yesterday on day 2 continues the run. The test expects the day-3 text, 300
		// coins, day number 3 and today as the last bonus day.
		Player.lastBonusDay = Day(-1);
		Player.BonusDayNo = 2;

		g.showDailyBonusWindow();
		Assert.True(w.visible);
		Assert.Equal(Language.GetValue("DAILY_BONUS_TEXT", "3"), w.text.text);
		TestWorld.Click(w.okButton);
		Frames.Run(0.5f);
		Assert.False(w.visible);
		Assert.Equal(300, PlayerItems.itemCount("coin"));
		Assert.Equal(3, Player.BonusDayNo);
		Assert.Equal(Day(0), Player.lastBonusDay);
	}

	[Fact]
	public void TheDailyBonusComesOnceADayAndAMissedDayStartsTheCountAgain()
	{
		GUID g = W.World();
		DailyBonus w = g.bonusWindow = W.Window<DailyBonus>();
		// Below level four the window does not open.
		Player.instance.level = 3;
		g.showDailyBonusWindow();
		Assert.False(w.visible);

		Player.instance.level = 4;
		// A gap of two days resets the run from day 3 to day 1, which pays 100 coins. The double
		// click still pays only once.
		Player.lastBonusDay = Day(-2);
		Player.BonusDayNo = 3;
		g.showDailyBonusWindow();
		TestWorld.Click(w.okButton);
		TestWorld.Click(w.okButton);
		Frames.Run(0.5f);
		Assert.Equal(100, PlayerItems.itemCount("coin"));
		Assert.Equal(1, Player.BonusDayNo);
		// The same day a second time shows nothing.
		g.showDailyBonusWindow();
		Assert.False(w.visible);

		Player.lastBonusDay = Day(-1);
		// Day 9 after yesterday pays 5 rubies. No frames run before the assert, so payment happens
		// on the click itself.
		Player.BonusDayNo = 9;
		g.showDailyBonusWindow();
		TestWorld.Click(w.okButton);
		Assert.Equal(5, PlayerItems.itemCount("ruby"));
	}

	[Fact]
	public void BankButtonsOpenTheBankOnTheirTabWithGoodsAndBonusesAndCloseIt()
	{
		GUID g = W.World();
		BankWindow bank = g.Bank = W.Bank();
		BankOpener coins = W.Make<BankOpener>();
		// A BankOpener with RubyCoin false opens the bank on the coin tab.
		coins.RubyCoin = false;

		TestWorld.Click(coins);
		Assert.True(bank.visible);
		Assert.True(bank.coinTab.status);
		Assert.Equal("5500 4.99", bank.countLabels[1].text + " " + bank.priceLabels[1].text);
		Assert.False(bank.bonuses[0].gameObject.activeSelf);
		Assert.Equal("icon_saw 2", bank.bonuses[1].sprite.spriteName + " " + bank.bonuses[1].label.text);

		// Clicking the ruby tab flips both tab states and refills the rows with the ruby goods.
		TestWorld.Click(bank.rubyTab);
		Assert.True(bank.rubyTab.status);
		Assert.False(bank.coinTab.status);
		Assert.Equal("20 icon_axe", bank.countLabels[0].text + " " + bank.bonuses[1].sprite.spriteName);

		// The BankCloser was added as a child by WindowScene.Bank.
		TestWorld.Click(bank.GetComponentInChildren<BankCloser>());
		Frames.Run(0.5f);
		Assert.False(bank.visible);
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void TheLastSeedWarningNamesTheSeedsAndClosesOnCancel()
	{
		GUID g = W.World();
		LastSeed w = g.LSWindow = W.Window<LastSeed>();
		g.lastSeed(new List<string> { "corn" });
		Assert.True(w.visible);
		Assert.False(Control.enableControl);
		// The seed key "corn" is expected as "Corn" in the warning text. Control stays disabled
		// until the window closes.
		Assert.Equal(Language.GetValue("LAST_SEED_TEXT", "Corn"), w.text.text);
		TestWorld.Click(w.cancelButton);
		Frames.Run(0.5f);
		Assert.False(w.visible);
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void TheFriendsPanelListsFriendsAndClosesByItsButtons()
	{
		GUID g = W.World();
		W.FriendList();
		FriendsMenu menu = W.FriendsMenu(g);

		TestWorld.Click(g.friendsButton);
		List<FriendItem> friends = menu.friendsContainer.getItems();
		Assert.True(menu.visible);
		// One serialized friend, Ann, is expected to be listed after a "Farmer" entry.
		Assert.Equal(new[] { "Farmer", "Ann" }, friends.ConvertAll(f => f.nameLabel.text));
		// A second click on the same button closes the panel.
		TestWorld.Click(g.friendsButton);
		Frames.Run(0.5f);
		Assert.False(menu.visible);

		FriendsWindow invite = g.friendsWindow = W.Window<FriendsWindow>();
		// The invite window is made visible directly, and an FWClose placed on it closes it.
		invite.visible = true;
		TestWorld.Click(W.Make<FWClose>(invite.gameObject));
		Frames.Run(0.5f);
		Assert.False(invite.visible);
	}

	[Fact]
	public void GoodsDraggedOutOfTheTownShopListFillASaleSlotByTheMultiplier()
	{
		GUID g = W.World();
		W.Gui(g);
		EntityShop shop = W.TownShop(g, "corn", "wheat");
		PlayerItems.AddItem("corn", 4, null);
		// The player holds 4 corn and no wheat, so the listed counts are "4" and "0".
		shop.OnClick();
		TownShop w = g.townShopWindow;
		List<StoreShopItem> goods = w.InStore.getItems();
		Assert.Equal(new[] { "4", "0" }, goods.ConvertAll(i => i.count.text));

		// The plus button (pm true) raises the multiplier to x2.
		TestWorld.Click(w.GetComponentInChildren<DragMultButs>());
		Assert.Equal("x2", w.InStore.multLabel.text);
		GameObject corn = goods[0].gameObject;
		corn.SendMessage("OnPress", true);
		corn.SendMessage("OnDrag", Vector2.zero);
		// Dragging corn 1000 pixels left and releasing fills slot 0 with corn needing 2. The store
		// count drops from 4 to 2 and slot 1 stays empty.
		corn.SendMessage("OnDrag", new Vector2(-1000f, 0f));
		corn.SendMessage("OnPress", false);
		DragDropItem[] slots = w.TradeItems.SlotItems;
		Assert.Equal("corn /2", slots[0].icon.spriteName + " " + slots[0].countNeed.text);
		Assert.Equal("2", goods[0].count.text);
		Assert.False(slots[1].icon.gameObject.activeSelf);
		// A press and release with no drag adds nothing, so the count stays 2.
		corn.SendMessage("OnPress", true);
		corn.SendMessage("OnPress", false);
		Assert.Equal("2", goods[0].count.text);
	}

	[Fact]
	public void ASeedDraggedFromTheMenuOntoABedSowsItAndTheDropClosesTheMenu()
	{
		// The callback runs before the GUI root is activated, so the seed menu and the not-enough
		// window are set on GUID first.
		GUID g = W.World(x => { x.SeedMenuObject = W.SeedMenu(); x.naw = W.Naw(); });
		W.Gui(g);
		EntityGardenBed bed = W.Bed(new ItemPrice("wheat", 1));
		bed.menu = new[] { new menuState { name = "wheat", icon = "wheat" } };
		PlayerItems.AddItem("wheat", 2, null);
		SeedMenuContainer menu = GUID.SeedMenu;
		TestWorld.Tap(bed.transform.position);
		Assert.True(menu.visible);
		GardenBedItem item = menu.items[0];
		Assert.Equal("2", item.count.text);

		item.gameObject.SendMessage("OnPress", true);
		item.gameObject.SendMessage("OnDrag", Vector2.zero);
		Assert.Same(DragDropRoot.root, item.icon.transform.parent);
		// With the pointer at the screen centre, the next frame sows the bed under it. That takes
		// one wheat, leaving 2 minus 1.
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Frames.Step();
		Assert.Equal("wheat", bed.currentState.name);
		Assert.Equal(1, PlayerItems.itemCount("wheat"));

		// Releasing ends the drag. The menu closes after its tween and the icon returns under the
		// item.
		item.gameObject.SendMessage("OnPress", false);
		Frames.Run(0.5f);
		Assert.False(menu.visible);
		Assert.Same(item.transform, item.icon.transform.parent);

		// The second bed needs 2 wheat while only 1 is left, so the drag there opens the
		// not-enough window and stops the drag.
		EntityGardenBed empty = W.Bed(new ItemPrice("wheat", 2));
		empty.menu = new[] { new menuState { name = "wheat" } };
		empty.transform.position = new Vector3(3f, 0f, 0f);
		TestWorld.Tap(empty.transform.position);
		Assert.Equal("1", item.count.text);
		item.gameObject.SendMessage("OnPress", true);
		item.gameObject.SendMessage("OnDrag", Vector2.zero);
		Frames.Step();
		Assert.True(g.naw.visible);
		Assert.False(item.mIsDragging);
		// The window is hidden directly rather than by its button, so control is enabled by hand
		// before the next tap.
		g.naw.visible = false;
		Control.Enable();
		PlayerItems.AddItem("wheat", 1, null);
		// Even with 2 wheat held, a tap alone does not sow; the bed stays empty.
		TestWorld.Tap(empty.transform.position);
		Assert.Equal("empty", empty.currentState.name);
	}

	[Fact]
	public void ADraggedItemIconFollowsThePointerAndComesBackOnRelease()
	{
		GUID g = W.World();
		W.Gui(g);
		DragDropItem item = W.Make<DragDropItem>();
		item.init("corn", 2);

		item.gameObject.SendMessage("OnDrag", Vector2.zero);
		Input.mousePosition = new Vector3(100f, 50f, 0f);
		Frames.Step();
		Assert.Same(DragDropRoot.root, item.icon.transform.parent);
		// The icon follows the pointer at (100, 50), scaled by the UI root's pixel size
		// adjustment.
		Assert.Equal(new Vector3(100f, 50f, 0f) * UIRoot.list[0].pixelSizeAdjustment, item.icon.transform.localPosition);
		item.gameObject.SendMessage("OnPress", false);
		Assert.Same(item.transform, item.icon.transform.parent);
		Assert.Equal(Vector3.zero, item.icon.transform.localPosition);
	}

	[Fact]
	public void AWindowClosesOnlyAfterItsTweenAndReopeningStopsTheClose()
	{
		GUID g = W.World();
		PresentWindow w = g.presents = W.Window<PresentWindow>();
		Vector3 full = w.transform.localScale;
		g.showPresents();
		// 0.4 seconds lets the show tween reach full scale.
		Frames.Run(0.4f);
		Assert.Equal(full, w.transform.localScale);

		g.hidePresents();
		// Halfway through the close the window is still visible and control is still off. Only
		// after the full 0.4 seconds is it hidden, with the scale restored for the next show.
		Frames.Run(0.2f);
		Assert.True(w.visible);
		Assert.False(Control.enableControl);
		Frames.Run(0.2f);
		Assert.False(w.visible);
		Assert.True(Control.enableControl);
		Assert.Equal(full, w.transform.localScale);

		// Showing again before the close tween ends cancels the close, so the window stays visible
		// at full scale.
		g.showPresents();
		g.hidePresents();
		g.showPresents();
		Frames.Run(0.5f);
		Assert.True(w.visible);
		Assert.Equal(full, w.transform.localScale);
	}
}

/// <summary>
/// Builds scene pieces for the window tests on top of MainScene and TestWorld.
/// </summary>
static class WindowScene
{
	/// <summary>
	/// The static state set here is reset in every test, because statics outlive a test run. wire
	/// runs before root.SetActive(true).
	/// </summary>
	public static GUID World(Action<GUID> wire = null)
	{
		TestWorld.Reset();
		Training.Active = false;
		Profile.loaded = false;
		Profile.MyFarm = true;
		Onliner.isOnline = false;
		Player.lastBonusDay = string.Empty;
		Player.BonusDayNo = 0;
		Player.needLike = true;
		RateWindow.wasLikeReq = false;
		EntityStorageToolsAndProds.Serialized = string.Empty;
		Control.Enable();
		Input.mousePosition = Vector3.zero;
		// The quest table is static and loaded only once per process.
		if (QuestTable.prices.Count == 0) QuestTable.Load();

		GameObject root = MainScene.Root("GUI");
		GUID g = root.AddComponent<GUID>();
		g.GUIButtons = new[] { MainScene.Child(root, "left"), MainScene.Child(root, "right") };
		root.AddComponent<Control>();
		root.AddComponent<Player>();
		root.AddComponent<PlayerItems>();
		root.AddComponent<Profile>();
		if (wire != null) wire(g);
		root.SetActive(true);
		// The target and pending GUI click are cleared after activation, so each test starts with
		// neither.
		Control.instance.ChangeCurrentTarget(null);
		Control.GUIClick = false;
		return g;
	}

	/// <summary>
	/// Creates a root object named after T, parents it if asked, and fills T's empty fields with
	/// Wire before activating it.
	/// </summary>
	public static T Make<T>(GameObject parent = null) where T : Component
	{
		GameObject go = MainScene.Root(typeof(T).Name);
		if (parent != null) go.transform.parent = parent.transform;
		T c = TestWorld.Wire(go.AddComponent<T>());
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Unlike Make, this does not activate the object. It adds a ShowHideTweener, which the timed
	/// close asserts depend on.
	/// </summary>
	public static T Window<T>() where T : Component
	{
		GameObject go = MainScene.Root(typeof(T).Name);
		go.AddComponent<ShowHideTweener>();
		return TestWorld.Wire(go.AddComponent<T>());
	}

	/// <summary>
	/// A BoxCollider lets taps hit the entity. With states given, the entity starts in the first
	/// one.
	/// </summary>
	public static T Entity<T>(string name, params EntityStateType[] states) where T : EntityBase
	{
		GameObject go = MainScene.Root(name);
		go.AddComponent<BoxCollider>();
		T e = go.AddComponent<T>();
		e.states = states;
		go.SetActive(true);
		if (states.Length > 0) e.ChangeState(states[0].name);
		return e;
	}

	/// <summary>
	/// The bed starts "empty"; its "wheat" state sows for a timer of 60 and requires the given
	/// prices.
	/// </summary>
	public static EntityGardenBed Bed(params ItemPrice[] need)
	{
		return Entity<EntityGardenBed>("bed", new EntityStateType { name = "empty" },
			new EntityStateType { name = "wheat", plaintState = PlaintState.SOW, timer = 60, requiredItems = need });
	}

	/// <summary>
	/// Camera.main, which Tap uses, finds this camera by its MainCamera tag. The UIRoot height is
	/// set to the screen height, and the drop container is added under the GUI root.
	/// </summary>
	public static void Gui(GUID g)
	{
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 10f, 0f);
		cam.AddComponent<Camera>();
		GameObject ui = MainScene.Root("ui");
		ui.AddComponent<UIRoot>().manualHeight = Screen.height;
		ui.AddComponent<DragDropRoot>();
		ui.SetActive(true);
		TestWorld.Drops(g.gameObject);
	}

	public static NAWindow Naw()
	{
		NAWindow w = Window<NAWindow>();
		w.Items = Make<IncItemsContainer>(w.gameObject);
		// The container's item prefab is itself a wired IncItem, so each row gets sprite, label
		// and ruby fields.
		w.Items.itemPrefab = Make<IncItem>().gameObject;
		return w;
	}

	public static BankWindow Bank()
	{
		BankWindow b = Window<BankWindow>();
		// Wire has already replaced these arrays with empty ones, so two-entry arrays are set
		// here. There is one row per good, index 0 and 1.
		b.rubyGoods = new[] { "rubies_1", "rubies_2" };
		b.coinGoods = new[] { "coins_1", "coins_2" };
		b.countLabels = new UILabel[2];
		b.priceLabels = new UILabel[2];
		b.bonuses = new BankBonus[2];
		b.buyButtons = new ButtonClick[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject row = MainScene.Child(b.gameObject, "row" + i);
			b.countLabels[i] = Make<UILabel>(row);
			b.priceLabels[i] = Make<UILabel>(row);
			b.bonuses[i] = Make<BankBonus>(row);
			b.buyButtons[i] = Make<ButtonClick>(row);
		}
		// rubyTab and coinTab were created by Wire; openers on them make the tab clicks switch the
		// bank.
		b.rubyTab.gameObject.AddComponent<BankOpener>();
		b.coinTab.gameObject.AddComponent<BankOpener>().RubyCoin = false;
		Make<BankCloser>(b.gameObject);
		return b;
	}

	public static void FriendList()
	{
		// One friend is serialized and then read back by a new Friends component.
		Friends.SerializedData = "[{\"id\":\"ann\",\"name\":\"Ann\",\"pic\":\"ann\"}]";
		Make<Friends>().unSerialize();
	}

	public static FriendsMenu FriendsMenu(GUID g)
	{
		FriendsMenu m = g.friendsMenu = Window<FriendsMenu>();
		m.friendsContainer = Make<FriendItemsContainer>(m.gameObject);
		m.friendsContainer.itemPrefab = Make<FriendItem>().gameObject;
		g.friendsButton = Make<FriendsDragButton>();
		return m;
	}

	public static EntityShop TownShop(GUID g, params string[] goods)
	{
		TownShop w = g.townShopWindow = Window<TownShop>();
		w.InStore = Make<StoreShopItemsContainer>(w.gameObject);
		w.InStore.itemPrefab = Make<StoreShopItem>().gameObject;
		DragMultButs plus = Make<DragMultButs>(w.gameObject);
		plus.cont = w.InStore;
		plus.pm = true;
		// The two DragDropItems under the slot container become its sale slots 0 and 1.
		w.TradeItems = Make<SlotContainer>(w.gameObject);
		Make<DragDropItem>(w.TradeItems.gameObject);
		Make<DragDropItem>(w.TradeItems.gameObject);
		w.SocialItems = new[] { Make<SocialItem>(w.gameObject) };
		EntityShop e = Entity<EntityShop>("shop", new EntityStateType { name = "idle", plaintState = PlaintState.NONE });
		e.myGoods = goods;
		return e;
	}

	public static SeedMenuContainer SeedMenu()
	{
		SeedMenuContainer m = Window<SeedMenuContainer>();
		GardenBedItem item = Make<GardenBedItem>(m.gameObject);
		item.gameObject.AddComponent<BoxCollider>();
		m.items = new[] { item };
		return m;
	}
}
