using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A townsman who visits with a quest. In "start" he walks in along his path, then waits
/// (an EMPTY state) asking for one item the player can make; served, he pays and walks back, and
/// at the end of the way he is back in "start" and Mobs decides whether he comes again. A mob of
/// a villa (myVilla) comes only while the villa has an inhabitant in his slot, any other one from
/// minLevel on.
/// </summary>
public class EntityMOB : EntityBase
{
	public int minLevel;

	[NonSerialized]
	public EntityVilla myVilla;
	/// <summary>
	/// The current request: required items and the coins and experience paid for them.
	/// </summary>
	[NonSerialized]
	public QuestType quest;

	private Pather path;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.MOB;
		path = GetComponent<Pather>();
	}

	void Start()
	{
		if (Mobs.instance != null)
			Mobs.instance.AddMob(this);

		lounch();
	}

	public override void lounch(bool forcibly = false)
	{
		if (lounched && !forcibly)
			return;

		lounched = true;

		if (currentState == null || currentState.name == string.Empty)
			ChangeState(defaultState);
		else
		{
			ChangeViewState(AnimationSituation.NONE);
			OnStateUpdate();
		}
	}

	public override void AttachToParent()
	{
	}

	public override void LoadParameters(JSONObject data)
	{
		base.LoadParameters(data);

		quest = data.HasField("q") ? new QuestType(data.GetField("q"), false) : null;
		applyQuest();

		lounch();
	}

	public override JSONObject Serialize()
	{
		JSONObject data = base.Serialize();
		if (data != null && quest != null)
			data.AddField("q", quest.serialize(false, false));
		return data;
	}

	public override void ChangeState(string stateName)
	{
		EntityStateType state = GetStateByName(stateName);
		if (state != null && state.AutoChangeType == changeViewType.MOVING && path != null)
			path.first = true;

		base.ChangeState(stateName);
		Mobs.needReSerialize = true;
		OnStateUpdate();
	}

	/// <summary>
	/// MOVING states walk the path in, MOVINGBACK walks it out; any other state stands.
	/// </summary>
	void OnStateUpdate()
	{
		if (path == null || currentState == null)
			return;

		if (currentState.AutoChangeType == changeViewType.MOVING)
			path.doMove(false);
		else if (currentState.AutoChangeType == changeViewType.MOVINGBACK)
			path.doMove(true);
		else
			path.stopMove(false);
	}

	/// <summary>
	/// Sent by the Pather at the end of the way.
	/// </summary>
	void wayDone()
	{
		if (currentState == null)
			return;

		if (currentState.AutoChangeType == changeViewType.MOVINGBACK)
		{
			ChangeState("start");
			Mobs.stateChanged(this);
		}
		else
		{
			execQuest(true);
			ChangeState("wait");
		}
	}

	public Vector3 getPathPoint(string pName)
	{
		return path != null ? path.pointPosition(pName) : transform.position;
	}

	/// <summary>
	/// With firstStart false the player serves the waiting mob: the items are taken and the reward
	/// paid, then he leaves. With firstStart true he makes up a new request. False when nothing
	/// happened.
	/// </summary>
	public bool execQuest(bool firstStart)
	{
		if (firstStart)
			return makeQuest();

		if (currentState == null || currentState.plaintState != PlaintState.EMPTY)
			return false;

		List<string> seeds = PlayerEntities.checkSeeds(currentState.requiredItems);
		if (seeds != null)
		{
			GUID.instance.lastSeed(seeds, this, string.Empty);
			return false;
		}

		if (!PlayerItems.Enought(currentState.requiredItems))
		{
			GUID.instance.notEnought(currentState.requiredItems, this, "QUEST");
			return false;
		}

		foreach (ItemPrice item in currentState.requiredItems)
			PlayerItems.RemoveItem(item.typeName, item.count, gameObject, "sendMob");

		harvest();
		quest = null;
		Mobs.needReSerialize = true;
		return true;
	}

	/// <summary>
	/// Asks for one item from the mob's quest table that some entity can make, 1 to 3 of them,
	/// paying the table's coins and experience for each.
	/// </summary>
	bool makeQuest()
	{
		List<ItemQuestType> table = QuestTable.AvailItem(name);
		if (table == null)
			return false;

		List<string> can = Entities.canMake(999);
		List<string> asks = new List<string>();
		foreach (ItemQuestType item in table)
		{
			if (can.Contains(item.name) && !asks.Contains(item.name))
				asks.Add(item.name);
		}
		if (asks.Count < 1)
			return false;

		string itemName = asks[UnityEngine.Random.Range(0, asks.Count)];
		int count = UnityEngine.Random.Range(1, 4);

		quest = new QuestType(string.Empty, name);
		quest.requiredItems.Add(new QuestItem(itemName, count));
		quest.addReward(PlayerItems.coinName, QuestTable.ItemPrice(itemName) * count);
		quest.addReward(PlayerItems.experienceName, QuestTable.ItemExp(itemName) * count);
		applyQuest();
		Mobs.needReSerialize = true;
		return true;
	}

	/// <summary>
	/// The request becomes what every EMPTY state requires and drops.
	/// </summary>
	void applyQuest()
	{
		if (quest == null)
			return;

		foreach (EntityStateType state in states)
		{
			if (state.plaintState != PlaintState.EMPTY)
				continue;

			state.requiredItems = new ItemPrice[quest.requiredItems.Count];
			for (int i = 0; i < quest.requiredItems.Count; i++)
				state.requiredItems[i] = new ItemPrice(quest.requiredItems[i].itemName, quest.requiredItems[i].count);

			state.dropItems = new EntityDropItem[quest.rewardItems.Count];
			for (int i = 0; i < quest.rewardItems.Count; i++)
			{
				state.dropItems[i] = new EntityDropItem(quest.rewardItems[i].itemName);
				state.dropItems[i].chance = 100;
				state.dropItems[i].minCount = quest.rewardItems[i].count;
				state.dropItems[i].maxCount = quest.rewardItems[i].count;
			}
		}
	}

	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState != PlaintState.EMPTY)
			return PlaintState.NONE;

		return PlaintState.EMPTY;
	}
}
