using UnityEngine;

public class RubyButton : MonoBehaviour {

	
	public UILabel countLabel;
	public string item;
	public int count;
	public int price;
	
	public event ClickHandler ClickEvent;
	
	
	public void init (string pName, int pCount, int pPrice){
		item = pName;
		count = pCount;
		price = pPrice;
		
		// The price becomes count times the unit price, e.g. 3 items at 20 cost 60; a unit price
		// of zero keeps pPrice. The label shows the price that a press charges.
		if (pName != string.Empty && count > 0){
			int itemPrice = QuestTable.ItemPrice (pName, true);
			if (itemPrice != 0)
				price = count * itemPrice; 
		}
		countLabel.text = price.ToString();
	}
	
	void OnPress (bool IsPressed){
		
		if (IsPressed == true){
			
			if (ClickEvent != null){
				Control.GUIClick = true;
				
				// With no item set, the handler runs without charging rubies.
				if (item == string.Empty){
					ClickEvent();
				} else {
					
					if (PlayerItems.itemCount("ruby") >= price){
						PlayerItems.RemoveItem("ruby", price, Control.currentTarget, "rubyButton");
						ClickEvent();
						// Clearing the handlers makes each purchase fire only once, so a second
						// press does nothing.
						ClickEvent = null;
					} else {
						GUID.instance.notEnought("ruby", price, "Bank Button");
					}
				}
			}
		}
	}
}
