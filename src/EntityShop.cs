using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A town shop. Once its workNum worker slots hold friends, the player fills its trade slots
/// (lastSet) with goods from myGoods in the TownShop window; the car takes them there and the shop
/// sells them on the timer of its "recipe_1" state. When the sale is over (READY), a tap sends the
/// car to fetch the money of currentQuest. A broken shop is repaired first.
/// </summary>
public class EntityShop : EntityBase
{
	public string[] myGoods = new string[0];
	public int workNum = 1;
	/// <summary>
	/// A friend's ID per worker slot; an empty string marks a free slot.
	/// </summary>
	public string[] workerIDs = { string.Empty, string.Empty, string.Empty };

	[NonSerialized]
	public List<ItemPrice> lastSet = new List<ItemPrice>();
	[NonSerialized]
	public QuestType currentQuest;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.BUILDING;
	}

	public override void AttachToParent()
	{
	}

	public override void LoadParameters(JSONObject data)
	{
		base.LoadParameters(data);

		currentQuest = null;
		lastSet.Clear();
		if (data.HasField("qst"))
		{
			currentQuest = new QuestType(data.GetField("qst"), false);
			foreach (QuestItem item in currentQuest.requiredItems)
				lastSet.Add(new ItemPrice(item.itemName, item.count));
		}

		JSONObject inhs = data.HasField("inhs") ? data.GetField("inhs") : null;
		for (int i = 0; i < workerIDs.Length; i++)
		{
			workerIDs[i] = string.Empty;
			if (inhs == null || !inhs.HasField("inh" + i))
				continue;

			string id = inhs.GetField("inh" + i).str;
			// A worker who is no longer among the friends leaves his slot.
			if (id != string.Empty && Friends.instance.friends.ContainsKey(id))
			{
				workerIDs[i] = id;
				Friends.instance.friends[id].works++;
			}
		}
	}

	public override JSONObject Serialize()
	{
		JSONObject data = base.Serialize();
		if (data == null)
			return null;

		JSONObject inhs = new JSONObject(JSONObject.Type.OBJECT);
		for (int i = 0; i < workerIDs.Length; i++)
			inhs.AddField("inh" + i, workerIDs[i]);
		data.AddField("inhs", inhs);

		if (currentQuest != null)
			data.AddField("qst", currentQuest.serialize(false, false));

		return data;
	}

	public override void ChangeState(string stateName)
	{
		base.ChangeState(stateName);
		Sections.changed = true;
	}

	/// <summary>
	/// The money is ready when the sale is over and a quest is on.
	/// </summary>
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return dropType == DropType.FIELD && currentQuest != null && ActionState() == PlaintState.READY;
	}

	/// <summary>
	/// The idle car fetches the money; a busy car is shown instead.
	/// </summary>
	public override void harvest()
	{
		if (currentQuest == null)
			return;

		if (GUID.instance.Car.carState == carStateEnum.IDLE)
		{
			GUID.instance.Car.setQuest(currentQuest, carDestEnum.SHOP_MONEY);
			currentQuest = null;
			Training.changeState(EnableAction.ENTITY_HARVEST, gameObject);
			NextState();
		}
		else
		{
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, false);
		}
	}

	/// <summary>
	/// A broken shop opens the repair window; an idle one opens the TownShop window. Growing and
	/// ready shops are served by the menu.
	/// </summary>
	public override void OnClick()
	{
		if (currentState == null)
			return;

		if (currentState.plaintState == PlaintState.BROKEN)
		{
			GUID.instance.showRepairWindow(this, currentState.nextState);
		}
		else if (ActionState() == PlaintState.NONE && Training.isEnabled(EnableAction.TOWNSHOP_SHOW))
		{
			GUID.instance.townShopWindow.init(this);
			GUID.instance.townShopWindow.visible = true;
		}
	}
}
