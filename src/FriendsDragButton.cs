using UnityEngine;

/// <summary>
/// The friends button at the screen edge: a click opens or closes the friends panel.
/// </summary>
public class FriendsDragButton : MonoBehaviour
{
	public static FriendsDragButton instance;

	private bool pressed;

	void Awake()
	{
		instance = this;
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			pressed = true;
			return;
		}
		if (!pressed) return;
		pressed = false;

		if (GUID.instance.friendsMenu.visible)
		{
			if (Training.isEnabled(EnableAction.FRIENDS_CLOSE))
			{
				doClosePanel();
			}
		}
		else if (Training.isEnabled(EnableAction.FRIENDS_OPEN))
		{
			GUID.instance.friendsMenu.visible = true;
		}
	}

	public void doClosePanel()
	{
		GUID.instance.friendsMenu.visible = false;
	}
}
