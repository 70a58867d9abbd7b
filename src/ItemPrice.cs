using System;

/// <summary>
/// An amount of one item: a price, a requirement or a reward.
/// </summary>
[Serializable]
public class ItemPrice
{
	public string typeName = string.Empty;
	public int count;

	public ItemPrice()
	{
	}

	public ItemPrice(string pTypeName, int pCount)
	{
		typeName = pTypeName;
		count = pCount;
	}
}
