using System;
using Prime31;

/// <summary>
/// A friend's chest. Slots 0 and 1 are open from the start; slots 2 to 4 hold goods and slot 5
/// (Chestprocessor.rubyNumber) holds rubies, and those are opened for rubies. opened lists the
/// open slots as digits, chestsOpened the buttons pressed to buy them.
/// </summary>
[Serializable]
public class chestData
{
	private const int SLOTS_COUNT = 6;
	private static readonly string[] goods = { "glass", "bricks", "metal", "icon_saw", "icon_pick", "icon_axe", "icon_shovel" };

	/// <summary>
	/// 0 while the chest stands; after it is emptied, the Clocks.time of the next chest.
	/// </summary>
	public long nextGenTime;
	public long reposGenTime;
	public float x;
	public float y;
	public string opened = "01";
	public string chestsOpened = string.Empty;
	public ItemPrice[] dropItems = new ItemPrice[SLOTS_COUNT];

	public chestData(long pNextGenTime)
	{
		nextGenTime = pNextGenTime;

		dropItems[0] = new ItemPrice(PlayerItems.coinName, UnityEngine.Random.Range(20, 51));
		dropItems[1] = new ItemPrice(PlayerItems.experienceName, UnityEngine.Random.Range(3, 8));
		for (int i = 2; i < SLOTS_COUNT - 1; i++)
		{
			dropItems[i] = new ItemPrice(goods[UnityEngine.Random.Range(0, goods.Length)], UnityEngine.Random.Range(1, 4));
		}
		dropItems[SLOTS_COUNT - 1] = new ItemPrice(PlayerItems.rubyName, UnityEngine.Random.Range(2, 6));
	}

	/// <summary>
	/// A saved chest: "ng", "rg" (times), "x", "y", "o" (opened), "co" (chestsOpened) and "d", the
	/// drops as "name:count" per slot separated by ';' (empty for a slot without drop).
	/// </summary>
	public chestData(JsonObject pData)
	{
		nextGenTime = Convert.ToInt64(pData["ng"]);
		reposGenTime = Convert.ToInt64(pData["rg"]);
		x = Convert.ToSingle(pData["x"]);
		y = Convert.ToSingle(pData["y"]);
		opened = Convert.ToString(pData["o"]);
		chestsOpened = Convert.ToString(pData["co"]);

		string[] drops = Convert.ToString(pData["d"]).Split(';');
		for (int i = 0; i < drops.Length && i < SLOTS_COUNT; i++)
		{
			string[] drop = drops[i].Split(':');
			if (drop.Length == 2)
				dropItems[i] = new ItemPrice(drop[0], int.Parse(drop[1]));
		}
	}
}
