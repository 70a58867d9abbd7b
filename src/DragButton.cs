using System.Collections;
using UnityEngine;

/// <summary>
/// The shop button at the screen edge: a click opens or closes the shop panel. On a friend's farm
/// it shows the home icon and takes the player home.
/// </summary>
public class DragButton : MonoBehaviour
{
	public static DragButton instance;
	public static float panelWidth = 300f;

	public UISprite icon;

	private string shopIcon;
	private bool pressed;

	void Awake()
	{
		instance = this;
		shopIcon = icon.spriteName;
	}

	public void init(string iconName)
	{
		icon.spriteName = iconName;
		icon.MakePixelPerfect();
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

		if (!Profile.MyFarm)
		{
			init(shopIcon);
			StartCoroutine(goHome());
		}
		else if (GUID.instance.shopObject.visible)
		{
			ClosePanel();
		}
		else if (Training.isEnabled(EnableAction.SHOP_OPEN))
		{
			Control.instance.closeAllInterfaces();
			GUID.instance.shopObject.visible = true;
		}
	}

	/// <summary>
	/// What the player did on the friend's farm is saved and uploaded before his own profile is
	/// fetched back, as the trip out does.
	/// </summary>
	IEnumerator goHome()
	{
		yield return StartCoroutine(Profile.Save(true, true));
		NetworkProfile.loadMyProfile(FBProc.instance.myAcc);
	}

	public void ClosePanel()
	{
		GUID.instance.shopObject.visible = false;
	}
}
