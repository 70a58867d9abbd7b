/*
 * The table is read on the first lookup, and its name-to-type map is kept for all later calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Item types from the "items" table (columns name, category). An unknown name gives null.
/// </summary>
public static class Items
{
	private static Dictionary<string, ItemType> types;

	public static ItemType GetItemType(string pName)
	{
		if (types == null)
			Load();
		ItemType type;
		types.TryGetValue(pName, out type);
		return type;
	}

	static void Load()
	{
		types = new Dictionary<string, ItemType>();
		Dictionary<string, int> offs = new Dictionary<string, int>();
		foreach (string line in Tables.GetTable("items").lines)
		{
			string[] cells = line.Split('\t');
			string name = cells[0].Trim();
			if (name == string.Empty) continue;
			// A row whose first cell is "name" is the header. It maps each column title to its
			// index, so it must come before any data row, because offs["category"] is read there.
			if (name == "name")
			{
				for (int i = 0; i < cells.Length; i++) offs[cells[i].Trim()] = i;
				continue;
			}
			string category = TableBase.GetCell(cells, offs["category"], ItemCategory.HIDDEN.ToString());
			// HIDDEN is passed as the default cell value, and the category is parsed ignoring
			// case. A later row with the same name replaces the earlier one.
			types[name] = new ItemType((ItemCategory)Enum.Parse(typeof(ItemCategory), category, true));
		}
	}
}
