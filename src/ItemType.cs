/// <summary>
/// Holds one item type's category, as read from the items table.
/// </summary>
[System.Serializable]
public class ItemType
{
	public ItemCategory category;

	public ItemType(ItemCategory pCategory)
	{
		category = pCategory;
	}
}
