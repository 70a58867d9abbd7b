/*
 * Runs a fruit that hangs on a parent tree and steps through configured states on a clock-based
 * timer. Loading (LoadParameters or lounch) picks a state and situation, attaches to the tree
 * whose ID matches parentID, and calls OnStateUpdate to choose and play a view. FixedUpdate polls
 * about twice a second, turns the remaining time into a percent that drives view changes, and
 * calls TimerEnd once the deadline passes. TimerEnd either moves to the next state by itself or
 * waits for harvest. ChangeState first drops the outgoing state's items, and a HARVEST state takes
 * the fruit off its tree and destroys it. currentTimer is shared by all of these: a positive value
 * is a deadline in Clocks.time, and a value below 1 means no timer is running.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class EntityFruit : EntityBase
{
	/// <summary>
	/// ID of the tree this fruit hangs on. 0 means unknown, so AttachToParent does nothing and
	/// ParentID tries to derive the ID from myBuildingObject.
	/// </summary>
	[NonSerialized]
	public int parentID = 0;
	[NonSerialized]
	private PercentView currentView = null;
	[NonSerialized]
	private float myDeltaTime = 0.0f;
	/// <summary>
	/// Progress percent at which the next view of a PERCENT situation begins. TimerEnd sets it to
	/// -1 so the next percent check always passes.
	/// </summary>
	private float nextPercent;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.FRUIT;
	}

	void Start ()
	{
		// When the player finishes an animation, OnAnimationComplete keeps TODEFAULT situations
		// and the chosen view in step.
		if (player != null) {
			player.AnimationComplete += OnAnimationComplete;
		} else {
			Debug.LogError(name + " doesnt have player!");
		}

		// Without a loaded profile the fruit stays unlaunched, and FixedUpdate does nothing until
		// lounch is called.
		if (Profile.loaded)
			lounch();
	}

	public override void lounch(bool forcibly = false)
	{
		// A repeated call is ignored unless forcibly is true.
		if (lounched && !forcibly)
			return;

		lounched = true;

		// A missing or unnamed state falls back to defaultState. The situation is cleared so that
		// it is chosen again for that state below.
		if (currentState == null || currentState.name == string.Empty) {
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}

		if (currentState != null && currentSituation == null)
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);

		// A timer below 1 means none is running, so the end-of-timer logic runs at once and may
		// advance to the next state.
		if (currentTimer < 1)
			TimerEnd();

		AttachToParent();

		OnStateUpdate(AnimationSituation.NONE);
	}

	/// <summary>
	/// LoadParameters calls this first so that the loaded state replaces the old one.
	/// </summary>
	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	public override void AttachToParent()
	{
		// The tree is looked up only when a parent ID is known and no parent object is set yet.
		// The first entity with a matching ID ends the search, even when it is not an EntityTree
		// and nothing gets attached.
		if (parentID != 0 && myBuildingObject == null) {
			var entities = PlayerEntities.getEnteties(myBuilding, string.Empty, -1, 0, 0, false);

			if (entities != null && entities.Length > 0)
				for (var i =0; i < entities.Length; i++) {
					if (entities[i].ID == parentID) {
						EntityTree tree = entities[i] as EntityTree;

						if (tree != null) {
							myBuildingObject = tree.gameObject;
							myTrans.parent = myBuildingObject.transform;
							tree.added(gameObject);
						}

						return;
					}
				}
		}

		return;
	}

	/// <summary>
	/// Returns the stored parent ID, or else the nonzero ID of the EntityBase on myBuildingObject
	/// and caches it in parentID. Returns 0 when neither is known.
	/// </summary>
	public int ParentID()
	{
		if (parentID != 0)
			return parentID;

		if (myBuildingObject) {
			EntityBase entity = myBuildingObject.GetComponent<EntityBase>();
			if (entity != null && entity.ID != 0) {
				parentID = entity.ID;
				return entity.ID;
			}
		}

		return 0;
	}

	public override void LoadParameters(JSONObject data)
	{
		stop();

		if (data.HasField("ID"))
			ID = (int)data.GetField("ID").n;

		// A missing p_id resets parentID to 0, so the fruit stays unattached.
		if (data.HasField("p_id"))
			parentID = (int)data.GetField("p_id").n;
		else
			parentID = 0;

		AttachToParent();

		// Without an s field, currentState remains null after stop(), and OnStateUpdate below then
		// does nothing.
		if (data.HasField("s")) {
			currentState = GetStateByName(data.GetField("s").str);
			currentSituation = null;
		}

		// The timer is stored as a string. The -5 that Serialize writes for a zero timer reads
		// back as below 1, which means no running timer.
		if (data.HasField("t") && data.GetField("t").str != string.Empty)
			currentTimer = long.Parse(data.GetField("t").str);

		OnStateUpdate(AnimationSituation.NONE);
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("p_id", ParentID());
		data.AddField("asset", gameObject.name);
		data.AddField("ID", ID);

		if (currentState != null)
			data.AddField("s", currentState.name);

		// A zero timer is written as -5. After loading, any value below 1 counts as no running
		// timer.
		if (currentTimer == 0)
			data.AddField("t", "-5");
		else
			data.AddField("t", currentTimer.ToString());

		return data;
	}

	void FixedUpdate ()
	{
		if (!lounched)
			return;

		myDeltaTime += Time.deltaTime;

		if (myDeltaTime < 0.5f)
			return;

		myDeltaTime = 0;

		if (currentTimer > 0) {
			// Past the deadline the timer ends. Otherwise progress is the elapsed share of the
			// state's duration: a timer of 100 with 25 left gives (1 - 25/100) * 100 = 75 percent.
			if (currentTimer < Clocks.time)
				TimerEnd();
			else {
				float timeLeft = currentTimer - Clocks.time;

				if (currentState == null)
					percent = 0;
				else
					percent = (1 - timeLeft / currentState.timer) * 100;

				if (percent > 100)
					percent = 100;

				// The view changes only when progress reaches the threshold of the next view.
				if (percent >= nextPercent)
					ChangeViewState(AnimationSituation.NONE);
			}
		}
	}

	/// <summary>
	/// Forwards to the player and reads false when there is none.
	/// </summary>
	public override bool revert {
		get {
			if (player != null)
				return player.revert;

			return false;
		}
		set {
			if (player != null)
				player.revert = value;
		}
	}

	/// <summary>
	/// Marks the timer as finished. A state without drop items moves on to its nextState by itself,
	/// but only when that state requires no items. A state with drop items stays and refreshes its
	/// view, and the move is left to harvest.
	/// </summary>
	public void TimerEnd()
	{
		Training.changeState(EnableAction.ENTITY_TIMER_END, gameObject);

		currentTimer = -1;
		nextPercent = -1;
		percent = 100;

		if (currentState == null || currentState.dropItems == null || currentState.dropItems.Length < 1) {
			if (currentState != null && currentState.nextState != null && currentState.nextState != string.Empty) {
				var state = GetStateByName(currentState.nextState);

				if (state.requiredItems == null || state.requiredItems.Length < 1)
					NextState();
			}
		} else
			OnStateUpdate(AnimationSituation.NONE);
	}

	/// <summary>
	/// Shows the model, refreshes the view for pSituation and reports the change to Control. If
	/// boost set openMenuOnStateChange, the flag is cleared: the menu opens on this fruit when it
	/// has drops, and otherwise Control is enabled again.
	/// </summary>
	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
			return;
				
		Show();
		ChangeViewState(pSituation);

		if (gameObject != null && Control.instance != null)
			Control.instance.updateState(gameObject);

		if (openMenuOnStateChange) {
			openMenuOnStateChange = false;
			if (currentState.dropItems.Length > 0) {
				Control.instance.ChangeCurrentTarget(gameObject);
				Control.instance.doShowMenu();
			} else
				Control.Enable();
		}
	}

	/// <summary>
	/// Checks and pays the required items of state pName. If any item is short, it charges nothing
	/// and returns the requirement list. Otherwise it removes every item and returns null, so null
	/// means either paid or free.
	/// </summary>
	ItemPrice[] getPrice(string pName)
	{
		var state = GetStateByName(pName);

		if (state.requiredItems.Length > 0) {
			foreach (ItemPrice iPrice in state.requiredItems)
				if (PlayerItems.itemCount(iPrice.typeName) < iPrice.count)
					return state.requiredItems;

			foreach (ItemPrice iPrice in state.requiredItems)
				PlayerItems.RemoveItem(iPrice.typeName, iPrice.count, gameObject, "seed");
		}

		return null;
	}

	public override bool setJob(string pName)
	{
		return false;
	}

	/// <summary>
	/// Rubies needed to skip the remaining time. The price is 0 with no running timer, with less
	/// than Game.freeSpeedUpTime left, or with the training flag off. Otherwise it is r/1800 + 1
	/// truncated: 4000 left gives 2.22 + 1, which is 3.
	/// </summary>
	public override int boostPrice()
	{
		if (currentTimer < 1)
			return 0;

		float r = currentTimer - Clocks.time;

		if (r < Game.freeSpeedUpTime)
			return 0;

		if (Training.isEnabled(EnableAction.COST_BOOST_PRICE))
			return (int)(r / 1800 + 1);

		return 0;
	}

	/// <summary>
	/// When the rubies are enough, it logs, charges the price, and either moves the target to a
	/// similar entity or disables Control and sets openMenuOnStateChange. It then sets the deadline
	/// to now, so a later FixedUpdate check ends the timer once Clocks.time passes it.
	/// </summary>
	public override void boost()
	{
		int ruby = PlayerItems.itemCount("ruby");
		int price = boostPrice();
		string product = currentProduct();

		if (ruby >= price) {
			// A logging failure is caught here so that the purchase still goes through.
			try {
				if (currentState != null
				    && currentState.plaintState == PlaintState.BROKEN
				    && product == string.Empty) {
					NerdFlurry.log("Monetization - Speed-up Construction",
					               NerdFlurry.str("Building ID", name) + NerdFlurry.num("Rubies", price) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				} else if (product != string.Empty) {
					NerdFlurry.log("Monetization - Speed-up Production",
					               NerdFlurry.str("Resource ID", product) + NerdFlurry.num("Rubies", price) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
					NerdFlurry.log("Monetization - Speed-up Production - " + product,
					               NerdFlurry.str("Resource ID", product) + NerdFlurry.num("Rubies", price) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				}
			} catch (Exception) {
				Debug.LogError("Error log when boost");
			}

			PlayerItems.RemoveItem("ruby", price, gameObject, "boost");

			var eb = EntityBase.findNearSimilar(this);

			if (eb != null)
				StartCoroutine(Control.instance.delayChangeTarget(eb.gameObject));
			else {
				openMenuOnStateChange = true;
				Control.Disable();
			}

			currentTimer = Clocks.time;

			StoryList.speedUp(product);

		} else {
			// The shortage notice shows how many rubies are missing. The training step below runs
			// in both branches.
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", price - ruby, "Speed-up"));
		}

		Training.changeState(EnableAction.ENTITY_BOOST);
	}

	/// <summary>
	/// Drops the outgoing state's items before switching. HARVEST destroys the fruit. Any other
	/// state starts its timer from now (-1 if it has none) and resets percent, view and situation
	/// so that OnStateUpdate picks them fresh.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		if (states.Length == 0)
			return;

		Drop();

		currentState = GetStateByName(stateName);

		if (currentState.plaintState == PlaintState.HARVEST) {
			destroyMe();
		} else {
			if (currentState.timer > 0)
				currentTimer = Clocks.time + currentState.timer;
			else
				currentTimer = -1;

			percent = 0;
			currentView = null;
			currentSituation = null;

			OnStateUpdate(AnimationSituation.NONE);

			if (Profile.loaded && GUID.instance != null && Training.isEnabled(EnableAction.QUEST_CHECK))
				GUID.instance.facedQList.checkAll();
		}
	}

	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;

		if (currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		else if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		else if (currentState.plaintState == PlaintState.SOW) {
			// SOW reports GROW while the timer is above 1 and READY after that. Kinds not listed
			// report GROW.
			if (currentTimer > 1)
				return PlaintState.GROW;
			else
				return PlaintState.READY;
		} else
			return PlaintState.GROW;
	}

	public override void NextState()
	{
		if (currentState == null)
			return;
		if (currentState.nextState != string.Empty) {
			// A nextState equal to the current name loops on itself and is ignored, as is an empty
			// one.
			if (currentState.nextState == currentState.name)
				return;
			else
				ChangeState(currentState.nextState);
		}
	}

	/// <summary>
	/// A situation matching a non-empty pName or a pSit other than NONE wins at once. Otherwise the
	/// last DEFAULT one is used. With no DEFAULT, RANDOM draws by AutoUseChance and SERIESLY steps
	/// to the situation after cs.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit =  AnimationSituation.NONE, SituationView cs = null)
	{
		SituationView r = null;

		if (state == null)
			return null;

		foreach (SituationView item in state.situations) {
			if ((item.name == pName && pName != string.Empty) || (item.situation == pSit && pSit != AnimationSituation.NONE))
				return item;

			if (item.situation == AnimationSituation.DEFAULT)
				r = item;
		}

		if (r == null) {
			if (state.AutoChangeType == changeViewType.RANDOM) {
				// The roll is 0 to 98. With chances 30 and 50 and a roll of 40, the sum 30 does
				// not exceed it but 80 does, so the second situation wins. If no sum exceeds the
				// roll, the first situation with a chance is used.
				var roll = UnityEngine.Random.Range(0, 99);
				var chanceSum = 0;

				SituationView firstChanced = null;

				for (var i = 0; i < state.situations.Length; i++) {
					var candidate = state.situations[i];

					if (candidate.AutoUseChance > 0) {
						if (firstChanced == null)
							firstChanced = candidate;

						chanceSum += candidate.AutoUseChance;
						if (chanceSum > roll)
							return candidate;
					}
				}

				if (firstChanced != null)
					return firstChanced;
				else if (r != null)
					return r;
				else if (state.situations.Length > 0)
					return state.situations[0];
			} else if (state.AutoChangeType == changeViewType.SERIESLY) {
				// When cs is the last situation or is not found, the series starts again at the
				// first one.
				if (cs != null) {
					for (var i = 0; i < state.situations.Length - 1; i++)
						if (state.situations[i] == cs)
							return state.situations[i + 1];
				}
				
				return state.situations[0];
			}
		}

		return r;
	}

	/// <summary>
	/// Drops come only from the field, with the timer finished and drop items present. Storage must
	/// have room, or the storage upgrade for st is shown. The next state is paid through getPrice,
	/// or a shortage notice is shown. Because getPrice charges on success, a true result has
	/// already paid.
	/// </summary>
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType == DropType.TABLE)
			return false;

		if (currentTimer > 0)
			return false;

		if (currentTimer < 1 && currentState.dropItems.Length > 0) {
			EntityStorage st;

			if (PlayerItems.CanAccommodate(currentState.dropItems, out st)) {
				if (getPrice(currentState.nextState) == null)
					return true;
				else {
					GUID.instance.notEnought(GetStateByName(currentState.nextState).requiredItems, this, currentState.nextState);
					return false;
				}
			} else { 
				GUID.instance.ShowStoreInc(st);
				return false;
			}

		} else
			return false;
	}

	//harvest fruit
	public override void harvest()
	{
		// NextState goes through ChangeState, which drops the current state's items first.
		NextState();
		Training.changeState(EnableAction.ENTITY_HARVEST);
	}

	void Drop()
	{
		if (currentState != null && currentState.dropItems != null && currentState.dropItems.Length > 0) {
			Training.changeState (EnableAction.ENTITY_DROP, gameObject);

			foreach (EntityDropItem dItem in currentState.dropItems) {
				// Each item rolls 0 to 99 against its chance, so a chance of 30 drops on rolls 0
				// to 29.
				var r = UnityEngine.Random.Range (0, 100);

				if (r < dItem.chance) {
					// The integer Range leaves out its upper bound, so maxCount + 1 lets the count
					// go from minCount to maxCount.
					var c = UnityEngine.Random.Range (dItem.minCount, dItem.maxCount + 1);
					dropItem (dItem.itemType, c, "Harvest");
				}
			}
		}
	}

	private void destroyMe()
	{
		// The parent tree is told to release the fruit before the entity is destroyed.
		if (myBuildingObject != null) {
			var tree = myBuildingObject.gameObject.GetComponent<EntityTree>();
			if (tree != null)
				tree.harvestFruit(this.gameObject);
			else
				Debug.LogError("EntityTree not found!");
		}

		Entities.DestroyEntity(this.gameObject);
	}

	public override void Show()
	{
		if(texturedObject && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}

	public override void Hide()
	{
		if(texturedObject && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}

	private void OnAnimationComplete()
	{
		// When an animation ends, a TODEFAULT situation returns to DEFAULT. Otherwise nothing
		// happens once a view is set. The first view is then played and is hidden when its name is
		// empty or playback fails.
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		else if (currentView != null)
			return;

		currentView = currentSituation.views[0];

		if (currentView.name != string.Empty) {
			if (playAnimation(currentView))
				Show();
			else
				Hide();
		} else
			Hide();
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		// The situation is chosen again when none is set or when a different situation other than
		// NONE is requested.
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE)) {
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}

		if (currentSituation != null) {
			// The views are walked in order, keeping the last view whose percent is not above the
			// progress, and nextPercent becomes the following view's percent (100 after the last).
			// With views at 0, 50 and 80 and progress 60, the 50 view is kept and nextPercent is
			// 80.
			if (currentSituation.animation == AnimationType.PERCENT && (percent >= nextPercent || currentTimer < 1)
			    || currentSituation.animation == AnimationType.STATIC) {
										
				var c = currentSituation.views.Length;
				for (int i = 0; i < c; i++) {
					// When no view is set yet, the first view is always taken, even if progress is
					// below its percent.
					if (percent < currentSituation.views[i].percent && currentView != null)
						break;

					currentView = currentSituation.views[i];

					if (i < c - 1)
						nextPercent = currentSituation.views[i + 1].percent;
					else
						nextPercent = 100f;
				}

				if (currentView.name != string.Empty) {
					if (currentView.playSound && SoundControl.instance.enableSounds)
						audio.Play();

					if (playAnimation(currentView))
						Show();
					else
						Hide();

				} else
					Hide();

			} else if (currentSituation.animation == AnimationType.FRAME
			           || currentSituation.animation == AnimationType.SITUATION) {

				// FRAME and SITUATION play their first view only while no view is set, so repeated
				// calls do not restart it.
				if (currentView == null) {
					currentView = currentSituation.views[0];

					if (currentView.name != string.Empty) {
						if (currentView.playSound && SoundControl.instance.enableSounds)
							audio.Play();

						if (playAnimation(currentView))
							Show();
						else
							Hide();
					} else
						Hide();
				}
			}
		}
	}

	/// <summary>
	/// Returns the first drop type other than coin and ruby, or empty. boost uses it for logging
	/// and for StoryList.
	/// </summary>
	public string currentProduct()
	{
		if (currentState == null || currentState.dropItems == null)
			return string.Empty;

		foreach (EntityDropItem eDrop in currentState.dropItems)
			if (eDrop.itemType != "coin" && eDrop.itemType != "ruby")
				return eDrop.itemType;

		return string.Empty;
	}

	public override void placed()
	{
		afterPlaced();
	}

	public override void OnClick()
	{

	}
}
