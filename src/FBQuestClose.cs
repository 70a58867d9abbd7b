/*
 * On press, flags a GUI click and hides the quest window.
 */
using UnityEngine;

public class FBQuestClose : MonoBehaviour
{
	private void OnPress( bool isPressed )
	{
		if( isPressed ) 
		{
			Control.GUIClick = true;
			FBProc.instance.hideQuestWindow();
		}
	}
}
