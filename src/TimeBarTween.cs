/*
 * Show fades each child widget from 30% alpha to white and grows the bar from 0.01 to full scale
 * with an overshoot, both over 0.4 s. `OnShow` is sent once per finished widget fade. Hide does
 * nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class TimeBarTween : ShowHideTweener{
	
	
	public override void Show()
	{	
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		
		foreach (UIWidget wid in widgets) {
			
			wid.color = new Color(1,1,1,0.3f);		
			
			HOTween.To(wid, 0.4f,
				new TweenParms().Prop("color", Color.white).OnComplete(anim_finished)	);	
			
		}
		
		transform.localScale=new Vector3(0.01f, 0.01f, 0.01f);
		
		
			HOTween.To(transform, 0.4f,
				new TweenParms()
					.Prop("localScale", Vector3.one)
					.Ease(EaseType.EaseOutBack)
				);	
		
	}
	
	
	
	void anim_finished(TweenEvent p_callbackData)
	{
		SendMessage("OnShow", null, SendMessageOptions.DontRequireReceiver);
		
	}
	
	public override void Hide()
	{
		
	}
	
}
