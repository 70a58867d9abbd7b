/*
 * On release, when training allows, advances the quest entity's state and hides the mob quest
 * window.
 */
using UnityEngine;

public class cancelButtonMob : MonoBehaviour
{
	void 
	OnPress(bool isPressed)
	{
		if (!isPressed && Training.isEnabled(EnableAction.MOB_QUEST_CLOSE, string.Empty)) 
		{
			GUID.instance.questWindow.CancelQuest();
			GUID.instance.hideMobQuest();
		}
	}
}
