/*
 * Runs a train station on a repeating cycle of an away period (TRAIN_ARRIVAL_TIMER) followed by a
 * stay (TRAIN_STAYING_TIMER), measured in Clocks.time seconds. LoadParameters restores the
 * deadlines, quest and unlock flag, and UpdateTrainNextTimers reconciles them with the current
 * time. FixedUpdate then calls UpdateCurrentTimerAndStates on each physics step to switch between
 * WAITING and TASK, move TrainController through AWAY, ARRIVING, STOP and DEPARTURE, and build a
 * new quest after each stay. Nothing advances until isLoaded is set, and the station stays closed
 * below LEVEL_TO_OPEN.
 */
using UnityEngine;
using System.Collections;

public class EntityTrain : EntityBase
{
	private const long TRAIN_ARRIVAL_TIMER = 14400; // 4 hours
	private const long TRAIN_STAYING_TIMER = 28800; // 8 hours
	public const int LEVEL_TO_OPEN = 10;
	public static int GetUnlockPrice {get{return 2;}}
	private const int TRAIN_DRIVE_TIME = 25; // seconds
	private const float MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE = 60.0f; // seconds
	private const long TIME_TO_NOTIFY = 1800; // 30 minutes

	private enum TrainStationState {WAITING, TASK}

	/// <summary>
	/// Set by the first train to launch; later ones leave it unchanged.
	/// </summary>
	public static EntityTrain instance;

	private TrainStationState stationState;

	/// <summary>
	/// long.MinValue marks that no schedule exists yet; Serialize and OnLevelUp test for it.
	/// </summary>
	private long nextArrivalTime = long.MinValue;
	private long nextEscapeTime = long.MinValue;

	private bool isLoaded;
	/// <summary>
	/// Limits the departure notice to one per stay; it is cleared when the train leaves.
	/// </summary>
	private bool isUserNotifiedAdoutTrainDeparture;

	public bool isTask {get{
			if(stationState == TrainStationState.TASK)
				return true;
			return false;
		}}
	public bool showArrivalNotification;

	public QuestType quest;
	public bool questIsUnlocked;

	private void ResetTask()
	{
		questIsUnlocked = false;
		quest = Quests.makeNewQuest(gameObject.name);
	}

	/// <summary>
	/// Grants the rewards, takes the required items, and moves the escape time to now, so the next
	/// FixedUpdate ends the stay.
	/// </summary>
	public void DoneQuest()
	{
		for(int i=0; i<quest.rewardItems.Count; i++)
			PlayerItems.AddItem(quest.rewardItems[i].itemName, quest.rewardItems[i].count, gameObject);
		for(int i=0; i<quest.requiredItems.Count; i++)
			PlayerItems.RemoveItem(quest.requiredItems[i].itemName, quest.requiredItems[i].count, instance.gameObject, "trainQuest");
		nextEscapeTime = Clocks.time;
	}
	
