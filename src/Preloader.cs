/*
 * Full-screen loading overlay. show hides the listed anchors, activates itself and disables input;
 * hide waits for the end of the frame, then restores anchors and input, deactivates itself and
 * notifies Control.
 */
using UnityEngine;
using System.Collections;

public class preloader : MonoBehaviour
{
	public UITexture texture;
	/// <summary>
	/// Reads always return 0 and writes are ignored.
	/// </summary>
	public int Value{
		get{
			return 0;
		}
		set{
		}
	}
	public static preloader instance;
	
	public void Start(){
		instance = this;
	}
	public UIAnchor[] disabling;
	public void show(){
		enableAnchors(false);
		gameObject.SetActive(true);
		Control.Disable();
	}
	
	public void hide()
	{
		StartCoroutine (delayedHider());
	}
	
	IEnumerator delayedHider()
	{
		yield return new WaitForEndOfFrame();

		enableAnchors(true);
		Control.Enable();
		gameObject.SetActive(false);
		Control.instance.OnPreloaderDisabled();
	}
	void enableAnchors(bool pEna){
		foreach (var c in disabling)
			c.gameObject.SetActive(pEna);
	}
}
