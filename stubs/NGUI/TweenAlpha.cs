// Stand-in for TweenAlpha (NGUI 2.x UI library): fades the alpha of the widget on its object from 'from' to 'to'.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget widget;

	public float alpha
	{
		get { return Widget().alpha; }
		set { Widget().alpha = value; }
	}

	UIWidget Widget()
	{
		if (widget == null) widget = GetComponent<UIWidget>();
		return widget;
	}

	protected override void Sample(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null) comp = go.AddComponent<TweenAlpha>();
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.duration = duration;
		comp.Play(true);
		comp.Reset();
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
