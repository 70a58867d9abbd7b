/*
 * Holds animation data and the players that show an entity's state views. StatePlayer flips the
 * object when its facing is reversed and raises AnimationComplete. StatePlayerAnim starts a view
 * by Animator trigger, or else by legacy animation, and then reports completion under the progress
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FramesCache {
	public Hashtable animNameMap;
	public ArrayList anims;
	
	public FramesCache(Hashtable pAnimNameMap, ArrayList pAnims)
	{
		animNameMap= pAnimNameMap;
		anims = pAnims;
	}
}
#region StatePlayer
public abstract class StatePlayer : MonoBehaviour
{
	private bool isRevert;
	private CorrectAngle angler;
	public string symbolName;
	public abstract bool playAnimation(PercentView newView);
	public abstract string  AnimationFile();

	public event AnimationCompleteHandler AnimationComplete;

	protected virtual void Awake() {
		angler = GetComponent<CorrectAngle>();
	}

	public bool revert {
		get {	return isRevert;			}

		set {
			// Setting the same value again is ignored; otherwise each set would turn the object
			// another 180 degrees.
			if (isRevert == value) return;
			isRevert = value;
			transform.Rotate(0,180,0,Space.Self);
			if (angler != null) angler.revert = isRevert;
		}

	}

	public void Completed() {
		if (AnimationComplete != null) AnimationComplete();
	}


}

public class StatePlayerAnim : StatePlayer {
	Animator animator;
	public bool progress = false;
	protected override void Awake() {
		base.Awake();
		animator = GetComponent<Animator>();
	}
	public override bool  playAnimation(PercentView newView)
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		symbolName = newView.name;
		StartCoroutine(WaitForAnimation(newView.name));
		return true;
	}
	

	IEnumerator WaitForAnimation(string pName) {
		if (animator != null) {
			animator.SetTrigger(pName);

		} else
			if (animation != null) {
				animation.Play(pName);
			}
		
		// Completion is checked after one second. It is reported only when progress was true at
		// that moment, and then once progress becomes false.
		yield return new WaitForSeconds(1);
		if (progress) {
			while (progress) yield return null;
			Completed();
		}
	}
	
	public override string AnimationFile() {
		return string.Empty;
	}

}

#endregion
