/// <summary>
/// An item that may be asked for in quests, with its reward for one piece: experience, then coins.
/// </summary>
[System.Serializable]
public class ItemQuestType
{
	public string name;
	public ItemPrice[] reward;
}
