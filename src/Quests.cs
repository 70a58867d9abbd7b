using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The delivery orders on the board. An order asks for one to three items the quest table lists
/// for its building (preferably ones the farm can make) and pays their table reward for each
/// piece. An order sent with the car is marked onWay and leaves the board when it is prepared next.
/// </summary>
public class Quests : MonoBehaviour
{
	public const string BOARD = "board";
	public const int MAX_ITEMS = 3;

	public static Quests instance;
	public static List<QuestType> quests = new List<QuestType>();
	public static string serializedQuests = string.Empty;

	public int questsCount = 3;

	void Awake()
	{
		instance = this;
	}

	public void fillQuests()
	{
		while (quests.Count < questsCount)
		{
			QuestType quest = makeNewQuest(BOARD);
			if (quest == null)
				break;
			quests.Add(quest);
		}
	}

	public static void prepareQuests()
	{
		quests.RemoveAll(q => q.onWay);
		instance.fillQuests();
	}

	/// <summary>
	/// Null when the quest table names nothing for pBuilding.
	/// </summary>
	public static QuestType makeNewQuest(string pBuilding)
	{
		List<ItemQuestType> avail = QuestTable.AvailItem(pBuilding);
		if (avail == null || avail.Count == 0)
			return null;

		List<string> can = Entities.canMake(999);
		List<ItemQuestType> pool = avail.FindAll(it => can.Contains(it.name));
		if (pool.Count == 0)
			pool = new List<ItemQuestType>(avail);

		int kinds = Random.Range(1, Mathf.Min(MAX_ITEMS, pool.Count) + 1);
		int maxCount = 2 + Player.instance.level / 3;
		QuestType quest = null;
		for (int i = 0; i < kinds; i++)
		{
			int n = Random.Range(0, pool.Count);
			ItemQuestType item = pool[n];
			pool.RemoveAt(n);
			if (quest == null)
				quest = new QuestType(item.name, pBuilding);

			int count = Random.Range(1, maxCount + 1);
			quest.requiredItems.Add(new QuestItem(item.name, count));
			quest.addReward(item.reward[0].typeName, item.reward[0].count * count);
			quest.addReward(item.reward[1].typeName, item.reward[1].count * count);
		}
		return quest;
	}

	/// <summary>
	/// A villa's order is paid as the town shop pays: 1.8 times the goods' coin price, plus their
	/// experience.
	/// </summary>
	public static void UpdatePricesForVillaQuest(EntityVilla pVilla)
	{
		QuestType quest = pVilla.currentQuest;
		if (quest == null)
			return;

		float coins = 0;
		int exp = 0;
		foreach (QuestItem it in quest.requiredItems)
		{
			coins += QuestTable.ItemPrice(it.itemName, false) * it.count * 1.8f;
			exp += QuestTable.ItemExp(it.itemName) * it.count;
		}
		quest.rewardItems.Clear();
		quest.addReward(PlayerItems.coinName, Mathf.FloorToInt(coins));
		quest.addReward(PlayerItems.experienceName, exp);
	}

	public static void Unserialize()
	{
		quests.Clear();
		JSONObject data = new JSONObject(serializedQuests);
		foreach (JSONObject q in data.list)
		{
			quests.Add(new QuestType(q, true));
		}
	}

	public static string Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);
		foreach (QuestType q in quests)
		{
			data.Add(q.serialize());
		}
		serializedQuests = data.print();
		return serializedQuests;
	}
}
