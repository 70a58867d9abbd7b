/*
 * Holds gifts read from serializedData as type and count pairs; checkGifts pays them all and then
 * shows the presents window.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gifts : MonoBehaviour
{
	public static Gifts instance;
	public static string serializedData = string.Empty;

	static List<ItemPrice> gifts = new List<ItemPrice>();

	void Awake()
	{
		instance = this;
	}

	public static void Unserialize()
	{
		gifts.Clear();
		if (string.IsNullOrEmpty(serializedData))
			return;
		foreach (var el in new JSONObject(serializedData).list)
			gifts.Add(new ItemPrice(el.GetField("type").str, (int)el.GetField("count").n));
	}

	public void checkGifts()
	{
		if (gifts.Count == 0)
			return;
		foreach (var gift in gifts)
			PlayerItems.AddItem(gift.typeName, gift.count, null, false, true);
		gifts.Clear();
		// Clearing the string keeps a later Unserialize from paying the same gifts again.
		serializedData = string.Empty;
		GUID.instance.showPresents();
	}
}
