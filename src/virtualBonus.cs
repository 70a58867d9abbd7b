/// <summary>
/// A good's bonus read from JSON fields name and count, cut to int.
/// </summary>
[System.Serializable]
public class virtualBonus
{
	public string name;
	public int count;

	public virtualBonus(JSONObject data)
	{
		name = data.GetField("name").str;
		count = (int)data.GetField("count").n;
	}
}
