/*
 * Shows and hides the quest window; showing re-inits every button from the current quest stage,
 * and hiding goes through the tweener when one exists.
 */
using UnityEngine;

public class FBQuestWindow : MonoBehaviour
{
	public FBQuestItem[] 	buttons;	
	public UILabel title;
	public static FBQuestWindow instance;
	
	public bool visible
	{
		get 
		{
			return gameObject.activeSelf;
		}
		set 
		{
			// Any set, show or hide, records this as the shared instance.
			instance = this;
			var showHideTweener = GetComponent<ShowHideTweener>();
			if( value ) 
			{
				NGUITools.SetActive( gameObject, true );
				title.text = Language.GetValue( "FB_FRIENDLY", string.Empty, string.Empty );
				Init(); 
				if( showHideTweener ) 
				{
					showHideTweener.Show();
				} 
			} 
			else 
			{
				if( showHideTweener )
				{
					showHideTweener.Hide();
				} 
				else
				{
					// Without a tweener, deactivates the window and re-enables Control at once.
					OnHide();
				} 
			} 
		} 
	}
	
	public void Init()
	{
		foreach( var item in buttons )
			item.Init();
	}
	
	private void OnShow() {}
	
	private void OnHide() 
	{
		NGUITools.SetActive(gameObject, false);	
		Control.Enable();
	}

}
