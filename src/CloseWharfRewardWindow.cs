/*
 * A click hides the wharf reward window through its static instance.
 */
using UnityEngine;

public class CloseWharfRewardWindow : MonoBehaviour {

	private void OnClick(){
		WharfRewardWindow.instance.visible = false;
	}
}
