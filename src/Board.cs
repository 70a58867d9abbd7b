/*
 * Runs the quest board panel and stores itself as the static instance on Awake. Setting visible to
 * true activates the panel, sets the localized title, fills one sticker item per quest and plays
 * the show tween. Setting it to false hides through the tweener if there is one; otherwise it
 * deactivates at once and re-enables Control.
 */
using UnityEngine;

public class Board : MonoBehaviour
{
	public StickerItemsContainer StickerItems;

	public UILabel label;

	private ShowHideTweener tweener;

	public static Board instance;

	private void Awake()
	{
		instance = this;
		tweener = this.GetComponent<ShowHideTweener>();
		Quests.prepareQuests();
	}

	public bool visible
	{
		set
		{
			if (value)
			{
				this.gameObject.SetActive(true);
				label.text = Language.GetValue("BOARD");
                label.gameObject.SetActive(!Training.Active);
				fillQuests();
				if(tweener)
					tweener.Show();
			}
			else
			{
				if (tweener)
					tweener.Hide();
				else
					OnHide();
			}
		}
		get
		{
			return this.gameObject.activeSelf;
		}
	}

	
	private void fillQuests()
	{
		Quests.prepareQuests();
		// Sizes the container to the quest count before the loop initializes items by index.
		StickerItems.numItems = Quests.quests.Count;
		bool firstNotDone = true;
		for (int i = 0; i < Quests.quests.Count; i++)
		{
			StickerItems.itemsList[i].init(Quests.quests[i]);
			// Only the first item whose quest reports done gets pressed; later done quests are
			// only initialized.
			if (firstNotDone && StickerItems.itemsList[i].myQuest.checkDone())
			{
				StickerItems.itemsList[i].OnPress(true);
				firstNotDone = false;
			}
		}
		// If no quest reports done, the first item is pressed instead.
		if (firstNotDone)
			StickerItems.itemsList[0].OnPress(true);
	}
	
	
	private void OnHide()
	{
		this.gameObject.SetActive(false);
		Control.Enable();
	}

	private void OnShow()
	{
		Training.changeState(EnableAction.CAR_DESK_OPEN);
	}
}
