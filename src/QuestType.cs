/*
 * Describes a quest: its identifying name, building, flags, level range and lists of required and
 * reward items. It round-trips through JSON under "n", "bld", "w", "req" and "rew". With allData
 * false, only the two item lists are written or read, and the identity fields come back empty.
 * checkDone refreshes each required item's held count from the inventory and caches the result in
 * isDone.
 */
using UnityEngine;
using System.Collections.Generic;

// Параметры квеста, генерируемые в ините
[System.Serializable]
public class QuestType
{	
	public string name;					// имя предмета - единый идентификатор квеста
	public string building;				// где появляется квест
	public bool isDone;					// квест готов к сдаче
	public bool onWay;					// получен в дороге
	
	public int minLevel;
	public int maxLevel;
	
	public List<QuestItem> requiredItems 	= new List<QuestItem>();
	public List<QuestItem> rewardItems		= new List<QuestItem>();
	
	public QuestType(string pName, string pBuilding) 
	{		
		name		= pName;
		building	= pBuilding;				
	}

    public QuestType(JSONObject data, bool allData = true)
    {
        if(allData)
        {
            name = data.GetField("n").str;
            building = data.GetField("bld").str;
            onWay = data.GetField("w").b;
        }
        else
        {
            name = building = string.Empty;
            onWay = false;
        }

        requiredItems.Clear();

        JSONObject req = data.GetField("req");

        // A missing "req" or "rew" leaves that list empty.
        if(req != null)
        foreach(JSONObject it in req.list)
        {
            requiredItems.Add(new QuestItem(it));
        }

        rewardItems.Clear();

        JSONObject rew = data.GetField("rew");

        if(rew != null)
        foreach(JSONObject it in rew.list)
        {
            rewardItems.Add(new QuestItem(it));
        }
    }

    /// <summary>
    /// Merges by name: a coin reward of 10, plus addReward of coin 5, gives 15; null entries are
    /// skipped.
    /// </summary>
    public void addReward( string pName, int pCount )
    {
        for(int i = 0; i < rewardItems.Count; ++i)
        {
            if(rewardItems[i] != null)
            if(rewardItems[i].itemName == pName)
            {
                rewardItems[i].count += pCount;
                return;
            }
        }

        rewardItems.Add(new QuestItem(pName, pCount));
    }

	/// <summary>
	/// The locale key is the name in upper case.
	/// </summary>
	public string localeName()
	{
		return Language.GetValue(name.ToUpper());
	}
	
	public string localeBuilding()
	{
		return Language.GetValue(building.ToUpper());
	}
	
	/// <summary>
	/// Every required item is read even after one falls short, so all held counts are refreshed; an
	/// empty list counts as done.
	/// </summary>
	public bool checkDone()
	{
		bool allHeld = true;
		
		foreach(QuestItem it in requiredItems)
		{	
			it.haveCount = PlayerItems.itemCount(it.itemName);
			
			if(it.count > it.haveCount)allHeld = false;
		}
		
		isDone = allHeld;
		
		return allHeld;
	}

    public JSONObject serialize(bool rebuild = false, bool allData = true)
    {
        JSONObject qd = new JSONObject(JSONObject.Type.OBJECT);

        if(allData)
        {
            qd.AddField("n", name);
            qd.AddField("bld", building);
            qd.AddField("w", onWay);
        }

        JSONObject req = new JSONObject(JSONObject.Type.ARRAY);


        // If any item fails to serialize, the error is logged with the quest name and "req" is
        // left out, while the rest is still written.
        try
        {
            foreach(QuestItem it in requiredItems)
            {
                req.Add(it.serialize());
            }

            qd.AddField("req", req);
        }
        catch
        {
            Debug.LogError("Quest error: " + name);
        }

        JSONObject rew = new JSONObject(JSONObject.Type.ARRAY);

        foreach(QuestItem it in rewardItems)
        {
            rew.Add(it.serialize());
        }

        qd.AddField("rew", rew);

        return qd;
    }
}
