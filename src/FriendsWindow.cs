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
			ShowHideTweener sh = GetComponent<ShowHideTweener>();
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
				label.text = Language.GetValue("FRIEND_INVITION_TITLE");
				if (sh)
				{
					sh.Show();
				}
			}
			else
			{
				if (sh)
				{
					sh.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
