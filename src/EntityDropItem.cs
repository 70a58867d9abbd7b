using System;

/// <summary>
/// An item a state can drop: chance is a percent, the count is drawn from minCount to maxCount,
/// both included.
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
