using UnityEngine;

/// <summary>
/// The delivery desk. A tap opens the order board; readyMark shows while the player holds
/// everything some order on the board needs.
/// </summary>
public class DeskBuilding : EntityBase
{
	public static DeskBuilding instance;

	public GameObject readyMark;

	public override void AfterWake()
	{
		instance = this;
		WhoAmI = EntityTypes.BUILDING;
		PlayerItems.ItemsUpdatedEvent += check;
	}

	void OnDestroy()
	{
		PlayerItems.ItemsUpdatedEvent -= check;
	}

	public void check()
	{
		bool ready = false;
		foreach (QuestType quest in Quests.quests)
		{
			if (quest.checkDone())
				ready = true;
		}

		if (readyMark != null)
			readyMark.SetActive(ready);
	}

	public override void OnClick()
	{
		GUID.instance.OpenBoard();
	}

	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}

	public override void AttachToParent()
	{
	}

	public override JSONObject Serialize()
	{
		return null;
	}
}
