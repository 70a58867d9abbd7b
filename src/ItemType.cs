[System.Serializable]
public class ItemType
{
	public string name;
	public ItemCategory category;

	public ItemType(string pName, ItemCategory pCategory)
	{
		name = pName;
		category = pCategory;
	}
}
