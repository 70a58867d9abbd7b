/*
 * Showing disables control and fills the window before the show tween starts. Hiding runs the
 * tween, and then OnHide deactivates the window and enables control again. fill writes the level
 * texts and puts the goods that ShopTable.nowAvail lists for the player's level into the item
 * slots.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level-up window: the new level and the shop goods that open at it.
/// </summary>
public class LUWindow : MonoBehaviour
{
	public UILabel label;
	public UILabel levelLabel;
	public UILabel text;
	public SimpleItem[] newItems;
	public ButtonClick okButton;

	void Awake()
	{
		okButton.clickAction = Ok;
	}

	private void fill()
	{
		int level = Player.instance.level;
		label.text = Language.GetValue("LEVEL_UP");
		levelLabel.text = level.ToString();
		text.text = Language.GetValue("LEVEL_UP_TEXT", level.ToString());

		int shown = 0;
		if (ShopTable.types != null)
		{
			foreach (KeyValuePair<string, int> avail in ShopTable.nowAvail(level))
			{
				// Goods fill the slots in the order they come. Goods beyond the last slot are left
				// out, and slots still unused are hidden by the loop below.
				if (shown >= newItems.Length) break;
				newItems[shown].gameObject.SetActive(true);
				// A positive count shows as "x" and the count, so 3 gives "x3". Zero or less
				// passes null.
				newItems[shown].Init(avail.Key, avail.Value > 0 ? "x" + avail.Value : null);
				shown++;
			}
		}
		for (int i = shown; i < newItems.Length; i++)
		{
			newItems[i].gameObject.SetActive(false);
		}
	}

	private void Ok()
	{
		GUID.instance.hideLevelUp();
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				fill();
			}
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
