/*
 * Clicking this object hides the bank through GUID.instance.
 */
using UnityEngine;

public class BankCloser : MonoBehaviour 
{ 
	public BankCloser () { }
 	
	void OnClick()
	{
		GUID.instance.HideBank();
	}
}
