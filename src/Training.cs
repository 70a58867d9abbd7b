/*
 * Runs a scripted, step-by-step tutorial as a static state machine that gates player input and
 * moves the camera, pointer arrow and hint window. Game code calls isEnabled to ask whether an
 * action is allowed in the current step, and calls changeState to report that an action happened,
 * which may advance the step. Every assignment to the private state property runs a large setup
 * switch that repositions the camera, plays TArrow animations, toggles the training window and
 * records progress on Player.instance.tutstep. Camera-driven steps subscribe AtPositionEvent so
 * the arrow is drawn only once the camera reaches its target. resume maps a saved tutstep back to
 * the first step of its chapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// All members are static, so there is exactly one tutorial in progress at a time and its state
/// survives scene objects being rebuilt.
/// </summary>
public class Training
{
	/// <summary>
	/// Backing field for the state property; assign through state instead, or none of the per-step
	/// setup runs.
	/// </summary>
	private static TranStateNums mCurState;
	/// <summary>
	/// The one scene object the player may pick in the current step; changeState returns true for
	/// ENTITY_GET_TARGET only when the reported object is this one. Cleared on every step change.
	/// </summary>
	public static GameObject targetObject;
	/// <summary>
	/// When false, isEnabled allows every action and changeState ignores everything except the
	/// wharf trigger.
	/// </summary>
	private static bool active;
	/// <summary>
	/// callCounter and callNedded let a step wait for several repeated actions: the setup stores
	/// how many entities qualify, and each matching harvest or plant event increments callCounter
	/// until it reaches callNedded.
	/// </summary>
	private static int callCounter;
	private static int callNedded;
	private static TranStateNums loadState;
	private static EntityBase targetEs;
	/// <summary>
	/// Screen-space offset added to the next arrow drawn by AtPositionEvent, which then resets it
	/// to zero, so a shift applies to one arrow only.
	/// </summary>
	private static Vector3 shift;
	private static string exText;
	/// <summary>
	/// Used both as a face id for the training window and as the game object name given to the
	/// guide tourist, so renaming one changes the other.
	/// </summary>
	static string emilyFace="florist";

	/// <summary>
	/// The setter bypasses the state setup, so setting it to true does not show the window or
	/// position anything.
	/// </summary>
	public static bool Active {get { return active;} set { active = value; }}

	/// <summary>
	/// Answers whether pAction may proceed right now; pName narrows a few actions to a specific
	/// item, tab or mob. While training is active, anything not listed here is refused, so a new
	/// player action must be added to this switch or it will be blocked during the tutorial.
	/// </summary>
	public static bool isEnabled(EnableAction pAction,string pName="")
	{
		// Outside the tutorial nothing is restricted.
		if(!active)return true;
		var res=false;
		switch(pAction)
		{
		// Entity selection is allowed only in steps that point at a world object; changeState then
		// checks that the chosen object is targetObject.
		case EnableAction.ENTITY_GET_TARGET:
			switch (state)
			{
			case TranStateNums.BAKE_2:
			case TranStateNums.BAKE_1A:
			case TranStateNums.BAKE_1C:
			case TranStateNums.PET_1:
			case TranStateNums.CARRIER_4:
			case TranStateNums.VILLA_6:
			case TranStateNums.VILLA_8:
			case TranStateNums.HIREJAMES_2:
			case TranStateNums.HARVEST_1:
			case TranStateNums.PLANTSEED_1:
			case TranStateNums.VILLA_3:
			case TranStateNums.CARRIER_1:
			case TranStateNums.CAR_1:
			case TranStateNums.CAR_4:
			case TranStateNums.FEED_1:
			case TranStateNums.BOOST_1:
			case TranStateNums.MOB_3:
			case TranStateNums.WHARF_TRAINING:
				res = true;break;
			}
			break;
		case EnableAction.TOWNSHOP_SHOW: if (state==TranStateNums.HIREJAMES_2) res = true; break;
		case EnableAction.TOWNSHOP_HIDE: if (state==TranStateNums.HIREJAMES_5) res = true; break;
		case EnableAction.TOWNSHOP_BUY: if (state==TranStateNums.VILLA_7) res = true; break;
		case EnableAction.TOWNSHOP_REPAIR: if (state==TranStateNums.VILLA_7A) res = true; break;
		case EnableAction.TO_SHOW_COMIX: if (state==TranStateNums.NONE) res=true; break;
		case EnableAction.TO_TRAIN_FOLLOW: res=true;break;
		// The shop may open only in the two shop-guided chapters, before and while choosing a tab.
		case EnableAction.SHOP_OPEN: if (state==TranStateNums.BUILD_1 || state==TranStateNums.BUILD_2 ||state==TranStateNums.PETBUY_1 || state==TranStateNums.PETBUY_2) res=true;break;
		case EnableAction.MOB_QUEST_OPEN: if (state==TranStateNums.MOB_3 || state==TranStateNums.MOB_4) res=true;break;
		case EnableAction.QUEST_OPEN: if (!active) res=true;break;
		case EnableAction.FRIENDS_OPEN: if (state==TranStateNums.HIREJAMES_3) res=true;break;
		// Buying needs both the right step and the right item, e.g. in PETBUY_3 only "bee" passes;
		// any other name returns false.
		case EnableAction.SHOP_BUY:if ((state==TranStateNums.PETBUY_3 && pName=="bee")||(state==TranStateNums.BUILD_3 && pName=="food_processor")) res=true;break;
		// Tab names here are upper case, matching Shop.currentPage checks in changeState.
		case EnableAction.SHOP_PAGE_SWITCH: if ((state==TranStateNums.PETBUY_2 && pName=="ANIMAL")||(state==TranStateNums.BUILD_2 && pName=="CRAFT")) res=true; break;
		// Settings are allowed whenever no window is open, regardless of the step.
		case EnableAction.SETTINGS_OPEN: res=!Control.instance.anyWindowOpened(false);break;
		case EnableAction.CAR_DESK_SWITCH: res=true;break;
		case EnableAction.HIDDEN_HIT:
			switch(state)
			{
			case TranStateNums.FLOWERS_2:
			case TranStateNums.FLOWERS_3:
			case TranStateNums.FLOWERS_4: res=true;break;
			}
			break;
		// Inverted test: boost prices are allowed in every step except the two bakery steps.
		case EnableAction.COST_BOOST_PRICE: res= state != TranStateNums.BAKE_1A && state != TranStateNums.BAKE_1B;break;
		// Adding to a factory is allowed in the steps where a seed or item menu is shown,
		// including the FAIL retries, so the player can complete the task after a mistake.
		case EnableAction.FACTORY_ADD: res= state==TranStateNums.HARVEST_2 || state==TranStateNums.HARVEST_FAIL || state==TranStateNums.PLANTSEED_1 || state==TranStateNums.PLANTSEED_2 || state==TranStateNums.PLANTSEED_3 || state==TranStateNums.PLANTSEED_FAIL || state==TranStateNums.BAKE_3 || state==TranStateNums.PET_2 || state==TranStateNums.PET_FAIL ||state==TranStateNums.FEED_2 || state==TranStateNums.FEED_FAIL || state==TranStateNums.VILLA_4 || state==TranStateNums.VILLA_5 || state==TranStateNums.CARRIER_2 ;break;
		case EnableAction.ENTITY_BOOST: if (state==TranStateNums.BAKE_1B || state==TranStateNums.CARRIER_3) res=true;break;
		// Only the mob named "teacher" may be followed, and only while the mob chapter is waiting
		// for it.
		case EnableAction.MOB_FOLLOW: res= (state==TranStateNums.MOB_2 || state==TranStateNums.MOB_3) && pName=="teacher";break;
		case EnableAction.CAR_FOLLOW:res= state==TranStateNums.CAR_3;break;
		default: res=false;break;
		}
		// Logs every query except ENTITY_MOVE.
		if(pAction!=EnableAction.ENTITY_MOVE) Game.Log("ask "+pAction.ToString()+(pName==string.Empty? string.Empty : " for "+ pName)+" : "+res.ToString());
		return res;
	}

	/// <summary>
	/// The setter is the step engine: it records the new step, resets the target, shows the hint
	/// window with text looked up by the step's enum name, then runs the step-specific setup below.
	/// Order matters because the common part sets active to true and clears targetObject before the
	/// NONE case turns training off and the other cases pick a new target.
	/// </summary>
	private static TranStateNums state
	{
		get { return mCurState;}
		set
		{
			mCurState = value;
			// TRANLOAD is a transient loading step and is not saved, so a restart resumes from the
			// last real step.
			if (mCurState!=TranStateNums.TRANLOAD) Player.instance.tutstep=(int)mCurState;
			active=true;
			targetEs=null;
			targetObject=null;
			GUID.instance.traningWindow.visible=true;
			EntityBase[] targetEslist;
			var points=new List<Vector3>();
			// The text key is the enum member name, so renaming a TranStateNums member needs a
			// matching Language entry.
			GUID.instance.traningWindow.UItext.text=Language.GetValue(mCurState.ToString(),string.Empty,string.Empty);
			GUID.instance.traningWindow.UIbuttonText.text=Language.GetValue("LVL_CLOSE",string.Empty,string.Empty);
			int count;
			bool fl;
			bool flag=true;
			Game.Log("To training state"+mCurState.ToString());
			switch (mCurState)
			{
			// Ends the tutorial: hides the window and arrow, re-enables input and flips active
			// back to false after the common code set it true.
			case TranStateNums.NONE: GUID.instance.traningWindow.visible=false; TArrow.visible=false;Control.Enable();active=false;GUID.instance.facedQList.gameObject.SetActive(true);GUID.instance.facedQList.init();bgFill.enableEl();break;
			case TranStateNums.TRANLOAD:GUID.instance.traningWindow.visible=false;GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);GUID.instance.facedQList.gameObject.SetActive(false);break;
			case TranStateNums.TRAIN_FOLLOW: GUID.instance.traningWindow.visible=false;TrainController.Instance.SetTrainState(TrainController.TrainState.ARRIVING);IsoCameraMove.follow(TrainController.Instance.gameObject);break;
			// Takes the tourist "tourist_6", renames its object to emilyFace and walks it from the
			// train spawn point to the farmer's StationPoint. Later steps fetch it by passing
			// emilyFace to getTourist, so they depend on this rename having happened.
			case TranStateNums.MOB_FOLLOW:
				targetEs = EntityWharf.getTourist("tourist_6");
				SpriteSheetMovieClipBehaviour sheet = targetEs.texturedObject.GetComponent<SpriteSheetMovieClipBehaviour>();
				targetEs.gameObject.name=emilyFace;
				sheet.symbolName="mc_girl4_a";
				IsoCameraMove.follow(targetEs.gameObject);
				targetEs.gameObject.SetActive(true);
				targetEs.GetComponent<EntityTourist>().ChangeState("start");
				targetEs.transform.position=TrainController.Instance.spawnPoint.position;
				targetEs.GetComponent<Pather>().WalkTo(Mobs.getMob("fermer").getPathPoint("StationPoint"));
				targetEs.GetComponent<EntityTourist>().switchIconsOff();
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.COMIX_HI:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(true);
				targetEs=EntityWharf.getTourist(emilyFace);
				EntityMOB m = Mobs.getMob("fermer");
				targetEs.GetComponent<Pather>().WalkTo(m.getPathPoint("MiddleWayPoint1"));
				targetEs.GetComponent<EntityTourist>().switchIconsOff();
				IsoCameraMove.follow(targetEs.gameObject);
				break;
			// Three comic steps share this code; ComixSlides.slideNo, not the step, chooses which
			// path leg the tourist walks and which slide (slideNo + 1) is shown. At slideNo 3 or
			// more nothing happens.
			case TranStateNums.COMIX_1:
			case TranStateNums.COMIX_2:
			case TranStateNums.COMIX_3:
				if (ComixSlides.slideNo<3)
				{
					targetEs=EntityWharf.getTourist(emilyFace);
					EntityMOB mob=Mobs.getMob("fermer");
					IsoCameraMove.follow(targetEs.gameObject);
					switch (ComixSlides.slideNo)
					{
					case 0:targetEs.transform.position=mob.getPathPoint("MiddleWayPoint1");targetEs.GetComponent<Pather>().WalkTo(mob.getPathPoint("MiddleWayPoint2"));break;
					case 1:targetEs.GetComponent<Pather>().WalkTo(mob.getPathPoint("MiddleWayPoint2"));GUID.instance.traningWindow.faceInit(emilyFace);break;
					case 2:targetEs.transform.position=mob.getPathPoint("MiddleWayPoint2");targetEs.GetComponent<Pather>().WalkTo(mob.getPathPoint("MiddleWayPoint3"));break;
					}
					GUID.instance.traningWindow.visible=false;
					GUID.instance.ShowComix(ComixSlides.slideNo+1);
				}
				break;
			// Clears Quests.quests; CAR_0 later relies on fillQuests to populate the list again
			// before it edits index 0.
			case TranStateNums.HELLO: GUID.instance.traningWindow.faceInit("fermer");GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);Quests.quests.Clear();DeskBuilding.instance.check();IsoCameraMove.follow(null);GUID.instance.facedQList.gameObject.SetActive(false);break;
			// The three level-up steps grant experience directly (48, 48, then 85) so the player
			// levels during the tutorial.
			case TranStateNums.LEVELUP_1:GUID.instance.traningWindow.visible=false; TArrow.visible=false;PlayerItems.AddItem("experience",48,null,false,true);break;
			case TranStateNums.LEVELUP_2:GUID.instance.traningWindow.visible=false; TArrow.visible=false;PlayerItems.AddItem("experience",48,null,false,true);break;
			case TranStateNums.LEVELUP_3:GUID.instance.traningWindow.visible=false; TArrow.visible=false;PlayerItems.AddItem("experience",85,null,false,true);break;
			// Hides the guide tourist and counts garden beds in the SOW state; the last one found
			// becomes the arrow target and the count becomes the number of harvests needed. With
			// three sown beds, callNedded is 3 and the third ENTITY_HARVEST moves to HARVEST_3.
			case TranStateNums.HARVEST_1:
				(EntityWharf.getTourist(emilyFace)).gameObject.SetActive(false);
				GUID.instance.traningWindow.Button.SetActive(false);
				count=0;
				targetEslist=PlayerEntities.getEnteties("garden_bed");
				foreach (EntityGardenBed ege in targetEslist){if (ege.currentState.plaintState==PlaintState.SOW) {targetEs=ege; targetObject=ege.gameObject; count++;}}
				// The handler is attached before SetTarget so it is ready when the camera reports
				// arrival; it detaches itself after one call.
				if (targetObject) {TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetObject);}
				callCounter = 0;
				callNedded = count;
				break;
			case TranStateNums.HARVEST_2:
				targetEslist=PlayerEntities.getEnteties("garden_bed");
				// Arrow path from each bed to a point near the seed menu; Reverse makes the menu
				// point first and the beds follow in reverse discovery order.
				foreach (EntityGardenBed ege in targetEslist) points.Add(TArrow.ConvertCoord(ege.gameObject.transform.position));
				points.Add(TArrow.GetSeedCoord(-1.2f,0.4f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HARVEST_3: GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();break;
			case TranStateNums.HARVEST_FAIL: Control.instance.closeAllInterfaces();TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(true);break;
			case TranStateNums.PLANTSEED_1:
				count=0;
				// Mirror of HARVEST_1: here the beds not in SOW are the ones to plant, and their
				// count sets callNedded.
				foreach (EntityGardenBed ege in PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>())if (ege.currentState.plaintState !=PlaintState.SOW) {targetEs=ege; targetObject=ege.gameObject; count++;}
				if (targetObject){TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetObject);}
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			case TranStateNums.PLANTSEED_2:
				foreach (EntityGardenBed ege in PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>()) points.Add(TArrow.ConvertCoord(ege.gameObject.transform.position));
				points.Add(TArrow.GetSeedCoord(-1f,-0.5f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PLANTSEED_3: GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();break;
			case TranStateNums.PLANTSEED_FAIL:Control.instance.closeAllInterfaces();TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(true);break;
			// Each bakery step targets the first "bakery" entity; getEnteties must return at least
			// one or indexing [0] throws.
			case TranStateNums.BAKE_1A: targetEs=PlayerEntities.getEnteties("bakery")[0];targetObject=targetEs.gameObject; TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			// Points at the ruby icon in the task menu rather than a world object, so GUI
			// coordinates are used.
			case TranStateNums.BAKE_1B: points.Clear(); points.Add(TArrow.ConvertGUICoord(Control.instance.taskMenu.rubyIcon.gameObject.transform.position)); TArrow.PlayAnim(points,true);break;
			case TranStateNums.BAKE_1C:Control.instance.closeAllInterfaces(); targetEs=PlayerEntities.getEnteties("bakery")[0];targetObject=targetEs.gameObject; TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.BAKE_2:Control.instance.closeAllInterfaces(); targetEs=PlayerEntities.getEnteties("bakery")[0];targetObject=targetEs.gameObject; TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			// A two-point arrow from the item menu to a spot offset 600 by 200 from it, showing a
			// drag gesture.
			case TranStateNums.BAKE_3: points.Add(TArrow.GetSeedCoord(-1.1f,-0.4f));points.Add(TArrow.GetSeedCoord(-1f,-0.5f)+new Vector3(600f,200f));TArrow.PlayAnim(points,false);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.BAKE_4: GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();break;
			// Sends the mob "v_mexico_mob_1" along its path toward "two" with waiting and
			// reversing disabled and a very short pause, so it arrives without stalling.
			case TranStateNums.MOB_1: targetEs=Mobs.getMob("v_mexico_mob_1"); Pather p=targetEs.GetComponent<Pather>(); p.moveTo("two");p.reverseMoving=false;p.waitTraining=false;p.curPause=0.01f; TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(true);break;
			// Follows the mob and subscribes AtPositionEvent without setting waitFlag, so arrival
			// only disables input and unsubscribes; no arrow is drawn. MOB_COME advances this
			// step.
			case TranStateNums.MOB_2: GUID.instance.traningWindow.faceInit("v_mexico_mob_1");targetEs=Mobs.getMob("v_mexico_mob_1"); IsoCameraMove.follow(targetEs.gameObject);IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.MOB_3:
				GUID.instance.traningWindow.faceInit("fermer");
				targetEs=Mobs.getMob("v_mexico_mob_1");
				targetObject=targetEs.gameObject;
				// Overwrites the mob's current request to exactly one "batton" with a drop of
				// exactly one item, so the tutorial sale has fixed numbers. Assumes the "wait"
				// state has at least one required and one drop item.
				targetEs.ChangeState("wait");
				targetEs.currentState.requiredItems[0].typeName="batton";
				targetEs.currentState.requiredItems[0].count=1;
				targetEs.currentState.dropItems[0].maxCount=1;
				targetEs.currentState.dropItems[0].minCount=1;
				TArrow.waitFlag=true;
				shift=new Vector3(0,50);
				IsoCameraMove.follow(targetEs.gameObject);
				IsoCameraMove.cameraAtPosition+=AtPositionEvent;
				IsoCameraMove.SetTarget(targetEs.texturedObject);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.MOB_4: GUID.instance.traningWindow.Button.SetActive(false);points.Add(TArrow.ConvertGUICoord(GUID.instance.questWindow.butSell.gameObject.transform.position)); TArrow.PlayAnim(points,true);IsoCameraMove.follow(null);break;
			case TranStateNums.MOB_5:GUID.instance.traningWindow.faceInit("v_mexico_mob_1");GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;break;
			case TranStateNums.PET_1:
				count=0;
				// Counts ready bees; the last one becomes the target and the count sets how many
				// collections PET_2 waits for.
				targetEslist=PlayerEntities.getEnteties("bee","ready");
				foreach (EntityBase entity in targetEslist){targetEs=entity; count++;}
				if (targetEs){targetObject=targetEs.gameObject;TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);}
				GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			case TranStateNums.PET_2:
				GUID.instance.traningWindow.faceInit("fermer");
				fl=false;
				targetEslist=PlayerEntities.getEnteties("bee","ready");
				// The arrow starts at each bee's textured object here, while PET_FAIL uses the
				// bee's own transform.
				foreach (EntityAnimal animal in targetEslist) points.Add(TArrow.ConvertCoord(animal.texturedObject.transform.position));
				points.Add(TArrow.GetSeedCoord(-1.2f,0.4f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PET_3: GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();break;
			case TranStateNums.PET_FAIL:
				targetEslist=PlayerEntities.getEnteties("bee","ready");
				foreach (EntityAnimal animal in targetEslist) points.Add(TArrow.ConvertCoord(animal.gameObject.transform.position));
				points.Add(TArrow.GetSeedCoord(-1.2f,0.4f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PETBUY_1: points.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position)+new Vector3(100f,0f));TArrow.PlayAnim(points,true);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.PETBUY_2:
				// The arrow sits at the right edge of the shop panel: screen width scaled by the
				// UI root's pixelSizeAdjustment minus DragButton.panelWidth, at the height of the
				// "animal" tab. The loop stops at the first matching tab.
				foreach (ShopTab tab in Shop.instance.GetComponentsInChildren<ShopTab>()) if (tab.pageName.ToLower()=="animal"){points.Add(new Vector3(Screen.width*UIRoot.list[0].pixelSizeAdjustment-DragButton.panelWidth,TArrow.ConvertGUICoord(tab.gameObject.transform.position).y));TArrow.PlayAnim(points,true);break;}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PETBUY_3:
				// First bee item with a visible count label, then a point 120 above the first
				// hive, forming a drag path; an empty hive list would throw on [0].
				foreach(ShopItem item in Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>()) if (item.countLabel.gameObject.activeSelf && item.type.name=="bee"){points.Add(TArrow.ConvertGUICoord(item.gameObject.transform.position));break;}
				targetEslist=PlayerEntities.getEnteties("hive");
				points.Add(TArrow.ConvertCoord(targetEslist[0].gameObject.transform.position)+new Vector3(0,120f));
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.PETBUY_4:GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();Shop.instance.visible=false;break;
			case TranStateNums.FEED_1:
				count=0;
				targetEslist=PlayerEntities.getEnteties("bee","idle");
				// Only idle bees in the EMPTY state need feeding; their count becomes callNedded.
				foreach (EntityAnimal animal in targetEslist) if (animal.currentState.plaintState==PlaintState.EMPTY) {targetObject=animal.gameObject; count++;}
				if (targetObject){TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetObject);}
				GUID.instance.traningWindow.Button.SetActive(false);
				callCounter = 0;
				callNedded = count;
				break;
			case TranStateNums.FEED_2:
				fl=false;
				// Builds the arrow path from every empty animal; the flag is set when some animal
				// is READY but is not read afterward.
				foreach (EntityAnimal animal in PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>()){if (animal.WhoAmI==EntityTypes.ANIMAL && animal.currentState.plaintState==PlaintState.EMPTY) points.Add(TArrow.ConvertCoord(animal.gameObject.transform.position)); else if (animal.WhoAmI==EntityTypes.ANIMAL && animal.currentState.plaintState==PlaintState.READY) fl=true;}
				points.Add(TArrow.GetSeedCoord(-1.2f,0.4f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.FEED_3: GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();break;
			case TranStateNums.FEED_FAIL:
				fl=false;
				foreach (EntityAnimal animal in PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>()){if (animal.WhoAmI==EntityTypes.ANIMAL && animal.currentState.plaintState==PlaintState.EMPTY) points.Add(TArrow.ConvertCoord(animal.gameObject.transform.position));else if (animal.WhoAmI==EntityTypes.ANIMAL && animal.currentState.plaintState==PlaintState.READY) fl=true;}
				points.Add(TArrow.GetSeedCoord(-1.2f,0.4f));
				points.Reverse();
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			// Rebuilds the first quest as one honey and two corn for 3 experience and 7 coin, then
			// refreshes the desk and item listeners so the fixed order shows up.
			case TranStateNums.CAR_0:
				Quests.instance.fillQuests();
				Quests.quests[0].requiredItems.Clear();
				Quests.quests[0].requiredItems.Add(new QuestItem("honey",1));
				Quests.quests[0].requiredItems.Add(new QuestItem("corn",2));
				Quests.quests[0].rewardItems.Clear();
				Quests.quests[0].addReward("experience",3);
				Quests.quests[0].addReward("coin",7);
				Quests.instance.fillQuests();
				DeskBuilding.instance.check();
				PlayerItems.callEvent();
				GUID.instance.traningWindow.Button.SetActive(true);
				GUID.instance.traningWindow.faceInit("fermer");
				break;
			// The desk arrow is offset by (50, 180) through shift, applied once when the camera
			// arrives.
			case TranStateNums.CAR_1: targetObject=DeskBuilding.instance.gameObject;TArrow.waitFlag=true;shift=new Vector3(50,180);IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			// Drag path from the first item on the delivery board to the car icon.
			case TranStateNums.CAR_2: points.Add(TArrow.ConvertGUICoord(BoardDelivery.instance.itemsContainer.GetComponentInChildren<DragDropItem>().transform.position));points.Add(TArrow.ConvertGUICoord(BoardDelivery.instance.carIcon.transform.position));TArrow.PlayAnim(points,false);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.CAR_3:IsoCameraMove.follow(GUID.instance.Car.gameObject);TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.CAR_4:IsoCameraMove.follow(null);targetObject=GUID.instance.Car.gameObject; TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetObject.GetComponent<EntityBase>().texturedObject);GUID.instance.traningWindow.Button.SetActive(false);GUID.instance.traningWindow.faceInit("fermer");break;
			// Grants one "metal" tied to the car object when the car step completes.
			case TranStateNums.CAR_5:GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;PlayerItems.AddItem("metal",1,GUID.instance.Car.gameObject,false,true);break;
			case TranStateNums.BUILD_1:
				EntityYard coop = PlayerEntities.instance.GetComponentInChildren<EntityYard>();
				// Moves the camera to a point 2 units beside the yard so the space for the new
				// building is in view.
				IsoCameraMove.SetTarget(coop.transform.position+new Vector3(2f,0.0f));
				GUID.instance.traningWindow.faceInit("fermer");
				points.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position)+new Vector3(100f,0f));
				TArrow.PlayAnim(points,true);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_2:
				foreach (ShopTab tab in Shop.instance.GetComponentsInChildren<ShopTab>()) if (tab.pageName.ToLower()=="craft"){points.Add(new Vector3(Screen.width*UIRoot.list[0].pixelSizeAdjustment-DragButton.panelWidth,TArrow.ConvertGUICoord(tab.gameObject.transform.position).y));TArrow.PlayAnim(points,true);break;}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_3:
				foreach(ShopItem item in Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>()) if (item.countLabel.gameObject.activeSelf){points.Add(TArrow.ConvertGUICoord(item.gameObject.transform.position));break;}
				// Drops the arrow 450 by 50 off the "coop" yard, the spot to place the purchased
				// building.
				foreach(EntityYard yard in PlayerEntities.instance.GetComponentsInChildren<EntityYard>()) if (yard.name=="coop") {points.Add(TArrow.ConvertCoord(yard.gameObject.transform.position)+new Vector3(450f,50f));break;}
				TArrow.PlayAnim(points,false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_4:GUID.instance.traningWindow.Button.SetActive(true);TArrow.visible=false;Control.instance.closeAllInterfaces();Shop.instance.visible=false;break;
			// Targets the first "food_processor", the building bought in BUILD_3.
			case TranStateNums.BOOST_1: targetEs=PlayerEntities.getEnteties("food_processor")[0];targetObject=targetEs.gameObject; TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.BOOST_2: points.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position)+new Vector3(150f,0));TArrow.PlayAnim(points,true);GUID.instance.traningWindow.Button.SetActive(false);break;
			// Hidden flowers are generated for the tutorial here; the following three steps each
			// point at the object returned by GetHob, and HIDDEN_HIT advances one step per hit.
			case TranStateNums.FLOWERS_1:GUID.instance.traningWindow.faceInit(emilyFace);GUID.instance.traningWindow.Button.SetActive(true);FlowersProcessor.GenerateForTraning();break;
			case TranStateNums.FLOWERS_2:
			case TranStateNums.FLOWERS_3:
			case TranStateNums.FLOWERS_4:
				if (mCurState==TranStateNums.FLOWERS_2)GUID.instance.traningWindow.faceInit("fermer");
				if (mCurState==TranStateNums.FLOWERS_3)GUID.instance.traningWindow.faceInit(emilyFace);
				GUID.instance.traningWindow.Button.SetActive(false);
				targetObject=FlowersProcessor.GetHob();
				TArrow.waitFlag=true;
				IsoCameraMove.cameraAtPosition+=AtPositionEvent;
				IsoCameraMove.SetTarget(targetObject);
				break;
			case TranStateNums.VILLA_1: EntityBase village=Sections.GetEntity<EntityBase>("v_mexico");IsoCameraMove.SetTarget(village.gameObject);TArrow.visible=false;GUID.instance.traningWindow.faceInit(emilyFace);GUID.instance.traningWindow.Button.SetActive(true);break;
			case TranStateNums.VILLA_2:TArrow.visible=false;GUID.instance.traningWindow.faceInit("fermer");GUID.instance.traningWindow.Button.SetActive(true);break;
			case TranStateNums.VILLA_3:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(false);
				// Searches for a "Stone" entity with extra filter arguments; if none matches, an
				// error is logged and the step shows no arrow and sets no target.
				EntityBase[] stones=PlayerEntities.getEnteties("Stone",string.Empty,0,2f,0.6f,true);
				if (stones==null || stones.Length<1) {Debug.LogError("stone not found!");}
				else {targetEs=stones[0];targetObject=targetEs.gameObject;TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);}
				break;
			case TranStateNums.VILLA_4: TArrow.visible=false;  break;
			case TranStateNums.VILLA_5:GUID.instance.traningWindow.Button.SetActive(true);break;
			// Targets the first "quarry" entity; CARRIER_4 does the same after the boost.
			case TranStateNums.CARRIER_1:GUID.instance.traningWindow.faceInit("fermer");GUID.instance.traningWindow.Button.SetActive(false);targetEslist=PlayerEntities.getEnteties("quarry");targetEs=targetEslist[0];targetObject=targetEs.gameObject;TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);break;
			case TranStateNums.CARRIER_2: points.Add(TArrow.GetSeedCoord(-1.1f,-0.4f));points.Add(TArrow.GetSeedCoord(-1f,-0.5f)+new Vector3(600f,200f));TArrow.PlayAnim(points,false);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.CARRIER_3:points.Add(TArrow.ConvertGUICoord(TaskMenu.instance.TaskItems.gameObject.transform.position)-new Vector3(100f,0));TArrow.PlayAnim(points,true);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.CARRIER_4: targetEslist=PlayerEntities.getEnteties("quarry");targetEs=targetEslist[0];targetObject=targetEs.gameObject;TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);break;
			case TranStateNums.VILLA_6:
			// Both village steps target "v_mexico"; SetTarget is called twice, first on the object
			// and then on its textured child, with the arrival handler attached only for the
			// second.
			case TranStateNums.VILLA_8: TArrow.visible=false;targetEs=Sections.GetEntity<EntityBase>("v_mexico");targetObject=targetEs.gameObject;IsoCameraMove.SetTarget(targetEs.gameObject);GUID.instance.traningWindow.faceInit("fermer");GUID.instance.traningWindow.Button.SetActive(false);TArrow.waitFlag=true;IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(targetEs.texturedObject);break;
			// Points 150 to the right of the ruby button in the repair window.
			case TranStateNums.VILLA_7: RubyButton ruby=RepairWindow.instance.GetComponentInChildren<RubyButton>();points.Add(TArrow.ConvertGUICoord(ruby.gameObject.transform.position)+new Vector3(150f,0)); TArrow.PlayAnim(points,true);break;
			case TranStateNums.VILLA_7A: points.Add(TArrow.ConvertGUICoord(RepairWindow.instance.buttonOk.gameObject.transform.position)); TArrow.PlayAnim(points,false);break;
			case TranStateNums.VILLA_9: points.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position)+new Vector3(100f,0));TArrow.PlayAnim(points,true);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.HIREJAMES_1: TArrow.visible=false;GUID.instance.traningWindow.faceInit(emilyFace);GUID.instance.traningWindow.Button.SetActive(true);targetEs=Sections.GetEntity<EntityBase>("v_mexico");targetObject=targetEs.gameObject;IsoCameraMove.SetTarget(targetEs.gameObject);break;
			case TranStateNums.HIREJAMES_2:GUID.instance.traningWindow.faceInit("fermer");targetEs=Sections.GetEntity<EntityBase>("v_mexico");targetObject=targetEs.gameObject;points.Add(TArrow.ConvertCoord(targetObject.transform.position));TArrow.PlayAnim(points,false);GUID.instance.traningWindow.Button.SetActive(false);IsoCameraMove.SetTarget(targetEs.gameObject);break;
			case TranStateNums.HIREJAMES_3:  GUID.instance.traningWindow.faceInit("fermer");GUID.instance.traningWindow.Button.SetActive(false);points.Add(TArrow.ConvertGUICoord(VillaWindow.instance.SocialItems[0].gameObject.transform.position));TArrow.visible=true;TArrow.PlayAnim(points,true);break;
			case TranStateNums.HIREJAMES_4: points.Add(TArrow.ConvertGUICoord(GUID.instance.friendsMenu.friendsContainer.getItems()[0].gameObject.transform.position)+new Vector3(0,200));TArrow.PlayAnim(points,false);GUID.instance.traningWindow.Button.SetActive(false);break;
			case TranStateNums.HIREJAMES_5:GUID.instance.traningWindow.Button.SetActive(true);VillaWindow.instance.visible=false; TArrow.visible=false;break;
			// Both ending steps move the camera to the car with extra SetTarget flags and wait for
			// the OK button.
			case TranStateNums.END_FIRST_TRANING_BYE: IsoCameraMove.SetTarget(GUID.instance.Car.gameObject,false,true);GUID.instance.traningWindow.faceInit("fermer");TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(true);break;
			case TranStateNums.END_FIRST_TRANING: IsoCameraMove.SetTarget(GUID.instance.Car.gameObject,false,true);GUID.instance.traningWindow.faceInit(emilyFace);TArrow.visible=false;GUID.instance.traningWindow.Button.SetActive(true);break;
			// A stand-alone step entered from the inactive branch of changeState; it points 150
			// above the wharf, and WHARF_CLICK ends it.
			case TranStateNums.WHARF_TRAINING: Game.Log("Wharf Training"); Control.instance.closeAllInterfaces();GUID.instance.traningWindow.faceInit("fermer");targetObject=EntityWharf.instance.gameObject;TArrow.waitFlag=true;shift=new Vector3(0,150);IsoCameraMove.cameraAtPosition+=AtPositionEvent;IsoCameraMove.SetTarget(EntityWharf.instance.texturedObject);GUID.instance.traningWindow.Button.SetActive(false);break;
			}
			// Any step other than NONE locks general input and logs progress with the step number
			// and name; NONE unlocks input and shows the rate window.
			if (mCurState!=TranStateNums.NONE)
			{
				NerdFlurry.log("Gameplay - Tutorial Part Completed "+(int)mCurState+". "+mCurState.ToString(),NerdFlurry.userCoins()+NerdFlurry.userRubies()+NerdFlurry.totalTime()+NerdFlurry.levTime(),false);
				Control.Disable();
			}
			else
			{
				GUID.instance.showRateWindow();
				Control.Enable();
			}
		}
	}

	/// <summary>
	/// Reports that pAction happened, optionally with its object go, and advances state when it
	/// matches the current step. Returns true for a matching ENTITY_GET_TARGET, for handled
	/// MENU_LEAVE_EMPTY and LEVELUP_HIDE, for the wharf start, and for any action with no case
	/// here; otherwise false.
	/// </summary>
	public static bool changeState(EnableAction pAction,GameObject go=null)
	{
		// Without a player nothing can be checked or saved.
		if (Player.instance==null) return false;
		if (!active)
		{
			// While inactive, the only way in is the wharf tutorial: the player must be exactly at
			// EntityWharf.LEVEL_TO_OPEN, on their own farm, and have just closed the level-up
			// window or returned from friends.
			if (Player.instance.level==EntityWharf.LEVEL_TO_OPEN)
			{
				if (pAction==EnableAction.LEVELUP_HIDE || pAction==EnableAction.FRIENDS_GO_HOME)
				{
					if (Profile.MyFarm)
					{
						state=TranStateNums.WHARF_TRAINING; return true;
					}
				}
			}
			return false;
		}
		Game.Log("TO state "+ pAction.ToString());
		switch (pAction)
		{
		// Restarts from the saved step, mapped through resume.
		case EnableAction.TO_TRAIN_FOLLOW: resume((TranStateNums)Player.instance.tutstep);break;
		case EnableAction.TO_SHOW_COMIX:
		// The comic sequence advances one enum step at a time until COMIX_LEAVE, which jumps to
		// HARVEST_1.
		case EnableAction.TO_TRAIN_STOP:if (state==TranStateNums.COMIX_LEAVE) state=TranStateNums.HARVEST_1;else state=state+1;break;
		case EnableAction.ENTITY_PLANT:
			// With callNedded at zero the step advances on the first event; otherwise it advances
			// when callCounter reaches callNedded. The same counting covers planting and feeding.
			if (state==TranStateNums.PLANTSEED_2 || state==TranStateNums.PLANTSEED_FAIL){if(callNedded==0 || ++callCounter>=callNedded){state=TranStateNums.PLANTSEED_3;}}
			else if (state==TranStateNums.FEED_2 || state==TranStateNums.FEED_FAIL){if(callNedded==0 || ++callCounter>=callNedded){state=TranStateNums.FEED_3;}}
			break;
		case EnableAction.TOWNSHOP_BUY: state=TranStateNums.VILLA_7A;break;
		case EnableAction.TOWNSHOP_SHOW: if (state==TranStateNums.HIREJAMES_2) state=TranStateNums.HIREJAMES_3;break;
		case EnableAction.FRIENDS_OPEN: if (state==TranStateNums.HIREJAMES_3) state=TranStateNums.HIREJAMES_4;break;
		case EnableAction.ENTITY_HARVEST:
			// Harvesting counts toward HARVEST and PET steps; in VILLA_4 a single harvest is
			// enough.
			if (state==TranStateNums.HARVEST_2 || state==TranStateNums.HARVEST_FAIL){if(callNedded==0 || ++callCounter>=callNedded)state=TranStateNums.HARVEST_3;}
			else if (state==TranStateNums.PET_2 || state==TranStateNums.PET_FAIL) {if(callNedded==0 || ++callCounter>=callNedded)state=TranStateNums.PET_3;}
			else if (state==TranStateNums.VILLA_4) state=TranStateNums.VILLA_5;
			break;
		// state + 1 depends on the TranStateNums declaration order; reordering enum members
		// changes these transitions.
		case EnableAction.HIDDEN_HIT:state=state+1;break;
		// Does not change the step; it only confirms the picked object is the current target.
		case EnableAction.ENTITY_GET_TARGET:if (targetObject!=null && go==targetObject) return true;break;
		// Opening the seed or item menu on the target moves each pointing step to its menu step.
		case EnableAction.ENTITY_SEED_SHOW:
			switch (state)
			{
			case TranStateNums.HARVEST_1:state=TranStateNums.HARVEST_2;break;
			case TranStateNums.PLANTSEED_1:state=TranStateNums.PLANTSEED_2;break;
			case TranStateNums.BAKE_1A:state=TranStateNums.BAKE_1B;break;
			case TranStateNums.BAKE_2:state=TranStateNums.BAKE_3;break;
			case TranStateNums.PET_1:state=TranStateNums.PET_2;break;
			case TranStateNums.FEED_1:state=TranStateNums.FEED_2;break;
			case TranStateNums.VILLA_3:state=TranStateNums.VILLA_4;break;
			case TranStateNums.CARRIER_1:state=TranStateNums.CARRIER_2;break;
			}
			break;
		// Two separate ifs: a mob arriving in MOB_2 goes to MOB_3, and in MOB_FOLLOW to COMIX_HI.
		case EnableAction.MOB_COME: if (state==TranStateNums.MOB_2) state=TranStateNums.MOB_3;if (state==TranStateNums.MOB_FOLLOW) state=TranStateNums.COMIX_HI;break;
		case EnableAction.CAM_AT_PLACE: if (state==TranStateNums.MOB_2) IsoCameraMove.follow(Mobs.getMob("v_mexico_mob_1").gameObject);break;
		case EnableAction.MENU_LEAVE_ACTIVE: if (state==TranStateNums.BAKE_3) state=TranStateNums.BAKE_4;else if (state==TranStateNums.CARRIER_2) state=TranStateNums.CARRIER_3;break;
		case EnableAction.MENU_LEAVE_EMPTY:
			// Closing a menu without using it switches to the FAIL variant of the step, whose
			// setup replays the arrow; VILLA_4 is reassigned to itself only to rerun its setup.
			if (state==TranStateNums.HARVEST_2 || state==TranStateNums.HARVEST_FAIL){state=TranStateNums.HARVEST_FAIL;return true;}
			else if (state==TranStateNums.PLANTSEED_2 || state==TranStateNums.PLANTSEED_FAIL) {state=TranStateNums.PLANTSEED_FAIL;return true;}
			else if (state==TranStateNums.PET_2 || state==TranStateNums.PET_FAIL) {state=TranStateNums.PET_FAIL;return true;}
			else if (state==TranStateNums.FEED_2 || state==TranStateNums.FEED_FAIL) {state=TranStateNums.FEED_FAIL;return true;}
			else if (state==TranStateNums.VILLA_4 ) {state=TranStateNums.VILLA_4;return true;}
			break;
		case EnableAction.LEVELUP_HIDE:state=state+1;return true;
		case EnableAction.ENTITY_PLACED_DOCK:if (state==TranStateNums.PETBUY_3) state=TranStateNums.PETBUY_4;break;
		case EnableAction.ENTITY_PLACED_BUILD:if (state==TranStateNums.BUILD_3) state=TranStateNums.BUILD_4;break;
		case EnableAction.ENTITY_TIMER_END:
			// A finished food_processor timer skips the rest of the build and boost chapter
			// straight to LEVELUP_3.
			if (go!=null && go.name.ToLower()=="food_processor") if (state==TranStateNums.BUILD_4 || state==TranStateNums.BOOST_1 || state==TranStateNums.BOOST_2) state = TranStateNums.LEVELUP_3;
			if (state==TranStateNums.VILLA_9) state = TranStateNums.HIREJAMES_1;
			break;
		case EnableAction.ENTITY_BOOST: if (state==TranStateNums.BAKE_1B) state=TranStateNums.BAKE_1C;else if (state==TranStateNums.BOOST_2) state = TranStateNums.LEVELUP_3;else if (state==TranStateNums.CARRIER_3) state = TranStateNums.CARRIER_4;break;
		// Expects go to be set, since its name is read.
		case EnableAction.ENTITY_DROP: if (go.name=="bakery" && state==TranStateNums.BAKE_1B) state=TranStateNums.BAKE_1C;break;
		case EnableAction.ENTITY_DROP_TABLE: if (state==TranStateNums.BAKE_1C) state=TranStateNums.LEVELUP_1;if (state==TranStateNums.CARRIER_4) state=TranStateNums.VILLA_6;break;
		case EnableAction.FRIENDS_INIT: if (state==TranStateNums.HIREJAMES_4) state=TranStateNums.HIREJAMES_5;break;
		case EnableAction.MOB_QUEST_OPEN: if (state==TranStateNums.MOB_3) state=TranStateNums.MOB_4;break;
		case EnableAction.MOB_SALE: if (state==TranStateNums.MOB_4) state=TranStateNums.MOB_5;break;
		case EnableAction.CAR_SEND:if (state==TranStateNums.CAR_2) state=TranStateNums.CAR_3;break;
		case EnableAction.CAR_DESK_OPEN:
		case EnableAction.CAR_CLICK:if (state==TranStateNums.CAR_1) state=TranStateNums.CAR_2;if (state==TranStateNums.CAR_4) state=TranStateNums.CAR_5;break;
		case EnableAction.CAR_COME:if (state==TranStateNums.CAR_3) state=TranStateNums.CAR_4;break;
		case EnableAction.SHOP_OPEN:
		case EnableAction.SHOP_PAGE_SWITCH:
			// Expects go to carry a Shop component; the page check uses Shop.currentPage with the
			// upper case names used in isEnabled.
			Shop shop=go.GetComponent<Shop>();
			if (shop)
			{
				if (state==TranStateNums.PETBUY_1) state=TranStateNums.PETBUY_2;
				else if (state==TranStateNums.PETBUY_2 && shop.currentPage=="ANIMAL")state=TranStateNums.PETBUY_3;
				else if (state==TranStateNums.BUILD_1) state=TranStateNums.BUILD_2;
				else if (state==TranStateNums.BUILD_2 && shop.currentPage=="CRAFT") state=TranStateNums.BUILD_3;
			}
			break;
		case EnableAction.ENTITY_TIMER_SHOW:if (state==TranStateNums.BOOST_1) state = TranStateNums.BOOST_2;else if (state==TranStateNums.BUILD_3) {state=TranStateNums.BUILD_4;}else if (state==TranStateNums.VILLA_8) {state=TranStateNums.VILLA_9;}break;
		case EnableAction.TOWNSHOP_REPAIR:if (state==TranStateNums.VILLA_7A) {state=TranStateNums.VILLA_8;}break;
		case EnableAction.TOWNSHOP_ADDWORKER:if (state==TranStateNums.HIREJAMES_4) state=TranStateNums.HIREJAMES_5;break;
		// The OK button leaves TRANLOAD for loadState, ends the tutorial from END_FIRST_TRANING
		// and regenerates hidden objects, sends a FAIL step back to its _1 step, and otherwise
		// moves to the next enum member.
		case EnableAction.TRANING_OK:if (state==TranStateNums.TRANLOAD) state=loadState; else if (state==TranStateNums.END_FIRST_TRANING) {state=TranStateNums.NONE; HiddenObjectProcessor.instance.Regenerate(false);} else if (state==TranStateNums.HARVEST_FAIL) state =TranStateNums.HARVEST_1; else if (state==TranStateNums.PLANTSEED_FAIL) state =TranStateNums.PLANTSEED_1; else state=state+1;break;
		case EnableAction.WHARF_CLICK: if (state==TranStateNums.WHARF_TRAINING) state=TranStateNums.NONE;break;
		case EnableAction.TOWNSHOP_REP_SHOW: if (state==TranStateNums.VILLA_6) state=TranStateNums.VILLA_7;break;
		default:return true;
		}
		return false;
	}

	/// <summary>
	/// Forces the tutorial off through NONE so input is re-enabled and the camera stops following.
	/// </summary>
	public static void Stop() {state = TranStateNums.NONE;IsoCameraMove.follow(null);}

	/// <summary>
	/// Camera arrival handler. When a step set waitFlag, it draws a single arrow at the arrived
	/// object's screen position plus shift, then clears shift and waitFlag. It always disables
	/// input and unsubscribes itself, so each subscription handles one arrival.
	/// </summary>
	public static void AtPositionEvent(GameObject go,bool needShowMenu,bool pMoving)
	{
		if (TArrow.waitFlag) {List<Vector3> points=new List<Vector3>();points.Add(TArrow.ConvertCoord(go.transform.position)+shift);shift=Vector3.zero;TArrow.PlayAnim(points,false);TArrow.waitFlag=false;}
		Control.Disable();
		IsoCameraMove.cameraAtPosition-=AtPositionEvent;
	}

	/// <summary>
	/// Maps a saved tutstep to the first step of its chapter by comparing its integer value against
	/// ascending bounds, so a partly done chapter restarts from its beginning. A saved value of 27
	/// is not below 26 but is below 30, so the tutorial resumes at PETBUY_1. Values of 75 and above
	/// go to END_FIRST_TRANING_BYE. The bounds must follow the TranStateNums numbering.
	/// </summary>
	public static void resume(TranStateNums pState)
	{
		if ((int)pState<13) state=TranStateNums.TRAIN_FOLLOW;
		else if ((int)pState<16) state=TranStateNums.PLANTSEED_1;
		else if ((int)pState<23) state=TranStateNums.BAKE_2;
		else if ((int)pState<26) state=TranStateNums.PET_1;
		else if ((int)pState<30) state=TranStateNums.PETBUY_1;
		else if ((int)pState<33) state=TranStateNums.FEED_1;
		else if ((int)pState<38) state=TranStateNums.BUILD_1;
		else if ((int)pState<40) state=TranStateNums.BOOST_1;
		else if ((int)pState<45) state=TranStateNums.FLOWERS_1;
		else if ((int)pState<49) state=TranStateNums.VILLA_1;
		else if ((int)pState<54) state=TranStateNums.CARRIER_1;
		else if ((int)pState<59) state=TranStateNums.VILLA_5;
		else if ((int)pState<64) state=TranStateNums.HIREJAMES_1;
		else if ((int)pState<68) state=TranStateNums.CAR_0;
		else if ((int)pState<70) state=TranStateNums.CAR_4;
		else if ((int)pState<75) state=TranStateNums.MOB_1;
		else state=TranStateNums.END_FIRST_TRANING_BYE;
	}
}
