using System.Collections.Generic;

/// <summary>
/// A text table: one row a line, cells separated by tabs.
/// </summary>
public class Table
{
	public List<string> lines = new List<string>();

	public Table(string pText)
	{
		foreach (string line in pText.Split('\n'))
		{
			lines.Add(line.TrimEnd('\r'));
		}
	}
}
