using UnityEngine;

/// <summary>
/// A cell of the hidden-object panel: the first shows the recipe and the time left, the others an
/// ingredient, marked once found. Pressing an ingredient not yet found buys a hint for rubies: the
/// camera moves to the object and shows it fully.
/// </summary>
public class HoButtonScript : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;
	public UILabel timeLabel;
	public GameObject foundMark;
	public GameObject hintButton;
	public UILabel priceLabel;

	private string itemName;
	private bool found;
	private int price;

	public void init(string pName, bool pFound, int pPrice, string pText)
	{
		itemName = pName;
		found = pFound;
		price = pPrice;

		icon.spriteName = pName;
		label.text = pText;
		foundMark.SetActive(pFound);
		hintButton.SetActive(!pFound && pPrice > 0);
		priceLabel.text = pPrice.ToString();
	}

	public void showTime(string pText)
	{
		timeLabel.text = pText;
	}

	void OnPress(bool pressed)
	{
		Control.GUIClick = true;
		if (pressed || found || price <= 0)
			return;

		hiddenGameObject ho = HiddenObjectProcessor.getHidden(itemName);
		if (ho == null)
			return;

		if (!PlayerItems.RemoveItem(PlayerItems.rubyName, price, null, "Hidden object hint"))
		{
			GUID.instance.ShowBank(PlayerItems.rubyName, true, "Hidden object hint");
			return;
		}

		HiddenObjectProcessor.hintCount++;
		HiddenObjectProcessor.serialize(true);
		ho.alpha = 1f;
		IsoCameraMove.SetTarget(ho.gameObject);
	}
}
