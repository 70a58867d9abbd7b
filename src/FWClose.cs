/*
 * On press, hides the friends window held by GUID.instance.
 */
using UnityEngine;

public class FWClose : MonoBehaviour
{
	private void OnPress( bool isPressed )
	{
		if( isPressed ) 
		{
			GUID.instance.friendsWindow.visible = false;
		}
	}
}
