/*
 * Finds bank goods by store id. The first call parses the "bank" resource's JSON list and keeps it
 * for later lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BankAssets
{
	public static string suffix = string.Empty;

	static List<virtualGood> goods;

	public static virtualGood getGood(string sku)
	{
		if (goods == null)
		{
			goods = new List<virtualGood>();
			var asset = (TextAsset)Resources.Load("bank", typeof(TextAsset));
			foreach (var el in new JSONObject(asset.text).list)
				goods.Add(new virtualGood(el));
		}
		foreach (var good in goods)
		{
			// A good matches when its id plus suffix equals sku. With no match the lookup returns
			// null.
			if (good.id + suffix == sku)
				return good;
		}
		return null;
	}
}
