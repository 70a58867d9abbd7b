using System.Collections.Generic;

/// <summary>
/// One row of the shop table. The condition cell holds checks joined by ';', each a key, an
/// operator (&gt;=, &lt;=, &gt;, &lt;, =) and a number, e.g. "LEVEL&gt;=2;hive&gt;=1;bee&lt;3": LEVEL is the
/// player's level, any other key the number of that entity on the farm. A check on the good's own
/// name sets maxCount. Rows of the same good at higher levels raise its maxCount.
/// </summary>
[System.Serializable]
public class ShopType
{
	public string name;
	public string page;
	public string price;
	public int maxCount;
	public disableType disabled;

	private List<string> keys = new List<string>();
	private List<string> ops = new List<string>();
	private List<int> values = new List<int>();

	private static readonly string[] operators = { ">=", "<=", ">", "<", "=" };

	public void init(string pCondition)
	{
		foreach (string part in pCondition.Split(';'))
		{
			string cond = part.Trim();
			if (cond == string.Empty) continue;
			foreach (string op in operators)
			{
				int pos = cond.IndexOf(op);
				if (pos < 0) continue;
				keys.Add(cond.Substring(0, pos).Trim());
				ops.Add(op);
				values.Add(int.Parse(cond.Substring(pos + op.Length).Trim()));
				break;
			}
		}

		for (int i = 0; i < keys.Count; i++)
		{
			if (keys[i] != name) continue;
			if (ops[i] == "<") maxCount = values[i];
			else if (ops[i] == "<=") maxCount = values[i] + 1;
		}
	}

	/// <summary>
	/// Null when every check passes, otherwise the reason of the first failing one.
	/// </summary>
	public disableType checkConditions(Dictionary<string, int> pParams)
	{
		for (int i = 0; i < keys.Count; i++)
		{
			if (compare(ShopTable.getCount(pParams, keys[i]), ops[i], values[i])) continue;
			if (keys[i] == "LEVEL") return new disableType(disableTypes.level);
			if (keys[i] == name) return new disableType(disableTypes.count);
			return new disableType(disableTypes.entity);
		}
		return null;
	}

	static bool compare(int have, string op, int val)
	{
		switch (op)
		{
			case ">=": return have >= val;
			case "<=": return have <= val;
			case ">": return have > val;
			case "<": return have < val;
			default: return have == val;
		}
	}

	/// <summary>
	/// The level the row opens at, 0 when it has no level check.
	/// </summary>
	public int minLevel()
	{
		for (int i = 0; i < keys.Count; i++)
		{
			if (keys[i] != "LEVEL") continue;
			if (ops[i] == ">") return values[i] + 1;
			if (ops[i] == ">=" || ops[i] == "=") return values[i];
		}
		return 0;
	}

	/// <summary>
	/// maxCount of the same good's row that opened before this one (the highest lower level), 0 if
	/// this row is the first. maxCount - ExMaxCount is how many more this row allows.
	/// </summary>
	public int ExMaxCount()
	{
		int level = minLevel();
		int bestLevel = -1;
		int res = 0;
		foreach (ShopType type in ShopTable.types)
		{
			if (type == this || type.name != name) continue;
			int l = type.minLevel();
			if (l < level && l > bestLevel)
			{
				bestLevel = l;
				res = type.maxCount;
			}
		}
		return res;
	}
}
