/*
 * init reads all three texts as language keys. Showing disables control, and OnHide enables it
 * again after the hide tween.
 */
using UnityEngine;

/// <summary>
/// A notice with one button. Given a target, the button also moves the camera to it.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	public UILabel label;
	public UILabel text;
	public UILabel buttonLabel;
	public ButtonClick button;

	private GameObject target;

	void Awake()
	{
		button.clickAction = OnButton;
	}

	public void init(string pTitle, string pText, string pButton, GameObject pTarget = null)
	{
		label.text = Language.GetValue(pTitle);
		text.text = Language.GetValue(pText);
		buttonLabel.text = Language.GetValue(pButton);
		target = pTarget;
	}

	private void OnButton()
	{
		// The hide starts first, so the camera glide runs while the window tweens out. The target
		// stays set after the click.
		visible = false;
		if (target != null)
		{
			IsoCameraMove.SetTarget(target, false, false);
		}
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
				Control.Disable();
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
