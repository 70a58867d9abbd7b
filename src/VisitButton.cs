/*
 * A localized button that, when training allows friend visits, loads the linked friend's profile,
 * disables controls, marks the click as GUI and closes all open interfaces.
 */
using UnityEngine;

public class VisitButton : MonoBehaviour {

	public FriendItem friend;

	public UILabel label;
	// Use this for initialization
	void Start () {
		label.text = Language.GetValue("VISIT", string.Empty, string.Empty);
	}
	
	void OnClick()
	{
		if (Training.isEnabled (EnableAction.FRIEND_VISIT, string.Empty)) {

			NetworkProfile.Load(friend.friend);
			Control.Disable();
			Control.GUIClick = true;
			Control.instance.closeAllInterfaces();

		}

	}

	void Update()
	{
		// Re-enables the collider whenever something switched it off, keeping the button
		// clickable.
		if(collider != null && collider.enabled == false)
			collider.enabled = true;
	}
}
