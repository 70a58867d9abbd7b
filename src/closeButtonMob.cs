/*
 * On release, when training allows, hides the mob quest window without changing the quest.
 */
using UnityEngine;

public class closeButtonMob : MonoBehaviour
{
	void 
	OnPress(bool isPressed)
	{
		if( !isPressed && Training.isEnabled(EnableAction.MOB_QUEST_CLOSE, string.Empty) ) 
		{
			GUID.instance.hideMobQuest();
		}
	}

}
