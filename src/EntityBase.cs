using System;
using UnityEngine;

/// <summary>
/// Base of every building, plant, animal and visitor. Its states come from the inspector; the
/// current state, its timer and the launch flag are run-time only. currentTimer is an absolute
/// Clocks.time: above 0 a timer runs, 0 means none was started, -1 means it has ended.
/// </summary>
public abstract class EntityBase : MonoBehaviour
{
	public const float cellW = 0.25f;
	public const float cellH = 0.25f;

	/// <summary>
	/// The ID the next woken entity gets. Saved IDs are restored by LoadParameters.
	/// </summary>
	public static int nextID = 1000;

	public EntityStateType[] states = new EntityStateType[0];
	/// <summary>
	/// The jobs the seed menu offers while the entity is empty.
	/// </summary>
	public menuState[] menu = new menuState[0];
	public string defaultState = string.Empty;
	public GameObject texturedObject;
	public StatePlayer player;
	public EntityTypes WhoAmI;
	public bool movable = true;
	/// <summary>
	/// Name of the entity this one grows on or lives in (a fruit's tree), empty for free entities.
	/// </summary>
	public string myBuilding = string.Empty;
	public int territory_id;
	public int stackSlotBase;
	public int StackSlotMax;

	[NonSerialized] public int ID;
	[NonSerialized] public int stackSlotAvail;
	[NonSerialized] public EntityStateType currentState;
	[NonSerialized] public SituationView currentSituation;
	[NonSerialized] public long currentTimer;
	[NonSerialized] public float percent;
	[NonSerialized] public bool lounched;
	[NonSerialized] public bool changed;
	[NonSerialized] public JSONObject serialized;
	[NonSerialized] public bool openMenuOnStateChange;
	[NonSerialized] public bool destroyRigidbody;
	[NonSerialized] public GameObject myBuildingObject;
	[NonSerialized] public ShopItem shopItem;

	protected Transform myTrans;

	void Awake()
	{
		myTrans = transform;

		if (player == null)
		{
			StatePlayer[] players = GetComponentsInChildren<StatePlayer>(true);
			if (players.Length > 0)
				player = players[0];
		}

		ID = nextID++;
		stackSlotAvail = stackSlotBase;

		AfterWake();
	}

	/// <summary>
	/// Entities made after the profile has loaded start at once; the others are started by
	/// Entities.postLoader. Subclasses with their own Start replace this one.
	/// </summary>
	void Start()
	{
		if (Profile.loaded)
			lounch();
	}

	/// <summary>
	/// The state timer for subclasses that do not run their own FixedUpdate: it moves percent and
	/// goes to the next state when the timer has passed.
	/// </summary>
	void FixedUpdate()
	{
		if (!lounched || currentTimer < 1)
			return;

		if (currentTimer <= Clocks.time)
		{
			currentTimer = -1;
			percent = 100;
			Training.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
			NextState();
		}
		else if (currentState != null && currentState.timer > 0)
		{
			percent = Mathf.Min(100f, (1f - (currentTimer - Clocks.time) / (float)currentState.timer) * 100f);
		}
	}

