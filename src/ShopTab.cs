using UnityEngine;

/// <summary>
/// A page tab of the build shop. pageName is the page's name in the shop table, e.g. ANIMAL.
/// </summary>
public class ShopTab : MonoBehaviour
{
	public string pageName;

	void OnClick()
	{
		if (Training.isEnabled(EnableAction.SHOP_PAGE_SWITCH, pageName))
		{
			Shop.instance.changePage(pageName);
			Training.changeState(EnableAction.SHOP_PAGE_SWITCH, Shop.instance.gameObject);
		}
	}
}
