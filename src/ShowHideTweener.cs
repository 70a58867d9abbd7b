using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Pops a window in and out by scale. OnShow is sent when the show tween ends and OnHide when the
/// hide tween ends, so the window script deactivates itself only after the tween.
/// </summary>
public class ShowHideTweener : MonoBehaviour
{
	public float duration = 0.3f;

	private Vector3 shownScale;
	private bool scaleKnown;

	public virtual void Show()
	{
		KeepScale();
		HOTween.Kill(transform);
		transform.localScale = shownScale * 0.01f;
		HOTween.To(transform, duration, new TweenParms()
			.Prop("localScale", shownScale)
			.Ease(EaseType.EaseOutBack)
			.OnComplete(delegate()
			{
				SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
			}));
	}

	public virtual void Hide()
	{
		KeepScale();
		HOTween.Kill(transform);
		HOTween.To(transform, duration, new TweenParms()
			.Prop("localScale", shownScale * 0.01f)
			.Ease(EaseType.EaseInBack)
			.OnComplete(delegate()
			{
				transform.localScale = shownScale;
				SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
			}));
	}

	public virtual void InstantHide()
	{
		KeepScale();
		HOTween.Kill(transform);
		transform.localScale = shownScale;
		SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shows or hides a window through its tweener. The window is switched on before it shows;
	/// without a tweener, hiding calls the window's own onHide at once.
	/// </summary>
	public static void SetVisible(GameObject window, bool value, System.Action onHide)
	{
		ShowHideTweener sh = window.GetComponent<ShowHideTweener>();
		if (value)
		{
			window.SetActive(true);
			if (sh)
				sh.Show();
		}
		else if (sh)
			sh.Hide();
		else
			onHide();
	}

	private void KeepScale()
	{
		// The scale at the first call is the window's full size; later calls may find it mid-tween.
		if (!scaleKnown)
		{
			shownScale = transform.localScale;
			scaleKnown = true;
		}
	}
}