	/// <summary>
	/// The rigidbody added for moving is removed once the move is over.
	/// </summary>
	void LateUpdate()
	{
		if (!destroyRigidbody)
			return;

		destroyRigidbody = false;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body != null)
			Destroy(body);
	}

	public virtual void AfterWake()
	{
	}

	public virtual void lounch(bool forcibly = false)
	{
		if (lounched && !forcibly)
			return;

		lounched = true;

		if (currentState == null || currentState.name == string.Empty)
			ChangeState(defaultState);
		else
			ChangeViewState(AnimationSituation.NONE);

		AttachToParent();
	}

	public virtual void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	public virtual void AttachToParent()
	{
		if (myTrans.parent == null && PlayerEntities.instance != null)
			myTrans.parent = PlayerEntities.instance.transform;
	}

	public virtual void LoadParameters(JSONObject data)
	{
		stop();

		if (data.HasField("ID"))
			ID = (int)data.GetField("ID").n;

		AttachToParent();

		if (data.HasField("X"))
			myTrans.position = new Vector3(data.GetField("X").n, myTrans.position.y, data.GetField("Z").n);

		if (data.HasField("terrID"))
			territory_id = (int)data.GetField("terrID").n;

		if (data.HasField("s"))
		{
			currentState = GetStateByName(data.GetField("s").str);
			if (currentState != null && data.HasField("sv"))
				currentState.unserialize(data.GetField("sv"));
		}

		if (data.HasField("t"))
			currentTimer = long.Parse(data.GetField("t").str);
	}

	/// <summary>
	/// Position, asset name, ID, territory, state and timer. An object named after its shop item is
	/// the shop's own copy and is not saved.
	/// </summary>
	public virtual JSONObject Serialize()
	{
		if (shopItem != null && shopItem.name == name)
			return null;

		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("X", myTrans.position.x);
		data.AddField("Z", myTrans.position.z);
		data.AddField("asset", gameObject.name);
		data.AddField("ID", ID);

		if (territory_id > 0)
			data.AddField("terrID", territory_id);

		if (currentState != null)
		{
			data.AddField("s", currentState.name);
			data.AddField("sv", currentState.serialize());
		}

		if (currentTimer != 0)
			data.AddField("t", currentTimer.ToString());

		return data;
	}

	public virtual PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;

		if (currentState.plaintState == PlaintState.EMPTY || currentState.plaintState == PlaintState.READY)
			return currentState.plaintState;

		if (currentState.plaintState == PlaintState.SOW && currentTimer < 1)
			return PlaintState.READY;

		return PlaintState.GROW;
	}

	/// <summary>
	/// Starts the named state on an empty entity when the player has what it needs.
	/// </summary>
	public virtual bool setJob(string pName)
	{
		if (currentState == null || currentState.plaintState != PlaintState.EMPTY)
			return false;

		EntityStateType state = GetStateByName(pName);
		if (state == null)
			return false;

		if (!PlayerItems.Enought(state.requiredItems))
		{
			GUID.instance.notEnought(state.requiredItems, this, pName);
			return false;
		}

		PlayerItems.pay(state.requiredItems, gameObject);
		ChangeState(pName);
		return true;
	}

	/// <summary>
	/// Time left under Game.freeSpeedUpTime is free; otherwise one ruby per 1800 s, plus one.
	/// </summary>
	public virtual int boostPrice()
	{
		if (currentTimer < 1)
			return 0;

		float left = currentTimer - Clocks.time;

		if (left < Game.freeSpeedUpTime || !Training.isEnabled(EnableAction.COST_BOOST_PRICE))
			return 0;

		return (int)(left / 1800 + 1);
	}

	public virtual void boost()
	{
		int price = boostPrice();

		if (price > 0 && !PlayerItems.RemoveItem("ruby", price, gameObject, "boost"))
		{
			GUID.instance.notEnought("ruby", price - PlayerItems.itemCount("ruby"), "Speed-up");
			return;
		}

		if (currentTimer > 0)
			currentTimer = Clocks.time;

		Training.changeState(EnableAction.ENTITY_BOOST);
	}

	public virtual void ChangeState(string stateName)
	{
		if (states.Length == 0)
			return;

		currentState = GetStateByName(stateName);
		if (currentState == null)
			return;

		currentTimer = currentState.timer > 0 ? Clocks.time + currentState.timer : -1;
		percent = 0;
		currentSituation = null;

		ChangeViewState(AnimationSituation.NONE);

		if (Control.instance != null)
			Control.instance.updateState(gameObject);

		if (Profile.loaded && GUID.instance != null && Training.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll();
	}

	/// <summary>
	/// A state whose next state is itself, or none, stays.
	/// </summary>
	public virtual void NextState()
	{
		if (currentState == null || currentState.nextState == string.Empty || currentState.nextState == currentState.name)
			return;

		ChangeState(currentState.nextState);
	}

	public virtual bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType != DropType.FIELD || ActionState() != PlaintState.READY || currentState.dropItems.Length < 1)
			return false;

		EntityStorage storage;
		if (PlayerItems.CanAccommodate(currentState.dropItems, out storage))
			return true;

		GUID.instance.ShowStoreInc(storage);
		return false;
	}

	/// <summary>
	/// Rolls the drops of the current state, then moves on.
	/// </summary>
	public virtual void harvest()
	{
		if (currentState == null)
			return;

		foreach (EntityDropItem item in currentState.dropItems)
		{
			if (UnityEngine.Random.Range(0, 100) < item.chance)
				dropItem(item.itemType, UnityEngine.Random.Range(item.minCount, item.maxCount + 1), "Harvest");
		}

		Training.changeState(EnableAction.ENTITY_HARVEST, gameObject);
		NextState();
	}

	public virtual void Show()
	{
		if (texturedObject != null && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}

	public virtual void Hide()
	{
		if (texturedObject != null && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}

	/// <summary>
	/// Plays the first view of the asked situation, else of the DEFAULT one, else of the first.
	/// </summary>
	public virtual void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentState == null || currentState.situations.Length == 0)
			return;

		SituationView found = null;
		SituationView byDefault = null;
		foreach (SituationView sit in currentState.situations)
		{
			if (pSituation != AnimationSituation.NONE && sit.situation == pSituation)
			{
				found = sit;
				break;
			}
			if (byDefault == null && sit.situation == AnimationSituation.DEFAULT)
				byDefault = sit;
		}

		currentSituation = found ?? byDefault ?? currentState.situations[0];

		if (currentSituation.views.Length == 0)
			return;

		PercentView view = currentSituation.views[0];
		if (view.name != string.Empty && playAnimation(view))
			Show();
		else
			Hide();
	}

	public virtual void placed()
	{
		afterPlaced();
	}

	public virtual void OnClick()
	{
	}

	public virtual bool revert
	{
		get { return player != null && player.revert; }
		set
		{
			if (player != null)
				player.revert = value;
		}
	}

	public virtual string timeToReady()
	{
		if (currentTimer < 1 || currentTimer < Clocks.time)
			return string.Empty;

		return Clocks.secToStr(currentTimer - Clocks.time);
	}

	public EntityStateType GetStateByName(string pName)
	{
		foreach (EntityStateType state in states)
		{
			if (state.name == pName)
				return state;
		}
		return null;
	}

	/// <summary>
	/// What moving this entity moves: an entity fixed inside another one moves its holder.
	/// </summary>
	public GameObject getMoveTarget()
	{
		if (!movable && myBuildingObject != null && myBuildingObject.GetComponent<EntityBase>() != null)
			return myBuildingObject;

		return gameObject;
	}

	/// <summary>
	/// The nearest other entity of the same name whose timer still runs, or null.
	/// </summary>
	public static EntityBase findNearSimilar(EntityBase pEntity)
	{
		EntityBase nearest = null;
		float best = float.MaxValue;
		long now = Clocks.time;

		foreach (EntityBase entity in PlayerEntities.getEnteties(pEntity.name))
		{
			if (entity == pEntity || entity.currentTimer <= now)
				continue;

			float distance = (entity.transform.position - pEntity.transform.position).sqrMagnitude;
			if (distance < best)
			{
				best = distance;
				nearest = entity;
			}
		}
		return nearest;
	}

	protected bool ContainsSituation(AnimationSituation pSituation)
	{
		if (currentState == null)
			return false;

		foreach (SituationView sit in currentState.situations)
		{
			if (sit.situation == pSituation)
				return true;
		}
		return false;
	}

	protected bool playAnimation(PercentView pView)
	{
		return player != null && player.playAnimation(pView);
	}

	protected void dropItem(string pItemType, int pCount, string pReason)
	{
		if (pCount < 1)
			return;

		PlayerItems.AddItem(pItemType, pCount, gameObject);
		Game.Log(name + " " + pReason + ": " + pItemType + " x" + pCount);
	}

	/// <summary>
	/// Ends a placement: the move rigidbody goes, a bought entity is no longer the shop's copy, the
	/// entity joins the farm, and the tutorial hears whether it went into a holder (a dock) or onto
	/// the ground.
	/// </summary>
	protected void afterPlaced()
	{
		destroyRigidbody = true;
		changed = true;
		shopItem = null;
		AttachToParent();

		bool docked = myBuildingObject != null && myBuildingObject.GetComponent<EntityBase>() != null;
		Training.changeState(docked ? EnableAction.ENTITY_PLACED_DOCK : EnableAction.ENTITY_PLACED_BUILD, gameObject);
	}
}
