/*
 * Runs a repeating ship cycle at the wharf building. The ship waits SHIP_ARRIVAL_TIMER seconds to
 * arrive, stays SHIP_STAYING_TIMER seconds while tourists offer tasks, then leaves and the cycle
 * starts again. Once isLoaded is set, FixedUpdate drives UpdateCurrentTimerAndStates, which
 * compares Clocks.time with nextArrivalTime and nextEscapeTime and switches ShipController states
 * and tourist visibility. LoadParameters restores the timers and per-tourist done flags, then
 * UpdateWharfNextTimers catches the cycle up to the current time. OnLevelUp starts the first cycle
 * at LEVEL_TO_OPEN, and MakeTask sends the ship away early once every tourist is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EntityWharf : EntityBase {

	/// <summary>
	/// WAITING counts down to the ship's arrival; TASK is the docked period in which tourists'
	/// tasks can be done.
	/// </summary>
	enum WharfState {WAITING = 0, TASK = 1}

	private const long SHIP_ARRIVAL_TIMER = 21600;
	private const long SHIP_STAYING_TIMER = 21600;
	public static EntityWharf instance;
	public EntityTourist[] myTourists;
	public bool[] touristsTaskDone;
	public const int LEVEL_TO_OPEN = 15;
	/// <summary>
	/// Seconds into a phase before a ship not yet in that phase's state is forced to AWAY or STOP
	/// in UpdateCurrentTimerAndStates.
	/// </summary>
	private const int SHIP_FLOW_TIME = 25;
	/// <summary>
	/// The departure warning is queued only while more than this many seconds, and fewer than
	/// TIME_TO_NOTIFY, remain; the coroutine then waits this long before showing it.
	/// </summary>
	private const float MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE = 60;
	private const long TIME_TO_NOTIFY = 1800;
	WharfState wharfState;
	bool isLoaded;
	bool isUserNotifiedAdoutShipDeparture = false;
	public bool showArrivalNotification;
	/// <summary>
	/// long.MinValue marks a cycle that was never scheduled; OnLevelUp and Serialize test for it.
	/// </summary>
	long nextArrivalTime = long.MinValue;
	long nextEscapeTime = long.MinValue;
	public bool isTask {
		get {
			if (wharfState == WharfState.TASK) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// touristsTaskDone is indexed by the myTourists index, so it needs at least as many entries as
	/// myTourists.
	/// </summary>
	private void ResetTask() {
		for (int i = 0; i < myTourists.Length; i++) {
			touristsTaskDone[i] = false;
			myTourists[i].execQuest(true);
		}

	}

	/// <summary>
	/// Marks the given tourist done, then recounts all flags. Once every tourist is done, the
	/// reward window opens and nextEscapeTime becomes now, so the next FixedUpdate departs the
	/// ship. A tourist not in myTourists only triggers the recount.
	/// </summary>
	public void MakeTask(EntityTourist tourist) {
		int iCount = 0;
		for (int i = 0; i < myTourists.Length; i++) {
			if (tourist == myTourists[i]) {
				touristsTaskDone[i] = true;
			}
			if (touristsTaskDone[i]) {
				iCount++;
			}
		}
		if (iCount == myTourists.Length) {
			GUID.instance.wharfRewardWindow.visible = true;
			nextEscapeTime = Clocks.time;
		}
	}

	public void GetReward() {
		PlayerItems.AddItem("metal", 1, gameObject);
		PlayerItems.AddItem("icon_saw", 1, gameObject);
		PlayerItems.AddItem("icon_pick", 1, gameObject);
		PlayerItems.AddItem("icon_axe", 1, gameObject);
		PlayerItems.AddItem("icon_shovel", 1, gameObject);
	}

	public static GameObject GetGameObject() {
		return EntityWharf.instance.gameObject;
	}

	public override void AfterWake() {
		WhoAmI = EntityTypes.BUILDING;
		ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
		SwitchTourists(false, false, true);
	}

	public override void Show() {
		if (texturedObject!= null && !texturedObject.activeSelf ) {
			texturedObject.SetActive(true);
		}
	}

	public override void Hide() {
		if (texturedObject != null && texturedObject.activeSelf ) {
			texturedObject.SetActive(false);
		}
	}

	/// <summary>
	/// The timers are stored as strings. Either timer being present sets isLoaded, so
	/// UpdateWharfNextTimers reconciles the saved cycle instead of scheduling a new one.
	/// </summary>
	public override void LoadParameters(JSONObject data) {
		if (data.HasField("ID")) {
			ID = (int) data.GetField ("ID").n;
		}

		if (data.HasField ("na")) {
			nextArrivalTime = long.Parse(data.GetField ("na").str);
			isLoaded = true;
		}

		if (data.HasField ("ne")) {
			nextEscapeTime = long.Parse(data.GetField ("ne").str);
			isLoaded = true;
		}
		
		// Flags are read from keys t0, t1 and so on, matching Serialize; a missing key keeps its
		// current value.
		for (int i = 0; i < touristsTaskDone.Length; i++) {
			string touristState = "t" + i.ToString();
			
			if (data.HasField (touristState)) {
				touristsTaskDone[i] = bool.Parse (data.GetField (touristState).str);
			}
		}

		UpdateWharfNextTimers ();
	}

	public override JSONObject Serialize() {
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField ("asset", gameObject.name);
		json.AddField ("ID", ID);
		// Below LEVEL_TO_OPEN only asset and ID are saved, so a later load leaves isLoaded unset.
		if (ISWharfAvailable) {
			// Both timers are written together or not at all, which keeps the MinValue sentinel
			// out of the save.
			if (nextArrivalTime != long.MinValue && nextEscapeTime != long.MinValue) {
				json.AddField("na", nextArrivalTime.ToString());
				json.AddField("ne", nextEscapeTime.ToString());
			}
			
			for (int i = 0; i < touristsTaskDone.Length; i++) {
				json.AddField("t" + i.ToString(), touristsTaskDone[i].ToString());
			}
		}

		return json;
	}

	void Start() {
		lounch();
	}

	/// <summary>
	/// The first wharf to launch becomes the static instance used by GetGameObject, getTourist and
	/// OnShipStop's message.
	/// </summary>
	public override void lounch(bool forcibly = false) {
		if (EntityWharf.instance == null) {
			EntityWharf.instance = this;
		}
		if (currentState == null || currentState.name == string.Empty) {
			ChangeState(defaultState);
		}
	}

	public override PlaintState ActionState() {
		return PlaintState.NONE;
	}

	public override bool setJob(string pName) {
		return false;
	}

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD) {
		return false;
	}

	public override void harvest() {	
	}

	/// <summary>
	/// Paying pulls the arrival to now, so the next WAITING update docks the ship; if RemoveItem
	/// fails, the bank opens on rubies.
	/// </summary>
	public override void boost() {
		if( PlayerItems.RemoveItem("ruby", boostPrice(), gameObject, "boost")) {
			nextArrivalTime = Clocks.time;
		} else {
			GUID.instance.ShowBank("ruby", true, "Wharf");
		}
	}

	/// <summary>
	/// One ruby per full 1800 seconds left, plus one: 5400 seconds left gives 5400/1800 + 1 = 4.
	/// Free during training.
	/// </summary>
	public override int boostPrice() {
		float leftTime = currentTimer;
		if (Training.Active) return 0;
		return (int) (leftTime/1800 + 1);
	}

	public override void ChangeState(string stateName) {
		currentState = GetStateByName(stateName);
		if (currentState != null) {
			// Only the first view of the first situation is played.
			PercentView pView = currentState.situations[0].views[0];
			if (pView != null) {
				playAnimation(pView);
			}
		}
	}

	/// <summary>
	/// With no saved timers, a first cycle is scheduled only if the wharf is open; wharfState stays
	/// at its default, WAITING.
	/// </summary>
	void UpdateWharfNextTimers() {
		if(!isLoaded) {
			if (!this.ISWharfAvailable) {
				return;
			}
			nextArrivalTime = Clocks.time + SHIP_ARRIVAL_TIMER;
			nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
			isLoaded = true;
			return;
		}
		// A deadline is still ahead: an arrival already passed means the ship is docked now.
		if (Clocks.time < nextArrivalTime || Clocks.time < nextEscapeTime) {
			if (Clocks.time >= nextArrivalTime) {
				wharfState = WharfState.TASK;
			} else {
				wharfState = WharfState.WAITING;
				ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
			}
			return;
		}

		// Both deadlines passed while the game was not running, so tasks are reset and the cycle
		// is advanced by whole 43200-second periods.
		ResetTask();
		// Example: 50000 s past nextArrivalTime gives 50000 % 43200 = 6800, so circlingTime =
		// 43200 - 6800 = 36400. The ship arrived 6800 s ago and is docked.
		long circlingTime = SHIP_STAYING_TIMER + SHIP_ARRIVAL_TIMER -
			((Clocks.time - nextArrivalTime) % (SHIP_STAYING_TIMER + SHIP_ARRIVAL_TIMER));
		nextArrivalTime = Clocks.time + circlingTime;
		// In that example 36400 - 21600 = 14800 > 0, so the state is TASK with departure 14800 s
		// ahead. At 30000 s past, circlingTime is 13200, which gives WAITING.
		if (nextArrivalTime - SHIP_ARRIVAL_TIMER > Clocks.time) {
			wharfState = WharfState.TASK;
			nextEscapeTime = nextArrivalTime - SHIP_ARRIVAL_TIMER;
		} else {
			ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
			wharfState = WharfState.WAITING;
			nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
		}
	}

	/// <summary>
	/// Also sets percent as progress through the current phase: 5400 s left while WAITING gives (1
	/// - 5400/21600) * 100 = 75. Returns empty once the deadline has passed.
	/// </summary>
	public override string timeToReady() {
		float leftTime = 0;
		if (wharfState == WharfState.WAITING) {
			leftTime = nextArrivalTime - Clocks.time;
			percent = (1 - leftTime / SHIP_ARRIVAL_TIMER) * 100f;
		} else {
			leftTime = nextEscapeTime - Clocks.time;
			percent = (1 - leftTime / SHIP_STAYING_TIMER) * 100f;
		}
		if (leftTime < 0) {
			return string.Empty;
		}
		return Clocks.secToStr(leftTime);
	}
	
	/// <summary>
	/// Enabling touches only tourists whose task is not done and always puts them in state start.
	/// Disabling touches every tourist, either hiding or deactivating it. In both cases reset
	/// relaunches first.
	/// </summary>
	public void SwitchTourists(bool enable, bool onlyHide = false, bool reset = false) {
		if (enable) {
			for (int i = 0; i < myTourists.Length; i++) {
				if (!touristsTaskDone[i]) {
					myTourists[i].gameObject.SetActive(true);
					if (reset) {
						myTourists[i].lounch(true);
						myTourists[i].ChangeState("start");
					} else {
						myTourists[i].ChangeState("start");
					}

					myTourists[i].Show();
				}
			}
		} else {
			for (int i = 0; i < myTourists.Length; i++) {
				if (reset) {
					myTourists[i].lounch(true);
				}

				if (onlyHide) {
					myTourists[i].Hide();
				} else {
					myTourists[i].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// After a 0.7 s delay, checks one tourist per frame, activating and restarting only those that
	/// are not done and not already active.
	/// </summary>
	public IEnumerator SwitchOnTouristsCoroutine() {
		yield return new WaitForSeconds(.7f);
		for (int i = 0; i < myTourists.Length; i++) {
			if (!touristsTaskDone[i] && !myTourists[i].gameObject.activeSelf) {
				myTourists[i].gameObject.SetActive(true);
				myTourists[i].lounch(true);
				myTourists[i].ChangeState("start");
				myTourists[i].Show();
			}
			yield return null;
		}
	}

	public void OnShipStop() {
		StartCoroutine(this.SwitchOnTouristsCoroutine());
		if (showArrivalNotification) {
            UnityEngine.Debug.Log(Training.Active);
			GUID.instance.messageWindow.init("SHIP_NAME", "WHARF_ARR_MSG", "WHARF_SHOW", instance.gameObject);
			GUID.instance.messageWindow.visible = true;
		}
	}

	/// <summary>
	/// currentTimer set here is what boostPrice charges for.
	/// </summary>
	void UpdateCurrentTimerAndStates() {
		if (wharfState == WharfState.WAITING) {
			currentTimer = nextArrivalTime - Clocks.time;
			// More than SHIP_FLOW_TIME seconds into waiting, a ship not yet AWAY is forced away,
			// and its tourists and tasks are cleared.
			if (ShipController.Instance.GetShipState() != ShipController.ShipState.AWAY && 
              SHIP_ARRIVAL_TIMER - (nextArrivalTime - Clocks.time) > SHIP_FLOW_TIME) {
				SwitchTourists(false, false, false);
				ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
				ResetTask();
			}

			// The escape is counted from the scheduled arrival, not from now, and an open wharf
			// window is closed.
			if (Clocks.time >= nextArrivalTime) {
				ShipController.Instance.SetShipState(ShipController.ShipState.ARRIVING);
				wharfState = WharfState.TASK;
				nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
				if (GUID.instance.wharfWindow.gameObject.activeSelf) {
					WharfWindow.instance.visible = false;
				}
			}
		} else {
			currentTimer = nextEscapeTime - Clocks.time;
			// More than SHIP_FLOW_TIME seconds into the stay, and before departure, a ship not yet
			// STOP is stopped and unfinished tourists are brought back with reset.
			if (ShipController.Instance.GetShipState() != ShipController.ShipState.STOP && 
              SHIP_STAYING_TIMER - (nextEscapeTime - Clocks.time) > SHIP_FLOW_TIME &&
              nextEscapeTime >= Clocks.time) {
				ShipController.Instance.SetShipState(ShipController.ShipState.STOP);
				SwitchTourists(true, false, true);
			}

			// The next arrival is counted from the escape time; the warning flag is rearmed and
			// tasks are reset.
			if (Clocks.time >= nextEscapeTime) {
				SwitchTourists(false, false, false);
				wharfState = WharfState.WAITING;				
				isUserNotifiedAdoutShipDeparture = false;
				nextArrivalTime = nextEscapeTime + SHIP_ARRIVAL_TIMER;
				ShipController.Instance.SetShipState(ShipController.ShipState.DEPARTURE);
				ResetTask();
				if (GUID.instance.wharfWindow.gameObject.activeSelf) {
					WharfWindow.instance.visible = false;
				}
			}

			// Example: 1000 s before departure the warning is queued once and shown 60 s later;
			// the flag blocks repeats until the next departure.
			long timeToEscape = nextEscapeTime - Clocks.time;
			if (!isUserNotifiedAdoutShipDeparture && 
				timeToEscape > MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE && 
				timeToEscape < TIME_TO_NOTIFY) {
				StartCoroutine(NotifyUserAboutDeparture());
				isUserNotifiedAdoutShipDeparture = true;
			}
		}
	}

	private IEnumerator NotifyUserAboutDeparture() {
		yield return new WaitForSeconds(MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE);
		GUID.instance.messageWindow.init("SHIP_NAME", "WHARF_DEP_MSG", "CLOSE", null);
		GUID.instance.messageWindow.visible = true;
	}

	void FixedUpdate() {
		if (isLoaded) {
			UpdateCurrentTimerAndStates();
		}
	}

	public override void NextState() {
		
	}

	public override bool revert {
		get;
		set;
	}

	public override void stop() {
		
	}

	public override void AttachToParent() {
		
	}

	public override void ChangeViewState(AnimationSituation pSituation) {
		
	}

	public override void placed() {
		this.afterPlaced();
	}

	/// <summary>
	/// Schedules the first cycle only if none was ever scheduled and the level has reached
	/// LEVEL_TO_OPEN.
	/// </summary>
	public void OnLevelUp() {
		if (!this.ISWharfAvailable) {
			return;
		}
		if (nextArrivalTime == long.MinValue) {
			nextArrivalTime = Clocks.time + SHIP_ARRIVAL_TIMER;
			nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
			wharfState = WharfState.WAITING;
			isLoaded = true;
		}
	}

	/// <summary>
	/// In training the boost costs 0, and the arrival is then moved 10 s after now.
	/// </summary>
	public override void OnClick() {
		if (this.ISWharfAvailable) {
			if (Training.Active) {		//for training
				boost();
				nextArrivalTime += 10;
			}
			Training.changeState(EnableAction.WHARF_CLICK);
			GUID.instance.wharfWindow.visible = true;
		} else {
			GUID.instance.closedBuilding(EntityWharf.LEVEL_TO_OPEN, "WHARF_NAME");
		}
	}

	bool ISWharfAvailable {
		get {
			if (Player.instance.level >= LEVEL_TO_OPEN) {
				return true;
			}
			return false;
		}	
	}

	// static get tourist by name
	public static EntityTourist getTourist(string pName) {
		// Matches on the tourist's GameObject name and returns null when none matches.
		foreach (EntityTourist t in instance.myTourists) {
			if (t.name == pName) {
				return t;
			}
		}
		return null;
	}
}
