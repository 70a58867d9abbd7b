using System;

public static class Program
{
	public static void Main(string[] args)
	{
		QuestTable.Load();
		Console.WriteLine("corn sells for " + QuestTable.ItemPrice("corn") + " coins");
	}
}
