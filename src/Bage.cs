using UnityEngine;

/// <summary>
/// The bubble over a visitor that shows the item it asks for. While switched on it shows the
/// request of the current state, and only while that state is EMPTY (waiting to be served).
/// </summary>
public class Bage : MonoBehaviour
{
	public GameObject bubble;
	public UISprite icon;
	public UILabel countLabel;

	EntityBase entity;
	bool iconsOn;
	int iconDiv = 1;
	int shownDiv;
	float bubbleX;

	void Awake()
	{
		entity = GetComponent<EntityBase>();
		bubbleX = bubble.transform.localPosition.x;
		bubble.SetActive(false);
	}

	/// <summary>
	/// div shrinks the icon: its pixel-perfect size is divided by div.
	/// </summary>
	public void switchIconsOn(int div)
	{
		iconsOn = true;
		iconDiv = div < 1 ? 1 : div;
		ShowRequest();
	}

	public void switchIconsOff()
	{
		iconsOn = false;
		bubble.SetActive(false);
	}

	/// <summary>
	/// Keeps the bubble on the side the visitor faces.
	/// </summary>
	public void BubbleCalibrations()
	{
		Vector3 pos = bubble.transform.localPosition;
		pos.x = entity.revert ? -bubbleX : bubbleX;
		bubble.transform.localPosition = pos;
	}

	void LateUpdate()
	{
		if (iconsOn)
			ShowRequest();
	}

	void ShowRequest()
	{
		EntityStateType state = entity.currentState;
		if (state == null || state.plaintState != PlaintState.EMPTY || state.requiredItems == null || state.requiredItems.Length < 1)
		{
			bubble.SetActive(false);
			return;
		}

		ItemPrice request = state.requiredItems[0];
		if (icon.spriteName != request.typeName || shownDiv != iconDiv)
		{
			icon.spriteName = request.typeName;
			icon.MakePixelPerfect();
			Vector3 size = icon.transform.localScale;
			icon.transform.localScale = new Vector3(size.x / iconDiv, size.y / iconDiv, size.z);
			shownDiv = iconDiv;
		}
		if (countLabel != null)
			countLabel.text = request.count.ToString();
		if (!bubble.activeSelf)
			bubble.SetActive(true);
	}
}
