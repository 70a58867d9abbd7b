using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A tab button: the chosen tab grows a little, and choosing one releases the other tabs under the
/// same parent.
/// </summary>
public class StoreButtonTween : MonoBehaviour
{
	public Vector3 activeScale = new Vector3(1.15f, 1.15f, 1f);
	public bool status;

	public void setStatus(bool pStatus)
	{
		status = pStatus;
		HOTween.Kill(transform);
		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", pStatus ? activeScale : Vector3.one));
		if (pStatus && transform.parent != null)
		{
			foreach (StoreButtonTween other in transform.parent.GetComponentsInChildren<StoreButtonTween>(true))
			{
				if (other != this && other.status)
				{
					other.setStatus(false);
				}
			}
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			setStatus(true);
		}
	}
}
