/*
 * A press counts as GUI input and moves training to its confirmed state.
 */
using UnityEngine;

public class TraningButtonClose : MonoBehaviour {

	void OnPress(bool isPressed){
		if (isPressed) {
			Control.GUIClick = true;
						Training.changeState(EnableAction.TRANING_OK);
		}
	}
}
