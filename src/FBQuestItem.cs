/*
 * Shows one quest button labelled by its FBType; pressing it flags a GUI click and passes that
 * type to FBProc.
 */
using UnityEngine;

public class FBQuestItem : MonoBehaviour 
{
	public int 		FBType;
	public UILabel 	buttonText;
	public UILabel 	rewardText;
	public UISprite doneFlag;
	
	public void Init()
	{
		buttonText.text = Language.GetValue( "FB_QUEST_" + FBType.ToString(), string.Empty, string.Empty );
		// Types above questStage stay pressable with reward text; e.g. at stage 2, type 3 is open
		// while type 2 shows done.
		if( FBProc.questStage < FBType ) {
			rewardText.text = Language.GetValue( "FB_REWARD", string.Empty, string.Empty );
			rewardText.gameObject.SetActive( true );
			doneFlag.gameObject.SetActive( false );
			collider.enabled = true;
		} else {
			collider.enabled = false;			
			doneFlag.gameObject.SetActive( true );
			rewardText.gameObject.SetActive( false );
		}
	}
	
	private void OnPress( bool pressed )
	{
		if( pressed ) 
		{
			Control.GUIClick = true;
			FBProc.instance.FBButtonPressed( FBType );
		}
	}
}
