using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Shows items the player gets or spends. A gained item's icon flies from the object on the map to
/// its place in the GUI; a spent one rises from the object and vanishes. This object sits at the
/// bottom-left corner of the GUI, like TArrow.
/// </summary>
public class DropContainer : MonoBehaviour
{
	public GameObject iconPrefab;
	public Transform coinTarget;
	public Transform rubyTarget;
	public Transform expTarget;
	public Transform storeTarget;
	public float flyTime = 0.8f;

	public void DropItem(string pName, GameObject pObject, int pCount)
	{
		GameObject icon = (GameObject)Instantiate(iconPrefab);
		icon.transform.parent = transform;
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = TArrow.ConvertCoord(pObject.transform.position);
		icon.SetActive(true);

		UISprite sprite = icon.GetComponent<UISprite>();
		sprite.spriteName = pName;
		sprite.MakePixelPerfect();
		UILabel label = icon.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = (pCount > 0 ? "+" : string.Empty) + pCount;
		}

		if (pCount < 0)
		{
			HOTween.To(icon.transform, flyTime, new TweenParms()
				.Prop("localPosition", icon.transform.localPosition + new Vector3(0f, 100f, 0f))
				.OnComplete(delegate() { Destroy(icon); }));
			return;
		}

		Transform target = Target(pName);
		HOTween.To(icon.transform, flyTime, new TweenParms()
			.Prop("localPosition", transform.InverseTransformPoint(target.position))
			.Ease(EaseType.EaseInBack)
			.OnComplete(delegate()
			{
				Destroy(icon);
				if (target == expTarget)
				{
					ExpIcon.DoTween();
				}
				else if (target == storeTarget)
				{
					StoreIcon.DoTween();
				}
			}));
	}

	private Transform Target(string pName)
	{
		switch (pName)
		{
		case PlayerItems.coinName: return coinTarget;
		case PlayerItems.rubyName: return rubyTarget;
		case PlayerItems.experienceName: return expTarget;
		default: return storeTarget;
		}
	}
}
