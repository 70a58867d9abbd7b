/*
 * Holds one quest item entry: a name, a required count and a held count, stored in JSON under "n"
 * and "cnt".
 */
using UnityEngine;

// элемент квеста
[System.Serializable]
public class QuestItem
{
	public string itemName; 	// название предмета
	public int count;			// требуемое кол-во
	public int haveCount;		// доступное кол-во

    /// <summary>
    /// Leaves haveCount at zero; QuestType.checkDone fills it from the inventory.
    /// </summary>
    public QuestItem(JSONObject data)
    {
        itemName = data.GetField("n").str;
        count = (int) data.GetField("cnt").n;
    }

    public QuestItem(string pName, int pCount)
    {
        itemName = pName;
        count = pCount;
    }

    public JSONObject serialize()
    {
        JSONObject qi = new JSONObject(JSONObject.Type.OBJECT);

        qi.AddField("n", itemName);
        qi.AddField("cnt", count);

        return qi;
    }
}
