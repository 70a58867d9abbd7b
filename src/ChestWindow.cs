using UnityEngine;

/// <summary>
/// The window of a friend's chest: one cell per slot showing an open slot's drop, or a button to
/// open another slot for rubies. Closing the window takes the drops of the open slots.
/// </summary>
public class ChestWindow : MonoBehaviour
{
	public UISprite[] icons;
	public UILabel[] counts;
	public chestButton[] buttons;
	/// <summary>
	/// Ruby price of the first, second... bought slot; the last price repeats.
	/// </summary>
	public int[] prices;
	public ButtonClick closeButton;

	void Awake()
	{
		closeButton.clickAction = Chestprocessor.hideWindow;
	}

	/// <summary>
	/// Buying draws a random closed goods slot (or the ruby slot), so buttons are offered only
	/// while a goods slot is still closed.
	/// </summary>
	public void init(chestData pData)
	{
		bool canOpen = false;
		for (int i = 2; i < Chestprocessor.instance.rubyNumber; i++)
		{
			if (!pData.opened.Contains(i.ToString()))
				canOpen = true;
		}

		int price = prices[Mathf.Min(pData.chestsOpened.Length, prices.Length - 1)];

		for (int i = 0; i < icons.Length; i++)
		{
			bool isOpened = pData.dropItems[i] != null && pData.opened.Contains(i.ToString());

			icons[i].enabled = isOpened;
			if (isOpened)
			{
				icons[i].spriteName = pData.dropItems[i].typeName;
				counts[i].text = pData.dropItems[i].count.ToString();
			}
			else
			{
				counts[i].text = string.Empty;
			}

			buttons[i].gameObject.SetActive(!isOpened);
			if (!isOpened)
				buttons[i].init(price, i, canOpen);
		}
	}

	private void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();

		if (Chestprocessor.instance.chest != null)
			Chestprocessor.instance.reward();
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value)
				Control.Disable();
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}
}
