using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story quests from the "story" table (columns name, after, level, type, target, state,
/// count, icon, reward; rows of one name are the tasks of one quest, the first row gives after,
/// level and reward as "item:count;item:count"). A quest is active once the quest named in
/// "after" is completed and the player has its level.
/// </summary>
public class StoryList : MonoBehaviour
{
	public static StoryList instance;
	public static string serializedData = string.Empty;

	public List<StoryQuest> quests = new List<StoryQuest>();

	void Awake()
	{
		instance = this;
		Player.LevelUpEvent -= levelUp;
		Player.LevelUpEvent += levelUp;
	}

	static void levelUp()
	{
		if (instance != null && Profile.loaded && Profile.MyFarm)
			GUID.instance.facedQList.init();
	}

	public static void unSerialize()
	{
		instance.loadTable();
		JSONObject data = new JSONObject(serializedData);
		foreach (JSONObject q in data.list)
		{
			StoryQuest quest = instance.find(q.GetField("n").str);
			if (quest == null) continue;
			quest.finished = q.GetField("d").b;
			quest.seen = q.GetField("s").b;
			string[] c = q.GetField("c").str.Split(',');
			for (int i = 0; i < c.Length && i < quest.counters.Count; i++)
				quest.counters[i] = int.Parse(c[i]);
		}
	}

	public static string Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);
		foreach (StoryQuest quest in instance.quests)
		{
			if (!quest.finished && !quest.seen && !quest.counters.Exists(x => x != 0)) continue;
			JSONObject q = new JSONObject(JSONObject.Type.OBJECT);
			q.AddField("n", quest.name);
			q.AddField("d", quest.finished);
			q.AddField("s", quest.seen);
			q.AddField("c", string.Join(",", quest.counters));
			data.Add(q);
		}
		serializedData = data.print();
		return serializedData;
	}

	void loadTable()
	{
		quests.Clear();
		Dictionary<string, int> offs = new Dictionary<string, int>();
		foreach (string line in Tables.GetTable("story").lines)
		{
			string[] cells = line.Split('\t');
			string name = cells[0].Trim();
			if (name == string.Empty) continue;
			if (name == "name")
			{
				for (int i = 0; i < cells.Length; i++) offs[cells[i].Trim()] = i;
				continue;
			}

			StoryQuest quest = find(name);
			if (quest == null)
			{
				quest = new StoryQuest(name);
				quest.after = TableBase.GetCell(cells, offs["after"], string.Empty);
				quest.minLevel = TableBase.GetInt(cells, offs["level"], 1);
				foreach (string r in TableBase.GetCell(cells, offs["reward"], string.Empty).Split(';'))
				{
					string[] pair = r.Split(':');
					if (pair.Length == 2)
						quest.reward.Add(new ItemPrice(pair[0].Trim(), int.Parse(pair[1].Trim())));
				}
				quests.Add(quest);
			}
			quest.addTask(
				(StoryQuestType)Enum.Parse(typeof(StoryQuestType), TableBase.GetCell(cells, offs["type"], "NONE"), true),
				TableBase.GetCell(cells, offs["target"], string.Empty),
				TableBase.GetCell(cells, offs["state"], string.Empty),
				TableBase.GetInt(cells, offs["count"], 1),
				TableBase.GetCell(cells, offs["icon"], string.Empty));
		}
	}

	StoryQuest find(string pName)
	{
		return quests.Find(q => q.name == pName);
	}

	public List<StoryQuest> getActiveQuests()
	{
		List<StoryQuest> res = new List<StoryQuest>();
		foreach (StoryQuest quest in quests)
		{
			if (quest.finished || quest.minLevel > Player.instance.level) continue;
			if (quest.after != string.Empty)
			{
				StoryQuest before = find(quest.after);
				if (before != null && !before.finished) continue;
			}
			res.Add(quest);
		}
		return res;
	}

	/// <summary>
	/// Counts a speed-up for the active quests that wait for one of pProduct (or of anything).
	/// </summary>
	public static void speedUp(string pProduct)
	{
		foreach (StoryQuest quest in instance.getActiveQuests())
		{
			for (int i = 0; i < quest.types.Count; i++)
			{
				if (quest.types[i] == StoryQuestType.SPEEDUP && (quest.targets[i] == string.Empty || quest.targets[i] == pProduct))
					quest.counters[i]++;
			}
		}
	}

	/// <summary>
	/// Pays a done quest's reward, closes it and refreshes the list, where the quests it opened
	/// appear.
	/// </summary>
	public static void complete(StoryQuest pQuest)
	{
		if (pQuest.finished || !pQuest.checkDone())
			return;
		pQuest.finished = true;
		foreach (ItemPrice r in pQuest.reward)
			PlayerItems.AddItem(r.typeName, r.count, null);
		GUID.instance.facedQList.init();
		Profile.instance.SaveNow();
	}
}