	public void GetReward()
	{
	}

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.BUILDING;
		TrainController.Instance.SetTrainState(TrainController.TrainState.AWAY);
		SwitchTourists(false);
	}

	public override void Show()
	{
		if(texturedObject != null && texturedObject.activeSelf == false)
			texturedObject.SetActive(true);
	}
	
	public override void Hide()
	{
		if(texturedObject != null && texturedObject.activeSelf == true)
			texturedObject.SetActive(false);
	}

	/// <summary>
	/// Any saved field sets isLoaded, so UpdateTrainNextTimers reconciles the saved times instead
	/// of starting fresh. Times are stored as strings and parsed back to long.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		if(data.HasField("ID"))
			ID = (int)data.GetField("ID").n;
		if(data.HasField("na")) {
			nextArrivalTime = long.Parse(data.GetField("na").str);
			isLoaded = true;
		}
		if(data.HasField("ne")) {
			nextEscapeTime = long.Parse(data.GetField("ne").str);
			isLoaded = true;
		}
		if(data.HasField("q")) {
			quest = new QuestType(data.GetField("q"), false);
			isLoaded = true;
		}
		if(data.HasField("u")) {
			questIsUnlocked = data.GetField("u").b;
			isLoaded = true;
		}
		UpdateTrainNextTimers();
	}

	public override JSONObject Serialize()
	{
		JSONObject result = new JSONObject(JSONObject.Type.OBJECT);
		
		result.AddField("asset", gameObject.name);
		result.AddField("ID", ID);
		// The schedule and quest are written only when the station is open and both deadlines
		// exist; otherwise only asset and ID are saved, and loading takes the first-start path.
		if(IsTrainStationAvailable && nextArrivalTime != long.MinValue && nextEscapeTime != long.MinValue)
		{
			result.AddField("na", nextArrivalTime.ToString());
			result.AddField("ne", nextEscapeTime.ToString());
			result.AddField("q", quest.serialize(false, false));
			result.AddField("u", questIsUnlocked);
		}
		
		return result;
	}
	
	void Start()
	{
		lounch();
	}
	
	public override void lounch(bool forcibly = false)
	{
		if ( instance == null )
			instance = this;
		
		if ( currentState == null || currentState.name == string.Empty )
		{
			ChangeState(defaultState);
		}
	}
	
	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}
	
	public override bool setJob(string pName)
	{
		return false;
	}

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}

	public override void harvest()
	{
	}

	/// <summary>
	/// Paying the rubies moves the arrival to now; if the removal fails, the bank opens instead.
	/// </summary>
	public override void boost()
	{
		if (PlayerItems.RemoveItem("ruby", boostPrice(), gameObject, "boost"))
		{
			nextArrivalTime = Clocks.time;
		}
		else
		{
			GUID.instance.ShowBank("ruby", true, "Train");
		}
	}
	
	/// <summary>
	/// One ruby per half hour left, plus one, truncated. For example, 4000 seconds gives 4000/1800
	/// + 1 = 3.22, so the price is 3. It is free while training is active.
	/// </summary>
	public override int boostPrice()
	{
		float timeLeft = currentTimer;
		if(Training.Active)
			return 0;
		return (int)(timeLeft/1800f + 1);
	}
		
	public override void ChangeState(string stateName)
	{
		currentState = GetStateByName(stateName);
		if(currentState != null)
		{
			// Plays the first view of the state's first situation.
			PercentView view = currentState.situations[0].views[0];
			if(view != null)
				playAnimation(view);
		}
	}

	private void UpdateTrainNextTimers()
	{
		if ( !isLoaded ) //first start
		{
			if(!IsTrainStationAvailable){
				return;
			}
			nextArrivalTime = Clocks.time + TRAIN_ARRIVAL_TIMER;
			nextEscapeTime = nextArrivalTime + TRAIN_STAYING_TIMER;

			isLoaded = true;
			ResetTask();
		}
		else
		{
			// With a deadline still ahead, the train is at the station once its arrival has passed
			// (the escape is then ahead); before the arrival it is away and the state is WAITING.
			if ( Clocks.time < nextArrivalTime || Clocks.time < nextEscapeTime )
			{
				if (Clocks.time >= nextArrivalTime)
					stationState = TrainStationState.TASK;
				else
				{
					stationState = TrainStationState.WAITING;
					TrainController.Instance.SetTrainState(TrainController.TrainState.AWAY);
				}
			}
			else
			{
				ResetTask();
				// The cycle is 43200 seconds. If 50000 seconds have passed since the saved
				// arrival, 50000 % 43200 = 6800, so sec = 36400. Arrival minus 14400 is then 22000
				// seconds ahead, so the train is staying and leaves in 22000 seconds. An elapsed
				// time of 40000 gives sec = 3200, which is WAITING instead.
				long sec = (TRAIN_ARRIVAL_TIMER+TRAIN_STAYING_TIMER) - (Clocks.time - nextArrivalTime) % (TRAIN_ARRIVAL_TIMER+TRAIN_STAYING_TIMER);
				nextArrivalTime = Clocks.time + sec;
				if(nextArrivalTime - TRAIN_ARRIVAL_TIMER > Clocks.time) {
					stationState = TrainStationState.TASK;
					nextEscapeTime = nextArrivalTime - TRAIN_ARRIVAL_TIMER;
				}
				else {
					TrainController.Instance.SetTrainState(TrainController.TrainState.AWAY);
					stationState = TrainStationState.WAITING;
					nextEscapeTime = nextArrivalTime + TRAIN_STAYING_TIMER;
				}
			}
		}		
	}

	/// <summary>
	/// Sets percent as the elapsed share of the current phase. For example, 3600 seconds left while
	/// waiting gives (1 - 3600/14400) * 100 = 75. A passed deadline returns an empty string.
	/// </summary>
	public override string timeToReady()
	{
		float timeToReady = 0f;
		if(stationState == TrainStationState.WAITING)
		{
			timeToReady = nextArrivalTime - Clocks.time;
			percent = (1f - timeToReady / TRAIN_ARRIVAL_TIMER) * 100f;
		}
		else
		{
			timeToReady = nextEscapeTime - Clocks.time;
			percent = (1f - timeToReady / TRAIN_STAYING_TIMER) * 100f;
		}
		if(timeToReady < 0)
			return string.Empty;
		return Clocks.secToStr(timeToReady);
	}

	public void SwitchTourists(bool enable)
	{
	}

	public void OnTrainStop()
	{
		if (showArrivalNotification && !Training.Active)
		{
			GUID.instance.messageWindow.init("TRAIN_STATION", "TRAIN_ARR_MSG", "WHARF_SHOW", instance.gameObject);
			GUID.instance.messageWindow.visible = true;
		}
	}

	private void UpdateCurrentTimerAndStates()
	{
		if ( stationState == TrainStationState.WAITING )
		{
			currentTimer = nextArrivalTime - Clocks.time;

			if (TrainController.Instance.GetTrainState() != TrainController.TrainState.AWAY)
			{
				// The left side is the time since the away period began; after TRAIN_DRIVE_TIME
				// seconds the controller is set to AWAY.
				if(TRAIN_ARRIVAL_TIMER - (nextArrivalTime - Clocks.time) > TRAIN_DRIVE_TIME)
				{
					SwitchTourists(false);
					TrainController.Instance.SetTrainState(TrainController.TrainState.AWAY);
				}
			}

			if ( Clocks.time >= nextArrivalTime )
			{
				TrainController.Instance.SetTrainState(TrainController.TrainState.ARRIVING);

				stationState = TrainStationState.TASK;
				nextEscapeTime = nextArrivalTime + TRAIN_STAYING_TIMER;
				if(GUID.instance.trainWindow.gameObject.activeSelf)
					TrainWindow.instance.Close();
			}
		}
		else
		{
			currentTimer = nextEscapeTime - Clocks.time;

			if (TrainController.Instance.GetTrainState() != TrainController.TrainState.STOP)
			{
				// TRAIN_DRIVE_TIME seconds after arrival, and before the escape time, the train is
				// set to STOP.
				if(TRAIN_STAYING_TIMER - (nextEscapeTime - Clocks.time) > TRAIN_DRIVE_TIME && nextEscapeTime >= Clocks.time)
				{
					TrainController.Instance.SetTrainState(TrainController.TrainState.STOP);

					SwitchTourists(true);
				}
			}

			if ( Clocks.time >= nextEscapeTime )
			{
				SwitchTourists(false);
				ResetTask();
				
				stationState = TrainStationState.WAITING;
				isUserNotifiedAdoutTrainDeparture = false;
				// The next arrival is counted from the scheduled escape, not from now, so the
				// cycle does not drift.
				nextArrivalTime = nextEscapeTime + TRAIN_ARRIVAL_TIMER;
				TrainController.Instance.SetTrainState(TrainController.TrainState.DEPARTURE);
				ResetTask();
				if(GUID.instance.trainWindow.gameObject.activeSelf)
					TrainWindow.instance.visible = false;
			}

			long timeToDeparture = nextEscapeTime - Clocks.time;
			// The notice is scheduled when between 60 and 1800 seconds remain. The coroutine waits
			// 60 seconds, so the message still appears before departure.
			if (!isUserNotifiedAdoutTrainDeparture && timeToDeparture > MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE && timeToDeparture < TIME_TO_NOTIFY)
			{
				StartCoroutine(NotifyUserAboutDeparture());
				isUserNotifiedAdoutTrainDeparture = true;
			}

		}
	}

	private IEnumerator NotifyUserAboutDeparture()
	{
		yield return new WaitForSeconds(MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE);
		
		GUID.instance.messageWindow.init("TRAIN_STATION", "TRAIN_DEP_MSG", "CLOSE");
		GUID.instance.messageWindow.visible = true;
	}

	void FixedUpdate()
	{
		if (isLoaded) UpdateCurrentTimerAndStates();
	}

	public override void NextState()
	{
	}

	public override bool revert {get;set;}
	public override void stop() {}
	public override void AttachToParent() {}
	public override void ChangeViewState(AnimationSituation pSituation){}
	public override void placed()
	{
		afterPlaced();
	}

	/// <summary>
	/// Schedules the first cycle once the level is reached, unless a schedule already exists.
	/// </summary>
	public void OnLevelUp()
	{
		if(!IsTrainStationAvailable)
			return;

		if ( nextArrivalTime == long.MinValue )
		{
			ResetTask();
			
			nextArrivalTime = Clocks.time + TRAIN_ARRIVAL_TIMER;
			nextEscapeTime = nextArrivalTime + TRAIN_STAYING_TIMER;

			stationState = TrainStationState.WAITING;
			isLoaded = true;
		}
	}

	public override void OnClick()
	{
		if (IsTrainStationAvailable)
		{
			GUID.instance.trainWindow.visible = true;
		}
		else
		{
			GUID.instance.closedBuilding(LEVEL_TO_OPEN, "TRAIN_STATION");
		}
	}
	private bool IsTrainStationAvailable
	{
		get
		{
			if (Player.instance.level >= LEVEL_TO_OPEN)
				return true;
			else
				return false;
		}
	}
}
