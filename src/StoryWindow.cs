using UnityEngine;

/// <summary>
/// Shows one story quest from the quest list. Opening it marks the quest as seen.
/// </summary>
public class StoryWindow : MonoBehaviour
{
	public UILabel label;
	public UISprite face;
	public UISprite done;
	public ButtonClick closeButton;

	public StoryQuest quest;

	void Awake()
	{
		closeButton.clickAction = Close;
	}

	public void init(StoryQuest pQuest)
	{
		quest = pQuest;
		quest.seen = true;
		quest.progress = false;
		face.spriteName = quest.getIcon(0);
		face.MakePixelPerfect();
		bool isDone = quest.checkDone();
		done.gameObject.SetActive(isDone);
		label.text = Language.GetValue(isDone ? "STORY_DONE" : "STORY_TASK");
	}

	private void Close()
	{
		StoryList.complete(quest);
		GUID.instance.closeStory();
		// The list drops the "new" and progress badges of the quest just read.
		GUID.instance.facedQList.checkAll();
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
