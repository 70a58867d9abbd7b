using UnityEngine;

/// <summary>
/// A button that calls back whoever set clickAction.
/// </summary>
public class ButtonClick : MonoBehaviour
{
	public ClickHandler clickAction;

	void OnPress(bool isPressed)
	{
		Control.GUIClick = true;
	}

	void OnClick()
	{
		if (clickAction != null)
		{
			clickAction();
		}
	}
}
