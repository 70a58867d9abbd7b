/*
 * Exercises the player's items, bank purchases, board orders, shop pages, story list, levels,
 * Facebook quests, special offer, friend visits, profile transfer and data tables against a built
 * main scene. PlayerScene sets up each test: Start resets the test world, starts a GameServer
 * under a fresh folder, builds the scene and wires minimal windows by reflection, then loads a
 * saved player unless told not to. Tests act through clicks, item calls and frame stepping, and
 * check counts, window state, the PlayerPrefs save record and files the server writes. Start keeps
 * the server and folder in static fields that ServerFile and Stop read later, so it must come
 * first in every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

public class PlayerTests : IDisposable
{
	public void Dispose()
	{
		// xUnit builds a new instance for each test and disposes it afterwards, so the server and
		// save folder are torn down after every test; Stop returns at once if no server was
		// started.
		PlayerScene.Stop();
	}

	[Fact]
	public void ItemsAreAddedRemovedPaidAndSavedAndTooFewTakeNothing()
	{
		PlayerScene.Start();

		// The loaded player starts with 100 coins, 5 corn and 5 wheat, as the assertions below
		// imply: 100 - 30 = 70 coins, 5 - 2 = 3 wheat, and 5 + 3 - 8 = 0 corn.
		PlayerItems.AddItem("corn", 3, null);
		Assert.True(PlayerItems.RemoveItem("wheat", 2));
		ItemPrice[] price = { new ItemPrice(PlayerItems.coinName, 30), new ItemPrice("corn", 8) };
		Assert.True(PlayerItems.Enought(price));
		PlayerItems.pay(price, null);
		// After paying, corn is down to 0, so the same price of 8 corn can no longer be met.
		Assert.False(PlayerItems.Enought(price));
		// Only 3 wheat are left, so removing 4 fails and must take nothing, which the saved count
		// of 3 confirms.
		Assert.False(PlayerItems.RemoveItem("wheat", 4));
		Assert.False(PlayerItems.RemoveItem("honey", 1));
		Profile.instance.SaveNow();
		// SavedItems reads the PlayerPrefs record, so a frame is stepped after SaveNow before it
		// is read.
		Frames.Step();

		Dictionary<string, int> saved = PlayerScene.SavedItems();
		Assert.Equal(70, saved[PlayerItems.coinName]);
		Assert.Equal(3, saved["wheat"]);
		// An item spent down to zero is left out of the save instead of being stored with a zero
		// count.
		Assert.False(saved.ContainsKey("corn"));
		Assert.Equal(19, PlayerItems.seedsCount);
	}

	[Fact]
	public void ABankGoodPressedIsCreditedWithItsBonusesOnlyWhenTheStoreAnswersPaid()
	{
		PlayerScene.Start();
		string sku = "rubies_2" + BankAssets.suffix;
		BankWindow bank = GUID.instance.Bank = WindowScene.Bank();
		GUID.instance.ShowBank(PlayerItems.rubyName, true, "test");
		Frames.Step();
		// AppStore.Paid is false here, so pressing a buy button must leave the 10 starting rubies
		// alone and keep the bank open.
		TestWorld.Click(bank.buyButtons[1]);
		Assert.Equal(10, PlayerItems.itemCount(PlayerItems.rubyName));
		Assert.True(bank.visible);

		// Paid is set only for this one click so that no later purchase in the test counts as
		// paid.
		AppStore.Paid = true;
		TestWorld.Click(bank.buyButtons[1]);
		AppStore.Paid = false;
		// The paid good adds 110 rubies to the 10 the player had.
		Assert.Equal(120, PlayerItems.itemCount(PlayerItems.rubyName));
		// The bank closes on its own some time after a paid buy; 2.5 seconds of frames covers that
		// delay.
		Frames.Run(2.5f);
		Assert.False(bank.visible);

		Assert.Equal(3, PlayerItems.itemCount("icon_axe"));
		Assert.Equal(3, PlayerScene.SavedItems()["icon_axe"]);
		// The save record keeps the bought sku in its "buys" field, built from "rubies_2" and
		// BankAssets.suffix.
		Assert.Equal(sku, new JSONObject(PlayerPrefs.GetString(Profile.PREFS_KEY)).GetField("buys").str);
		Assert.Contains("ruby:4.99/bank", File.ReadAllText(PlayerScene.ServerFile("stat.txt")));
	}

	[Fact]
	public void BoardOrdersArePricedFromTheQuestTableRefusedWhenShortAndPaidWhenTheCarIsBack()
	{
		PlayerScene.Start();
		// A fixed seed makes the orders the board generates the same on every run, which the index
		// and price checks below depend on.
		UnityEngine.Random.seed = 3;
		GUID.instance.OpenBoard();
		BoardDelivery delivery = GUID.instance.boardObject;
		// A hand-made order needing honey, which the player lacks, so sending the car must be
		// refused with the NOT_ENOUGHT_QUEST message while corn stays at 5 and the car stays idle.
		QuestType honey = new QuestType("honey", Quests.BOARD);
		honey.requiredItems.Add(new QuestItem("honey", 2));
		honey.requiredItems.Add(new QuestItem("corn", 1));
		delivery.showQuest(honey);
		TestWorld.Click(delivery.carIcon);
		Assert.False(delivery.visible);
		Assert.Equal(Language.GetValue("NOT_ENOUGHT_QUEST", honey.localeName()), GUID.instance.naw.text.text);
		Assert.Equal(5, PlayerItems.itemCount("corn"));
		Assert.Equal(carStateEnum.IDLE, GUID.instance.Car.carState);
		GUID.instance.OpenBoard();
		Board board = delivery.GetComponent<Board>();
		Assert.Equal(3, board.StickerItems.itemsList.Count);
		QuestType order = delivery.currentQuest;
		Assert.True(order.checkDone());
		int shown = board.StickerItems.itemsList.FindIndex(s => s.myQuest == order);
		// Picks any sticker other than the shown one: shown 0 gives other 1, any other index gives
		// 0.
		int other = shown == 0 ? 1 : 0;
		TestWorld.Click(board.StickerItems.itemsList[other]);
		// The same index is used for the sticker list and Quests.quests, so the check relies on
		// both lists being in the same order.
		QuestItem need = Quests.quests[other].requiredItems[0];
		DragDropItem row = delivery.itemsContainer.GetComponentsInChildren<DragDropItem>()[0];
		// A row reads as sprite name plus count text, so an order needing 2 corn must show "corn"
		// and "/2", matching "corn /2".
		Assert.Equal(need.itemName + " /" + need.count, row.icon.spriteName + " " + row.countNeed.text);

		int coins = 0;
		Dictionary<string, int> had = new Dictionary<string, int>();
		foreach (QuestItem it in order.requiredItems)
		{
			Assert.Contains(QuestTable.AvailItem(Quests.BOARD), q => q.name == it.itemName);
			// The expected coin reward is the sum of the table price times the count for each
			// required item; with corn at 3 coins (see the table test), 2 corn add 6.
			coins += QuestTable.ItemPrice(it.itemName) * it.count;
			had[it.itemName] = PlayerItems.itemCount(it.itemName);
			// Each required amount is granted on top of what the player had, so after delivery
			// every count must fall back to the recorded value.
			PlayerItems.AddItem(it.itemName, it.count, null);
		}
		Assert.Contains(order.rewardItems, r => r.itemName == PlayerItems.coinName && r.count == coins);
		TestWorld.Click(board.StickerItems.itemsList[shown]);
		Assert.Same(order, delivery.currentQuest);
		TestWorld.Click(delivery.carIcon);
		Assert.False(delivery.visible);
		foreach (QuestItem it in order.requiredItems)
			Assert.Equal(had[it.itemName], PlayerItems.itemCount(it.itemName));
		// The serialized quest marks the board order as waiting ("w":true) while the car is away.
		Assert.Contains("\"n\":\"" + order.name + "\",\"bld\":\"board\",\"w\":true", Quests.Serialize());

		Frames.Step();
		// Clicking the returned car collects the reward: 100 starting coins plus the computed sum,
		// and the car goes back to idle with state 0 in its save.
		TestWorld.Click(GUID.instance.Car);
		Assert.Equal(100 + coins, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.Equal(carStateEnum.IDLE, GUID.instance.Car.carState);
		Assert.Contains("\"st\":0", EntityCar.serializedCar);
		// After 30 more frames the finished order is gone and the board holds three orders again.
		Frames.Step(30);
		GUID.instance.OpenBoard();
		Assert.DoesNotContain(order, Quests.quests);
		Assert.Equal(3, Quests.quests.Count);
	}

	[Fact]
	public void TheShopButtonOpensTheTablePagesWithTheirLevelEntityAndCountConditions()
	{
		PlayerScene.Start();
		Shop shop = GUID.instance.shopObject;
		// Summarises each shop item as "name:open" when its count label is shown, or as "name:"
		// plus the lock label text when it is locked.
		Func<string[]> goods = () => Array.ConvertAll(shop.itemsPanel.GetComponentsInChildren<ShopItem>(),
			i => i.type.name + ":" + (i.countLabel.gameObject.activeSelf ? "open" : i.lockLabel.text));
		TestWorld.Click(GUID.instance.ShopButton);
		Assert.True(shop.visible);
		Assert.Equal("FARM", shop.currentPage);
		Assert.Equal(new[] { "garden_bed:open" }, goods());

		// The only ShopTab built by Windows is the ANIMAL tab, so this opens the animal page.
		TestWorld.Click(shop.GetComponentInChildren<ShopTab>());
		Assert.Equal(new[] { "coop:Level too low", "hive:open", "bee:Building needed" }, goods());
		// Buying a hive creates the entity at once, but it is not in the serialized entities yet.
		Array.Find(shop.itemsPanel.GetComponentsInChildren<ShopItem>(), i => i.type.name == "hive").SendMessage("OnPress", true);
		Assert.Single(PlayerEntities.getEnteties("hive"));
		Assert.DoesNotContain("hive", PlayerEntities.instance.serializedEntities);
		TestWorld.Click(GUID.instance.ShopButton);
		// With two hives placed the hive limit is reached, and the bee, which needed a building
		// before, is now open.
		PlayerScene.Place("[{\"asset\":\"hive\",\"X\":1,\"Z\":1},{\"asset\":\"hive\",\"X\":3,\"Z\":3}]");
		TestWorld.Click(shop.GetComponentInChildren<ShopTab>());
		Assert.Equal(new[] { "coop:Level too low", "hive:Limit reached", "bee:open" }, goods());
		GUID.instance.CloseShop();
		Assert.False(shop.visible);

		GUID.instance.OpenShop("CRAFT");
		Assert.Equal(new[] { "bakery:Level too low", "food_processor:Level too low" }, goods());
		// With the shop already open, the shop button closes it.
		TestWorld.Click(GUID.instance.ShopButton);
		Assert.False(shop.visible);
	}

	[Fact]
	public void TheStoryListFollowsThePlayersProgress()
	{
		PlayerScene.Start();
		QuestList list = GUID.instance.facedQList;
		QuestListItem corn = list.getItems().Find(it => it.quest.name == "SQ_CORN");
		// An unseen story quest shows the "stiker_new" sticker; opening it marks the quest seen.
		Assert.Equal("stiker_new", corn.done.spriteName);
		StoryWindow story = GUID.instance.storyWind;
		TestWorld.Click(corn);
		Assert.True(story.visible);
		Assert.True(corn.quest.seen);
		Assert.Equal("corn", story.face.spriteName);
		Assert.False(story.done.gameObject.activeSelf);
		TestWorld.Click(story.closeButton);
		Assert.False(story.visible);
		Assert.True(Control.enableControl);

		// Five corn completes the corn story; after about a second the list shows it as done and
		// moves it to the top.
		PlayerItems.AddItem("corn", 5, null);
		Frames.Run(1.1f);
		Assert.Equal("ico_but_ok", corn.done.spriteName);
		Assert.Same(corn, list.getItems()[0]);

		TestWorld.Click(corn);
		Assert.True(story.done.gameObject.activeSelf);
		Assert.Equal("Done! Take the reward.", story.label.text);
		TestWorld.Click(story.closeButton);
		// Closing the finished story pays 20 coins on top of the starting 100 and removes the
		// quest from the list.
		Assert.Equal(120, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.DoesNotContain(list.getItems(), it => it.quest.name == "SQ_CORN");
		Assert.DoesNotContain(list.getItems(), it => it.quest.name == "SQ_HONEY");

		// SQ_HONEY is absent until the player gains 35 experience.
		PlayerItems.AddItem(PlayerItems.experienceName, 35, null);
		Assert.Contains(list.getItems(), it => it.quest.name == "SQ_HONEY");
	}

	[Fact]
	public void ExperienceRaisesTheLevelAndTheLevelUpEventBringsTheMobsOfThatLevel()
	{
		PlayerScene.Start();
		EntityMOB mob = PlayerScene.Mob("teacher", 2);
		Assert.False(mob.gameObject.activeSelf);

		// 39 experience keeps level 1, and one more point reaches level 2 at 40 total experience,
		// which also shows the level-up window and activates the level 2 mob.
		PlayerItems.AddItem(PlayerItems.experienceName, 39, null);
		Assert.Equal(1, Player.instance.level);
		Assert.False(mob.gameObject.activeSelf);

		PlayerItems.AddItem(PlayerItems.experienceName, 1, null);
		Assert.Equal(2, Player.instance.level);
		Assert.Equal(40, Player.instance.experience);
		Assert.True(GUID.instance.LevelUpWindow.visible);
		Assert.Equal("2", GUID.instance.LevelUpWindow.levelLabel.text);
		Assert.True(mob.gameObject.activeSelf);
		Frames.Step();
		// The profile is stored as a JSON string inside the save record, so it is parsed twice.
		JSONObject saved = new JSONObject(new JSONObject(PlayerPrefs.GetString(Profile.PREFS_KEY)).GetField("profile").str);
		Assert.Equal(2, (int)saved.GetField("lvl").n);
	}

	[Fact]
	public void FacebookQuestsPayOnceSignedInAndTheProfileGoesUnderTheSignedInId()
	{
		PlayerScene.Start();
		FBQuestWindow window = PlayerScene.FBQuests();
		window.visible = true;
		FBQuestItem login = window.buttons[0];

		// While signed out, pressing the login quest pays nothing and only shows its reward text.
		TestWorld.Click(login);
		Assert.Equal(10, PlayerItems.itemCount(PlayerItems.rubyName));
		Assert.True(login.rewardText.gameObject.activeSelf);

		FB.IsLoggedIn = true;
		FB.UserId = "100";
		// Signed in as "100", the same button pays 5 rubies, shows its done flag and disables its
		// collider so it cannot pay twice.
		TestWorld.Click(login);
		Assert.Equal(15, PlayerItems.itemCount(PlayerItems.rubyName));
		Assert.True(login.doneFlag.gameObject.activeSelf);
		Assert.False(login.collider.enabled);

		// The third quest button opens the friends window and pays nothing; the second pays 5
		// rubies.
		TestWorld.Click(window.buttons[2]);
		Assert.True(GUID.instance.friendsWindow.visible);
		Assert.Equal(15, PlayerItems.itemCount(PlayerItems.rubyName));
		TestWorld.Click(window.buttons[1]);
		Assert.Equal(20, PlayerItems.itemCount(PlayerItems.rubyName));

		Frames.Step();
		// This save puts the profile on the server under the signed-in id, in profiles/100.
		Profile.instance.SaveNow(false, true);
		Frames.Step();
		Assert.Contains("\"100\"", File.ReadAllText(PlayerScene.ServerFile("profiles/100/user_FB.txt")));
		TestWorld.Click(window.GetComponentInChildren<FBQuestClose>());
		Assert.False(window.visible);
	}

	[Fact]
	public void TheSpecialOfferButtonOpensTheBankUntilTheOfferEnds()
	{
		PlayerScene.Start();
		SpecialOffer offer = PlayerScene.Offer(10f);
		Frames.Step();
		Assert.Equal("Special offer", offer.button.textLabel.text);
		// A 10 second offer shows its remaining time as "00:10" after the first frame.
		Assert.Equal("00:10", offer.button.timeLabel.text);

		TestWorld.Click(offer.button);
		Assert.True(GUID.instance.Bank.visible);
		Assert.Equal(PlayerItems.rubyName, GUID.instance.Bank.item);
		// Opening the bank from the offer charges nothing; the player still has the 10 starting
		// rubies.
		Assert.Equal(10, PlayerItems.itemCount(PlayerItems.rubyName));

		Frames.Run(10f);
		Assert.False(offer.button.gameObject.activeSelf);
	}

	[Fact]
	public void AFriendsFarmIsVisitedAndTheOwnFarmLoadedBack()
	{
		GameServer server = PlayerScene.Start();
		PlayerScene.Place("[{\"asset\":\"garden_bed\",\"X\":1,\"Z\":1}]");
		Friend ann = PlayerScene.Ann(server);
		Friends.instance.friends[ann.FBid] = ann;

		TestWorld.Click(GUID.instance.friendsButton);
		VisitButton visit = Array.Find(GUID.instance.friendsMenu.GetComponentsInChildren<VisitButton>(), v => v.friend.friend == ann);
		TestWorld.Click(visit);
		// Visiting loads the friend's farm from the server, so frames are stepped until loading
		// ends and the shown farm is no longer the player's own.
		PlayerScene.StepUntil(() => !NetworkProfile.loading && !Profile.MyFarm);
		Assert.Same(ann, Profile.curFriend);
		Assert.Single(PlayerEntities.getEnteties("hive"));
		Assert.Empty(PlayerEntities.getEnteties("garden_bed"));
		Assert.True(Terrains.instance.enTerrs[2]);
		Assert.Equal("5", GUID.instance.facedQList.lostLabel.text);
		// Coins added while visiting stay with the player: after returning home the count is 100 +
		// 50 = 150.
		PlayerItems.AddItem(PlayerItems.coinName, 50, null);

		// On a friend's farm the shop button takes the player home instead of opening the shop.
		TestWorld.Click(GUID.instance.ShopButton);
		PlayerScene.StepUntil(() => Profile.MyFarm && Profile.loaded && !NetworkProfile.loading);
		Frames.Step();
		Assert.Single(PlayerEntities.getEnteties("garden_bed"));
		Assert.Empty(PlayerEntities.getEnteties("hive"));
		Assert.False(Terrains.instance.enTerrs[2]);
		Assert.Equal(150, PlayerItems.itemCount(PlayerItems.coinName));
	}

	[Fact]
	public void AProfileTransferredToThisDeviceIsLoadedWhenThePlayerAgrees()
	{
		// Loading is left to the test so a transferred profile can be put on the server first,
		// under "tr" plus the device id.
		GameServer server = PlayerScene.Start(false);
		string id = "tr" + SystemInfo.deviceUniqueIdentifier;
		server.Put(id, "items", "[{\"type\":\"coin\",\"count\":777}]");
		server.Put(id, "profile", "{\"lvl\":4,\"exp\":200,\"tut\":0}");
		foreach (string key in new string[] { "entities", "mobs", "terrains", "sections", "quests", "story", "Friends", "car" })
			server.Put(id, key, "[]");
		server.Put(id, "lang", "en");
		server.Put(id, "store_prod", "{\"lvl\":2}");
		// A saved tutorial step keeps training active until the transferred profile replaces the
		// save.
		TestWorld.SaveTutorialStep(TranStateNums.PLANTSEED_1);
		Assert.True(MainScene.Load());
		Assert.True(Training.Active);

		PlayerScene.StepUntil(() => GUID.instance.rateWnd.visible);
		Assert.Equal(Language.GetValue("PROFILE_LOAD_TEXT"), GUID.instance.rateWnd.text.text);
		// Agreeing in the window loads the transferred profile: level 4, 777 coins, training off.
		TestWorld.Click(GUID.instance.rateWnd.okButton);
		PlayerScene.StepUntil(() => Profile.loaded && !NetworkProfile.loading);
		Assert.False(Training.Active);
		Assert.Equal(4, Player.instance.level);
		Assert.Equal(777, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.Equal(100, EntityStorageSeeds.instance.capacity);
	}

	[Fact]
	public void TheStartReadsTheTablesByTheirHeaderRows()
	{
		PlayerScene.Start();

		Assert.Equal(3, QuestTable.ItemPrice("corn"));
		// The second argument selects a different price for the same item, 1 instead of 3 for
		// corn.
		Assert.Equal(1, QuestTable.ItemPrice("corn", true));
		Assert.Equal(2, QuestTable.ItemExp("cabbage"));
		Assert.Equal(0, QuestTable.ItemPrice("bread"));
		Assert.Contains(QuestTable.AvailItem("train"), q => q.name == "wheat");
		Assert.DoesNotContain(QuestTable.AvailItem("train"), q => q.name == "cabbage");
		// A building with no row in the quest table gives null, not an empty list.
		Assert.Null(QuestTable.AvailItem("wharf"));

		Assert.Equal("FARM", ShopTable.startPage);
		Assert.Equal(8, ShopTable.types.Length);
		Assert.True(ShopTable.IsShopItemExist("bee", "ANIMAL"));
		Assert.False(ShopTable.IsShopItemExist("bee", "FARM"));
		Assert.Equal("120", Array.Find(ShopTable.types, t => t.name == "food_processor").price);

		Assert.Equal(ItemCategory.SEED, Items.GetItemType("corn").category);
		Assert.Equal(ItemCategory.TOOL, Items.GetItemType("icon_axe").category);
		Assert.Null(Items.GetItemType("bread"));
		Assert.Equal("You reached level 3.", Language.GetValue("level_up_text", 3));
		// A missing language key returns the key itself.
		Assert.Equal("NO_SUCH_KEY", Language.GetValue("NO_SUCH_KEY"));
	}

	[Fact]
	public void AHigherLevelOpensTheTablesLaterRowsWithTheirLargerCounts()
	{
		PlayerScene.Start();
		Dictionary<string, int> farm = new Dictionary<string, int> { { "garden_bed", 6 }, { "hive", 1 }, { "bee", 2 } };
		// At level 4 the garden bed's max count exceeds its base count by 4 and the bee allows 4;
		// the returned dictionary is keyed by upper-case names.
		Player.instance.level = 4;

		Dictionary<string, ShopType> goods = ShopTable.getTypes(farm, "FARM");
		Assert.Null(goods["GARDEN_BED"].disabled);
		Assert.Equal(4, goods["GARDEN_BED"].maxCount - goods["GARDEN_BED"].ExMaxCount());
		goods = ShopTable.getTypes(farm, "ANIMAL");
		Assert.Null(goods["BEE"].disabled);
		Assert.Equal(4, goods["BEE"].maxCount);
	}

	[Fact]
	public void AProfileMissingOnTheServerLeavesThePlayerWhereHeIs()
	{
		GameServer server = PlayerScene.Start();
		PlayerScene.Place("[{\"asset\":\"garden_bed\",\"X\":1,\"Z\":1}]");
		// Bob has no data on the server, so loading him must leave the player on his own farm with
		// his garden bed.
		NetworkProfile.Load(new Friend("bob", "Bob", "face_bob"));
		PlayerScene.StepUntil(() => !NetworkProfile.loading && !Mage.instance.loader.gameObject.activeSelf);
		Assert.True(Profile.MyFarm);
		Assert.Single(PlayerEntities.getEnteties("garden_bed"));

		NetworkProfile.Load(PlayerScene.Ann(server));
		PlayerScene.StepUntil(() => !NetworkProfile.loading && !Profile.MyFarm);
		// Deleting profiles/_ on the server makes loading the own profile fail while on Ann's
		// farm; the player stays off his farm, the profile counts as loaded, and an INTERNET
		// window explains the failure.
		Directory.Delete(PlayerScene.ServerFile("profiles/_"), true);
		NetworkProfile.loadMyProfile(null);
		PlayerScene.StepUntil(() => !NetworkProfile.loading && !Mage.instance.loader.gameObject.activeSelf);
		Assert.False(Profile.MyFarm);
		Assert.True(Profile.loaded);
		TerrainBuyWindow message = GUID.instance.buyTerrWND;
		Assert.True(message.visible);
		Assert.Equal(Language.GetValue("INTERNET") + " " + Language.GetValue("CLOSE"), message.label.text + " " + message.buttonLabel.text);
		Assert.StartsWith(Language.GetValue("NOT_CONNECTED"), message.text.text);
	}
}

/// <summary>
/// The start scene of MainScene with the windows the player's jobs open, a server on 127.0.0.1
/// and a fresh save folder; Start loads a player past the tutorial.
/// </summary>
static class PlayerScene
{
	/// <summary>
	/// Set by Start and cleared by Stop; null means nothing is running.
	/// </summary>
	static GameServer server;
	static string folder;

	public static GameServer Start(bool pLoad = true)
	{
		folder = TestWorld.Reset();
		// These statics outlive each test instance, so earlier tests could leave training,
		// sign-in, mobs, farm or loading flags changed.
		Training.Active = false;
		FB.IsLoggedIn = false;
		Mobs.mobs.Clear();
		Profile.MyFarm = true;
		NetworkProfile.loading = false;
		// The server keeps its files under folder/server, which ServerFile resolves against.
		server = MainScene.StartServer(Path.Combine(folder, "server"));
		MainScene.Build();
		// The windows are wired before MainScene.Load runs, so they already exist when the save is
		// loaded.
		Windows();
		if (pLoad)
		{
			// Saves the tutorial as finished, so the loaded player skips training.
			TestWorld.SaveTutorialStep(TranStateNums.NONE);
			Assert.True(MainScene.Load());
		}
		return server;
	}

	public static void Stop()
	{
		if (server == null)
			return;
		// One frame lets pending work finish before the server stops and the folder is deleted
		// recursively.
		Frames.Step();
		server.Stop();
		server = null;
		Directory.Delete(folder, true);
	}

	public static string ServerFile(string pName)
	{
		return Path.Combine(folder, "server", pName);
	}

	public static Dictionary<string, int> SavedItems()
	{
		JSONObject save = new JSONObject(PlayerPrefs.GetString(Profile.PREFS_KEY));
		Dictionary<string, int> items = new Dictionary<string, int>();
		// The items field is itself a JSON string; a type listed twice keeps its last count, and
		// the float count is cast to int.
		foreach (JSONObject it in new JSONObject(save.GetField("items").str).list)
			items[it.GetField("type").str] = (int)it.GetField("count").n;
		return items;
	}

	/// <summary>
	/// Steps frames until pDone, giving the server's answers time to come (at most ten seconds).
	/// </summary>
	public static void StepUntil(Func<bool> pDone)
	{
		// A wall-clock limit of ten seconds; the 2 ms sleep gives the server time to answer
		// between frames.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!pDone() && DateTime.Now < end)
		{
			Frames.Step();
			System.Threading.Thread.Sleep(2);
		}
		// pDone is checked once more, so a condition met right at the deadline still passes, and a
		// timeout fails the test.
		Assert.True(pDone());
	}

	/// <summary>
	/// A friend whose farm on the server has a hive and the third plot open.
	/// </summary>
	public static Friend Ann(GameServer pServer)
	{
		Friend ann = new Friend("ann", "Ann", "face_ann");
		// Keyed by FBid, the id that VisitButton and NetworkProfile.Load look up on the server.
		pServer.Put(ann.FBid, "entities", "[{\"asset\":\"hive\",\"X\":2,\"Z\":2}]");
		pServer.Put(ann.FBid, "mobs", "[{\"asset\":\"nobody\"}]");
		pServer.Put(ann.FBid, "profile", "{\"lvl\":9,\"exp\":1200}");
		pServer.Put(ann.FBid, "sections", "[{\"asset\":\"nowhere\"}]");
		pServer.Put(ann.FBid, "terrains", "[{\"terrainNumber\":2,\"terrainEnabled\":true}]");
		return ann;
	}

	/// <summary>
	/// A townsman who comes from pLevel on; he registers with Mobs when he starts.
	/// </summary>
	public static EntityMOB Mob(string pName, int pLevel)
	{
		// Built inactive, so minLevel is set before the mob's Awake runs on activation; one frame
		// lets its start code run.
		EntityMOB mob = Ui<EntityMOB>(Mobs.instance.gameObject, pName, false);
		mob.minLevel = pLevel;
		mob.gameObject.SetActive(true);
		Frames.Step();
		return mob;
	}

	public static FBQuestWindow FBQuests()
	{
		FBQuestWindow window = Ui<FBQuestWindow>(GUID.instance.gameObject, "FBQuests", false);
		window.buttons = new FBQuestItem[3];
		for (int i = 0; i < 3; i++)
		{
			// Buttons get FBType 1 to 3 in order, and each gets a BoxCollider, which the login
			// test checks is disabled after paying.
			window.buttons[i] = Ui<FBQuestItem>(window.gameObject, "Quest" + (i + 1));
			window.buttons[i].FBType = i + 1;
			window.buttons[i].gameObject.AddComponent<BoxCollider>();
		}
		Ui<FBQuestClose>(window.gameObject, "Close");
		return window;
	}

	public static SpecialOffer Offer(float pDuration)
	{
		SpecialOffer offer = Ui<SpecialOffer>(GUID.instance.gameObject, "Offer", false);
		offer.button = Ui<Specialbutton>(GUID.instance.gameObject, "OfferButton");
		// The duration is set while the offer is still inactive, so it is in place when the offer
		// starts.
		offer.duration = pDuration;
		offer.gameObject.SetActive(true);
		return offer;
	}

	/// <summary>
	/// Puts saved entities on the shown farm, as a loaded save does.
	/// </summary>
	public static void Place(string pEntities)
	{
		// Entity loading is a coroutine on PlayerEntities; one frame is stepped and the tests
		// expect the entities to exist after it.
		PlayerEntities.instance.StartCoroutine(Entities.LoadEntities(new JSONObject(pEntities)));
		Frames.Step();
	}

	static void Windows()
	{
		GUID hub = GUID.instance;
		GameObject gui = hub.gameObject;
		// The GUI object gets the UIRoot the widgets expect.
		gui.AddComponent<UIRoot>();

		TestWorld.Drops(gui);

		hub.naw.Items = Ui<IncItemsContainer>(hub.naw.gameObject, "Items");
		// A hidden row with a ruby button serves as the prefab for item rows.
		IncItem row = Ui<IncItem>(hub.naw.Items.gameObject, "Row", false);
		row.ruby = Ui<RubyButton>(row.gameObject, "Ruby");
		hub.naw.Items.itemPrefab = row.gameObject;

		hub.LevelUpWindow = Ui<LUWindow>(gui, "LevelUp", false);
		hub.Bank = Ui<BankWindow>(gui, "Bank", false);
		hub.storyWind = Ui<StoryWindow>(gui, "Story", false);
		hub.friendsWindow = Ui<FriendsWindow>(gui, "Invite", false);

		Board board = Ui<Board>(gui, "Board", false);
		// A null name puts the delivery on the board object itself, so board and delivery share
		// one GameObject, which GetComponent<Board> relies on.
		BoardDelivery delivery = Ui<BoardDelivery>(board.gameObject, null);
		for (int i = 0; i < 3; i++)
			Ui<DragDropItem>(delivery.itemsContainer, "Item" + i);
		delivery.rewards = new SimpleItem[] { Ui<SimpleItem>(board.gameObject, "reward0"), Ui<SimpleItem>(board.gameObject, "reward1") };
		board.StickerItems = Ui<StickerItemsContainer>(board.gameObject, "Stickers");
		// Hidden prefabs stay inactive so their Awake does not run on the template itself.
		board.StickerItems.itemPrefab = Ui<StickerItem>(board.StickerItems.gameObject, "Sticker", false).gameObject;
		hub.boardObject = delivery;

		Shop shop = Ui<Shop>(gui, "Shop", false);
		shop.itemPrefab = Ui<ShopItem>(shop.gameObject, "ShopItem", false).gameObject;
		// The one tab, for the ANIMAL page, is what the shop test clicks.
		Ui<ShopTab>(shop.gameObject, "AnimalTab").pageName = "ANIMAL";
		hub.shopObject = shop;
		hub.ShopButton = Ui<DragButton>(gui, "ShopButton");

		FriendsMenu friends = Ui<FriendsMenu>(gui, "Friends", false);
		friends.friendsContainer = Ui<FriendItemsContainer>(friends.gameObject, "List");
		FriendItem friend = Ui<FriendItem>(friends.friendsContainer.gameObject, "Friend", false);
		// Each visit button points to its own row, which the visit test uses to find the row
		// showing a given friend.
		Ui<VisitButton>(friend.gameObject, "Visit").friend = friend;
		friends.friendsContainer.itemPrefab = friend.gameObject;
		hub.friendsMenu = friends;
		hub.friendsButton = Ui<FriendsDragButton>(gui, "FriendsButton");
	}

	/// <summary>
	/// A component on a new child (or on pParent itself when pName is null) whose empty widget, button
	/// and object fields each get a child of that kind, and whose arrays and texts are empty, as a
	/// loaded scene holds them. A hidden one stays inactive; Awake runs when it is first shown.
	/// </summary>
	public static T Ui<T>(GameObject pParent, string pName, bool pActive = true) where T : Component
	{
		// With a null name the component goes on pParent, which is not deactivated, so Awake can
		// run at once on an active parent.
		GameObject go = pName == null ? pParent : MainScene.Child(pParent, pName);
		if (pName != null)
			go.SetActive(false);
		T c = (T)MainScene.Add(go, typeof(T));
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Read-only, NonSerialized and already set fields are skipped, so arrays or values set
			// by the component keep them.
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
				continue;
			// Each empty GameObject field gets a child named after the field.
			if (f.FieldType == typeof(GameObject))
				f.SetValue(c, MainScene.Child(go, f.Name));
			else if (typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(ButtonClick) || f.FieldType == typeof(StoreButtonTween))
				f.SetValue(c, MainScene.Child(go, f.Name).AddComponent(f.FieldType));
		}
		// Only shown components are activated here; hidden ones wait until the test or game shows
		// them.
		if (pName != null && pActive)
			go.SetActive(true);
		return c;
	}
}
