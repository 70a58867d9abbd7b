using System;

/// <summary>
/// One state of an entity: its timer in seconds, the state that follows, the items it needs to be
/// entered and the items it drops. droppedCount is the only part that changes at run time and is
/// saved.
/// </summary>
[Serializable]
public class EntityStateType
{
	public string name = string.Empty;
	public string nextState = string.Empty;
	public int timer;
	public PlaintState plaintState;
	public changeViewType AutoChangeType;
	public SituationView[] situations = new SituationView[0];
	public ItemPrice[] requiredItems = new ItemPrice[0];
	public EntityDropItem[] dropItems = new EntityDropItem[0];
	public string iconName = string.Empty;
	public bool autoDrop;
	public int countCanDrop;
	public int droppedCount;

	public int StateIndex(EntityStateType[] pStates)
	{
		return Array.IndexOf(pStates, this);
	}

	public JSONObject serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("d", droppedCount);
		return data;
	}

	public void unserialize(JSONObject data)
	{
		if (data != null && data.HasField("d"))
			droppedCount = (int)data.GetField("d").n;
	}
}
