/*
 * Holds one pending choice: init fills the texts and keeps two callbacks, and the buttons wired in
 * Awake run one of them. The cancel label is always the localized CANCEL text. Showing the window
 * disables map input, which comes back only in OnHide, after the hide tween or at once when there
 * is no tweener.
 */
using UnityEngine;

/// <summary>
/// A question with OK and cancel: asks for a rating, or offers to load a profile from the server.
/// </summary>
public class RateWindow : MonoBehaviour
{
	public static bool wasLikeReq;

	public UILabel text;
	public UILabel okLabel;
	public UILabel cancelLabel;
	public ButtonClick okButton;
	public ButtonClick cancelButton;

	private System.Action okAction;
	private System.Action cancelAction;

	void Awake()
	{
		okButton.clickAction = Ok;
		cancelButton.clickAction = Cancel;
	}

	public void init(string pText, string pOkText, System.Action pOkFunction, System.Action pCancelFunction)
	{
		text.text = pText;
		okLabel.text = pOkText;
		cancelLabel.text = Language.GetValue("CANCEL");
		okAction = pOkFunction;
		cancelAction = pCancelFunction;
	}

	private void Ok()
	{
		GUID.instance.hideRateWindow();
		// Either button hides the window first; a null callback just closes it.
		if (okAction != null)
		{
			okAction();
		}
	}

	private void Cancel()
	{
		GUID.instance.hideRateWindow();
		if (cancelAction != null)
		{
			cancelAction();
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
