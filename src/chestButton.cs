/*
 * Ruby-priced slot button in the chest window; releasing it while active passes its slot number
 * and price to Chestprocessor.windowChestClick.
 */
using UnityEngine;

public class chestButton : MonoBehaviour 
{
	public UILabel priceLabel;
	public int nr;
	public GameObject rubyButton;
	private bool actived;
	private int myPrice;
	
	public void init(int pPrice, int pNr, bool pActive)
	{
		priceLabel.text = pPrice.ToString();
		collider.enabled = true;
		nr = pNr;
		actived = pActive;
		rubyButton.gameObject.SetActive(pActive);
		myPrice = pPrice;
	}
	
	void OnPress(bool pressed)
	{
		Control.GUIClick = true;
		if (!pressed && actived)
		{
			Chestprocessor.instance.windowChestClick(nr, myPrice);
		}
	}
}
