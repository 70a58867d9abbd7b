/*
 * Game input is switched off while the window shows and back on in OnHide, once hiding ends.
 */
using UnityEngine;

/// <summary>
/// The invite-friends window; FWClose closes it.
/// </summary>
public class FriendsWindow : MonoBehaviour
{
	public UILabel label;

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
				label.text = Language.GetValue("FRIEND_INVITION_TITLE");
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
