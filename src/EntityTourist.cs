/*
 * Moves a visiting mob through a table of states. Update ticks every half second and asks
 * UpdateState to advance RANDOM or SERIESLY states. UpdateState either drops the state's items or
 * moves to the next state, and OnStateUpdate then starts path movement and lets ChangeViewState
 * pick and play a situation's view. execQuest, reached through NextState with firstStart true,
 * fills every EMPTY state with a random item request and a matching coin and experience reward,
 * drawing names from the canAsk pool. Finished animations return through OnAnimationComplete,
 * which rotates situations once seriesTimer passes their play time. Nothing is serialized, and
 * Update does nothing until lounch has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityTourist : EntityBase
{
	[System.NonSerialized]
	public bool timerOn = false;
	[System.NonSerialized]
	public RandomMove mover;
	[System.NonSerialized]
	public Pather path;
	private PercentView currentView = null;
	/// <summary>
	/// Collects frame time until half a second has passed, then is reset, so the state work in
	/// Update runs at most about twice a second.
	/// </summary>
	float myDeltaTime = 0;
	/// <summary>
	/// Holds the collected half second only while Update's state update runs, so ChangeViewState
	/// can add it to seriesTimer; it is zero at any other time.
	/// </summary>
	float curDeltaTime = 0;
	/// <summary>
	/// Time spent in the current FRAME or SITUATION situation, compared with its PlayTime to decide
	/// when to switch.
	/// </summary>
	float seriesTimer = 0;
	private Bage bage;
	
	Vector3 screenPos;

	public override void AfterWake()
	{
		bage = GetComponent<Bage>();
	    mover = GetComponent<RandomMove>();
	    path = GetComponent<Pather>();
		WhoAmI = EntityTypes.MOB;
	}
	
	private void Start()
	{
		if(player != null){
			player.AnimationComplete += OnAnimationComplete;
		}
		else {
			Debug.LogError(name + " doesnt have player!");
		}
		if ( Profile.loaded )
		{
			lounch();
		}
	}

	/// <summary>
	/// Pool of item names this mob may ask for, filled by calcCanAsk and consumed as requests are
	/// made.
	/// </summary>
	private List<string> canAsk;

	/// <summary>
	/// Runs once unless forcibly is true. A state with no name is replaced by defaultState with its
	/// DEFAULT situation, and OnStateUpdate with NONE then starts movement and the view.
	/// </summary>
	public override void lounch(bool forcibly = false)
	{
		if ( lounched && !forcibly ) return;
		lounched = true;
		
		switchIconsOff();
		if ( path ) path.first = true;
		if ( currentState == null || currentState.name == string.Empty )
		{
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}
		if ( currentState != null && currentSituation == null )
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT, null);
		
		OnStateUpdate(AnimationSituation.NONE);
	}
	
	/// <summary>
	/// Clearing lounched makes Update return early, and clearing the state makes the next lounch
	/// start again from defaultState.
	/// </summary>
	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}
	
	public override void AttachToParent() {}

	/// <summary>
	/// Reads no fields from data; lounch returns at once if the mob is already launched.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		lounch();
	}

	/// <summary>
	/// Returning null means no per-object data is written for this mob.
	/// </summary>
	public override JSONObject Serialize()
	{
		return null;
	}
	
	private void Update()
	{
		if ( !lounched ) return;

		myDeltaTime += Time.deltaTime;
		// At 60 frames a second, about 30 frames accumulate before this passes.
		if ( myDeltaTime < .5f ) return;

		// While the model is hidden, it is shown again once its screen position lies within a
		// 50-pixel margin around the screen.
		if(texturedObject!=null && texturedObject.activeSelf==false){
			screenPos = Camera.main.WorldToScreenPoint(myTrans.position);
			if(screenPos.x > -50 && screenPos.y > -50 && screenPos.x < Screen.width+50 && screenPos.y < Screen.height+50)
				Show();
		}
			
		// Moved into curDeltaTime so ChangeViewState, reached through UpdateState, advances
		// seriesTimer by the full half second.
		curDeltaTime = myDeltaTime;
		myDeltaTime = 0;
		
		if ( Training.isEnabled(EnableAction.MOB_CAN_MOVE) )
		{
			if ( currentState != null &&
			(currentState.AutoChangeType == changeViewType.RANDOM || currentState.AutoChangeType == changeViewType.SERIESLY) )
				UpdateState(false, false, AnimationSituation.NONE);
		}
		
		// Reset so ChangeViewState calls from other paths add no time to seriesTimer.
		curDeltaTime = 0f;
	}
		
	/// <summary>
	/// Direction is held by player; with no player it reads false, and setting it always
	/// recalibrates the bubbles.
	/// </summary>
	public override bool revert
	{
		get
		{
			if ( player != null) return player.revert;
			return false;
		}
		set
		{
			if ( player != null ) player.revert = value;
			BubbleCalibrations();
		}
	}
		
	public void switchIconsOff()
	{
		if ( bage != null ) bage.switchIconsOff();
	}
	
	/// <summary>
	/// Without a Bage, or while the MOB_CAN_ASK training gate is closed, the icons are switched off
	/// instead.
	/// </summary>
	public void switchIconsOn(int div = 1)
	{
		if ( bage != null && Training.isEnabled(EnableAction.MOB_CAN_ASK) )
		{
			bage.switchIconsOn(div);
		}
		else
			switchIconsOff();
	}
		
	public void BubbleCalibrations()
	{
		if ( bage != null ) bage.BubbleCalibrations();
	}
	
	/// <summary>
	/// Returns on an empty state table. A state with drop items drops them only when action is true
	/// or the state autoDrops, and Drop then moves to the next state. A state without drops moves
	/// on unless it is MOVING or MOVINGBACK, which advance only on success. The view is refreshed
	/// in every case.
	/// </summary>
	public void UpdateState(bool action, bool success, AnimationSituation pSituation)
	{
		bool iconsBackOn = false;
		if ( states.Length == 0 ) return;
		// A RANDOMMOVE update in a state that is not RANDOM turns the icons back on once the
		// update is done.
		if ( pSituation == AnimationSituation.RANDOMMOVE && currentState != null && currentState.AutoChangeType != changeViewType.RANDOM )
			iconsBackOn = true;
		
		if(currentState!=null && currentState.dropItems != null && currentState.dropItems.Length > 0)
		{
			if ( action || currentState.autoDrop )
				Drop();
		}
		else if(currentState!=null && currentState.AutoChangeType != changeViewType.MOVING &&
			currentState.AutoChangeType != changeViewType.MOVINGBACK || success)
			NextState();
		OnStateUpdate(pSituation);
		if (iconsBackOn) switchIconsOn(3);
	}

	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if ( currentState == null ) return;
		// Random movement is stopped before path movement starts: doMove(false) for MOVING and
		// doMove(true) for MOVINGBACK.
		if(currentState.AutoChangeType == changeViewType.MOVING && path != null)
		{
			if ( mover ) mover.stopMove(false);
			path.doMove(false);
		}
		if(currentState.AutoChangeType == changeViewType.MOVINGBACK && path != null)
		{
			if ( mover ) mover.stopMove(false);
			path.doMove(true);
		}
		Show();
		ChangeViewState(pSituation);
	}

	/// <summary>
	/// All-or-nothing payment. If any required item is short, the full requirement list is returned
	/// and nothing is removed. Otherwise every item is removed and null is returned, so null means
	/// paid, and a state with no requirements costs nothing.
	/// </summary>
	private ItemPrice[] getPrice(string pName)
	{
		EntityStateType state = GetStateByName(pName);
		if(state.requiredItems.Length > 0){
			foreach (ItemPrice item in state.requiredItems)
			{
				if (PlayerItems.itemCount(item.typeName) < item.count)
					return state.requiredItems;
			}
			foreach (ItemPrice item in state.requiredItems)
				PlayerItems.RemoveItem(item.typeName, item.count, gameObject, "seed");
		}
		return null;
	}
	
	public override bool setJob(string pName)
	{
		bool result = false;
		// Only a mob in an EMPTY state accepts a job.
		if(currentState != null && currentState.plaintState == PlaintState.EMPTY)
		{
			result = sow(pName);
		}
		return result;
	}
		
	public bool sow(string plaintName)
	{
		ItemPrice[] items = getPrice(plaintName);
		if(items != null)
		{
			// On a shortfall the missing list goes to notEnought and the state stays as it is.
			GUID.instance.notEnought(items, this, plaintName);
			return false;
		}

		ChangeState(plaintName);
		return true;
	}
	
	public override int boostPrice()
	{
		return 0;
	}
	
	public override void boost() {}

	/// <summary>
	/// With firstStart false the mob must be in an EMPTY state. The seed check and the count check
	/// run before anything is removed. The mob then stops moving, advances with action and success,
	/// flags Mobs for reserialization and hands itself to EntityWharf. Both paths then regenerate
	/// requests for every EMPTY state. If the pool is still empty after rebuilding, the mob
	/// deactivates itself.
	/// </summary>
	public bool execQuest(bool firstStart)
	{
		if(!firstStart)
		{
			if(currentState == null || currentState.plaintState != PlaintState.EMPTY)
				return false;

			// A non-null list from checkSeeds ends the quest here and is shown through lastSeed.
			List<string> seeds = PlayerEntities.checkSeeds(currentState.requiredItems);
			if(seeds != null) {
				GUID.instance.lastSeed(seeds, this, string.Empty);
				return false;
			}
		
			foreach (ItemPrice item in currentState.requiredItems)
				if (PlayerItems.itemCount(item.typeName) < item.count)
			{
				GUID.instance.notEnought(currentState.requiredItems, this, "QUEST");
					return false;
			}
				
			foreach (ItemPrice item in currentState.requiredItems)
				PlayerItems.RemoveItem(item.typeName, item.count, gameObject, "sendMob");

			if ( mover ) mover.stopMove(false);			
			if ( path ) path.stopMove(false);
	
			// Passing action true makes UpdateState drop this state's rewards if it has any.
			UpdateState(true, true, AnimationSituation.NONE);
			Mobs.needReSerialize = true;
			EntityWharf.instance.MakeTask(this);
		}

		// The pool is rebuilt only when empty. Each item asked is removed from it, so two EMPTY
		// states ask for the same item only once the pool has run out and been rebuilt.
		if(canAsk == null || canAsk.Count < 1)
			calcCanAsk();
		
		if(canAsk.Count > 0)
		{
			foreach (EntityStateType state in states)
			{
				if(state.plaintState == PlaintState.EMPTY)
				{
					// Refills the pool inside the loop when several EMPTY states use it up.
					if(canAsk.Count < 1)
						calcCanAsk();
					int rnd = Random.Range(0, canAsk.Count);
					state.requiredItems = new ItemPrice[1];
					// The integer Range gives a count of 4, 5 or 6.
					state.requiredItems[0] = new ItemPrice(canAsk[rnd], Random.Range(4, 7));
					canAsk.Remove(canAsk[rnd]);
					
					state.dropItems = new EntityDropItem[2];
					state.dropItems[0] = new EntityDropItem("coin");
					state.dropItems[0].chance = 100;
					// Integer arithmetic gives about 80 to 89 percent of the items' quest price,
					// plus one. For example, a roll of 85, a count of 5 and a price of 10 give
					// 85*5*10/100+1 = 43 coins, and min equals max, so that amount is fixed.
					state.dropItems[0].minCount = Random.Range(80, 90) * state.requiredItems[0].count * (QuestTable.ItemPrice(state.requiredItems[0].typeName, false)) / 100 + 1;
					state.dropItems[0].maxCount = state.dropItems[0].minCount;
					// Experience drops with a 70 percent chance, as 1 or 2, since Drop adds one to
					// maxCount.
					state.dropItems[1] = new EntityDropItem("experience");
					state.dropItems[1].chance = 70;
					state.dropItems[1].minCount = 1;
					state.dropItems[1].maxCount = 2;
				}
			}	
		} else {
			Game.Log("off");
			gameObject.SetActive(false);
		}
		
		return true;
	}
	
	/// <summary>
	/// After MOVINGBACK, resets to "start" and deactivates the mob. Otherwise, if the mob may move,
	/// it refreshes requests and icons and waits; if not, it plays STAY and waits.
	/// </summary>
	private void wayDone()
	{
		if(currentState.AutoChangeType == changeViewType.MOVINGBACK) {
			ChangeState("start");
			Game.Log("off");
			gameObject.SetActive(false);
		}
		else if ( Training.isEnabled(EnableAction.MOB_CAN_MOVE) )
		{
			execQuest(true);		
			switchIconsOn(3);
			ChangeState("wait");		
		} else
		{
			ChangeViewState(AnimationSituation.STAY);
			ChangeState("wait");
		}
	}
	
	private void OnCome()
	{
	}
		
	/// <summary>
	/// Asking for the current state does nothing. Clearing the view and situation makes UpdateState
	/// select new ones. UpdateState may chain through NextState to further states until it reaches
	/// one with drops, a moving state, or an empty or self-referencing nextState.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		if ( states.Length == 0 ) return;
		if ( currentState != null && currentState.name == stateName ) return;
		currentState = GetStateByName(stateName);
		currentView = null;
		currentSituation = null;
		UpdateState(false, false, AnimationSituation.NONE);
		if ( Profile.loaded && GUID.instance != null && Training.isEnabled(EnableAction.QUEST_CHECK) )
			GUID.instance.facedQList.checkAll();
	}
	
	/// <summary>
	/// SOW reports GROW while timerOn is set and READY otherwise; any plaintState not listed here
	/// reports GROW.
	/// </summary>
	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
		{
			return PlaintState.NONE;
		}
		
		if (currentState.plaintState == PlaintState.EMPTY)
		{
			return PlaintState.EMPTY;
		}
		else if (currentState.plaintState == PlaintState.READY)
		{
			return PlaintState.READY;
		}
		else if (currentState.plaintState == PlaintState.SOW)
		{
			if (timerOn)
			{
				return PlaintState.GROW;
			}
			return PlaintState.READY;
		}
		else
		{
			return PlaintState.GROW;
		}
	}
	
	public override void NextState()
	{
		if (currentState == null) return;

		// Requests are refreshed before leaving the state. An empty or self-referencing nextState
		// stops the chain.
		execQuest(true);
		if (currentState.nextState != string.Empty)
		{
			if (currentState.nextState == currentState.name) return;
			ChangeState(currentState.nextState);
		}
	}
	
	/// <summary>
	/// Returns the first situation matching pName (when not empty) or pSit (when not NONE),
	/// otherwise the last DEFAULT. With no DEFAULT, RANDOM states choose by weighted chance and
	/// SERIESLY states take the one after cs. Any other type returns null.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
	{
		SituationView result = null;
		if ( state == null ) return null;
		foreach(SituationView temp in state.situations)
		{
			if( (temp.name == pName && pName != string.Empty) || (temp.situation == pSit && pSit != AnimationSituation.NONE))
				return temp;
			if(temp.situation == AnimationSituation.DEFAULT)
				result = temp;
		}
		if(result == null ) {
			if(state.AutoChangeType == changeViewType.RANDOM)
			{
				// The roll is 0 to 98. With chances 30 and 50, a roll of 40 gives 30, not above
				// 40, then 80, above 40, so the second is chosen. A roll of 85 exceeds the 80
				// total and falls back to the first positive-chance situation.
				int rnd = Random.Range(0, 99);
				int chAll = 0;
				SituationView nodef = null;
				for(int i=0; i < state.situations.Length; i++)
				{
					SituationView st = state.situations[i];
					if( st.AutoUseChance > 0 )
					{
						if(nodef == null) nodef = st;
						chAll += st.AutoUseChance;
						if(chAll > rnd)
							return st;
					}
				}
				if(nodef != null)
					return nodef;
				if(result != null)
					return result;
				if(state.situations.Length > 0)
					return state.situations[0];
			}
			else if(state.AutoChangeType == changeViewType.SERIESLY)
			{
				if(cs != null) {
					// The loop stops before the last index, so cs as the last situation, or not
					// found, wraps to index 0.
					for(int i=0; i < state.situations.Length-1; i++)
						if(state.situations[i] == cs)
						return state.situations[i+1];
				}
				return state.situations[0];
			}
		}
		return result;
    }

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}

	/// <summary>
	/// Action and success true, so a state with drops pays out, and the HARVEST situation is
	/// requested.
	/// </summary>
	public override void harvest()
	{
		UpdateState(true, true, AnimationSituation.HARVEST);
		Training.changeState(EnableAction.ENTITY_HARVEST);
	}

	private void Drop()
	{
		foreach (EntityDropItem item in currentState.dropItems)
		{
			// Each item rolls on its own; a chance of 100 always passes, since the roll is 0 to
			// 99.
			if (Random.Range(0, 100) < item.chance)
			{
				// Unity's integer Range excludes max, so maxCount + 1 lets the count reach maxCount.
				int count = Random.Range(item.minCount, item.maxCount + 1);
				dropItem(item.itemType, count, "Harvest");
			}
		}
		NextState();
		Training.changeState(EnableAction.ENTITY_DROP, gameObject);
	}

	/// <summary>
	/// Only a parent with an EntityTree component is asked to harvest this object; any other parent
	/// only logs an error.
	/// </summary>
	private void harvestMe()
	{
		if(myBuildingObject != null){
			EntityTree tree = myBuildingObject.gameObject.GetComponent<EntityTree>();
			if(tree != null){
				tree.harvestFruit(gameObject);
			}
			else Debug.LogError("EntityTree not found!");
		}
	}

	/// <summary>
	/// Fruit entities are harvested from their tree before the entity is destroyed and a Destroy
	/// message goes to the object's components.
	/// </summary>
	private void destroyMe()
	{
		if(WhoAmI == EntityTypes.FRUIT)
			harvestMe();
		Entities.DestroyEntity(gameObject);
		gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Removes the given items without checking counts, then advances as a harvest.
	/// </summary>
	public void OnSuccess(ItemPrice[] requiredItems)
	{
		foreach (ItemPrice item in requiredItems)
			PlayerItems.RemoveItem(item.typeName, item.count, gameObject, "seed");
		UpdateState(true, true, AnimationSituation.HARVEST);
	}
	
	/// <summary>
	/// Icons are turned on only when the model goes from hidden to visible, not on repeated calls.
	/// </summary>
	public override void Show()
	{
		if(texturedObject && !texturedObject.activeSelf){
			texturedObject.SetActive(true);
			switchIconsOn(3);
		}
	}
	
	public override void Hide()
	{
		if(texturedObject && texturedObject.activeSelf){
			Game.Log("off");
			texturedObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// A TODEFAULT state returns to DEFAULT after any other situation. RANDOM and SERIESLY states
	/// pick a new situation once seriesTimer exceeds PlayTime. Otherwise a view that is already set
	/// is left playing. A view with an empty name, or one that fails to play, hides the model.
	/// </summary>
	private void OnAnimationComplete()
	{
		// Movement situations are driven by the mover or path, not by the end of an animation. With
		// no situation (stopped, or cleared by a state change or play-time expiry) nothing is played.
		if(currentSituation == null) return;
		if(currentSituation.situation == AnimationSituation.MOVEBACK || currentSituation.situation == AnimationSituation.MOVEFORW	||
			currentSituation.situation == AnimationSituation.MOVELEFT || currentSituation.situation == AnimationSituation.MOVERIGHT)
			return;
		if(currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT); // get DEFAULT
		else {
			if(currentState.AutoChangeType == changeViewType.RANDOM && seriesTimer > currentSituation.PlayTime) {
				seriesTimer = 0f;
				currentSituation = getSituation(currentState, string.Empty);
			}
			else if(currentState.AutoChangeType == changeViewType.SERIESLY && seriesTimer > currentSituation.PlayTime) {
				seriesTimer = 0f;
				currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE, currentSituation);
			}
			else if(currentView != null)
				return;
		}
		currentView = currentSituation.views[0];
		if ( currentView.name != string.Empty )
		{
			if ( playAnimation(currentView) ) Show();
			else Hide();
		} else Hide();
	}
			
	/// <summary>
	/// A NONE request keeps the current situation unless there is none; any other request that
	/// differs from the current one reselects and clears the view.
	/// </summary>
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		Game.Log(name + " change state to "+ pSituation.ToString());
		if(currentSituation==null || currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE)
			{
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		
		if (currentSituation != null)
		{
			// A RANDOMMOVE situation is handed to the mover. If there is no mover, or it cannot
			// move, the situation is chosen again for pSituation.
			if(currentSituation.situation == AnimationSituation.RANDOMMOVE)
			{
				if (mover != null)
				{
					if(!mover.doRandMove())
						currentSituation = getSituation(currentState, string.Empty, pSituation);
				} else currentSituation = getSituation(currentState, string.Empty, pSituation);
			}
			else if(currentSituation.animation == AnimationType.FRAME || currentSituation.animation == AnimationType.SITUATION)
			{
				seriesTimer += curDeltaTime;
				// With a PlayTime of 2 and half-second ticks, the situation is cleared on about
				// the fifth tick (2.5 > 2). Clearing it makes OnAnimationComplete return early and
				// the next ChangeViewState choose again.
				if(currentSituation.PlayTime>0f && seriesTimer > currentSituation.PlayTime) {
					currentView = null;
					currentSituation = null;
					seriesTimer = 0f;
				}
				else if ( currentView == null )
				{
					currentView = currentSituation.views[0];
					if ( currentView.name != string.Empty )
					{
						if ( currentView.playSound && SoundControl.instance.enableSounds )
							audio.Play();
						if ( playAnimation(currentView) ) Show();
						else Hide();
					} else Hide();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first drop item that is neither coin nor ruby, or an empty string.
	/// </summary>
	public string currentProduct()
	{
		if ( currentState == null || currentState.dropItems == null ) return string.Empty;
		foreach ( EntityDropItem item in currentState.dropItems )
			if ( item.itemType != "coin" && item.itemType != "ruby" ) return item.itemType;
		return string.Empty;
	}
	
	public override void placed()
	{
		afterPlaced();
	}

	/// <summary>
	/// Keeps the quest-table items for this object's name that also appear in
	/// Entities.canMake(999), in quest-table order, duplicates included.
	/// </summary>
	public void calcCanAsk()
	{
		if(canAsk == null) canAsk = new List<string>();
		else canAsk.Clear();
		
		List<string> can = Entities.canMake(999);
		List<ItemQuestType> items = QuestTable.AvailItem(name);
		
		foreach (ItemQuestType item in items)
		{
			if(can.Contains(item.name))
				canAsk.Add(item.name);
		}
	}
	
	public override void OnClick()
	{
		if (ContainsSituation(AnimationSituation.CLICK))
		{
			UpdateState(false, false, AnimationSituation.CLICK);
		}
	}
}
