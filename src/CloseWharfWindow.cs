/*
 * A click hides the wharf window through its static instance.
 */
using UnityEngine;

public class CloseWharfWindow : MonoBehaviour {

	private void OnClick(){
		WharfWindow.instance.visible = false;
	}
}
