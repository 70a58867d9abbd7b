/*
 * Gives the most recently awakened ExpIcon a short pulse: its scale tweens to 1.1 over 0.15 s,
 * yoyo-looped twice so it grows and shrinks back, then it is reset to one.
 */
using Holoville.HOTween;
using UnityEngine;

public class ExpIcon : MonoBehaviour {

	private static ExpIcon instance;
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	private static Tweener tweener;

	public static void DoTween()
	{
		tweener = HOTween.To(instance.transform, 0.15f,
		                    new TweenParms()
		                    .Prop("localScale", new Vector3(1.1f,1.1f,1.1f))
		                    .Loops(2, LoopType.Yoyo)                    
		                    .OnComplete(delegate{
			instance.transform.localScale = Vector3.one;			
		})
		.AutoKill(true));			
	}
}
