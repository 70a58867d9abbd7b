/*
 * Shows a localized wharf reward window and disables game control while it is open; other scripts
 * reach it through the static instance set in Awake.
 */
using UnityEngine;

public class WharfRewardWindow : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel buttonLabel;
	public UILabel message;
	
	public static WharfRewardWindow instance;
	
	void Awake () {
		instance = this;
	}
	
	public void Prepare () {
		nameLabel.text = Language.GetValue ("SHIP_NAME", string.Empty, string.Empty);
		buttonLabel.text = Language.GetValue ("GET_CHEST", string.Empty, string.Empty);
		message.text = Language.GetValue ("WHARF_WIN", string.Empty, string.Empty);
		
	}
	
	void OnShow(){
	}
	
	/// <summary>
	/// Runs directly when hiding without a ShowHideTweener: it deactivates the window, re-enables
	/// control, then claims the wharf reward.
	/// </summary>
	void OnHide () {
		gameObject.SetActive (false);
		Control.Enable ();
		
		EntityWharf.instance.GetReward ();
	}
	
	public bool visible {
		
		get{ return gameObject.activeSelf;}
		set{
			ShowHideTweener comp = GetComponent<ShowHideTweener>();
			
			if (value == true){
				Control.Disable();
				Prepare();
				
				gameObject.SetActive (true);
				
				// Without a tweener, the window simply appears.
				if (comp) {
					comp.Show ();
				} else {
					OnShow();
				}
				
				
			}
			else {
				if (comp) {
					comp.Hide ();
				} else {
					OnHide ();
				}
			}
		}
	}
	
}
