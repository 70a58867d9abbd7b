/*
 * Pressing this object marks a GUI click and opens the bank.
 */
using UnityEngine;

public class BankOpener : MonoBehaviour 
{
	public bool RubyCoin = true; // ruby = true, coin = false
	public BankOpener () { }
	void OnPress(bool isPressed) 
	{
		if (isPressed) 
		{
			Control.GUIClick = true;
			
			// Passes true as the second argument only when no StoreButtonTween component is
			// attached.
			GUID.instance.ShowBank(RubyCoin ? "ruby" : "coin",
									(base.gameObject.GetComponent<StoreButtonTween>() == null), 
									"Bank Button"
									);
		}
	}
	

}
