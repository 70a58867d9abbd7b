using UnityEngine;

/// <summary>
/// A page tab of the storage window.
/// </summary>
public class StoreTab : MonoBehaviour
{
	public ItemCategory pageName;

	void OnClick()
	{
		Store.instance.changePage(pageName);
	}
}
