using UnityEngine;

/// <summary>
/// A town quarter. The buildings under it can be used only from userLevel on, and each of them
/// knows its quarter as myBuildingObject.
/// </summary>
public class Section : MonoBehaviour
{
	public int userLevel;

	void Awake()
	{
		foreach (EntityBase entity in GetComponentsInChildren<EntityBase>(true))
			entity.myBuildingObject = gameObject;
	}

	public bool operationEnabled()
	{
		return Player.instance.level >= userLevel;
	}
}
