/*
 * End-to-end xUnit tests of the farm: trees, fruit, animals, visitors, the wharf, the train, the
 * villa, plots, repairs, storages, the town shop and the car, plus input and save round trips.
 * Each test calls World() to build an inactive scene and adds prefabs, entities, states and
 * windows through FarmScene helpers. Start() then wakes the scene and loads it, and the test plays
 * it through Tap, Click, Point and Frames.Run or Frames.Step. The tests assert on item counts,
 * entity states, window visibility and serialized text. Static state is reset both by World() and
 * after every test, so each test starts from the same world and the same random seed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using static FarmScene;
using static MainScene;
using static TestWorld;

public class FarmTests : IDisposable
{
	/// <summary>
	/// xUnit creates one instance of the class per test and disposes it afterwards, so the reset
	/// runs after every test, including one that failed.
	/// </summary>
	public void Dispose()
	{
		TestWorld.Reset();
	}

	[Fact]
	public void TreesGrowFruitOnTheirPlacesAndATapHarvestsIt()
	{
		World();
		Orchard("[{'asset':'apple_tree','X':4,'Z':2}]");
		// Gives the prefab's "fruit" state a 3600 timer so the fruit stay small during the first
		// half second; the test later backdates their timers instead of waiting.
		Entities.GetEntityPrefab("apple").GetComponent<EntityFruit>().states[0].timer = 3600;
		Start();
		Frames.Run(0.5f);
		EntityTree tree = (EntityTree)PlayerEntities.getEnteties("apple_tree")[0];

		EntityFruit[] fruit = tree.GetComponentsInChildren<EntityFruit>();
		// Two positioner places on the tree prefab and StackSlotMax 2 are expected to give exactly
		// two fruit, each on its own place.
		Assert.Equal(2, fruit.Length);
		foreach (positioner place in tree.GetComponentsInChildren<positioner>())
			Assert.Contains(fruit, f => place.myObject == f.gameObject && f.transform.localPosition == place.transform.localPosition);
		foreach (EntityFruit f in fruit)
			f.currentTimer = Clocks.time - 1;
		Frames.Run(0.6f);
		pumpkin.display.SpriteSheetMovieClip sheet = fruit[0].texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().spriteSheet;
		Assert.Equal("ripe", fruit[0].currentState.name);
		// The shown frame must be one of the "big" animation's frames, the view the "ripe" state
		// names.
		Assert.Contains(sheet.currentFrame, ((pumpkin.display.AnimInfo)sheet.anims[(int)sheet.animNameMap["big"]]).frameIDs);

		Tap(tree.transform.position);
		// Each ripe fruit drops 2 honey. One tap takes one fruit (2 honey, one fruit left), and a
		// second tap takes the other (4 honey). With both taken, the tree is expected in "dead".
		Assert.Equal(2, Count("honey"));
		Assert.Single(tree.GetComponentsInChildren<EntityFruit>());
		Tap(tree.transform.position);
		Assert.Equal(4, Count("honey"));
		Assert.Equal("dead", tree.currentState.name);
	}

	[Fact]
	public void AnAxeCutsATreeToAStumpAndAShovelClearsIt()
	{
		World();
		Orchard("[{'asset':'oak','X':-3,'Z':1}]");
		Start();
		EntityGarbage oak = (EntityGarbage)PlayerEntities.getEnteties("oak")[0];

		Tap(oak.transform.position);
		Assert.Equal(0, Count("icon_axe"));
		// 105 is the 100 coins every test here assumes at start plus the oak's fixed 5-coin drop
		// in "idle". The tap also spends the one icon_axe that "cut" needs.
		Assert.Equal(105, Count("coin"));
		Frames.Run(2f);
		Assert.Equal("idle_stump", oak.currentState.name);
		// In "idle_stump" the oak's "top" child is expected to be hidden.
		Assert.False(oak.top.activeSelf);

		Tap(oak.transform.position);
		Assert.Equal(0, Count("icon_shovel"));
		Frames.Run(2f);
		// "dig" is a HARVEST state, and once it ends the oak is expected to leave the player's
		// entity list.
		Assert.Empty(PlayerEntities.getEnteties("oak"));
	}

	[Fact]
	public void AYardsHenIsFedAndLaysEggs()
	{
		World();
		EntityYard coop = Prefab<EntityYard>("coop");
		coop.gameObject.AddComponent<BoxCollider>();
		View(coop.gameObject, "coop");
		Place(coop.gameObject, 0.3f);
		Place(coop.gameObject, -0.3f);
		coop.itemName = "chicken";
		coop.StackSlotMax = 2;
		States(coop, State("idle", "", PlaintState.NONE, view: "idle"));
		EntityAnimal hen = Prefab<EntityAnimal>("chicken");
		View(hen.gameObject, "chicken");
		hen.myBuilding = "coop";
		States(hen,
			State("hungry", "", PlaintState.EMPTY, view: "hungry"),
			State("feed", "laid", PlaintState.GROW, 60, Price("feed_chicken", 1), view: "eat"),
			State("laid", "hungry", PlaintState.READY, drops: Drops("egg", 2), view: "egg"));
		// The hen's p_id 900 is the coop's ID, which is expected to make the loaded hen a child of
		// the yard.
		Save("[{'asset':'coop','ID':900,'X':2,'Z':-2},{'asset':'chicken','ID':901,'p_id':900,'s':'hungry'}]");
		RubyButton boost = TaskMenu();
		Start();
		EntityYard yard = (EntityYard)PlayerEntities.getEnteties("coop")[0];
		EntityAnimal chicken = (EntityAnimal)PlayerEntities.getEnteties("chicken")[0];
		Assert.Same(yard.transform, chicken.transform.parent);

		Tap(yard.transform.position);
		// A tap on the yard is expected to target its animal rather than the yard itself.
		Assert.Same(chicken, Control.currentTargetEntity);
		Assert.True(chicken.setJob("feed"));
		Assert.Equal(1, Count("feed_chicken"));
		Tap(yard.transform.position);
		// Clicking the task menu's ruby button is expected to finish the 60-second feed at once,
		// so two frames later the hen is in "laid".
		Click(boost.gameObject);
		Frames.Step(2);
		Assert.Equal("laid", chicken.currentState.name);
		Tap(yard.transform.position);
		// "laid" drops a fixed 2 eggs and then moves on to "hungry".
		Assert.Equal(2, Count("egg"));
		Assert.Equal("hungry", chicken.currentState.name);
	}

	[Fact]
	public void AMobWalksInAsksForGoodsIsPaidAndComesAgain()
	{
		World();
		Nest();
		Child(town, "Mobs").AddComponent<Mobs>();
		EntityMOB mob = Visitor<EntityMOB>("v_mexico_mob_1", 10f, 6f, 0f);
		mob.minLevel = 1;
		QuestWindow window = QuestWindow();
		Start();
		PlayerItems.AddItem("egg", 3, null);

		Frames.Run(1.5f);
		Assert.Equal("wait", mob.currentState.name);
		// The mob walks from x=10 to x=6 at speed 4, so 4 units take 1 s. After 1.5 s it must
		// stand at the end and be waiting.
		Assert.True(mob.transform.position == new Vector3(6f, 0f, 0f));
		ItemPrice ask = mob.currentState.requiredItems[0];
		Assert.Equal("egg", ask.typeName);

		Tap(mob.transform.position);
		Assert.Same(mob, window.es);
		GUID.instance.sendMob();
		Assert.Equal(3 - ask.count, Count("egg"));
		// Each egg the mob asked for is expected to pay 6 coins on top of the starting 100.
		Assert.Equal(100 + 6 * ask.count, Count("coin"));
		Assert.Equal("back", mob.currentState.name);
		Frames.Run(1.2f);
		Assert.True(mob.gameObject.activeSelf);
		Assert.Equal("start", mob.currentState.name);
		// After 1.2 s the mob must have come back through "back" into "start" and begun a new
		// walk, so it is no longer at its start point.
		Assert.False(mob.transform.position == new Vector3(10f, 0f, 0f));
	}

	[Fact]
	public void ATouristFromTheDockedShipAsksForGoodsAndPays()
	{
		World();
		Nest();
		EntityGardenBed hive = Entity<EntityGardenBed>("hive", -6f, 6f);
		States(hive, State("full", "", PlaintState.READY, drops: Drops("honey", 1)));
		Ship();
		EntityTourist tourist = Visitor<EntityTourist>("florist", 16f, 12f, -10f);
		// A fourth state gives the tourist a second request ("wait2"), which the asked-for loop
		// below reads as states[3].
		tourist.states = new[] { tourist.states[0], tourist.states[1], tourist.states[2], State("wait2", "back", PlaintState.EMPTY) };
		Bage bage = tourist.gameObject.AddComponent<Bage>();
		bage.bubble = Child(tourist.gameObject, "bubble");
		bage.icon = Child(bage.bubble, "icon").AddComponent<UISprite>();
		bage.countLabel = Child(bage.bubble, "count").AddComponent<UILabel>();
		EntityWharf wharf = Entity<EntityWharf>("wharf", 16f, -14f, Quarters());
		View(wharf.gameObject, "wharf");
		States(wharf, State("idle", "", PlaintState.NONE, view: "idle"));
		wharf.myTourists = new[] { tourist };
		wharf.touristsTaskDone = new bool[1];
		QuestWindow window = QuestWindow();
		WharfRewardWindow reward = Window<WharfRewardWindow>("WharfRewardWindow");
		hub.wharfRewardWindow = reward;
		// An "na" 100 s in the past and an "ne" 1000 s in the future make the saved wharf load
		// with a task open.
		Sections.SerializedObjects = Json("[{'asset':'wharf','na':'" + (Clocks.time - 100) + "','ne':'" + (Clocks.time + 1000) + "'}]");
		Start();
		PlayerItems.AddItem("egg", 6, null);
		PlayerItems.AddItem("honey", 6, null);

		Frames.Run(1.5f);
		Assert.True(wharf.isTask);
		Assert.Equal("wait", tourist.currentState.name);
		ItemPrice ask = tourist.currentState.requiredItems[0];
		Assert.True(bage.bubble.activeSelf);
		// The bubble must show the first request as "<count> <item>", the label text and the icon
		// sprite name.
		Assert.Equal(ask.count + " " + ask.typeName, bage.countLabel.text + " " + bage.icon.spriteName);

		Tap(tourist.transform.position);
		Assert.Same(tourist, window.es);
		GUID.instance.sendMob();
		Assert.Equal(6 - ask.count, Count(ask.typeName));
		Assert.True(Count("coin") > 100);
		Assert.Equal("back", tourist.currentState.name);
		Assert.True(reward.visible);
		Frames.Step(2);
		Assert.False(wharf.isTask);
		Assert.False(tourist.gameObject.activeSelf);
		List<string> asked = new List<string>();
		for (int i = 0; i < 10; i++)
		{
			tourist.execQuest(true);
			asked.Add(tourist.states[1].requiredItems[0].typeName + tourist.states[3].requiredItems[0].typeName);
		}
		// Random.seed is fixed in World(), so these ten draws repeat run to run. Both orders of
		// honey and egg must appear among them.
		Assert.Contains("honeyegg", asked);
		Assert.Contains("egghoney", asked);
		UnityEngine.Object.Destroy(hive.gameObject);
		Frames.Step();
		tourist.execQuest(true);
		// With the hive gone no honey can be made, so the second request must be egg.
		Assert.Equal("egg", tourist.states[3].requiredItems[0].typeName);
		tourist.stop();
		tourist.player.Completed();

		// A save-and-load round trip after the task is done keeps the wharf without a task.
		// Loading fresh times with "na" past and "ne" future opens it again.
		wharf.LoadParameters(wharf.Serialize());
		Assert.False(wharf.isTask);
		wharf.LoadParameters(new JSONObject(Json("{'na':'" + (Clocks.time - 100) + "','ne':'" + (Clocks.time + 1000) + "'}")));
		Assert.True(wharf.isTask);
	}

	[Fact]
	public void TheVillaAndTheTrainStationFollowTheirClocks()
	{
		World();
		GameObject engine = Child(town, "locomotive");
		engine.AddComponent<AudioSource>();
		Child(engine, "sprite").AddComponent<SpriteSheetMovieClipBehaviour>();
		engine.AddComponent<TrainController>().trainSprite = Child(engine, "cars");
		GameObject quarter = Quarters();
		EntityTrain station = Entity<EntityTrain>("train", -12f, 12f, quarter);
		View(station.gameObject, "train");
		States(station, State("idle", "", PlaintState.NONE, view: "idle"));
		EntityVilla villa = Entity<EntityVilla>("v_mexico", -12f, 4f, quarter);
		View(villa.gameObject, "villa");
		States(villa, State("build", "lvl3", PlaintState.GROW, 600, view: "build"), State("lvl3", "", PlaintState.NONE, view: "mexico"), State("lvl4", "", PlaintState.NONE, needs: Price("glass", 2), view: "mexico"));
		villa.fence = Child(villa.gameObject, "fence").AddComponent<StaticMovieClipBehaviour>();
		villa.fence.gameObject.SetActive(false);
		villa.coinMark = Child(villa.gameObject, "coins").AddComponent<SpriteSheetMovieClipBehaviour>();
		villa.lastSet = new List<ItemPrice>();
		villa.myMobs = new EntityMOB[0];
		hub.trainWindow = Window<TrainWindow>("TrainWindow");
		hub.villaWindow = Window<VillaWindow>("VillaWindow");
		hub.villaWindow.gameObject.AddComponent<ShowHideTweener>();
		VillaUpdateWindow upgrade = hub.villaWindow.updateWindow = Window<VillaUpdateWindow>("VillaUpdateWindow");
		upgrade.gameObject.AddComponent<ShowHideTweener>();
		for (int i = 0; i < upgrade.updateItems.Length; i++)
		{
			upgrade.updateItems[i] = Wire(Child(upgrade.gameObject, "slot" + i).AddComponent<UpdateItems>());
			upgrade.updateItems[i].gameObject.AddComponent<BoxCollider>();
		}
		UpdateItems slot = upgrade.updateItems[0];
		long now = Clocks.time;
		// The train's "na" and "ne" are both in the past. The villa was saved in "build" with "t"
		// 5 s ago, so its 600-second build is already over and it loads into "lvl3".
		Sections.SerializedObjects = Json("[{'asset':'train','na':'" + (now - 100) + "','ne':'" + (now - 50) + "'},{'asset':'v_mexico','s':'build','t':'" + (now - 5) + "'}]");
		Start();
		Player.instance.level = EntityTrain.LEVEL_TO_OPEN;

		Frames.Run(0.6f);
		Assert.Equal(3, villa.GetLevel);
		// At level 3 the fence must be shown with the "mexico_top" symbol.
		Assert.True(villa.fence.gameObject.activeSelf && villa.fence.symbolName == "mexico_top");
		Assert.True(station.isTask);
		Tap(villa.transform.position);
		Assert.True(hub.villaWindow.visible);
		Assert.Equal("+30%", hub.villaWindow.entityProfit.text);
		hub.villaWindow.updateButton.SendMessage("OnPress", true);
		Assert.True(upgrade.visible);
		Assert.Equal("glass", slot.icon.spriteName);
		Assert.False(upgrade.updateItems[1].gameObject.activeSelf);
		slot.SendMessage("OnDrag", Vector2.zero);
		// After a drag starts, the pointer moves to x=3000, far to the right of the default
		// 1024-wide screen, before the release.
		Input.mousePosition = new Vector3(3000f, 0f, 0f);
		Frames.Step();
		slot.SendMessage("OnPress", false);
		Assert.Equal("lvl4", villa.currentState.name);
		// "lvl4" needs 2 glass. 3 left means the player started with 5, as the granary test also
		// assumes.
		Assert.Equal(3, Count("glass"));
		slot.SendMessage("OnDrag", Vector2.zero);
		upgrade.visible = false;
		slot.SendMessage("OnPress", false);
		slot.SendMessage("OnDrag", Vector2.zero);
		// A drag begun, then released after the window was hidden, then begun again must not leave
		// the slot stuck dragging.
		Assert.False(slot.mIsDragging);

		QuestType order = station.quest;
		QuestItem first = order.requiredItems[0];
		int had = Count(first.itemName);
		foreach (QuestItem item in order.requiredItems)
			PlayerItems.AddItem(item.itemName, item.count, null);
		station.DoneQuest();
		Frames.Step(2);
		// Every required item is added and then spent by DoneQuest, so the first item's count
		// returns to what it was.
		Assert.Equal(had, Count(first.itemName));
		Assert.Equal(100 + order.rewardItems.Find(r => r.itemName == "coin").count, Count("coin"));
		Assert.Equal(TrainController.TrainState.DEPARTURE, TrainController.Instance.GetTrainState());
		Assert.NotSame(order, station.quest);
		// currentTimer is expected within two of 14400 right after departure.
		Assert.InRange(station.currentTimer, 14398, 14400);
		JSONObject away = station.Serialize();
		station.LoadParameters(away);
		Frames.Step();
		Assert.False(station.isTask);
		// Serializing, loading and serializing again must give the same JSON text, with the
		// station showing no task.
		Assert.Equal(away.print(), station.Serialize().print());
	}

	[Fact]
	public void AHeldEntityIsPickedUpMovedOnTheGridAndPlaced()
	{
		World();
		Ground();
		EntityGardenBed bed = Entity<EntityGardenBed>("bed", 2f, 2f);
		bed.texturedObject = View(bed.gameObject, "bed");
		bed.texturedObject.AddComponent<CorrectAngle>();
		// The camera's rotation is the one the CorrectAngle view below is expected to copy.
		view.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
		Start();
		Assert.True(bed.texturedObject.transform.rotation == view.transform.rotation);

		Point(bed.transform.position);
		Input.SetMouseButton(0, true);
		// Holding the button on the bed for 1.1 s is expected to pick it up as the move target and
		// lock target changes.
		Frames.Run(1.1f);
		Assert.Same(bed.gameObject, ControlMoveTarget.target);
		Assert.False(Control.enableTargetChange);
		Point(new Vector3(5f, 0f, -3f));
		Frames.Step();
		Input.SetMouseButton(0, false);
		Frames.Step();
		// After the drag to (5, 0, -3), the bed is expected to settle two cells along each axis
		// from the pointed spot.
		Vector3 cell = new Vector3(5f + 2 * EntityBase.cellW, 0f, -3f + 2 * EntityBase.cellH);
		Assert.True(bed.transform.position == cell);

		ControlMoveTarget.OnConfirmButton();
		Frames.Step();
		Assert.True(bed.changed && ControlMoveTarget.target == null && Control.enableTargetChange && Control.enableControl);
		Assert.Null(bed.GetComponent<Rigidbody>());
		// Confirming saves the entity, so the serialized farm must contain the new X.
		Assert.Contains("\"X\":" + cell.x, PlayerEntities.instance.serializedEntities);
	}

	[Fact]
	public void AClosedPlotIsBoughtAndItsEntitiesOpenUp()
	{
		World();
		GameObject fence = Prefab("Fence");
		GameObject wall = Child(fence, "wall");
		wall.AddComponent<Wall>().myTerr = 1;
		wall.AddComponent<BoxCollider>();
		Terrains terrains = Child(town, "Terrains").AddComponent<Terrains>();
		terrains.isForSale[1] = true;
		closedTerrain plot = Child(terrains.gameObject, "Terrain1").AddComponent<closedTerrain>();
		plot.terrainNumber = 1;
		plot.price = Price("coin", 50);
		Prefab<EntityGardenBed>("bed").gameObject.AddComponent<BoxCollider>();
		Save("[{'asset':'bed','X':12,'Z':12,'terrID':1}]");
		TerrainBuyWindow window = Window<TerrainBuyWindow>("MessageWindow");
		hub.buyTerrWND = window;
		Terrains.SerializedObjects = Json("[{'terrainNumber':0,'terrainEnabled':true},{'terrainNumber':1,'terrainEnabled':false}]");
		Start();
		EntityBase bed = PlayerEntities.getEnteties("bed")[0];
		Player.instance.level = 4;

		Tap(bed.transform.position);
		// The bed's saved terrID 1 puts it on the closed plot, so a tap on it must not target it.
		Assert.Null(Control.currentTargetEntity);
		Tap(terrains.fence.GetComponentInChildren<Wall>().transform.position);
		Assert.True(window.visible);
		Assert.Equal("50", window.price.text);
		GUID.instance.hideTerrainWindow(true);
		// The plot costs 50 coins, leaving 50 of the starting 100.
		Assert.Equal(50, Count("coin"));
		Assert.True(plot.operationEnabled());
		// Buying is expected to replace the fence object, and the new fence's wall must still
		// belong to plot 1.
		Assert.True(terrains.fence != fence && terrains.fence.GetComponentInChildren<Wall>().myTerr == 1);
		Assert.Contains(Json("{'terrainNumber':1,'terrainEnabled':true}"), Terrains.SerializedObjects);
		Tap(bed.transform.position);
		Assert.Same(bed, Control.currentTargetEntity);
	}

	[Fact]
	public void ABrokenShopIsRepairedFromItsWindow()
	{
		World();
		GameObject quarter = Child(Quarters(), "quarter");
		quarter.AddComponent<Section>().userLevel = 1;
		EntityShop bakery = Entity<EntityShop>("bakery", 5f, -4f, quarter);
		View(bakery.gameObject, "bakery");
		// Repair needs 50 coins and 2 bricks. From the 100 coins and 5 bricks the tests assume, 50
		// and 3 are left.
		States(bakery,
			State("broken", "repair", PlaintState.BROKEN, view: "broken"),
			State("repair", "idle", PlaintState.GROW, 3600, new[] { new ItemPrice("coin", 50), new ItemPrice("bricks", 2) }, view: "build"),
			State("idle", "", PlaintState.NONE, view: "idle"));
		EntityShop mill = Entity<EntityShop>("mill", -5f, -4f, quarter);
		View(mill.gameObject, "mill");
		// The mill's next state "rebuild" is not among its states, so confirming the repair must
		// leave it "broken".
		States(mill, State("broken", "rebuild", PlaintState.BROKEN, view: "broken"));
		RepairWindow window = Window<RepairWindow>("RepairWindow");
		GameObject ok = Child(window.gameObject, "ok");
		ok.AddComponent<RWButtonOk>();
		hub.repairWindow = window;
		Start();

		Tap(bakery.transform.position);
		Assert.Single(window.Items.getItems());
		Assert.Equal("50", window.coinLabel.text);
		Click(ok);
		Frames.Step();
		Assert.False(window.visible);
		Assert.Equal(50, Count("coin"));
		Assert.Equal(3, Count("bricks"));
		Assert.Equal("repair", bakery.currentState.name);
		// The repair ends 3600 s from now, give or take one second of clock drift.
		Assert.InRange(bakery.currentTimer - Clocks.time, 3599, 3600);
		Assert.Contains(Json("'s':'repair'"), Sections.SerializedObjects);

		Tap(mill.transform.position);
		Assert.True(window.visible);
		Click(ok);
		Frames.Step();
		Assert.False(window.visible);
		Assert.Equal("broken", mill.currentState.name);
	}

	[Fact]
	public void TheGranaryShowsItsLoadAndIsEnlargedWithMaterials()
	{
		World();
		Start();
		Store store = hub.storeObject.GetComponent<Store>();
		EntityStorageSeeds granary = EntityStorageSeeds.instance;
		granary.needMaterials = new[] { new ItemPrice("glass", 2), new ItemPrice("bricks", 3) };

		Tap(granary.transform.position);
		Assert.True(store.visible);
		// 26 of 50 is what the new player's seed items fill.
		Assert.Equal("Granary 26 / 50", store.storeLabel.text);
		StoreItem[] rows = store.GetComponentsInChildren<StoreItem>();
		Assert.Equal(6, rows.Length);
		Assert.Contains(rows, r => r.icon.spriteName + " " + r.countLabel.text == "corn 5");
		Click(store.upgradeButton.gameObject);
		Assert.False(store.visible);
		Assert.True(hub.storeInc.visible);
		Assert.Equal(2, hub.storeInc.IncItems.getItems().Count);
		Assert.All(hub.storeInc.IncItems.getItems(), r => Assert.True(r.okIcon.gameObject.activeSelf));
		Click(hub.storeInc.upStorageButton.gameObject);
		Assert.False(hub.storeInc.visible);
		Assert.True(store.visible);
		// The upgrade raises capacity from 50 to 75 and spends 2 glass (5 to 3) and 3 bricks (5 to
		// 2).
		Assert.Equal("Granary 26 / 75", store.storeLabel.text);
		Assert.Equal(3, Count("glass"));
		Assert.Equal(2, Count("bricks"));
		Assert.Equal(Json("{'lvl':1}"), EntityStorageSeeds.Serialized);

		GUID.instance.ShowStore(false);
		Tap(EntityStorageToolsAndProds.instance.transform.position);
		Assert.Equal("Storehouse 21 / 50", store.storeLabel.text);
		rows = store.GetComponentsInChildren<StoreItem>();
		Assert.Contains(rows, r => r.icon.spriteName + " " + r.countLabel.text == "icon_pick 2");
		Assert.Contains(rows, r => r.icon.spriteName + " " + r.countLabel.text == "glass 3");
		Assert.DoesNotContain(rows, r => r.icon.spriteName == "corn");
	}

	[Fact]
	public void ATownShopHiresAFriendTheCarTakesItsGoodsAndFetchesThePay()
	{
		World();
		EntityCar car = Entity<EntityCar>("car", 8f, 8f, town);
		// The car's path is 6 units at speed 4, 1.5 s each way, so a trip and return fits in the
		// 3.2 s runs below.
		Path(car.gameObject, new Vector3(8f, 0f, 8f), new Vector3(14f, 0f, 8f));
		hub.Car = car;
		EntityShop shop = Entity<EntityShop>("bakery", 4f, -4f, Quarters());
		shop.myGoods = new[] { "egg" };
		States(shop, State("idle", "", PlaintState.NONE), State("recipe_1", "sold", PlaintState.GROW), State("sold", "idle", PlaintState.READY));
		TownShop window = TownShopWindow();
		hub.Bank = WindowScene.Bank();
		RubyButton boost = TaskMenu();
		Start();
		Friends.instance.unSerialize();
		PlayerItems.AddItem("egg", 3, null);
		PlayerItems.AddItem("ruby", 3, null);

		Tap(shop.transform.position);
		Click(window.SocialItems[0].gameObject);
		Assert.True(hub.friendsMenu.visible);
		FriendItem farmer = hub.friendsMenu.GetComponentInChildren<FriendItem>();
		farmer.friend.works = 1;
		Click(farmer.gameObject);
		// A friend with works 1 must not be hired; the bank window opens instead, showing rubies.
		Assert.Equal(string.Empty, shop.workerIDs[0]);
		Assert.Equal(13, Count("ruby"));
		Assert.True(hub.Bank.visible && hub.Bank.item == "ruby");
		farmer.friend.works = 0;
		Click(hub.Bank.GetComponentInChildren<BankCloser>());
		Frames.Run(0.5f);
		Tap(shop.transform.position);
		Click(farmer.gameObject);
		// With works back to 0 the same friend is hired, and the shop keeps the friend's id.
		Assert.Equal("fermer", shop.workerIDs[0]);
		Assert.Equal("Farmer", window.SocialItems[0].Name.text);
		Assert.False(hub.friendsMenu.visible);
		StoreShopItem egg = window.InStore.getItems()[0];
		egg.SendMessage("OnPress", true);
		egg.SendMessage("OnDrag", Vector2.zero);
		// The -300 drag is expected to take one egg off the shop's stock, which shows 2
		// afterwards.
		egg.SendMessage("OnDrag", new Vector2(-300f, 0f));
		egg.SendMessage("OnPress", false);
		Assert.Equal("2", egg.count.text);
		Click(window.GetComponentInChildren<StartRecButton>().gameObject);
		Assert.False(window.visible);
		Assert.Equal(2, Count("egg"));
		Assert.Equal(carStateEnum.DELIVER, car.carState);
		Frames.Run(3.2f);
		Tap(car.transform.position);
		Assert.Equal(100, Count("coin"));

		Tap(shop.transform.position);
		Click(boost.gameObject);
		Frames.Step(2);
		Tap(shop.transform.position);
		Assert.Equal("idle", shop.currentState.name);
		Frames.Run(3.2f);
		Tap(car.transform.position);
		Assert.Equal(110, Count("coin"));
		// Two sales are expected to pay 10 coins in total (100 to 110) and give 2 experience.
		Assert.Equal(2, Player.instance.experience);
	}

	[Fact]
	public void ATapReachesTheEntityUnderItButAGuiPressOrADragDoesNot()
	{
		World();
		EntityGardenBed bed = Entity<EntityGardenBed>("bed", 3f, -3f);
		States(bed, State("ripe", "empty", PlaintState.READY, drops: Drops("egg", 1)), State("empty", "", PlaintState.EMPTY));
		GameObject button = Child(gui, "button");
		button.AddComponent<ButtonClick>();
		Start();

		Point(bed.transform.position);
		Input.SetMouseButton(0, true);
		Frames.Step();
		button.SendMessage("OnPress", true);
		Input.SetMouseButton(0, false);
		Frames.Step();
		// A GUI press between mouse down and up must keep the tap from reaching the bed.
		Assert.Null(Control.currentTargetEntity);
		Input.SetMouseButton(0, true);
		Frames.Step();
		Input.mousePosition += new Vector3(0f, 11f, 0f);
		Frames.Step();
		Point(bed.transform.position);
		Input.SetMouseButton(0, false);
		Frames.Step();
		// An 11-pixel move while the button is down counts as a drag, so the release must target
		// nothing and harvest nothing.
		Assert.Null(Control.currentTargetEntity);
		Assert.Equal(0, Count("egg"));

		Tap(bed.transform.position);
		Assert.Same(bed, Control.currentTargetEntity);
		Assert.Equal(1, Count("egg"));
		Assert.Equal("empty", bed.currentState.name);
	}

	[Fact]
	public void TheStateTimerMovesPercentAndEndsInTheNextState()
	{
		World();
		EntityGardenBed bed = Entity<EntityGardenBed>("bed", 1f, 1f);
		States(bed,
			State("empty", "", PlaintState.EMPTY),
			State("sown", "ripe", PlaintState.GROW, 2),
			State("ripe", "ripe", PlaintState.READY));
		Start();

		Assert.True(bed.setJob("sown"));
		long end = bed.currentTimer;
		// A 2-second state ends 1 to 2 s from now, depending on how far the current second has
		// run.
		Assert.InRange(end - Clocks.time, 1, 2);
		WaitClock(end - 2);
		Assert.Equal("sown", bed.currentState.name);
		// Past end-2 but before the end, the bed must still be sown and partway through, with
		// percent between 1 and 99.
		Assert.InRange(bed.percent, 1f, 99f);
		WaitClock(end - 1);
		Assert.Equal("ripe", bed.currentState.name);
		Assert.Equal(-1, bed.currentTimer);
		bed.NextState();
		// "ripe" names itself as its next state, so NextState leaves it there.
		Assert.Equal("ripe", bed.currentState.name);
	}

	[Fact]
	public void ACropThatDoesNotFitTheGranaryWaitsUntilItIsEnlargedWhileGoodsNeedRoomInTheWarehouseAndCoinsNone()
	{
		World();
		EntityGardenBed field = Entity<EntityGardenBed>("field", 3f, 3f);
		States(field, State("ripe", "empty", PlaintState.READY, drops: Drops("corn", 30)), State("empty", "", PlaintState.EMPTY));
		Start();

		Tap(field.transform.position);
		Assert.Equal(5, Count("corn"));
		// The seeds already fill 26 of 50. 30 more corn would make 56, so nothing is taken, the
		// field stays ripe and the upgrade window opens.
		Assert.Equal("ripe", field.currentState.name);
		Assert.True(hub.storeInc.visible);
		Assert.Equal("Granary 26 / 50", hub.storeInc.capacityLabel.text);
		EntityStorage full;
		int room = 50 - PlayerItems.toolsAndProdsCount;
		Assert.True(PlayerItems.CanAccommodate("honey", room, out full));
		// The warehouse holds exactly room more items. One more fails and reports the warehouse as
		// the full storage.
		Assert.False(PlayerItems.CanAccommodate("honey", room + 1, out full));
		Assert.Same(EntityStorageToolsAndProds.instance, full);
		// Coins take no storage room, so even 1000 fit.
		Assert.True(PlayerItems.CanAccommodate(PlayerItems.coinName, 1000, out full));
		GUID.instance.HideStoreInc();
		Assert.True(EntityStorageSeeds.instance.upGrade());
		Tap(field.transform.position);
		// After the upgrade to 75, the 56 fit: 5 + 30 = 35 corn.
		Assert.Equal(35, Count("corn"));
		Assert.Equal("empty", field.currentState.name);
	}

	[Fact]
	public void AFarmSavedBySerializeComesBackThroughLoadParameters()
	{
		World();
		Orchard("[{'asset':'bed','X':1,'Z':1,'ID':1200,'s':'empty'},{'asset':'apple_tree','X':4,'Z':2,'ID':1201},{'asset':'oak','X':-3,'Z':1,'ID':1202}]");
		Start();
		Frames.Run(0.5f);
		PlayerEntities.getEnteties("bed")[0].setJob("sown");
		long timer = PlayerEntities.getEnteties("bed")[0].currentTimer;
		Tap(new Vector3(4f, 0f, 2f));
		Tap(new Vector3(-3f, 0f, 1f));
		Frames.Run(2f);
		// The save taken here holds the sown bed, the tree with one fruit taken and the oak cut to
		// a stump.
		string save = PlayerEntities.instance.serializedEntities;

		World();
		Orchard(save);
		Start();
		EntityBase bed = PlayerEntities.getEnteties("bed")[0];
		Assert.Equal(1200, bed.ID);
		Assert.True(bed.transform.position == new Vector3(1f, 0f, 1f));
		Assert.Equal("sown", bed.currentState.name);
		Assert.Equal(timer, bed.currentTimer);
		EntityTree tree = (EntityTree)PlayerEntities.getEnteties("apple_tree")[0];
		EntityFruit fruit = Assert.Single(tree.GetComponentsInChildren<EntityFruit>());
		Assert.Same(tree.gameObject, fruit.myBuildingObject);
		// Of the two fruit places one was harvested, so the reloaded tree has one fruit and
		// droppedCount 1.
		Assert.Equal(1, tree.currentState.droppedCount);
		EntityGarbage oak = (EntityGarbage)PlayerEntities.getEnteties("oak")[0];
		Assert.Equal("idle_stump", oak.currentState.name);
		Assert.False(oak.top.activeSelf);
		// Every loaded ID must be below nextID, so new entities never reuse a saved ID.
		Assert.All(PlayerEntities.getEnteties(string.Empty), e => Assert.True(e.ID < EntityBase.nextID));
	}
}

/// <summary>
/// The part of the main scene the farm jobs touch: camera, input, the GUI hub with its drop icons
/// and shortage, storage and upgrade windows, the player with his items and entities, the two
/// storages and the town desk. World() builds it inactive; a test adds entities and windows, then
/// Start() wakes everything, gives the new player's items and loads the farm as the game does.
/// </summary>
static class FarmScene
{
	public static GameObject view, gui, farm, town;
	public static GUID hub;
	/// <summary>
	/// The prefab root stays inactive (Start skips it), so prefab entities never wake themselves.
	/// </summary>
	static GameObject prefabs;
	static Control control;
	/// <summary>
	/// Every root made by Root(), in creation order, so Start() can activate them together.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Builds the shared scene with every root inactive. It clears the saved strings of storages,
	/// sections and terrains, clears Mobs.mobs, and fixes Random's seed at 7 so random requests
	/// repeat run to run.
	/// </summary>
	public static void World()
	{
		TestWorld.Reset();
		UnityEngine.Random.seed = 7;
		Training.Active = false;
		Profile.loaded = false;
		Profile.MyFarm = true;
		Control.Enable();
		Input.SetMouseButton(0, false);
		EntityStorageSeeds.Serialized = EntityStorageToolsAndProds.Serialized = string.Empty;
		Sections.SerializedObjects = Terrains.SerializedObjects = string.Empty;
		Mobs.mobs.Clear();
		// QuestTable.prices survives between tests, so the table is loaded only on the first
		// World() call.
		if (QuestTable.prices.Count == 0)
			QuestTable.Load();
		roots.Clear();

		view = Root("Camera");
		// Camera.main finds the camera by the "MainCamera" tag, which Point() relies on.
		view.tag = "MainCamera";
		view.transform.position = new Vector3(0f, 20f, 0f);
		view.AddComponent<Camera>();
		Root("UI Root").AddComponent<UIRoot>();
		prefabs = Root("Prefabs");
		prefabs.AddComponent<MyObjects>().gameObjects = new GameObject[0];
		GameObject game = Root("Game");
		control = game.AddComponent<Control>();
		game.AddComponent<Entities>().prefabs = prefabs.GetComponent<MyObjects>();
		GameObject sound = Child(game, "Sound");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundControl>().toolsSounds = new AudioClip[0];
		farm = Root("Player");
		farm.AddComponent<Player>();
		farm.AddComponent<PlayerItems>();
		farm.AddComponent<PlayerEntities>();

		gui = Root("GUI");
		hub = gui.AddComponent<GUID>();
		hub.GUIButtons = new[] { Child(gui, "ButtonsLeft"), Child(gui, "ButtonsRight") };
		TestWorld.Drops(gui);
		hub.naw = Window<NAWindow>("NAWindow");
		hub.storeInc = Window<StoreInc>("StoreInc");
		Store store = Window<Store>("Store");
		store.itemsPanel.AddComponent<UIPanel>();
		Child(store.itemsPanel, "grid").AddComponent<UIGrid>();
		store.itemPrefab = new GameObject("StoreItem");
		Wire(store.itemPrefab.AddComponent<StoreItem>());
		hub.storeObject = store.gameObject;

		town = Root("World");
		Child(town, "desk").AddComponent<DeskBuilding>();
		Entity<EntityStorageSeeds>("granary", -8f, 8f, town);
		Entity<EntityStorageToolsAndProds>("warehouse", -8f, -8f, town);
	}

	/// <summary>
	/// Activates every root except the prefabs, clears the current target, then loads items,
	/// sections (if a Sections exists) and terrains (if a Terrains exists). It steps one frame
	/// before Entities.postLoader and one after.
	/// </summary>
	public static void Start()
	{
		foreach (GameObject root in roots)
			if (root != prefabs)
				root.SetActive(true);
		Control.instance.ChangeCurrentTarget(null);
		PlayerItems.Unserialize();
		if (Sections.instance != null)
			Sections.instance.loadData();
		if (Terrains.instance != null)
			Terrains.instance.doLoadData(new JSONObject(Terrains.SerializedObjects));
		Frames.Step();
		Entities.postLoader(null);
		Frames.Step();
	}

	/// <summary>
	/// Registers the bed, apple, apple_tree and oak prefabs with their states, then stores pSave as
	/// the farm's saved entities for Start() to load.
	/// </summary>
	public static void Orchard(string pSave)
	{
		EntityGardenBed bed = Prefab<EntityGardenBed>("bed");
		bed.gameObject.AddComponent<BoxCollider>();
		States(bed,
			State("empty", "", PlaintState.EMPTY),
			State("sown", "ripe", PlaintState.GROW, 3600, Price("corn", 1)),
			State("ripe", "empty", PlaintState.READY, drops: Drops("corn", 3)));
		EntityFruit apple = Prefab<EntityFruit>("apple");
		apple.texturedObject = View(apple.gameObject, "apple");
		apple.myBuilding = "apple_tree";
		States(apple,
			State("fruit", "ripe", PlaintState.SOW, view: "small"),
			State("ripe", "picked", PlaintState.READY, drops: Drops("honey", 2), view: "big"),
			State("picked", "", PlaintState.HARVEST));
		EntityTree tree = Prefab<EntityTree>("apple_tree");
		tree.gameObject.AddComponent<BoxCollider>();
		tree.itemName = "apple";
		tree.StackSlotMax = 2;
		States(tree, State("grow", "", PlaintState.NONE), State("dead", "", PlaintState.NONE));
		// countCanDrop 2 on "grow" allows two fruit to be taken before the tree moves on.
		tree.states[0].countCanDrop = 2;
		Place(tree.gameObject, 0.3f);
		Place(tree.gameObject, -0.3f);
		EntityGarbage oak = Prefab<EntityGarbage>("oak");
		oak.gameObject.AddComponent<BoxCollider>();
		oak.top = Child(oak.gameObject, "top");
		View(oak.gameObject, "oak");
		States(oak,
			State("idle", "cut", PlaintState.READY, drops: Drops("coin", 5), view: "idle"),
			State("cut", "idle_stump", PlaintState.GROW, needs: Price("icon_axe", 1), view: "cut"),
			State("idle_stump", "dig", PlaintState.READY, drops: Drops("coin", 3), view: "stump"),
			State("dig", "", PlaintState.HARVEST, needs: Price("icon_shovel", 1), view: "dig"));
		Save(pSave);
	}

	public static void Save(string pSave)
	{
		farm.GetComponent<PlayerEntities>().serializedEntities = Json(pSave);
	}

	public static int Count(string pItem)
	{
		return PlayerItems.itemCount(pItem);
	}

	public static string Json(string pText)
	{
		// Every single quote becomes a double quote, including any inside values. For example
		// {'X':4} becomes {"X":4}.
		return pText.Replace('\'', '"');
	}

	public static T Prefab<T>(string pName) where T : EntityBase
	{
		return Prefab(pName).AddComponent<T>();
	}

	/// <summary>
	/// Adds a child under the inactive prefab root and appends it to MyObjects.gameObjects by
	/// copying the array, so earlier prefabs keep their order.
	/// </summary>
	public static GameObject Prefab(string pName)
	{
		GameObject go = Child(prefabs, pName);
		MyObjects objects = prefabs.GetComponent<MyObjects>();
		List<GameObject> list = new List<GameObject>(objects.gameObjects);
		list.Add(go);
		objects.gameObjects = list.ToArray();
		return go;
	}

	/// <summary>
	/// Places the entity at y=0 under farm, unless a parent is given, and gives it a BoxCollider.
	/// The entity component is added last, after position and collider are set.
	/// </summary>
	public static T Entity<T>(string pName, float x, float z, GameObject pParent = null) where T : EntityBase
	{
		GameObject go = Child(pParent ?? farm, pName);
		go.transform.position = new Vector3(x, 0f, z);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Needs an EntityBase already on pEntity; otherwise GetComponent gives null and setting player
	/// throws. The clip's swf and symbolName are both pSwf.
	/// </summary>
	public static GameObject View(GameObject pEntity, string pSwf)
	{
		GameObject go = Child(pEntity, "view");
		SpriteSheetMovieClipBehaviour clip = go.AddComponent<SpriteSheetMovieClipBehaviour>();
		clip.swf = clip.symbolName = pSwf;
		pEntity.GetComponent<EntityBase>().player = go.AddComponent<StatePlayerMC>();
		return go;
	}

	public static void Place(GameObject pHolder, float x)
	{
		Child(pHolder, "place").AddComponent<positioner>().transform.localPosition = new Vector3(x, 0f, 0f);
	}

	public static T Visitor<T>(string pName, float fromX, float toX, float z) where T : EntityBase
	{
		T visitor = Entity<T>(pName, fromX, z, town);
		View(visitor.gameObject, "visitor");
		// Visitors always get "start", "wait" and "back"; "start" walks the path out and "back"
		// walks it home.
		States(visitor, State("start", "", PlaintState.NONE), State("wait", "back", PlaintState.EMPTY), State("back", "", PlaintState.NONE));
		visitor.states[0].AutoChangeType = changeViewType.MOVING;
		visitor.states[2].AutoChangeType = changeViewType.MOVINGBACK;
		Path(visitor.gameObject, new Vector3(fromX, 0f, z), new Vector3(toX, 0f, z));
		return visitor;
	}

	public static void Nest()
	{
		States(Entity<EntityGardenBed>("nest", -6f, -6f), State("full", "", PlaintState.READY, drops: Drops("egg", 1)));
	}

	/// <summary>
	/// The first state becomes the default, so an empty array throws.
	/// </summary>
	public static void States(EntityBase pEntity, params EntityStateType[] pStates)
	{
		pEntity.states = pStates;
		pEntity.defaultState = pStates[0].name;
	}

	public static EntityStateType State(string pName, string pNext, PlaintState pKind, int timer = 0, ItemPrice[] needs = null, EntityDropItem[] drops = null, string view = "")
	{
		EntityStateType state = new EntityStateType();
		state.name = pName;
		state.nextState = pNext;
		state.plaintState = pKind;
		state.timer = timer;
		state.requiredItems = needs ?? new ItemPrice[0];
		state.dropItems = drops ?? new EntityDropItem[0];
		// A non-empty view adds one default frame situation with a single PercentView of that
		// name; an empty view leaves situations unset.
		if (view != string.Empty)
		{
			SituationView sit = new SituationView();
			sit.name = view;
			sit.situation = AnimationSituation.DEFAULT;
			sit.animation = AnimationType.FRAME;
			sit.views = new[] { new PercentView() };
			sit.views[0].name = view;
			state.situations = new[] { sit };
		}
		return state;
	}

	public static EntityDropItem[] Drops(string pItem, int pCount)
	{
		EntityDropItem drop = new EntityDropItem(pItem);
		drop.chance = 100;
		// Chance 100 with equal min and max makes every drop exactly pCount.
		drop.minCount = drop.maxCount = pCount;
		return new[] { drop };
	}

	public static ItemPrice[] Price(string pItem, int pCount)
	{
		return new[] { new ItemPrice(pItem, pCount) };
	}

	public static void Ground()
	{
		GameObject go = Child(town, "ground");
		go.layer = LayerMask.NameToLayer("ground");
		go.transform.position = new Vector3(0f, -0.5f, 0f);
		// A 200x1x200 box centred at y=-0.5 puts the ground's top face at y=0, where entities
		// stand.
		go.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
		// The mask has only the ground's layer bit set.
		control.groundMask = 1 << go.layer;
		control.gameObject.AddComponent<ControlMoveTarget>();
	}

	public static void Ship()
	{
		GameObject go = Child(town, "ship");
		go.AddComponent<AudioSource>();
		Child(go, "sprite").AddComponent<SpriteSheetMovieClipBehaviour>();
		go.AddComponent<ShipController>().shipSprite = Child(go, "hull");
		hub.wharfWindow = Window<WharfWindow>("WharfWindow");
	}

	/// <summary>
	/// Each call adds another "Sections" object with its own Sections component.
	/// </summary>
	public static GameObject Quarters()
	{
		GameObject go = Child(town, "Sections");
		go.AddComponent<Sections>();
		return go;
	}

	public static void Path(GameObject pWalker, params Vector3[] pPoints)
	{
		Pather path = pWalker.AddComponent<Pather>();
		path.speed = 4f;
		path.points = new Transform[pPoints.Length];
		for (int i = 0; i < pPoints.Length; i++)
		{
			// Points are new children of town named point0, point1 and so on, one per given
			// position.
			path.points[i] = Child(town, "point" + i).transform;
			path.points[i].position = pPoints[i];
		}
	}

	public static QuestWindow QuestWindow()
	{
		QuestWindow window = hub.questWindow = Window<QuestWindow>("QuestWindow");
		// The window's existing fill and reject objects are moved under new "bar" and "reject"
		// children.
		window.fill.transform.parent = Child(window.gameObject, "bar").transform;
		window.butRej.transform.parent = Child(window.gameObject, "reject").transform;
		return window;
	}

	public static TownShop TownShopWindow()
	{
		TownShop window = hub.townShopWindow = Window<TownShop>("TownShop");
		window.SocialItems = new[] { Wire(Child(window.gameObject, "worker").AddComponent<SocialItem>()) };
		window.TradeItems = Child(window.gameObject, "slots").AddComponent<SlotContainer>();
		Wire(Child(window.TradeItems.gameObject, "slot").AddComponent<DragDropItem>());
		window.InStore = Wire(Child(window.gameObject, "goods").AddComponent<StoreShopItemsContainer>());
		window.InStore.itemPrefab = new GameObject("good");
		Wire(window.InStore.itemPrefab.AddComponent<StoreShopItem>());
		Child(window.gameObject, "start").AddComponent<StartRecButton>();
		hub.friendsMenu = Window<FriendsMenu>("FriendsMenu");
		hub.friendsMenu.friendsContainer = Child(hub.friendsMenu.gameObject, "list").AddComponent<FriendItemsContainer>();
		hub.friendsMenu.friendsContainer.itemPrefab = new GameObject("friend");
		Wire(hub.friendsMenu.friendsContainer.itemPrefab.AddComponent<FriendItem>());
		hub.friendsButton = Child(gui, "FriendsButton").AddComponent<FriendsDragButton>();
		farm.AddComponent<Friends>();
		return window;
	}

	public static RubyButton TaskMenu()
	{
		GameObject go = Child(gui, "TaskMenu");
		// The menu starts inactive; only its ruby button is handed back to the test.
		go.SetActive(false);
		TaskMenu menu = control.taskMenu = go.AddComponent<TaskMenu>();
		menu.rubyIcon = Child(go, "ruby").AddComponent<UISprite>();
		return Wire(menu.rubyIcon.gameObject.AddComponent<RubyButton>());
	}

	public static void Point(Vector3 pWorld)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(pWorld);
	}

	public static void WaitClock(long pTime)
	{
		// Sleeps between frames because the loop ends only once Clocks.time passes pTime, which
		// frame steps alone do not advance. Two more frames then let the entity act on the new
		// time.
		while (Clocks.time <= pTime)
		{
			Frames.Step();
			Thread.Sleep(20);
		}
		Frames.Step(2);
	}

	public static T Window<T>(string pName) where T : MonoBehaviour
	{
		GameObject go = Child(gui, pName);
		go.SetActive(false);
		T window = Wire(go.AddComponent<T>());
		// Every public IncItemsContainer field the window left null gets a child container named
		// after the field, with an inactive "row" prefab holding an IncItem.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType != typeof(IncItemsContainer) || f.GetValue(window) != null)
				continue;
			IncItemsContainer list = Child(go, f.Name).AddComponent<IncItemsContainer>();
			list.itemPrefab = new GameObject("row");
			list.itemPrefab.SetActive(false);
			Wire(list.itemPrefab.AddComponent<IncItem>());
			f.SetValue(window, list);
		}
		return window;
	}

	/// <summary>
	/// Creates an inactive root and records it so Start() can activate it later.
	/// </summary>
	static GameObject Root(string pName)
	{
		GameObject go = new GameObject(pName);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}
}
