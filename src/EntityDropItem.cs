using System;

/// <summary>
/// An item a state can drop: chance is a percent, the count is drawn with Random.Range(minCount,
/// maxCount), so maxCount itself is never reached unless it equals minCount.
/// </summary>
[Serializable]
public class EntityDropItem
{
	public string itemType = string.Empty;
	public int chance;
	public int minCount;
	public int maxCount;

	public EntityDropItem()
	{
	}

	public EntityDropItem(string pItemType)
	{
		itemType = pItemType;
	}
}
