/*
 * Shows one wharf task with a done marker; a click, if its entity is active, closes the wharf
 * window and moves the camera to that entity.
 */
using UnityEngine;

public class WharfTaskItem : MonoBehaviour {

	public UISprite faceSprite;
	public GameObject taskDone;
	
	EntityBase myEntity;

	public void SetItem (bool done, EntityBase entity) {
		if (done) taskDone.SetActive (true);
		else taskDone.SetActive (false);
		
		myEntity = entity;
	}
	
	void OnClick (){
		
		if (myEntity != null && myEntity.gameObject.activeSelf){
			WharfWindow.instance.visible = false;
			IsoCameraMove.SetTarget (myEntity.texturedObject, true, false);
		}
	}
}
