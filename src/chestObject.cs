using UnityEngine;

/// <summary>
/// The chest standing on a farm; a tap opens its window.
/// </summary>
public class chestObject : MonoBehaviour
{
	[System.NonSerialized] public chestData data;

	public void init(chestData pData)
	{
		data = pData;
	}

	void OnClick()
	{
		Chestprocessor.instance.clickChest(this);
	}

	public void kill()
	{
		Destroy(gameObject);
	}
}
