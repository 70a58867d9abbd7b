/*
 * Showing disables control, activates the window and sets its texts before the show tween. Closing
 * goes through GUID, and OnHide deactivates the window and enables control after the hide tween.
 */
using UnityEngine;

/// <summary>
/// The presents window.
/// </summary>
public class PresentWindow : MonoBehaviour
{
	public UILabel label;
	public UILabel text;
	public ButtonClick closeButton;

	void Awake()
	{
		closeButton.clickAction = Close;
	}

	private void Close()
	{
		GUID.instance.hidePresents();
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
				label.text = Language.GetValue("PRESENTS");
				text.text = Language.GetValue("PRESENTS_TEXT");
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
