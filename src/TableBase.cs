/// <summary>
/// Cell access for the tables: the index comes from the header row, so a column the header lacks
/// (null) or an empty cell gives the default.
/// </summary>
public class TableBase
{
	public static string GetCell(string[] cells, object index, string def)
	{
		if (index == null)
			return def;
		int i = (int)index;
		if (i < 0 || i >= cells.Length)
			return def;
		string cell = cells[i].Trim();
		return cell == string.Empty ? def : cell;
	}

	public static int GetInt(string[] cells, object index, int def)
	{
		int val;
		return int.TryParse(GetCell(cells, index, string.Empty), out val) ? val : def;
	}
}
