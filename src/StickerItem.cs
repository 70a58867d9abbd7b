using UnityEngine;

/// <summary>
/// One delivery order pinned on the board. Pressing it shows the order on the delivery board.
/// </summary>
public class StickerItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;
	public UISprite done;

	public QuestType myQuest;

	public void init(QuestType pQuest)
	{
		myQuest = pQuest;
		icon.spriteName = pQuest.name;
		icon.MakePixelPerfect();
		label.text = pQuest.localeName();
		done.gameObject.SetActive(pQuest.checkDone());
	}

	public void OnPress(bool isPressed)
	{
		if (isPressed && Training.isEnabled(EnableAction.CAR_DESK_SWITCH))
		{
			Control.GUIClick = true;
			BoardDelivery.instance.showQuest(myQuest);
		}
	}
}
