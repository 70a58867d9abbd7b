/*
 * Caches each table read from Resources by name, so repeated calls share one Table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tables are read once from Resources/tables/.
/// </summary>
public static class Tables
{
	private static Dictionary<string, Table> tables = new Dictionary<string, Table>();

	public static Table GetTable(string pName)
	{
		if (!tables.ContainsKey(pName))
		{
			TextAsset asset = Resources.Load("tables/" + pName, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				Debug.LogError("table not found: " + pName);
				// A missing table is not cached: each call logs again and gets a new empty table
				// of one empty line.
				return new Table(string.Empty);
			}
			tables[pName] = new Table(asset.text);
		}
		return tables[pName];
	}
}
