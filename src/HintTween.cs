/*
 * Fades every child UIWidget in when shown and out when hidden, each over 0.4 seconds. On hide, a
 * tween of localPosition to its own current value runs for the same 0.4 seconds, and its
 * completion sends OnHide, which receivers may ignore.
 */
using UnityEngine;
using Holoville.HOTween;

public class HintTween : ShowHideTweener 
{
    public override void Show()
    {
        Component[] widgets =  this.GetComponentsInChildren<UIWidget>();
        foreach(UIWidget w in widgets)
        {
          // Alpha is set to zero first, so the fade-in always starts from fully transparent.
          w.color = new Color(w.color.r, w.color.g, w.color.b, 0);
          
          HOTween.To(
            w,
            0.4f,
            new TweenParms()
                .Prop("color", new Color(w.color.r, w.color.g, w.color.b, 1))
                .Ease(EaseType.EaseInExpo)
            );
        }
    }

    public override void Hide()
    {
        Component[] widgets =  this.GetComponentsInChildren<UIWidget>();
        foreach(UIWidget w in widgets)
        {          
          HOTween.To(
            w,
            0.4f,
            new TweenParms()
                .Prop("color", new Color(w.color.r, w.color.g, w.color.b, 0))
            );
        }

        HOTween.To(
            this.transform,
            0.4f,
            new TweenParms()
                .Prop("localPosition", this.transform.localPosition)
                .OnComplete(delegate()
                {
                    SendMessage("OnHide",SendMessageOptions.DontRequireReceiver);
                })
        );
    }
}
