using UnityEngine;

/// <summary>
/// The delivery board. It sits on the same object as Board, which lists the orders; this shows the
/// chosen order and sends the car with it.
/// </summary>
public class BoardDelivery : MonoBehaviour
{
	public static BoardDelivery instance;

	public GameObject itemsContainer;
	public SimpleItem[] rewards;
	public UILabel questLabel;
	public ButtonClick carIcon;

	public QuestType currentQuest;

	void Awake()
	{
		instance = this;
		carIcon.clickAction = SendCar;
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			GetComponent<Board>().visible = value;
		}
	}

	public void showQuest(QuestType pQuest)
	{
		currentQuest = pQuest;
		questLabel.text = pQuest.localeName();

		DragDropItem[] items = itemsContainer.GetComponentsInChildren<DragDropItem>(true);
		for (int i = 0; i < items.Length; i++)
		{
			if (i < pQuest.requiredItems.Count)
			{
				items[i].init(pQuest.requiredItems[i].itemName, pQuest.requiredItems[i].count);
			}
			else
			{
				items[i].init(null, 0);
			}
		}

		for (int i = 0; i < rewards.Length; i++)
		{
			bool shown = i < pQuest.rewardItems.Count;
			rewards[i].gameObject.SetActive(shown);
			if (shown)
			{
				rewards[i].Init(pQuest.rewardItems[i].itemName, pQuest.rewardItems[i].count.ToString());
			}
		}
	}

	/// <summary>
	/// A busy car is shown instead; an order that cannot be filled opens the not-enough window.
	/// </summary>
	private void SendCar()
	{
		if (currentQuest == null) return;

		GUID.instance.CloseBoard();
		if (GUID.instance.Car.carState != carStateEnum.IDLE)
		{
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, false);
		}
		else if (!currentQuest.checkDone())
		{
			GUID.instance.notEnought(currentQuest);
		}
		else
		{
			GUID.instance.doSendCar(currentQuest);
		}
	}
}
