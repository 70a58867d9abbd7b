/*
 * Runs a villa building whose state name's last digit is its level, whose inhabitant slots are
 * worker ID strings and whose current quest is delivered by the car. ChangeState resets the timer
 * and calls UpdateState, which starts a timer from the state or sets -1 for an untimed one.
 * FixedUpdate checks every half second, advances the state when the timer passes and otherwise
 * updates the progress percent. States whose names contain "lvl" also refresh quests, the fence
 * and the open villa window. Serialize and LoadParameters store worker IDs, quest, state, timer
 * and a quest index in JSON, with nested objects written as printed strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EntityVilla : EntityBase
{
	[NonSerialized] private PercentView currentView;

	private float myDeltaTime = 0f;

	public StaticMovieClipBehaviour fence;
	public SpriteSheetMovieClipBehaviour coinMark;
	public string[] myGoods;
	public int workNum = 3;
	/// <summary>
	/// One entry per inhabitant slot, matched by index with myMobs; an empty string means the slot
	/// is free.
	/// </summary>
	public string[] workerIDs = { string.Empty, string.Empty, string.Empty };
	public QuestType currentQuest;
	public Vector3 spriteShift;
	public Vector2 drawScale;
	public List<ItemPrice> lastSet;
	public EntityMOB[] myMobs;
	public int levelToOpen;
	public int lastHardCodedQuestIndex;
	/// <summary>
	/// Shared across all villas; LoadParameters adds one for each stored worker ID that is not a
	/// known friend.
	/// </summary>
	public static int totalFakeInhabitants = 0;
	/// <summary>
	/// Returns the first free slot index, and also 0 when no slot is free.
	/// </summary>
	public int GetNextMobIndex()
	{
		for( int i=0;i<workerIDs.Length;i++)
		{
			if( workerIDs[i] == string.Empty )
			{
				Debug.Log("NextMob "+i);
				return i;
			}
		}
		return 0;
	}
	/// <summary>
	/// Names outside the six known ones are logged and give -1.
	/// </summary>
	public static int IndexByVillaName( string name )
	{
		switch( name )
		{
			case "v_mexico":
				return 0;
			case "v_antique":
				return 1;
				case "v_japanese":
				return 2;
				case "v_european":
				return 3;
				case "v_india":
				return 4;
				case "v_russia":
				return 5;
		}
		Debug.Log("NO such villa: "+name );
		return -1 ;
	}
	public override void AfterWake ()	{		
	}

	void Start()
	{
		currentQuest = null;
		lastSet.Clear();
		lounch (false );
		InjectIntoMobs();
	}

	void InjectIntoMobs()
	{
		for(int i=0;i<myMobs.Length;i++)
		{
			myMobs[i].myVilla = this;
		}
	}

	/// <summary>
	/// A mob is matched by its position in myMobs; the loop stops at the shorter of the two arrays.
	/// </summary>
	public bool CanMobStart( EntityMOB mob )
	{
		for(int i=0;i<workerIDs.Length && i<myMobs.Length;i++)
		{
			if( mob == myMobs[i] )
			{
				if( workerIDs[i] != null && workerIDs[i] != string.Empty )
				{
					return true;
				}
			}
		}
		return false;
	}

	public override void lounch(bool forcibly = false)
	{
		// A repeat call does nothing unless forcibly is true; otherwise a state that is already
		// set only refreshes its view.
		if (lounched && !forcibly) { return; }
		lounched = true;

		if (currentState == null || currentState.name == string.Empty)
		{
			ChangeState(defaultState);
		}
		else
		{
			OnStateUpdate(AnimationSituation.DEFAULT);
		}
	}
	
	public int GetLevel
	{
		get
		{
			return GetLevelByState(currentState.name);
		}
	}

	/// <summary>
	/// Reads only the final character: "v_lvl3" gives 3, "sleep" gives 0, and "lvl12" gives 2.
	/// </summary>
	public static int GetLevelByState( string stateName )
	{
		char s = stateName[stateName.Length-1];
		if( Char.IsDigit(s) )
		{
			return int.Parse (s.ToString());
		}
		return 0;
	}

	/// <summary>
	/// Levels 0 to 2 give 1 slot, 3 and 4 give 2, and 5 or more give 3.
	/// </summary>
	public static int GetMaxInhabitantsSlots(int level)
	{
		if (level < 3)
		{
			return 1;
		}
		else if (level < 5)
		{
			return 2;
		}
		return 3;
	}
	public static float GetProfit( int level )
	{
		switch( level )
		{
		case 2:
			return 0.2f;
		case 3:
			return 0.3f;
		case 4:
			return 0.4f;
		case 5:
			return 0.5f;
		}
		return 0f;
	}

	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}
	
	public override void AttachToParent ()
	{
	}
	public override void LoadParameters(JSONObject data)
	{
		stop();
		if (data.HasField("ID"))
		{
			ID = (int)data.GetField("ID").n;
		}
		if (data.HasField("qst"))
		{
			// The quest is stored as a printed JSON string and parsed again here; lastSet is
			// rebuilt from its required items.
			JSONObject details = new JSONObject (data.GetField ("qst").str);
			currentQuest = new QuestType (details, true);
			lastSet.Clear();
			foreach(QuestItem qitem in currentQuest.requiredItems )
			{
				lastSet.Add( new ItemPrice( qitem.itemName, qitem.count ));
			}
		}
		else
		{
			currentQuest = null;
		}
		if (data.HasField ("inhs")) 
		{
			JSONObject inhsData = new JSONObject (data.GetField ("inhs").str);

			for(int i=0;i<workerIDs.Length;i++)
			{
				// A slot without its "inh"+i field keeps its current value.
				if( inhsData.HasField( "inh"+i ) )
				{
					workerIDs[i] = inhsData.GetField("inh"+i).str;
					if( workerIDs[i] != string.Empty )
					{
						if( Friends.instance.friends.ContainsKey(workerIDs[i]) )
						{
							Friends.instance.friends[workerIDs[i]].works++;
						}
						else
						{
							totalFakeInhabitants++;
							if( workerIDs[i] != "0" )
							{
								workerIDs[i] = string.Empty;
							}
						}       
					}
				}
			}
		}
		else
		{
			for(int i=0;i<workerIDs.Length;i++)
			{
				workerIDs[i] = string.Empty;
			}
		}
		if (data.HasField("s"))
		{
			currentState = GetStateByName(data.GetField("s").str);
			currentSituation = null;
			
			if ( data.HasField("sv") )
			{
				currentState.unserialize( data.GetField("sv") );
			}
		}
				
		if (data.HasField("t"))
		if (data.GetField("t").str != string.Empty)
		{
			// Serialize writes "-5" for a zero timer, so a reloaded villa gets -5. UpdateState
			// then starts no new timer, and FixedUpdate reports 100 percent.
			currentTimer = long.Parse(data.GetField("t").str);
		}

		if( data.HasField("hq") )
		{
			lastHardCodedQuestIndex = (int)data.GetField("hq").n;
		}

		// For a levelled villa, the fence sprite is named after the first situation with "_top"
		// added.
		if( GetLevel > 0 )
		{
			fence.symbolName = currentState.situations[0].name + "_top";
			fence.gameObject.SetActive(true);
		}
	}
	
	public override JSONObject Serialize()
	{
		JSONObject jsonObject = new JSONObject (JSONObject.Type.OBJECT);
		
		jsonObject.AddField ("asset", this.gameObject.name.ToString());
		jsonObject.AddField ("ID", ID);

		JSONObject inhs = new JSONObject (JSONObject.Type.OBJECT);
		for(int i=0;i<workerIDs.Length;i++)
		{
			inhs.AddField("inh"+i, workerIDs[i] );
		}
		// Written as a printed string, which LoadParameters parses back with new JSONObject.
		jsonObject.AddField ("inhs", inhs.print());

		if( currentQuest != null )
		{
			jsonObject.AddField ("qst", currentQuest.serialize(false,true).print());
		}
		if (currentState != null)
		{
			jsonObject.AddField("s", currentState.name);
			jsonObject.AddField("sv", currentState.serialize());
		}
		
		if (currentTimer == 0)
		{
			jsonObject.AddField("t", "-5");
		}
		else
		{
			jsonObject.AddField("t", currentTimer.ToString());
		}

		// Stored only when nonzero; on load, a missing "hq" leaves the field as it is.
		if( lastHardCodedQuestIndex != 0 )
		{
			jsonObject.AddField("hq", lastHardCodedQuestIndex);
		}
		
		return jsonObject;
	}
	
	void FixedUpdate()
	{
		if (!lounched) { return; }
		
		// The timer logic runs at most about every 0.5 s of accumulated frame time.
		myDeltaTime += Time.deltaTime;
		
		if (myDeltaTime < 0.5f) { return; }
		
		myDeltaTime = 0;

		//if have timer to end state
		if (currentTimer < Clocks.time && currentTimer > 0)
		{
			Training.changeState(EnableAction.ENTITY_TIMER_END, this.gameObject);
			currentTimer = -1;
			NextState();
		}
		else if (currentTimer > 0)
		{
			float time = currentTimer - Clocks.time;
			
			if (currentState == null)
			{
				percent = 0;
			}
			else
			{
				// Progress as the elapsed share: with timer 600 and 150 left, (1 - 150/600) * 100
				// = 75.
				percent = (1-((time)/currentState.timer)) * 100;
			}
			
			if (percent > 100)
			{
				percent = 100;
			}
		}
		else
		{
			percent = 100;
		}
	}

	#region Reset animations

	public override bool revert { get; set; }

	#endregion

	public void UpdateState(bool action, bool success, AnimationSituation pSituation)
	{
		if (states.Length == 0) 
		{ 
			return; 
		}
		
		//start timer
		if (currentTimer == 0)
		{
			if (currentState.timer > 0)
			{
				currentTimer = Clocks.time + currentState.timer;
			}
			else
			{
				currentTimer = -1;
			}
		}
		
		//play next if have timer = -1
		if ( (currentTimer == -1) && success)
		{
			NextState();
		}

		OnStateUpdate(pSituation);
	}
	
	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
		{
			return;
		}

		Show();
		ChangeViewState(pSituation);
		
		if ((this.gameObject != null) && (Control.instance != null) )
		{
			Control.instance.updateState(this.gameObject);
		}
	}
		
	/// <summary>
	/// Returns the full requirement list if any item is short. Otherwise it removes all items and
	/// returns null, which it also does when nothing is required.
	/// </summary>
	ItemPrice[] getPrice(string pName)
	{
		EntityStateType state = GetStateByName(pName);
		if (state.requiredItems.Length > 0)
		{
			foreach(ItemPrice item in state.requiredItems)
			{
				if (PlayerItems.itemCount(item.typeName) < item.count)
				{
					return state.requiredItems;
				}
			}
			
			foreach(ItemPrice item in state.requiredItems)
			{ 
				PlayerItems.RemoveItem( item.typeName, item.count, this.gameObject, "seed");
			}
		}
		
		return null;
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override int boostPrice()
	{
		if (currentTimer < 1)
		{
			return 0;
		}
		
		// Remaining time below the free threshold costs nothing.
		float time = currentTimer - Clocks.time;
		
		if (time < Game.freeSpeedUpTime)
		{
			return 0;
		}

		else  if( Training.isEnabled( EnableAction.COST_BOOST_PRICE ) )
		{
			// One ruby plus one per whole 1800 units left: 3000 left gives (int)(1.67 + 1) = 2.
			return (int) (time/1800+1);
		}
		return 0;
	}

	public override void boost()
	{
		int ruby = PlayerItems.itemCount("ruby");
		int boostPrc = boostPrice();
		string nowProduct = currentProduct();
		
		if (ruby >= boostPrc)
		{
			// Analytics calls are wrapped so that a logging error does not stop the boost itself.
			try{
				if( currentState!= null && currentState.plaintState == PlaintState.BROKEN && nowProduct == String.Empty )
				{
					NerdFlurry.log("Monetization - Speed-up Construction", NerdFlurry.str("Building ID",name) + NerdFlurry.num("Rubies",boostPrc) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
				}
				else
					if( nowProduct != String.Empty )
				{
					NerdFlurry.log("Monetization - Speed-up Production", NerdFlurry.str("Resource ID",nowProduct) + NerdFlurry.num("Rubies",boostPrc) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
					NerdFlurry.log("Monetization - Speed-up Production - "+nowProduct, NerdFlurry.str("Resource ID",nowProduct) + NerdFlurry.num("Rubies",boostPrc) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
				}
			}catch {
				Debug.LogError("Error log when boost");
			}
			PlayerItems.RemoveItem("ruby", boostPrc, this.gameObject , "boost" );

			Control.Enable();
			
			// Sets the deadline just ahead, so a later FixedUpdate check ends the timer and
			// advances the state.
			currentTimer = Clocks.time + 1;

			StoryList.speedUp( nowProduct );
			Sections.changed = true;
		}
		else
		{
			// Reports the shortfall, for example 3 rubies owned against a price of 5 gives 2.
			StartCoroutine(GUID.instance.notEnoughtDelay( "ruby", boostPrc - ruby, "Speed-up"));
		}

		// Runs whether or not the boost was paid.
		Training.changeState( EnableAction.ENTITY_BOOST );
	}

	public override void ChangeState(string stateName)
	{
		if (states.Length == 0) { return; }
		
		currentState = GetStateByName(stateName);
		currentTimer = 0;
		percent = 0;
		currentView = null;
		currentSituation = null;

		// Starts the new state's timer, or marks it -1; it also refreshes the view.
		UpdateState(false, false, AnimationSituation.NONE);

		if (Profile.loaded)
		if (GUID.instance != null)
		if (Training.isEnabled( EnableAction.QUEST_CHECK ) )
		{
			Sections.changed = true;
			GUID.instance.facedQList.checkAll();
		}

		OnVillaUpdate(stateName);
	}

	void OnVillaUpdate(string stateName)
	{
		// Only states whose names contain "lvl" refresh quests, prices, the fence and an open
		// villa window; the window's flag is true below level 5.
		if (stateName.Contains("lvl"))
		{
			if( Profile.loaded )
			{
				Quests.instance.fillQuests();
			}
			if( !fence.gameObject.activeSelf )
			{
				fence.gameObject.SetActive(true);
			}
			Quests.UpdatePricesForVillaQuest( this );
			fence.symbolName = currentState.situations[0].name+"_top";
			// Called again so the fence picks up its new symbolName.
			fence.Awake();
			if( GUID.instance.villaWindow.visible )
			{
				GUID.instance.showVillaWindow( this , GetLevel < 5 );
			}
		}
	}
	
	public override PlaintState ActionState()
	{
		if (currentState == null)
		{
			return PlaintState.NONE;
		}
		if (currentState.plaintState == PlaintState.EMPTY)
		{
			return PlaintState.EMPTY;
		}		
		if (currentState.plaintState == PlaintState.READY)
		{
			return PlaintState.READY;
		}
		// A SOW state reads as growing while its timer runs and as ready otherwise; any state type
		// not tested here reads as GROW.
		if (currentState.plaintState == PlaintState.SOW)
		{
			if (currentTimer > 0)
			{
				return PlaintState.GROW;
			}
			return PlaintState.READY;
		}

		if (currentState.plaintState == PlaintState.NONE)
		{
			return PlaintState.NONE;
		}		
		
		return PlaintState.GROW;
	}
	
	public override void NextState()
	{
		if (currentState == null) { return; }
		
		if (currentState.nextState != String.Empty )
		{
			if (currentState.nextState == currentState.name)
			{				
				return;
			}		
			
			ChangeState(currentState.nextState);
		}
	}
	
	/// <summary>
	/// Scans in order and returns the first entry that matches the given name or situation. If
	/// neither matches, it returns the last DEFAULT entry. With no DEFAULT, RANDOM mode rolls 0 to
	/// 98 against running chance totals: with chances 30 and 70, a roll of 45 skips the first (30)
	/// and takes the second (100). SERIESLY mode returns the entry after cs, or the first entry.
	/// Any other mode gives null.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
	{
		SituationView defSit = null;
		
		if (state == null)
		{
			return null;
		}
		
		foreach(SituationView sit in state.situations)
		{
			if ((sit.name == pName) && (pName != string.Empty))		    
			{
				return sit;
			}
			
			if ((sit.situation == pSit) && (pSit != AnimationSituation.NONE))
			{
				return sit;
			}
			
			if (sit.situation == AnimationSituation.DEFAULT)
			{
				defSit = sit;
			}
		}
		
		if (defSit == null)
		{
			if (state.AutoChangeType == changeViewType.RANDOM)
			{
				int ranV = UnityEngine.Random.Range(0, 99);
				int currentV = 0;
				
				SituationView def = null;
				
				for(int i = 0; i < state.situations.Length; i++)
				{
					SituationView sit = state.situations[i];
					
					if (sit.AutoUseChance > 0)
					{
						if (def == null) { def = sit; }
						currentV += sit.AutoUseChance;
						
						if (currentV > ranV)
						{
							return sit;
						}
					}
				}
				
				if (def != null)
				{
					return def;
				}
				
				if (defSit != null)
				{
					return defSit;
				}
				
				if (state.situations.Length > 0)
				{
					return state.situations[0];
				}
			}
				
			else if (state.AutoChangeType == changeViewType.SERIESLY)
			{
				if (cs != null)
				{
					for(int i = 0; i < (state.situations.Length - 1); i++)
					{
						if (state.situations[i] == cs)
						{
							return state.situations[i + 1];
						}
					}
				}
				
				return state.situations[0];
			}
		}
		
		return defSit;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}
	
	public override void harvest()
	{		
		if (currentQuest == null)
			return;
		
		// The car takes the quest only when idle, and the villa then sleeps. Otherwise the shop
		// closes and the camera moves to the car.
		if (GUID.instance.Car.carState == carStateEnum.IDLE)
		{                                          
			GUID.instance.Car.setQuest(currentQuest,carDestEnum.SHOP_MONEY);
			GUID.instance.Car.coinMark = coinMark.gameObject;
			ChangeState("sleep");
			Sections.changed = true;
		}
		else
		{
			TownShop.instance.visible = false;
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false ,false);
		}
	}
	
	public void OnSuccess(ItemPrice[] requiredItems)
	{
		foreach(ItemPrice item in requiredItems)
		{
			PlayerItems.RemoveItem(item.typeName, item.count, this.gameObject, "seed");
		}
		// Passes success, so an untimed state advances to the next one.
		UpdateState(true,true,AnimationSituation.HARVEST);
	}
	
	public override void Show()
	{
		if (texturedObject != null)
		{
			if (!texturedObject.activeSelf)
			{
				texturedObject.SetActive(true);
			}
		}		
	}
	
	public override void Hide()
	{
		if (texturedObject != null)
		{
			if (texturedObject.activeSelf)
			{
				texturedObject.SetActive(false);
			}
		}		
	}
	
	void OnAnimationComplete()
	{
		// TODEFAULT returns to the default situation once a non-default one ends; otherwise
		// nothing happens while a view is already set.
		if ((currentState.AutoChangeType == changeViewType.TODEFAULT) && (currentSituation.situation != AnimationSituation.DEFAULT))
		{
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		}
		else
		{
			if (currentView != null)
			{
				return;
			}
		}
		
		currentView = currentSituation.views[0];
		
		if (currentView.name != String.Empty)
		{			
			if (playAnimation(currentView))
			{
				Show();
			}
			else
			{
				Hide();
			}
		}
		else
		{
			Hide();
		}
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		// NONE keeps the current situation, and a new situation is picked only when none is set or
		// a different one is asked for.
		if ((currentSituation == null) || ((currentSituation.situation != pSituation) && (pSituation != AnimationSituation.NONE)))
		{
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		
		if (currentSituation != null)
		{
			currentView = currentSituation.views[0];
			
			if (currentView.name != String.Empty)
			{
				if (currentView.playSound)
					if (SoundControl.instance.enableSounds)
				{
					audio.Play();
				}				
				
				if (playAnimation(currentView))
				{
					Show();
				}
				else
				{
					Hide();
				}
			}
			else
			{
				Hide();
			}
		}
	}

	public string currentProduct()
	{
		if ((currentState == null) || (currentState.dropItems == null))
		{
			return String.Empty;
		}

		foreach(EntityDropItem rItem in currentState.dropItems)
		{
			// Coins and rubies are skipped, so the first other drop type counts as the product.
			if ((rItem.itemType != "coin") && (rItem.itemType != "ruby"))
			{
				return rItem.itemType;
			}
		}

		return String.Empty;
	}


	public override void placed()
	{
		afterPlaced ();
	}

	public override void OnClick()
	{
		// Checked in order: a level lock first, then repair for BROKEN, the timer bar for GROW,
		// and the villa window when ActionState is NONE.
		if (Player.instance.level < levelToOpen)
		{
			GUID.instance.closedBuilding(levelToOpen, this.name);
		}
		else 
		if(currentState.plaintState == PlaintState.BROKEN)
		{
			GUID.instance.showRepairWindow(this, "repair");
		}
		else 
		if(currentState.plaintState == PlaintState.GROW)
		{
			NGUITools.SetActive(Control.instance.timerBar.gameObject, true);
			Control.instance.timerBar.init(this);
			if( GetLevel > 0 )
			{
				GUID.instance.showVillaWindow( this , false );
			}
		}
		else
		if( ActionState() == PlaintState.NONE )
		{		
			GUID.instance.showVillaWindow (this, true);
		}
	}
}
