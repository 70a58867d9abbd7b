/// <summary>
/// A priced good built from JSON; count is cut to an int and each bonuses entry becomes a
/// virtualBonus.
/// </summary>
[System.Serializable]
public class virtualGood
{
	public string id;
	public string item;
	public int count;
	public float price;
	public string tag;
	public virtualBonus[] bonuses;

	public virtualGood(JSONObject data)
	{
		id = data.GetField("id").str;
		item = data.GetField("item").str;
		count = (int)data.GetField("count").n;
		price = data.GetField("price").n;
		// A missing tag or bonuses field gives an empty tag and an empty array.
		tag = data.HasField("tag") ? data.GetField("tag").str : string.Empty;
		var list = data.HasField("bonuses") ? data.GetField("bonuses").list : new System.Collections.Generic.List<JSONObject>();
		bonuses = new virtualBonus[list.Count];
		for (int i = 0; i < list.Count; i++)
			bonuses[i] = new virtualBonus(list[i]);
	}
}
