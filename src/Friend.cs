/*
 * Holds one friend's Facebook ID, name, picture and the chest on his farm, and turns them to and
 * from the JSON that Friends saves. works is never written; shops count it up again as they load
 * their workers.
 */
using Prime31;

[System.Serializable]
public class Friend
{
	public string FBid;
	public string Name;
	public string picture;
	public int clicks = 5;

	[System.NonSerialized] public int works;
	[System.NonSerialized] public chestData chest;

	public Friend(string pID, string pName, string pPicture)
	{
		FBid = pID;
		Name = pName;
		picture = pPicture;
	}

	public Friend(JSONObject data)
	{
		FBid = data.GetField("id").str;
		Name = data.GetField("name").str;
		picture = data.GetField("pic").str;
		if (data.HasField("chest"))
		{
			JSONObject saved = data.GetField("chest");
			var fields = new JsonObject();
			// Each saved chest field goes into the JsonObject as a number when it was stored as
			// one, else as its string, so ng and rg come back as strings.
			for (int i = 0; i < saved.keys.Count; i++)
				fields[saved.keys[i]] = saved.list[i].type == JSONObject.Type.NUMBER ? (object)saved.list[i].n : saved.list[i].str;
			chest = new chestData(fields);
		}
	}

	public JSONObject Serialize()
	{
		var data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("id", FBid);
		data.AddField("name", Name);
		data.AddField("pic", picture);
		if (chest != null)
		{
			var drops = new string[chest.dropItems.Length];
			for (int i = 0; i < drops.Length; i++)
				drops[i] = chest.dropItems[i] == null ? string.Empty : chest.dropItems[i].typeName + ":" + chest.dropItems[i].count;
			var saved = new JSONObject(JSONObject.Type.OBJECT);
			saved.AddField("ng", chest.nextGenTime.ToString());
			saved.AddField("rg", chest.reposGenTime.ToString());
			saved.AddField("x", chest.x);
			saved.AddField("y", chest.y);
			saved.AddField("o", chest.opened);
			saved.AddField("co", chest.chestsOpened);
			saved.AddField("d", string.Join(";", drops));
			data.AddField("chest", saved);
		}
		return data;
	}

	public void clickLost()
	{
		GUID.instance.facedQList.lost(clicks);
	}
}
