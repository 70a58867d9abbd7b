/*
 * These tests drive the casino slot machine, the hidden-object rounds, the farm flowers and the
 * friend chests through a scene that MiniGameScene builds from scratch for each test. Every test
 * starts with World, which resets TestWorld, clears shared statics through Leave and builds the
 * camera, ground, player, items, casino building and UI windows. Farm and Chests then add the
 * processors and windows their mini-games need. Root objects stay inactive until Activate switches
 * them on together, so their components first run with every field already wired. Restart saves
 * the round and flower strings, rebuilds the world and loads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : IDisposable
{
	/// <summary>
	/// xUnit disposes the test class after every test, so Leave runs even when an assertion has
	/// failed and the next test does not inherit this test's statics.
	/// </summary>
	public void Dispose()
	{
		MiniGameScene.Leave();
	}

	[Fact]
	public void CasinoBuildingOpensTheSlotMachineWhosePaidSpinStopsAndPaysItsLine()
	{
		MiniGameScene.World(200, 0);
		// Set after World, because World clears the flag. The end of the test checks that playing
		// and closing the window cleared it again.
		EntityCasino.IsFirstGame = true;
		CasinoWindow window = MiniGameScene.casinoWindow;

		// The casino sits at (2,0,2) and its box centre is offset by (1,0.5,1), so this tap aims
		// at (3,0,3), the middle of the building's collider.
		TestWorld.Tap(MiniGameScene.casinoBuilding.transform.position + new Vector3(1f, 0f, 1f));
		Assert.True(window.visible);
		Assert.Equal("Spin the wheel and win prizes.", window.windowText.text);
		Assert.Equal("50", window.spinButton.costLabel.text);

		TestWorld.Click(window.spinButton.gameObject);
		// The paid spin takes the 50 shown on the button: 200 - 50 = 150.
		Assert.Equal(150, PlayerItems.itemCount(PlayerItems.coinName));
		int exp = Player.instance.experience;
		// The motivation container stays active while the reels turn, so the frame count measures
		// how long the spin lasts. The cap of 60 keeps the loop from running forever if it never
		// hides.
		int frames = MiniGameScene.StepWhile(() => window.motivationContainer.activeSelf, 60);
		Assert.InRange(frames, 15, 20);
		// 383.1875 is the y that Casino gave the real reels. Finding slot_3 there, and still there
		// five frames later, shows the reel has stopped rather than just passing through.
		Assert.Equal(383.1875f, window.slot_3.GetPositionY());
		Frames.Step(5);
		Assert.Equal(383.1875f, window.slot_3.GetPositionY());

		CasinoStuff.STUFF_TYPE prize = window.lastWinStuff_1.StuffType;
		Assert.Contains(new[] { window.line_1, window.line_2, window.line_3 }, line => line.All(s => s.StuffType == prize));
		Assert.Equal(CasinoLampsController.FlickeringType.FULL_FAST, window.lamps.AnimationType);
		// The reward is chosen by the enum name's prefix: COIN prizes must raise coins above the
		// 150 left after paying, RUBY prizes must raise rubies above 0, and any other prize must
		// raise experience.
		if (prize.ToString().StartsWith("COIN")) Assert.True(PlayerItems.itemCount(PlayerItems.coinName) > 150);
		else if (prize.ToString().StartsWith("RUBY")) Assert.True(PlayerItems.itemCount(PlayerItems.rubyName) > 0);
		else Assert.True(Player.instance.experience > exp);

		TestWorld.Click(MiniGameScene.casinoClose);
		Assert.False(window.visible);
		Assert.True(Control.enableControl);
		Assert.False(MiniGameScene.casinoBuilding.freeSpinLabel.activeSelf);
		Assert.False(EntityCasino.IsFirstGame);
	}

	[Fact]
	public void HiddenObjectsFoundByTappingThemWithinTheTimePayTheRecipe()
	{
		MiniGameScene.World(0, 0);
		MiniGameScene.Farm();
		MiniGameScene.StartRound();
		// The assertions read a running round's timeStatus as a negated deadline. If Clocks.time
		// is 1000, StartRound stores 999 (a cooldown already over), and the new round must store a
		// value below -1000.
		Assert.True(HiddenObjectProcessor.timeStatus < -Clocks.time);
		// Three objects are expected, one for each ingredient of the honey recipe that Farm sets
		// up.
		Assert.Equal(3, HiddenObjectProcessor.HObjects.Count);
		HOContainer panel = MiniGameScene.hidden.container;
		Assert.Equal("ho_key", panel.hoButtons[1].icon.spriteName);

		// ToArray copies the list, because each tap removes a found object from HObjects while the
		// loop is still walking it.
		foreach (hiddenGameObject ho in HiddenObjectProcessor.HObjects.ToArray())
		{
			// Without this check a tap could land on the casino collider instead of the object.
			Assert.False(MiniGameScene.OnCasino(ho.transform.position));
			TestWorld.Tap(ho.transform.position);
			// Unity's overloaded == reports a destroyed object as null, so this checks the tapped
			// object was destroyed.
			Assert.True(ho == null);
		}

		Assert.Equal(1, PlayerItems.itemCount("honey"));
		// Cells 1 to 3 hold the three ingredients, as cell 1 showing ho_key above confirms, so
		// cell 0 is left out.
		Assert.All(panel.hoButtons.Skip(1), b => Assert.True(b.foundMark.activeSelf));
		Assert.Empty(HiddenObjectProcessor.HObjects);
		long cooldown = HiddenObjectProcessor.timeStatus;
		// A finished round stores a positive cooldown end that lies after Clocks.time.
		Assert.True(cooldown > Clocks.time);

		// Restart must bring the cooldown back unchanged and start no new round while it lasts.
		MiniGameScene.Restart();
		Assert.Equal(cooldown, HiddenObjectProcessor.timeStatus);
		Assert.Empty(HiddenObjectProcessor.HObjects);
		Assert.False(MiniGameScene.hidden.container.gameObject.activeSelf);
	}

	[Fact]
	public void FlowersAppearOnFreePlacesAndArePickedUntilTheirPeriodHasPassed()
	{
		MiniGameScene.World(0, 0);
		MiniGameScene.Farm();
		MiniGameScene.StartRound();
		hiddenGameObject[] shown = MiniGameScene.flowers.GetComponentsInChildren<hiddenGameObject>();
		Assert.Equal(new[] { "bush_clever", "bush_knapweed" }, shown.Select(f => f.spriteName));
		Assert.All(shown, f => Assert.False(MiniGameScene.OnCasino(f.transform.position)));

		TestWorld.Tap(shown[0].transform.position);
		Assert.Equal(1, PlayerItems.itemCount("f_clever"));
		Assert.True(shown[0] == null);
		// The flower's pick time is written into the serialized string that Restart carries
		// across.
		Assert.Contains("bush_clever", FlowersProcessor.serialized);

		hiddenGameObject found = HiddenObjectProcessor.HObjects[0];
		TestWorld.Tap(found.transform.position);
		long deadline = HiddenObjectProcessor.timeStatus;

		// The clover was picked less than its 30-minute period ago, so only knapweed may come back
		// after the restart.
		MiniGameScene.Restart();
		shown = MiniGameScene.flowers.GetComponentsInChildren<hiddenGameObject>();
		Assert.Equal(new[] { "bush_knapweed" }, shown.Select(f => f.spriteName));
		Assert.Equal(deadline, HiddenObjectProcessor.timeStatus);
		// The tapped HObjects[0] was the key, so the restored round keeps only ring and watch and
		// still marks cell 1 as found.
		Assert.Equal(new[] { "ho_ring", "ho_watch" }, HiddenObjectProcessor.HObjects.Select(h => h.spriteName));
		Assert.True(MiniGameScene.hidden.container.hoButtons[1].foundMark.activeSelf);
	}

	[Fact]
	public void OnlyALineOfThreeEqualPrizesPays()
	{
		MiniGameScene.World(0, 0);
		CasinoStuff[] line = MiniGameScene.casinoWindow.line_1;

		// CheckStuffLine both returns the winning type and pays it. With 0 coins at the start, an
		// all-COIN_2 line leaves 250.
		foreach (CasinoStuff s in line) s.StuffType = CasinoStuff.STUFF_TYPE.COIN_2;
		Assert.Equal(CasinoStuff.STUFF_TYPE.COIN_2, CasinoGameLogic.CheckStuffLine(line));
		Assert.Equal(250, PlayerItems.itemCount(PlayerItems.coinName));

		// One different cell makes the whole line pay nothing. Coins stay at 250 and rubies at 0.
		line[2].StuffType = CasinoStuff.STUFF_TYPE.RUBY_1;
		Assert.Equal(CasinoStuff.STUFF_TYPE.NOTHING, CasinoGameLogic.CheckStuffLine(line));
		foreach (CasinoStuff s in line) s.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
		Assert.Equal(CasinoStuff.STUFF_TYPE.NOTHING, CasinoGameLogic.CheckStuffLine(line));
		Assert.Equal(250, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.Equal(0, PlayerItems.itemCount(PlayerItems.rubyName));
	}

	[Fact]
	public void ASpinWithoutEnoughCoinsOpensTheBankAndDoesNotStart()
	{
		// 30 coins is below the 50 a spin costs.
		MiniGameScene.World(30, 0);
		CasinoWindow window = MiniGameScene.casinoWindow;
		TestWorld.Tap(MiniGameScene.casinoBuilding.transform.position + new Vector3(1f, 0f, 1f));

		TestWorld.Click(window.spinButton.gameObject);
		Frames.Step(30);
		Assert.Equal(30, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.Equal(0, CasinoGameLogic.SpinsInSession);
		Assert.True(window.motivationContainer.activeSelf);
		// Instead of spinning, the game opens the bank on its coin goods.
		Assert.True(MiniGameScene.bank.visible);
		Assert.Equal(PlayerItems.coinName, MiniGameScene.bank.item);
	}

	[Fact]
	public void TheDailyFreeSpinCostsNothingAndIsUsedUpByIt()
	{
		MiniGameScene.World(100, 0);
		EntityCasino.IsFreeGame = true;
		CasinoWindow window = MiniGameScene.casinoWindow;
		// One frame lets the building pick up IsFreeGame and show its free-spin label.
		Frames.Step();
		Assert.True(MiniGameScene.casinoBuilding.freeSpinLabel.activeSelf);
		TestWorld.Tap(MiniGameScene.casinoBuilding.transform.position + new Vector3(1f, 0f, 1f));
		Assert.Equal("Free", window.spinButton.costLabel.text);

		TestWorld.Click(window.spinButton.gameObject);
		// The free spin still counts as a spin but leaves the 100 coins untouched.
		Assert.Equal(100, PlayerItems.itemCount(PlayerItems.coinName));
		Assert.Equal(1, CasinoGameLogic.SpinsInSession);
		MiniGameScene.StepWhile(() => window.motivationContainer.activeSelf, 60);
		Assert.False(EntityCasino.IsFreeGame);
		Assert.Equal("50", window.spinButton.costLabel.text);
		// The label is forced on by hand. The next frame hiding it again shows the building
		// follows IsFreeGame rather than the label's own state.
		MiniGameScene.casinoBuilding.freeSpinLabel.SetActive(true);
		Frames.Step();
		Assert.False(MiniGameScene.casinoBuilding.freeSpinLabel.activeSelf);
	}

	[Fact]
	public void FriendChestStandsOnAFreePlaceAndItsSlotsArePaidOnceForRubiesAndTheEmptiedChestDoesNotComeBackAtOnce()
	{
		MiniGameScene.World(0, 40);
		Friend friend = MiniGameScene.Chests();
		// Cleared so the scene counts as a visit to someone else's farm, where the chest appears.
		Profile.MyFarm = false;
		Entities.postLoader(friend);
		chestObject chest = MiniGameScene.chests.chest;
		Assert.Same(friend.chest, chest.data);
		// Each free place key, read as "x_z" by Place, must lie outside the casino's footprint.
		Assert.DoesNotContain(Chestprocessor.feelPlaces(MiniGameScene.chests.chestSquare), p => MiniGameScene.OnCasino(MiniGameScene.Place(p)));
		TestWorld.Tap(chest.transform.position);
		ChestWindow window = MiniGameScene.chests.window;
		Assert.True(window.visible);
		Assert.Equal("coin", window.icons[0].spriteName);
		Assert.Equal(friend.chest.dropItems[1].count.ToString(), window.counts[1].text);
		TestWorld.Click(window.buttons[2].gameObject);
		// Opening slot 2 costs 3 rubies, the first entry of window.prices: 40 - 3 = 37.
		Assert.Equal(37, PlayerItems.itemCount(PlayerItems.rubyName));

		for (int i = 0; i < 10; i++)
		{
			// Clicks every slot that still offers a ruby button. It stops when none is left, and
			// the 10-pass cap ends the loop even if buttons never hide.
			chestButton open = window.buttons.FirstOrDefault(b => b.gameObject.activeSelf && b.rubyButton.activeSelf);
			if (open == null) break;
			TestWorld.Click(open.gameObject);
		}
		string opened = friend.chest.opened;
		Assert.Equal(opened.Length, opened.Distinct().Count());
		// opened holds slot digits as characters, and slots 2, 3 and 4 must all have been paid
		// for.
		Assert.All("234", slot => Assert.Contains(slot, opened));

		Dictionary<string, int> expected = new Dictionary<string, int>();
		foreach (char slot in opened)
		{
			// A slot digit minus '0' gives its index, so '3' reads dropItems[3].
			ItemPrice drop = friend.chest.dropItems[slot - '0'];
			// Counts are read while the window is still open, so the final assertion expects each
			// opened slot's drop to arrive only after the window closes. Two slots that drop the
			// same item add up in one entry.
			if (!expected.ContainsKey(drop.typeName)) expected[drop.typeName] = MiniGameScene.Count(drop.typeName);
			expected[drop.typeName] += drop.count;
		}

		TestWorld.Click(window.closeButton.gameObject);
		TestWorld.Click(window.closeButton.gameObject);
		Entities.postLoader(friend);
		Frames.Step(30);
		// Reloading right after the chest was emptied must not bring it back, because nextGenTime
		// now lies in the future.
		Assert.Null(MiniGameScene.chests.chest);
		Assert.All(expected, e => Assert.Equal(e.Value, MiniGameScene.Count(e.Key)));
		Assert.True(friend.chest.nextGenTime > Clocks.time);
	}

	[Fact]
	public void AHiddenObjectRoundThatTimesOutPaysNothingAndStartsAFreshRound()
	{
		MiniGameScene.World(0, 0);
		MiniGameScene.Farm();
		MiniGameScene.StartRound();
		hiddenGameObject found = HiddenObjectProcessor.HObjects[0];
		TestWorld.Tap(found.transform.position);
		Assert.Equal(2, HiddenObjectProcessor.HObjects.Count);

		// A deadline one tick in the past: with Clocks.time at 1000 this stores -999, and the next
		// frame sees the round as timed out.
		HiddenObjectProcessor.timeStatus = 1 - Clocks.time;
		Frames.Step();
		Assert.Equal(0, PlayerItems.itemCount("honey"));
		// The timed-out round pays no honey, and a fresh round with all three objects takes its
		// place.
		Assert.Equal(3, HiddenObjectProcessor.HObjects.Count);
		Assert.True(HiddenObjectProcessor.timeStatus < -Clocks.time);
		Assert.All(MiniGameScene.hidden.container.hoButtons.Skip(1), b => Assert.False(b.foundMark.activeSelf));
	}
}

/// <summary>
/// Builds and resets the test scene. Each public field is handed to the tests by World, Farm or
/// Chests and is replaced each time those run.
/// </summary>
static class MiniGameScene
{
	public static CasinoWindow casinoWindow;
	public static EntityCasino casinoBuilding;
	public static GameObject casinoClose;
	public static BankWindow bank;
	public static Chestprocessor chests;
	public static HiddenObjectProcessor hidden;
	public static FlowersProcessor flowers;

	/// <summary>
	/// Parent of every window. Chests and Farm hang their windows under it, so World must run
	/// first.
	/// </summary>
	static GameObject ui;
	/// <summary>
	/// Root objects waiting for Activate, kept inactive so their components do not start before
	/// being wired.
	/// </summary>
	static readonly List<GameObject> pending = new List<GameObject>();
	/// <summary>
	/// Lies far outside the 40-unit ground box centred at x 6, z 4, which spans x -14 to 26.
	/// </summary>
	static readonly Vector3 far = new Vector3(1000f, 0f, 1000f);

	public static void World(int coins, int rubies)
	{
		// TestWorld is reset before Leave runs, so Leave works on the fresh test input and timing.
		TestWorld.Reset();
		Leave();
		// A fixed seed makes UnityEngine.Random repeat the same sequence each run, so spin results
		// and object placement stay the same from test to test.
		UnityEngine.Random.seed = 11;
		Control.GUIClick = false;
		Training.Active = false;
		HiddenObjectProcessor.hintCount = 0;
		CasinoGameLogic.SpinsInSession = 0;
		CasinoGameLogic.looseCount = 0;
		EntityCasino.IsFirstGame = false;
		EntityCasino.IsFreeGame = false;

		GameObject cam = Root("Main Camera", new Vector3(0f, 50f, 0f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject ground = Root("Ground", new Vector3(6f, -0.5f, 4f));
		// The 40×1×40 box is centred at y -0.5, so its top face is at y 0, the height where taps
		// land.
		ground.layer = 10;
		ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
		Root("Control", Vector3.zero).AddComponent<Control>();
		Root("Player", Vector3.zero).AddComponent<Player>().level = 20;
		Root("Items", Vector3.zero).AddComponent<PlayerItems>();
		GameObject sound = Root("Sound", Vector3.zero);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundControl>();
		Root("Granary", new Vector3(-5f, 0f, -5f)).AddComponent<EntityStorageSeeds>();
		Root("Warehouse", new Vector3(-5f, 0f, -8f)).AddComponent<EntityStorageToolsAndProds>();

		GameObject casino = Root("Casino", new Vector3(2f, 0f, 2f));
		BoxCollider box = casino.AddComponent<BoxCollider>();
		box.center = new Vector3(1f, 0.5f, 1f);
		box.size = new Vector3(2f, 1f, 2f);
		// Box bounds in world space run from x 2 to 4 and z 2 to 4, and from y 0 to 1.
		casinoBuilding = casino.AddComponent<EntityCasino>();
		casinoBuilding.freeSpinLabel = Child(casino, "FreeSpin");
		casinoBuilding.freeSpinLabel.SetActive(false);

		ui = Root("UI Root", far);
		ui.AddComponent<UIRoot>();
		GameObject g = Child(ui, "GUI");
		GUID guid = g.AddComponent<GUID>();
		guid.GUIButtons = new[] { Child(g, "Left"), Child(g, "Right") };
		TestWorld.Drops(g);
		guid.naw = Hidden(g, "NAWindow").AddComponent<NAWindow>();
		guid.Bank = bank = Bank();
		guid.casinoWindow = casinoWindow = Casino();
		// Switches on every root made above at once, after the windows are wired into GUID.
		Activate();

		// Items are added after activation, and one more frame lets every component run its first
		// update.
		PlayerItems.AddItem(PlayerItems.coinName, coins, null);
		PlayerItems.AddItem(PlayerItems.rubyName, rubies, null);
		Frames.Step();
	}

	/// <summary>Leaves the shared statics as a fresh game has them, for the tests that follow.</summary>
	public static void Leave()
	{
		// Releases a press left from the last test, so it cannot count as a click in the next one.
		Input.SetMouseButton(0, false);
		Control.Enable();
		Profile.MyFarm = true;
		HiddenObjectProcessor.HObjects.Clear();
		HiddenObjectProcessor.timeStatus = 0;
		FlowersProcessor.killAll();
		FlowersProcessor.serialized = string.Empty;
	}

	public static Friend Chests()
	{
		Root("FB", Vector3.zero).AddComponent<FBProc>();
		Root("Farm", Vector3.zero).AddComponent<PlayerEntities>();
		// The prefab sits at the far negative corner, off the ground, until Activate turns it on
		// along with the other roots.
		GameObject prefab = Root("Chest", -far);
		prefab.AddComponent<BoxCollider>();
		GameObject win = Hidden(ui, "ChestWindow");
		ChestWindow window = win.AddComponent<ChestWindow>();
		window.icons = new UISprite[6];
		window.counts = new UILabel[6];
		window.buttons = new chestButton[6];
		// Ruby prices for paid slots, read by the test as 3 for the first one opened.
		window.prices = new[] { 3, 5, 8 };
		window.closeButton = Child(win, "Close").AddComponent<ButtonClick>();
		for (int i = 0; i < 6; i++)
		{
			GameObject cell = Child(win, "Slot" + i);
			window.icons[i] = Child(cell, "Icon").AddComponent<UISprite>();
			window.counts[i] = Child(cell, "Count").AddComponent<UILabel>();
			GameObject button = Child(cell, "Open");
			button.AddComponent<BoxCollider>();
			window.buttons[i] = button.AddComponent<chestButton>();
			window.buttons[i].priceLabel = Child(button, "Price").AddComponent<UILabel>();
			window.buttons[i].rubyButton = Child(button, "Ruby");
		}
		chests = Root("Chests", Vector3.zero).AddComponent<Chestprocessor>();
		chests.chestPrefab = prefab.AddComponent<chestObject>();
		chests.window = window;
		chests.rubyPercents = new[] { 10, 20, 30 };
		Activate();
		// Created after Activate, so the chest processor is already running when the test passes
		// the friend to postLoader.
		return new Friend("friend", "Friend", "friend");
	}

	public static void Farm()
	{
		flowers = Root("Flowers", Vector3.zero).AddComponent<FlowersProcessor>();
		flowers.hoPrefab = Template("Flower");
		// Both flowers use a 30-minute period, which outlasts any test, so a picked flower does
		// not regrow within one.
		flowers.flowerSettings = new[]
		{
			new flowerSetting { name = "bush_clever", itemName = "f_clever", periodInMinutes = 30 },
			new flowerSetting { name = "bush_knapweed", itemName = "f_knapweed", periodInMinutes = 30 },
		};
		hidden = Root("HiddenObjects", Vector3.zero).AddComponent<HiddenObjectProcessor>();
		hidden.HOPrefab = Template("HiddenObject");
		hidden.recipes = new[]
		{
			new HORecipe { name = "honey", ingridients = new[] { new ItemPrice("ho_key", 0), new ItemPrice("ho_ring", 0), new ItemPrice("ho_watch", 0) } },
		};
		GameObject panel = Hidden(ui, "HOPanel");
		hidden.container = panel.AddComponent<HOContainer>();
		// Four cells, of which the tests check cells 1 to 3 against the three ingredients.
		hidden.container.hoButtons = new HoButtonScript[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cell = Child(panel, "Cell" + i);
			HoButtonScript b = hidden.container.hoButtons[i] = cell.AddComponent<HoButtonScript>();
			b.icon = Child(cell, "Icon").AddComponent<UISprite>();
			b.label = Child(cell, "Label").AddComponent<UILabel>();
			b.timeLabel = Child(cell, "Time").AddComponent<UILabel>();
			b.priceLabel = Child(cell, "Price").AddComponent<UILabel>();
			b.foundMark = Child(cell, "Found");
			b.hintButton = Child(cell, "Hint");
		}
		Activate();
	}

	/// <summary>The last round's cooldown has run out: the next frame regenerates the farm's round and flowers.</summary>
	public static void StartRound()
	{
		// A positive value already past counts as an expired cooldown, so the next frame starts a
		// round.
		HiddenObjectProcessor.timeStatus = Clocks.time - 1;
		Frames.Step();
	}

	/// <summary>
	/// The game closes with its save and starts again on the player's farm, as Game.StartGame
	/// brings back the saved round and flower timers.
	/// </summary>
	public static void Restart()
	{
		// Both strings must be read before World, whose Leave empties FlowersProcessor.serialized
		// and HObjects.
		string round = HiddenObjectProcessor.serialize(true), timers = FlowersProcessor.serialized;
		World(0, 0);
		Farm();
		// Restored after Farm has rebuilt the processors, and before Regenerate reads them.
		HiddenObjectProcessor.SerializedData = round;
		FlowersProcessor.serialized = timers;
		hidden.Regenerate(true);
	}

	public static int StepWhile(Func<bool> going, int max)
	{
		int n = 0;
		// Returns the frames stepped while going held. If it is still true after max frames, the
		// result is max. A spin that ends after 17 frames returns 17.
		for (; n < max && going(); n++) Frames.Step();
		return n;
	}

	public static int Count(string item)
	{
		// Experience is kept on Player rather than in PlayerItems, so it needs its own lookup.
		return item == PlayerItems.experienceName ? Player.instance.experience : PlayerItems.itemCount(item);
	}

	public static bool OnCasino(Vector3 p)
	{
		// Flattened to y 0, inside the collider's 0 to 1 height. With the bounds at x 2 to 4 and z
		// 2 to 4, (3,0,3) counts and (5,0,3) does not.
		return casinoBuilding.collider.bounds.Contains(new Vector3(p.x, 0f, p.z));
	}

	public static Vector3 Place(string key)
	{
		// "3_5" gives (3,0,5). A key without an underscore has no xy[1] and throws
		// IndexOutOfRangeException.
		string[] xy = key.Split('_');
		return new Vector3(float.Parse(xy[0]), 0f, float.Parse(xy[1]));
	}

	static BankWindow Bank()
	{
		GameObject win = Hidden(ui, "Bank");
		BankWindow window = win.AddComponent<BankWindow>();
		window.label = Child(win, "Title").AddComponent<UILabel>();
		window.rubyTab = Child(win, "RubyTab").AddComponent<StoreButtonTween>();
		window.coinTab = Child(win, "CoinTab").AddComponent<StoreButtonTween>();
		// Empty goods lists let the bank open without needing any store entries.
		window.rubyGoods = window.coinGoods = new string[0];
		window.countLabels = window.priceLabels = new UILabel[0];
		window.bonuses = new BankBonus[0];
		return window;
	}

	static CasinoWindow Casino()
	{
		GameObject win = Hidden(ui, "CasinoWindow");
		win.AddComponent<AudioSource>();
		CasinoWindow w = win.AddComponent<CasinoWindow>();
		w.playTableBtn = Child(win, "Play").AddComponent<UILabel>();
		w.lastWin = Child(win, "LastWinTitle").AddComponent<UILabel>();
		w.windowName = Child(win, "Name").AddComponent<UILabel>();
		w.windowText = Child(win, "Text").AddComponent<UILabel>();
		w.motivationContainer = Child(win, "Motivation");
		w.motivationContainer.AddComponent<UILabel>();
		w.lastWinContainer = Child(win, "LastWin");
		w.lastWinStuff_1 = Stuff(w.lastWinContainer);
		w.lastWinStuff_2 = Stuff(w.lastWinContainer);
		w.lastWinStuff_3 = Stuff(w.lastWinContainer);
		w.dropContainer = Child(win, "CoinsDrop");
		GameObject coin = Child(w.dropContainer, "Coin");
		coin.AddComponent<UISprite>();
		coin.AddComponent<TweenAlpha>();
		w.lamps = Child(win, "Lamps").AddComponent<CasinoLampsController>();
		w.lamps.lamps = new[] { Child(w.lamps.gameObject, "Lamp0"), Child(w.lamps.gameObject, "Lamp1") };
		// Each real reel starts at the y that the spin test expects it to stop at. Each fake strip
		// gets its own height.
		w.slot_1 = Reel(win, 383.1875f);
		w.slot_1_fake = Reel(win, 1127.684f);
		w.slot_2 = Reel(win, 383.1875f);
		w.slot_2_fake = Reel(win, 1127.684f);
		w.slot_3 = Reel(win, 383.1875f);
		w.slot_3_fake = Reel(win, 1127.684f);
		// Each line takes the same row from all three reels, so line_1 is row 0 across reels 1, 2
		// and 3.
		w.line_1 = new[] { w.slot_1.elements[0], w.slot_2.elements[0], w.slot_3.elements[0] };
		w.line_2 = new[] { w.slot_1.elements[1], w.slot_2.elements[1], w.slot_3.elements[1] };
		w.line_3 = new[] { w.slot_1.elements[2], w.slot_2.elements[2], w.slot_3.elements[2] };
		GameObject spin = Child(win, "Spin");
		w.spinButton = spin.AddComponent<CasinoSpinButton>();
		w.spinButton.costLabel = Child(spin, "Cost").AddComponent<UILabel>();
		w.spinButton.coinIcon = Child(spin, "CoinIcon");
		casinoClose = Child(win, "Close");
		casinoClose.AddComponent<CloseCasinoWindow>();
		return w;
	}

	static CasinoSlotController Reel(GameObject parent, float y)
	{
		GameObject strip = Child(parent, "Reel");
		strip.transform.localPosition = new Vector3(0f, y, 0f);
		CasinoSlotController reel = strip.AddComponent<CasinoSlotController>();
		// Three cells per reel give the three rows that line_1 to line_3 read.
		reel.elements = new[] { Stuff(strip), Stuff(strip), Stuff(strip) };
		return reel;
	}

	static CasinoStuff Stuff(GameObject parent)
	{
		GameObject cell = Child(parent, "Cell");
		UISprite sprite = cell.AddComponent<UISprite>();
		CasinoStuff stuff = cell.AddComponent<CasinoStuff>();
		stuff.sprite = sprite;
		return stuff;
	}

	static hiddenGameObject Template(string name)
	{
		// Made inactive at the far negative corner and used as a prefab by the processors.
		GameObject go = Root(name, -far);
		UISprite sprite = go.AddComponent<UISprite>();
		hiddenGameObject ho = go.AddComponent<hiddenGameObject>();
		ho.sprite = sprite;
		return ho;
	}

	static GameObject Root(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		// Stays off until Activate. Its children made by Child count as inactive until then too.
		go.SetActive(false);
		go.transform.position = position;
		pending.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		// Active itself but inherits its parent's inactivity, so it comes on with its root.
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static GameObject Hidden(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Inactive in itself, so it stays hidden after Activate until the game shows the window.
		go.SetActive(false);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static void Activate()
	{
		foreach (GameObject go in pending) go.SetActive(true);
		// Cleared so a later Activate from Farm or Chests switches on only the roots made since.
		pending.Clear();
	}
}
