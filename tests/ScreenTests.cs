/*
 * UI and scene tests drive the farm game through Unity-style objects: each test resets or loads a
 * scene, builds the entities and windows it needs, and plays frames, taps, clicks or sent
 * messages. It then checks the resulting states, labels, scales and item counts. ScreenScene holds
 * the shared builders. Fresh clears the world; Loaded also saves a tutorial step, builds and loads
 * the start scene. The others create inactive child objects, configure them, then activate them.
 * Because they share static singletons such as GUID.instance, Training and PlayerItems, each test
 * starts with Fresh or Loaded, and the builders then run in the order the test needs.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests assume nothing from a previous test; every test begins by calling Fresh or Loaded.
/// </summary>
public class ScreenTests
{
	[Fact]
	public void ATreeBeingCutPlaysItsViewToTheEndAndBecomesAStump()
	{
		// Fresh, not Loaded: tree views need no GUI, player profile or tutorial.
		ScreenScene.Fresh();
		EntityGarbage first = ScreenScene.Tree("pine");
		EntityGarbage second = ScreenScene.Tree("pine");
		// Only the first tree's stump view gets a symbol name; the second keeps an empty view, and
		// both must still end as stumps. The index chain is safe because ScreenScene.State always
		// gives a state one situation with one view.
		first.states[2].situations[0].views[0].SymbolName = "pine_stump";

		// Both trees are cut before any frame runs, so their views play side by side.
		first.ChangeState("cut");
		second.ChangeState("cut");
		Frames.Run(2f);

		// The cut state's view is a loopType.NONE clip, and the state's nextState is idle_stump;
		// the test expects the clip to finish and the state to move on within the frames run.
		Assert.Equal("idle_stump", first.currentState.name);
		Assert.False(first.top.activeSelf);
		pumpkin.display.SpriteSheetMovieClip sheet = first.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().spriteSheet;
		int[] stump = ((pumpkin.display.AnimInfo)sheet.anims[(int)sheet.animNameMap["stump"]]).frameIDs;
		// The stump animation's first frame ID is checked against its frame label minus one.
		Assert.Equal(sheet.getFrameLabel("stump") - 1, stump[0]);
		Assert.Equal("idle_stump", second.currentState.name);
	}

	[Fact]
	public void ACoopsDelayedViewWaitsThenReplaysOnceWithNobodyListening()
	{
		ScreenScene.Fresh();
		// The coop is built inactive, given its sheet, player and single idle state, then
		// activated, so its components start with everything already set.
		EntityYard coop = ScreenScene.Farm().AddComponent<EntityYard>();
		coop.texturedObject = ScreenScene.Sheet(coop.gameObject, "coop");
		coop.texturedObject.AddComponent<StatePlayerMC>();
		// A DELAYED view with delayMin 1: the test expects no frame change in the first 0.5 and a
		// change by 1.5.
		PercentView blink = ScreenScene.View("blink", loopType.DELAYED);
		blink.delayMin = 1f;
		coop.states = new EntityStateType[] { ScreenScene.State("idle", PlaintState.EMPTY, pView: blink) };
		coop.gameObject.SetActive(true);
		pumpkin.display.SpriteSheetMovieClip sheet = coop.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>().spriteSheet;

		coop.ChangeState("idle");
		int first = sheet.currentFrame;
		Frames.Run(0.5f);
		Assert.Equal(first, sheet.currentFrame);
		Frames.Run(1f);
		Assert.NotEqual(first, sheet.currentFrame);
		// With no nextState and an EMPTY plaint state, the coop must stay in idle after the
		// delayed clip replays.
		Frames.Run(1f);
		Assert.Equal("idle", coop.currentState.name);
	}

	[Fact]
	public void AGrowingBedShowsItsTimerBarWithTheBoostPriceAndTheBoostRipensIt()
	{
		// Loaded gives the game's starting items; StartTests shows 10 rubies, which the later ruby
		// count of 8 relies on.
		ScreenScene.Loaded();
		TestWorld.Drops(GUID.instance.gameObject);
		TimerBar bar = ScreenScene.Ui<TimerBar>("TimerBar");
		bar.gameObject.AddComponent<TimeBarTween>();
		bar.FillMaxWitdh = 300f;
		Control.instance.timerBar = bar;
		EntityGardenBed bed = ScreenScene.Bed();

		// setJob("wheat") needs the one wheat item that Bed lists as the wheat state's required
		// item.
		Assert.True(bed.setJob("wheat"));
		TestWorld.Tap(bed.transform.position);
		Frames.Run(0.5f);

		Assert.True(bar.gameObject.activeSelf);
		Assert.Equal(Vector3.one, bar.transform.localScale);
		Assert.Equal("Wheat", bar.nameLabel.text);
		Assert.Equal(bed.timeToReady(), bar.timeLabel.text);
		// The boost price is shown as "2". With 10 starting rubies, doBoost must leave 10 - 2 = 8.
		Assert.Equal("2", bar.costLabel.text);
		Assert.True(bar.rubyIcon.gameObject.activeSelf);

		// doBoost is sent as a Unity message, the way a button would trigger it.
		bar.gameObject.SendMessage("doBoost");
		Frames.Step(2);
		Assert.False(bar.gameObject.activeSelf);
		Assert.Equal(8, PlayerItems.itemCount("ruby"));
		Assert.Equal("wheat_ready", bed.currentState.name);

		// After harvest the bed is empty again, so it can be sown a second time from the same
		// start.
		bed.harvest();
		Assert.True(bed.setJob("wheat"));
		TestWorld.Tap(bed.transform.position);
		Assert.True(bar.gameObject.activeSelf);
		// Setting currentTimer to Clocks.time makes the test expect the bed to ripen on its own
		// within the next half unit, with the bar hiding itself.
		bed.currentTimer = Clocks.time;
		Frames.Run(0.5f);
		Assert.Equal("wheat_ready", bed.currentState.name);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void TheTutorialsHarvestShowsTheRipeBedsMenuWhoseItemDraggedOverEveryRipeBedHarvestsEachOnce()
	{
		ScreenScene.Loaded();
		TestWorld.Drops(GUID.instance.gameObject);
		// The wharf gets one tourist before the tutorial step is forced.
		ScreenScene.Wharf().myTourists = new EntityTourist[] { MainScene.Root("florist").AddComponent<EntityTourist>() };
		GUID.SeedMenu = WindowScene.SeedMenu();
		EntityGardenBed[] beds = { ScreenScene.Bed(-4f, "corn"), ScreenScene.Bed(4f, "corn") };
		// Training's state property is non-public and static, so reflection sets it to HARVEST_1
		// directly, skipping the earlier tutorial steps.
		typeof(Training).GetProperty("state", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, TranStateNums.HARVEST_1);
		Frames.Run(2f);

		// Tapping the tutorial's target moves the step from HARVEST_1 to HARVEST_2 and opens the
		// seed menu; corn is still the 5 starting corn.
		TestWorld.Tap(Training.targetObject.transform.position);
		Assert.Equal((int)TranStateNums.HARVEST_2, Player.instance.tutstep);
		Assert.True(GUID.SeedMenu.visible);
		Assert.Equal(5, PlayerItems.itemCount("corn"));
		GardenBedItem sickle = GUID.SeedMenu.items[0];
		// Pressing and then dragging the first menu item starts a drag of the sickle.
		sickle.SendMessage("OnPress", true);
		sickle.SendMessage("OnDrag", Vector2.zero);
		// The first bed is visited twice to prove a bed is harvested only once. Each pass moves
		// the mouse to a bed's screen position and steps one frame.
		foreach (EntityGardenBed bed in new[] { beds[0], beds[0], beds[1] })
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(bed.transform.position);
			Frames.Step();
		}

		Assert.Equal((int)TranStateNums.HARVEST_3, Player.instance.tutstep);
		Assert.All(beds, b => Assert.Equal("empty", b.currentState.name));
		// Each ripe corn bed drops exactly 2 corn (chance 100, min and max 2), so 5 + 2 + 2 = 9,
		// not 11, even with the double visit.
		Assert.Equal(9, PlayerItems.itemCount("corn"));
		// The drag ends on its own once every ripe bed is harvested, with no release message sent.
		Assert.False(sickle.mIsDragging);
	}

	[Fact]
	public void PressingASeedMenuSlotShowsTheHintWithTheJobsRequiredItems()
	{
		ScreenScene.Loaded();
		Hint hint = ScreenScene.Ui<Hint>("Hint");
		hint.gameObject.AddComponent<HintTween>();
		// Three hint item slots for a job with two required items; the third must stay hidden.
		hint.Items = new HintItem[] { ScreenScene.Ui<HintItem>("Item1", hint.gameObject), ScreenScene.Ui<HintItem>("Item2", hint.gameObject), ScreenScene.Ui<HintItem>("Item3", hint.gameObject) };
		GUID.Hint = GUID.instance.HintObject = hint;
		GardenBedItem slot = ScreenScene.Ui<GardenBedItem>("Slot");
		// The slot's item is the bakery, whose bread state needs 2 corn and 1 flour over 3000
		// seconds.
		slot.myItem = ScreenScene.Bakery();
		slot.sowName = "bread";
		slot.gameObject.SetActive(true);

		slot.gameObject.SendMessage("OnPress", true);
		Frames.Run(0.5f);

		Assert.True(hint.gameObject.activeSelf);
		Assert.Equal(1f, hint.label.color.a);
		Assert.Equal("bread", hint.label.text);
		// The bread drop has maxCount 1 and the timer is 3000 seconds, so 50 minutes: "1 in
		// 50:00".
		Assert.Equal("1 in 50:00", hint.count.text);
		Assert.False(hint.Items[2].gameObject.activeSelf);
		// The player holds 5 of the 2 corn needed, so the count is "5 /" with reqCount "2".
		Assert.Equal("5 /", hint.Items[0].count.text);
		Assert.Equal("2", hint.Items[0].reqCount.text);
		// No flour is held: "0 /", drawn in a colour other than white.
		Assert.Equal("0 /", hint.Items[1].count.text);
		Assert.NotEqual(Color.white, hint.Items[1].count.color);

		// closeAllInterfaces must also hide the hint once the following frames have run.
		Control.instance.closeAllInterfaces();
		Frames.Run(0.5f);
		Assert.False(hint.gameObject.activeSelf);
	}

	[Fact]
	public void AGainedItemFliesToItsIconWhichPulsesOrPopsAway()
	{
		ScreenScene.Loaded();
		DropContainer drops = TestWorld.Drops(GUID.instance.gameObject);
		GameObject field = ScreenScene.Farm("field");
		// The field's world position is what the gained item's icon starts from, through
		// TArrow.ConvertCoord.
		field.transform.position = new Vector3(3f, 0f, -2f);
		field.SetActive(true);

		// Experience shows no flying icon here. The test only expects the experience target to
		// grow past scale 1, then return to exactly one.
		PlayerItems.AddItem("experience", 5, field);
		Frames.Run(1f);
		Assert.True(drops.expTarget.localScale.x > 1f);
		Frames.Run(0.5f);
		Assert.Equal(Vector3.one, drops.expTarget.localScale);

		PlayerItems.AddItem("corn", 2, field);
		// Exactly one sprite, the corn icon, sits under the drops container right after the item
		// is added.
		UISprite icon = Assert.Single(drops.GetComponentsInChildren<UISprite>());
		Assert.Equal("corn +2", icon.spriteName + " " + icon.GetComponentInChildren<UILabel>().text);
		Assert.Equal(TArrow.ConvertCoord(field.transform.position), icon.transform.localPosition);
		// The store target stays hidden until the icon has flown to it.
		Assert.False(drops.storeTarget.gameObject.activeSelf);
		Frames.Run(1.2f);
		Assert.Empty(drops.GetComponentsInChildren<UISprite>());
		Assert.True(drops.storeTarget.gameObject.activeSelf);
		// Once the icon is gone, the store target shows shrunk below scale 1, then hides after
		// another 0.5.
		Assert.True(drops.storeTarget.localScale.x < 1f);
		Frames.Run(0.5f);
		Assert.False(drops.storeTarget.gameObject.activeSelf);
	}

	[Fact]
	public void AtLevelFifteenTheDockTutorialPointsAtTheWharfAndEndsWhenTheWharfIsChosen()
	{
		ScreenScene.Loaded();
		TraningWindow window = GUID.instance.traningWindow;
		GUID.instance.LevelUpWindow = ScreenScene.Ui<LUWindow>("LevelUpWindow");
		EntityWharf wharf = ScreenScene.Wharf();
		// The test asserts that 4100 experience from a new player reaches level 15.
		PlayerItems.AddItem(PlayerItems.experienceName, 4100, null);
		Assert.Equal(15, Player.instance.level);

		// Closing the level-up window with its OK button is what starts the dock tutorial.
		TestWorld.Click(GUID.instance.LevelUpWindow.okButton.gameObject);
		Assert.True(Training.Active);
		Assert.True(window.visible);
		Assert.Equal(Language.GetValue("WHARF_TRAINING"), window.UItext.text);
		// During this tutorial only picking a target entity is allowed; opening the shop is not.
		Assert.True(Training.isEnabled(EnableAction.ENTITY_GET_TARGET));
		Assert.False(Training.isEnabled(EnableAction.SHOP_OPEN));
		Frames.Run(3f);
		Assert.True(TArrow.visible);

		// changeState rejects the car as a target and accepts the wharf.
		Assert.False(Training.changeState(EnableAction.ENTITY_GET_TARGET, GUID.instance.Car.gameObject));
		Assert.True(Training.changeState(EnableAction.ENTITY_GET_TARGET, wharf.gameObject));
		// Clicking the wharf ends the tutorial. The step resets to 0, the shop is enabled again,
		// and the wharf window opens.
		wharf.OnClick();
		Assert.False(Training.Active);
		Assert.False(window.visible);
		Assert.False(TArrow.visible);
		Assert.Equal(0, Player.instance.tutstep);
		Assert.True(Training.isEnabled(EnableAction.SHOP_OPEN));
		Assert.True(GUID.instance.wharfWindow.visible);
	}

	[Fact]
	public void TheTrainAndTheShipArriveStopToTellTheirStationAndLeave()
	{
		ScreenScene.Loaded();
		EntityWharf wharf = ScreenScene.Wharf();
		TrainController train = ScreenScene.Station();
		ShipController ship = ShipController.Instance;
		// Train and ship share one parent at (0, 1, 5) and start at its origin, so their stop
		// positions are checked in local coordinates.
		Transform dock = new GameObject("Dock").transform;
		dock.position = new Vector3(0f, 1f, 5f);
		train.transform.parent = ship.transform.parent = dock;
		train.transform.localPosition = ship.transform.localPosition = Vector3.zero;

		train.SetTrainState(TrainController.TrainState.ARRIVING);
		// 25 units of frames are run; by then the train must be stopped at its fixed local
		// position, playing its clip.
		Frames.Run(25f);
		Assert.Equal(TrainController.TrainState.STOP, train.GetTrainState());
		Assert.Equal(new Vector3(-6.58f, 0f, 0f), train.transform.localPosition);
		Assert.True(train.audio.isPlaying);
		MessageWindow message = GUID.instance.messageWindow;
		Assert.True(message.visible);
		Assert.Equal(Language.GetValue("TRAIN_ARR_MSG"), message.text.text);
		// Clicking the message button hides the window, so the ship's arrival can reopen it with
		// its own text.
		TestWorld.Click(message.button);
		Assert.False(message.visible);

		ship.SetShipState(ShipController.ShipState.ARRIVING);
		Frames.Run(25f);
		Assert.Equal(ShipController.ShipState.STOP, ship.GetShipState());
		Assert.Equal(new Vector3(-4.58f, 0f, 0f), ship.transform.localPosition);
		// Both arrivals reuse the same message window; only its text changes.
		Assert.Equal(Language.GetValue("WHARF_ARR_MSG"), message.text.text);

		// Both leave at once. After 60 units each must be AWAY with its sprite hidden.
		train.SetTrainState(TrainController.TrainState.DEPARTURE);
		ship.SetShipState(ShipController.ShipState.DEPARTURE);
		Frames.Run(60f);
		Assert.Equal(TrainController.TrainState.AWAY, train.GetTrainState());
		Assert.False(train.trainSprite.activeSelf);
		Assert.Equal(ShipController.ShipState.AWAY, ship.GetShipState());
		Assert.False(ship.shipSprite.activeSelf);
	}

	[Fact]
	public void ASavedTutorialStepResumesAtItsSectionAndTheCloseButtonMovesItOn()
	{
		// The saved step resumes this tutorial section as the game loads.
		ScreenScene.Loaded(TranStateNums.END_FIRST_TRANING_BYE);
		TraningWindow window = GUID.instance.traningWindow;

		Assert.True(Training.Active);
		Assert.True(window.visible);
		Assert.True(window.Button.activeSelf);
		Assert.Equal(Language.GetValue("END_FIRST_TRANING_BYE"), window.UItext.text);
		Assert.Equal("fermer", window.face.spriteName);
		// Only the car desk switch is allowed at this step; entity targeting and quests are
		// blocked.
		Assert.True(Training.isEnabled(EnableAction.CAR_DESK_SWITCH));
		Assert.False(Training.isEnabled(EnableAction.ENTITY_GET_TARGET));
		Assert.False(Training.isEnabled(EnableAction.QUEST_OPEN));

		// The close button's press counts as a GUI click, blocks world control and moves the
		// window on to the next text and face. The test asserts the step then equals 77.
		window.Button.SendMessage("OnPress", true);
		Assert.True(Control.GUIClick);
		Assert.False(Control.enableControl);
		Assert.Equal(Language.GetValue("END_FIRST_TRANING"), window.UItext.text);
		Assert.Equal("florist", window.face.spriteName);
		Assert.Equal(77, Player.instance.tutstep);

		// Stop ends the tutorial, hides its window and gives control back.
		Training.Stop();
		Assert.False(Training.Active);
		Assert.False(window.visible);
		Assert.True(Control.enableControl);
	}

	[Fact]
	public void TheComixSlideFadesInOverTheBlackFillAndGoesAfterFiveSecondsAndArrowTemplatesShowTheirArrows()
	{
		ScreenScene.Loaded();
		ComixSlides comix = GUID.instance.comixSlides = ScreenScene.Ui<ComixSlides>("Comix");
		comix.spr = comix.gameObject.AddComponent<SpriteRenderer>();
		// Two slides; ShowComix(2) must pick slides[1], so the slide number counts from 1.
		comix.slides = new Sprite[] { new Sprite(), new Sprite() };
		comix.text = MainScene.Child(comix.gameObject, "text").AddComponent<UILabel>();

		GUID.instance.ShowComix(2);
		Frames.Run(0.25f);
		Assert.True(GUID.instance.BgFill.gameObject.activeSelf);
		Assert.Same(comix.slides[1], comix.spr.sprite);
		Assert.Equal(Language.GetValue("photo_text2"), comix.text.text);
		// A quarter of a unit in, the slide is half faded in (to 2 decimals), and fully opaque by
		// 2.25.
		Assert.Equal(0.5f, comix.spr.material.color.a, 2);
		Frames.Run(2f);
		Assert.Equal(1f, comix.spr.material.color.a);
		// At 5.25 in all, the slide and the black fill behind it are both hidden.
		Frames.Run(3f);
		Assert.False(comix.gameObject.activeSelf);
		Assert.False(GUID.instance.BgFill.gameObject.activeSelf);

		ArrowController arrows = ScreenScene.Ui<ArrowController>("Arrows");
		arrows.SetTemplate(ArrowController.ArrowTemplate.TWO_ARR);
		// Each template's arrow visibility is joined into one string so up, middle and bottom are
		// checked together.
		Assert.Equal("True False True", arrows.arrow_up.activeSelf + " " + arrows.arrow_mid.activeSelf + " " + arrows.arrow_bottom.activeSelf);
		arrows.SetTemplate(ArrowController.ArrowTemplate.ONE_ARR);
		Assert.Equal("False True False", arrows.arrow_up.activeSelf + " " + arrows.arrow_mid.activeSelf + " " + arrows.arrow_bottom.activeSelf);
	}

	[Fact]
	public void TheSettingsWindowSwitchesSoundsOffWhichIsSavedWithTheProfileAndToolsSoundByName()
	{
		ScreenScene.Loaded();
		SoundControl sound = SoundControl.instance;
		SettingsWindow settings = GUID.instance.settingsWindow = ScreenScene.Ui<SettingsWindow>("Settings");
		// Loaded starts the music and the first background sound, which Sounds gave clips.
		Assert.True(sound.enableMusic);
		Assert.True(sound.audio.isPlaying);
		Assert.True(sound.backSounds[0].isPlaying);

		GUID.instance.ShowSettingsWindow(true);
		Assert.Equal(Language.GetValue("MUSIC_ON"), settings.musicLabel.text);
		// Both buttons are toggled; the labels switch to the OFF texts and both sources stop.
		TestWorld.Click(settings.musicButton);
		TestWorld.Click(settings.soundButton);
		Assert.Equal(Language.GetValue("MUSIC_OFF") + Language.GetValue("SOUND_OFF"), settings.musicLabel.text + settings.soundLabel.text);
		Assert.False(sound.audio.isPlaying);
		Assert.False(sound.backSounds[0].isPlaying);
		TestWorld.Click(settings.closeButton);
		Assert.False(settings.visible);
		// Closing a window with an empty name, then stepping a frame, is how these tests make the
		// profile save before Restart reads it back.
		Game.instance.windowClosing(string.Empty);
		Frames.Step();
		ScreenScene.Restart();
		Assert.False(SoundControl.instance.enableMusic);
		Assert.False(SoundControl.instance.EnableSounds);
		Assert.False(SoundControl.instance.audio.isPlaying);

		// Sounds are switched back on so PlayToolSound reaches its lookup instead of returning
		// silently.
		SoundControl.instance.EnableSounds = true;
		// Tool sounds are named "saw" and "axe", so icon_axe finds a clip and icon_hoe logs that
		// it has none.
		string log = ScreenScene.Log(() => { SoundControl.instance.PlayToolSound("icon_axe"); SoundControl.instance.PlayToolSound("icon_hoe"); });
		Assert.DoesNotContain("No sound for: icon_axe", log);
		Assert.Contains("No sound for: icon_hoe", log);
	}

	[Fact]
	public void AnAnimPlaysAStageOnceOrInALoopFromItsSymbolsLabels()
	{
		ScreenScene.Fresh();
		Anim bee = ScreenScene.Animated("bee");
		// A second bee built from the same symbol, for the shared-animation check below.
		Anim other = ScreenScene.Animated("bee");
		pumpkin.display.SpriteSheetMovieClip sheet = bee.GetComponent<SpriteSheetMovieClipBehaviour>().spriteSheet;
		int[] sit = ((pumpkin.display.AnimInfo)sheet.anims[(int)sheet.animNameMap["sit"]]).frameIDs;
		// "sit" needs more than one frame, or reaching its last frame would prove nothing.
		Assert.True(sit.Length > 1);

		bee.play("sit");
		// Played without loop, sit stops on its last frame after 30 frames.
		Frames.Step(30);
		Assert.False(sheet.loop);
		Assert.Equal(sit[sit.Length - 1], sheet.currentFrame);
		bee.play("fly", true);
		Assert.True(sheet.loop);
		// Both bees' sheets hold the same anims object, not equal copies.
		Assert.Same(sheet.anims, other.GetComponent<SpriteSheetMovieClipBehaviour>().spriteSheet.anims);
	}

	[Fact]
	public void AnAnimatorViewTellsItsEntityOnceTheClipClearsItsProgress()
	{
		ScreenScene.Fresh();
		// The animator tree uses an Animation-driven StatePlayerAnim instead of the sprite-sheet
		// player.
		EntityGarbage tree = ScreenScene.Tree("oak", true);
		StatePlayerAnim player = (StatePlayerAnim)tree.player;
		CorrectAngle angle = player.gameObject.AddComponent<CorrectAngle>();
		player.gameObject.SetActive(true);
		// Setting the player's revert must carry over to the CorrectAngle on the same object. The
		// component is then destroyed so it plays no part in the rest of the test.
		player.revert = true;
		Assert.True(angle.revert);
		Object.DestroyImmediate(angle);
		// While progress is true the tree must stay in cut even after its clip has run.
		player.progress = true;

		tree.ChangeState("cut");
		Frames.Run(2f);
		Assert.True(tree.texturedObject.activeSelf);
		Assert.Equal("cut", player.symbolName);
		Assert.Equal("cut", tree.currentState.name);
		// Clearing progress lets the player report the end of the clip, and the tree moves on to
		// idle_stump.
		player.progress = false;
		Frames.Run(1f);
		Assert.Equal("idle_stump", tree.currentState.name);
	}

	[Fact]
	public void BackgroundObjectsDrawInTheirListedOrderAndTheSmokeIsHidden()
	{
		ScreenScene.Fresh();
		GameObject world = MainScene.Root("Background");
		BGObjects bg = world.AddComponent<BGObjects>();
		bg.GameObjects = new GameObject[] { MainScene.Child(world, "sea"), MainScene.Child(world, "hills"), MainScene.Child(world, "mill") };
		foreach (GameObject go in bg.GameObjects)
			go.AddComponent<Renderer>();
		// Only the mill gets GetQueue, the component that logs the mill's queue.
		bg.GameObjects[2].AddComponent<GetQueue>();
		bg.Smoke = MainScene.Child(world, "smoke");
		world.SetActive(true);

		// One frame is enough for the background to assign queues and hide the smoke.
		string log = ScreenScene.Log(() => Frames.Step());
		Assert.Equal(0, bg.GameObjects[0].renderer.material.renderQueue);
		Assert.Equal(1, bg.GameObjects[1].renderer.material.renderQueue);
		// Render queues follow the array order: sea 0, hills 1, mill 2.
		Assert.Contains("millrender queue 2", log);
		Assert.False(bg.Smoke.activeSelf);
	}

	[Fact]
	public void SmallGuiHelpersShowTheirItemsAndRecolourArialLabels()
	{
		ScreenScene.Loaded();
		ReqItem need = ScreenScene.Ui<ReqItem>("Need");
		QuestItem honey = new QuestItem("honey", 3);
		honey.haveCount = 1;
		// 1 of 3 honey: the required count reads "3 /", the held count "1", and no done mark.
		need.init(honey);
		Assert.Equal("3 /", need.reqCount.text);
		Assert.Equal("1", need.count.text);
		Assert.False(need.done.gameObject.activeSelf);
		// With all 3 held, the done mark shows and the count is white.
		honey.haveCount = 3;
		need.init(honey);
		Assert.True(need.done.gameObject.activeSelf);
		Assert.Equal(Color.white, need.count.color);

		Assert.Equal("hive", Entities.GetEntityPrefab("hive").name);
		// A name with no prefab gives null rather than throwing.
		Assert.Null(Entities.GetEntityPrefab("barn"));

		GameObject panel = MainScene.Root("Panel");
		// TempScript recolours only labels whose font object is named "Arial"; the "Digits" label
		// stays white.
		panel.AddComponent<TempScript>();
		UILabel title = MainScene.Child(panel, "title").AddComponent<UILabel>();
		title.font = new GameObject("Arial").AddComponent<UIFont>();
		UILabel price = MainScene.Child(panel, "price").AddComponent<UILabel>();
		price.font = new GameObject("Digits").AddComponent<UIFont>();
		panel.SetActive(true);
		Frames.Step();
		Color brown = title.color;
		Assert.NotEqual(Color.white, brown);
		Assert.Equal(Color.white, price.color);
		// The colour is reapplied on the next frame after being changed back to white.
		title.color = Color.white;
		Frames.Step();
		Assert.Equal(brown, title.color);
	}
}

/// <summary>
/// Builders and helpers shared by the tests; they act on the same static singletons the game uses.
/// </summary>
public static class ScreenScene
{
	public static void Fresh()
	{
		// Mouse button 0 is released and the tutorial and profile flags are cleared, so no state
		// carries over from an earlier test.
		TestWorld.Reset();
		Input.SetMouseButton(0, false);
		Training.Active = false;
		Profile.loaded = false;
	}

	/// <summary>
	/// A new player's game at tutorial step pStep (by default past the tutorial), loaded by the
	/// example's start scene.
	/// </summary>
	public static void Loaded(TranStateNums pStep = TranStateNums.NONE)
	{
		Fresh();
		// The step is saved before the scene is built and loaded, so Load finds it.
		TestWorld.SaveTutorialStep(pStep);
		MainScene.Build();
		Sounds();
		Assert.True(MainScene.Load());
		GUID.instance.gameObject.AddComponent<UIRoot>();
	}

	/// <summary>
	/// A hidden GUI object, under the GUI unless pParent is given, wired as MainScene wires its windows.
	/// </summary>
	public static T Ui<T>(string pName, GameObject pParent = null) where T : MonoBehaviour
	{
		// With no parent the object goes under GUID.instance, which must exist, so Loaded has to
		// run first.
		return MainScene.Window<T>(pParent ?? GUID.instance.gameObject, pName);
	}

	/// <summary>
	/// A bakery, which the inspector marks as a factory: bread takes two corn, a flour and 3000 seconds.
	/// </summary>
	public static GameObject Bakery()
	{
		EntityGardenBed bakery = Farm("bakery").AddComponent<EntityGardenBed>();
		bakery.WhoAmI = EntityTypes.FACTORY;
		EntityStateType bread = State("bread", PlaintState.GROW, pTimer: 3000);
		bread.requiredItems = new ItemPrice[] { new ItemPrice("corn", 2), new ItemPrice("flour", 1) };
		EntityDropItem drop = new EntityDropItem("bread");
		drop.maxCount = 1;
		// The bread drop has maxCount 1; the experience drop keeps its defaults.
		bread.dropItems = new EntityDropItem[] { drop, new EntityDropItem("experience") };
		bakery.states = new EntityStateType[] { bread };
		bakery.gameObject.SetActive(true);
		return bakery.gameObject;
	}

	/// <summary>
	/// A launched garden bed at x in pState: wheat takes a seed and 3000 seconds; a "corn" crop is
	/// ripe, drops two corn, and the menu's sickle harvests it.
	/// </summary>
	public static EntityGardenBed Bed(float x = -3f, string pState = "empty")
	{
		EntityGardenBed bed = Farm("garden_bed").AddComponent<EntityGardenBed>();
		bed.gameObject.AddComponent<BoxCollider>();
		bed.transform.position = new Vector3(x, 0f, 2f);
		// pState lets a bed start ripe, as the tutorial harvest test does with "corn".
		bed.defaultState = pState;
		EntityStateType wheat = State("wheat", PlaintState.GROW, "wheat_ready", pTimer: 3000);
		wheat.requiredItems = new ItemPrice[] { new ItemPrice("wheat", 1) };
		// Corn is a SOW state that drops 2 corn and goes back to empty, which the sickle drag
		// relies on.
		EntityStateType corn = State("corn", PlaintState.SOW, "empty");
		corn.dropItems = new EntityDropItem[] { new EntityDropItem("corn") { chance = 100, minCount = 2, maxCount = 2 } };
		bed.states = new EntityStateType[] { State("empty", PlaintState.EMPTY), wheat, State("wheat_ready", PlaintState.READY, "empty"), corn };
		// The harvest menu applies only to READY states.
		bed.menu = new menuState[] { new menuState { name = "harvest", icon = "sickle", state = PlaintState.READY } };
		bed.gameObject.SetActive(true);
		// One frame runs after activation so the bed has entered its default state before it is
		// returned.
		Frames.Step();
		return bed;
	}

	/// <summary>
	/// The wharf on the farm with its ship on the sea, and the windows they open.
	/// </summary>
	public static EntityWharf Wharf()
	{
		// A new wharf window is made on every call.
		GUID.instance.wharfWindow = Ui<WharfWindow>("WharfWindow");
		MessageWindow();
		GameObject sea = MainScene.Root("Ship");
		sea.AddComponent<AudioSource>().clip = new AudioClip();
		sea.AddComponent<ShipController>().shipSprite = Sheet(sea, "ship");
		sea.SetActive(true);
		EntityWharf wharf = Building<EntityWharf>("wharf");
		wharf.texturedObject = MainScene.Child(wharf.gameObject, "view");
		// Empty tourist and task arrays; the tutorial harvest test replaces the tourists
		// afterwards.
		wharf.myTourists = new EntityTourist[0];
		wharf.touristsTaskDone = new bool[0];
		wharf.gameObject.SetActive(true);
		Frames.Step();
		return wharf;
	}

	/// <summary>
	/// The scene's train with the sound it stops with.
	/// </summary>
	public static TrainController Station()
	{
		// Station reuses the scene's TrainController and only gives its audio a clip.
		MessageWindow();
		TrainController.Instance.audio.clip = new AudioClip();
		return TrainController.Instance;
	}

	static void MessageWindow()
	{
		// The window is made only once, so calling both Wharf and Station leaves one shared
		// message window.
		if (GUID.instance.messageWindow == null)
			GUID.instance.messageWindow = Ui<MessageWindow>("MessageWindow");
	}

	static T Building<T>(string pName) where T : EntityBase
	{
		// Buildings start inactive, in a single idle state with an empty view; the caller
		// activates them.
		T building = Farm(pName).AddComponent<T>();
		building.defaultState = "idle";
		building.states = new EntityStateType[] { State("idle", PlaintState.NONE) };
		return building;
	}

	/// <summary>
	/// Builds the start scene again on the same save, as the player's next start does.
	/// </summary>
	public static void Restart()
	{
		// Resetting with the persistent data path keeps the saved files, unlike Fresh.
		TestWorld.Reset(Application.persistentDataPath);
		Profile.loaded = false;
		MainScene.Build();
		Sounds();
		Assert.True(MainScene.Load());
	}

	/// <summary>
	/// What the scene's sound object holds: the music, a background sound and the tool sounds.
	/// </summary>
	static void Sounds()
	{
		// The scene's first SoundControl is the one configured; Sounds runs after Build so the
		// object exists.
		SoundControl sound = (SoundControl)Object.FindObjectsOfType(typeof(SoundControl))[0];
		sound.music = new AudioClip();
		sound.backSounds = new AudioSource[] { MainScene.Child(sound.gameObject, "birds").AddComponent<AudioSource>() };
		sound.backSounds[0].clip = new AudioClip();
		// Only "saw" and "axe" exist as tool sounds.
		sound.toolsSounds = new AudioClip[] { new AudioClip { name = "saw" }, new AudioClip { name = "axe" } };
	}

	/// <summary>
	/// Runs pAction and returns what it wrote to the console.
	/// </summary>
	public static string Log(System.Action pAction)
	{
		StringWriter log = new StringWriter();
		TextWriter console = System.Console.Out;
		// Console output is redirected into the writer.
		System.Console.SetOut(log);
		try
		{
			pAction();
		}
		finally
		{
			// The original writer is put back even if pAction throws, so later output is not
			// captured.
			System.Console.SetOut(console);
		}
		return log.ToString();
	}

	/// <summary>
	/// A decoration whose clip plays the symbol's "fly" and "sit" stages.
	/// </summary>
	public static Anim Animated(string pSymbol)
	{
		GameObject go = MainScene.Root(pSymbol);
		SpriteSheetMovieClipBehaviour sheet = go.AddComponent<SpriteSheetMovieClipBehaviour>();
		sheet.swf = "farm";
		sheet.symbolName = pSymbol;
		Anim anim = go.AddComponent<Anim>();
		// Only "fly" and "sit" are listed as stages.
		anim.Stages = new string[] { "fly", "sit" };
		go.SetActive(true);
		return anim;
	}

	public static GameObject Farm(string pName = "entity")
	{
		// PlayerEntities is created on first use, under a "Player" root.
		if (PlayerEntities.instance == null)
			MainScene.Root("Player").AddComponent<PlayerEntities>().gameObject.SetActive(true);
		GameObject go = MainScene.Child(PlayerEntities.instance.gameObject, pName);
		// The child is returned inactive so components can be added and set before Unity starts
		// them on activation.
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A tree that is being cut plays its cutting view once, then turns into a stump.
	/// </summary>
	public static EntityGarbage Tree(string pSymbol, bool pAnimator = false)
	{
		GameObject go = Farm("pine");
		go.AddComponent<BoxCollider>();
		EntityGarbage tree = go.AddComponent<EntityGarbage>();
		tree.top = MainScene.Child(go, "top");
		// pAnimator picks an Animation-based player; otherwise the view is a sprite sheet with
		// StatePlayerMC.
		if (pAnimator)
		{
			tree.texturedObject = MainScene.Child(go, pSymbol);
			tree.texturedObject.SetActive(false);
			tree.texturedObject.AddComponent<Animation>();
			tree.texturedObject.AddComponent<animate>();
			tree.texturedObject.AddComponent<StatePlayerAnim>();
		}
		else
		{
			tree.texturedObject = Sheet(go, pSymbol);
			tree.texturedObject.AddComponent<StatePlayerMC>();
		}
		tree.defaultState = "idle";
		// idle leads to cut, whose view plays once and then leads to the stump, which loops.
		tree.states = new EntityStateType[] {
			State("idle", PlaintState.READY, "cut", View("idle", loopType.PERMANENT)),
			State("cut", PlaintState.GROW, "idle_stump", View("cut", loopType.NONE)),
			State("idle_stump", PlaintState.NONE, pView: View("stump", loopType.PERMANENT))
		};
		go.SetActive(true);
		return tree;
	}

	public static GameObject Sheet(GameObject pParent, string pSymbol)
	{
		// The sheet lives on a child named "view" and reads the "farm" sheet.
		GameObject view = MainScene.Child(pParent, "view");
		SpriteSheetMovieClipBehaviour sheet = view.AddComponent<SpriteSheetMovieClipBehaviour>();
		sheet.swf = "farm";
		sheet.symbolName = pSymbol;
		return view;
	}

	public static EntityStateType State(string pName, PlaintState pPlaint, string pNext = "", PercentView pView = null, int pTimer = 0)
	{
		EntityStateType state = new EntityStateType();
		state.name = pName;
		state.plaintState = pPlaint;
		state.nextState = pNext;
		state.timer = pTimer;
		SituationView situation = new SituationView();
		// Without pView the view is an empty PercentView, so situations[0].views[0] always exists.
		situation.views = new PercentView[] { pView ?? new PercentView() };
		state.situations = new SituationView[] { situation };
		return state;
	}

	public static PercentView View(string pName, loopType pLoop)
	{
		PercentView view = new PercentView();
		view.name = pName;
		view.loop = pLoop;
		return view;
	}
}
