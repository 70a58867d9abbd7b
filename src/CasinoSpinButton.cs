using UnityEngine;

/// <summary>
/// The spin button: its label shows the price of a spin, or FREE when the next spin costs nothing.
/// </summary>
public class CasinoSpinButton : MonoBehaviour
{
	public UILabel costLabel;
	public GameObject coinIcon;

	private bool mIsFreeButton;

	public bool IsFreeButton
	{
		get { return mIsFreeButton; }
		set
		{
			mIsFreeButton = value;
			costLabel.text = value ? Language.GetValue("FREE") : CasinoGameLogic.SPIN_PRICE.ToString();
			coinIcon.SetActive(!value);
		}
	}

	void OnPress(bool pressed)
	{
		Control.GUIClick = true;
		if (!pressed)
		{
			CasinoWindow.instance.StartSpin();
		}
	}
}
