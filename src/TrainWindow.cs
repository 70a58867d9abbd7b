/*
 * Shows the train quest window: the required items to deliver, the rewards, and either a departure
 * timer or an arrival timer with a boost button. TrainDropItems forwards item drops to DropItems
 * only while the window is visible and the train is stopped. The visible setter runs Prepare
 * before showing and disables Control until OnHide re-enables it. A locked quest shows
 * placeholders until rubies are paid to unhide it.
 */
using UnityEngine;

public class TrainDropItems : DropItemsTail {

	public override void OnDrop()
	{
		TrainWindow.instance.DropItems();
	}
	
	public override bool CheckDrop()
	{
		if(TrainWindow.instance != null && TrainWindow.instance.visible && TrainController.Instance.GetTrainState() == TrainController.TrainState.STOP)
			return true;
		return false;
	}
}


public class TrainWindow : MonoBehaviour {

	public UILabel timeLabel;
	public UILabel timeLabelName;
	public UILabel costLabel;
	public UILabel nameLabel;
	public UISprite rubyIcon;
	
	public ButtonClick boostButton;
	public ButtonClick closeButton;
	
	public ButtonClick unhideButton;
	
	public DropItemsTail[] dropItems;
	
	public SimpleItem[] rewardItems;
	
	public static TrainWindow instance;
	
	void FixedUpdate() 
	{
		if(EntityTrain.instance!=null)
		{
			timeLabel.text = EntityTrain.instance.timeToReady();
			if(boostButton.gameObject.activeSelf)
			{
				costLabel.text = EntityTrain.instance.boostPrice().ToString();
				// The price is compared as text; a zero price reads FREE and hides the ruby icon,
				// and any other price shows it.
				if(costLabel.text == "0")
				{
					costLabel.text = Language.GetValue("FREE");
					if(rubyIcon.gameObject.activeSelf)
					{
						rubyIcon.gameObject.SetActive(false);
					}
				} 
				else 
				{
					if(!rubyIcon.gameObject.activeSelf)
					{
						rubyIcon.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	
	void Awake()
	{
		instance = this;
		boostButton.clickAction = Boost;
		closeButton.clickAction = Close;
		unhideButton.clickAction = UnhideItems;
	}
	
	public void DropItems()
	{
		// Every required item must be in stock; the first shortfall shows the not-enough dialog
		// and closes the window without completing the quest.
		foreach (QuestItem item in EntityTrain.instance.quest.requiredItems)
		{
			if(PlayerItems.itemCount(item.itemName) < item.count)
			{
				GUID.instance.notEnought(EntityTrain.instance.quest);
				visible = false;
				return;
			}
		}
		EntityTrain.instance.DoneQuest();
	}
	
	private void UnhideItems()
	{
		// When the ruby payment succeeds, the quest stays unlocked and the slots fill at once;
		// otherwise the bank opens on rubies.
		if (PlayerItems.RemoveItem("ruby", EntityTrain.GetUnlockPrice, EntityTrain.instance.gameObject, "trainUnhide"))
		{
			EntityTrain.instance.questIsUnlocked = true;
			InitItems(true);
		}
		else 
			GUID.instance.ShowBank("ruby", true, "trainUnhide");
	}
	
	private void InitItems(bool unlocked)
	{
		if(unlocked)
		{
			
			for (int i = 0; i < EntityTrain.instance.quest.requiredItems.Count; i++) 
			{
				dropItems[i].Init(	EntityTrain.instance.quest.requiredItems[i].itemName, 
									EntityTrain.instance.quest.requiredItems[i].count
								);
			}
			
			for (int i = 0; i < EntityTrain.instance.quest.requiredItems.Count; i++) 
			{
				rewardItems[i].Init(	EntityTrain.instance.quest.rewardItems[i].itemName, 
										EntityTrain.instance.quest.rewardItems[i].count.ToString()
									);
			}
			
			unhideButton.gameObject.SetActive(false);
		}
		else 
		{
			// Locked: every slot shows the locker placeholder and the unhide button appears.
			for (int i = 0; i < dropItems.Length; i++) 
			{
				dropItems[i].Init("item_locker");
				rewardItems[i].Init("item_locker");
			}
			
			unhideButton.gameObject.SetActive(true);
		}
	}
	
	public void Prepare() 
	{
		// Items are revealed when the train has a task or its quest was unlocked.
		InitItems(EntityTrain.instance.isTask || EntityTrain.instance.questIsUnlocked);
		
		nameLabel.text = Language.GetValue("TRAIN_LIST");
		// With a task the timer counts toward departure and drops are allowed; otherwise it counts
		// toward arrival, boosting is offered and drops are blocked.
		if(EntityTrain.instance.isTask)
		{
			timeLabelName.text = Language.GetValue("TIME_TO_T_ESCAPE");
			boostButton.gameObject.SetActive(false);
			EnableDrop(true);
		}
		else 
		{
			timeLabelName.text = Language.GetValue("TIME_TO_T_ARRIVE");
			boostButton.gameObject.SetActive(true);
			EnableDrop(false);
		}
	}
	
	private void EnableDrop(bool enable)
	{
		for (int i = 0; i < dropItems.Length; i++) 
		{
			// Disabling the collider and locking drag together stops slots from taking drops or
			// starting drags.
			dropItems[i].collider.enabled = enable;
			dropItems[i].lockDrag = !enable;
		}
	}
	
	private void ResetDrop()
	{
		for (int i = 0; i < dropItems.Length; i++) 
		{
			// Slots still being dragged are hidden first so that no drag outlives the closing.
			if (dropItems[i].mIsDragging) dropItems[i].Hide(true);
		}
		EnableDrop(false);
	}
	
	public void Close(){
		visible = false;
	}
	
	public bool visible{
		set{
			ShowHideTweener h = GetComponent<ShowHideTweener>();
			if(value)
			{
				Control.Disable();
				
				Prepare();
				
				gameObject.SetActive(true);
				if(h)
					h.Show();
				else
					OnShow();				
			}
			else
			{
				ResetDrop();
				// Without a ShowHideTweener, OnShow and OnHide run directly.
				if(h)
					h.Hide();
				else
					OnHide();
			}
		}
		get	{	return gameObject.activeSelf;	}
	}
	
	private void OnClick(){
		instance.visible = false;
	}
	
	private void OnShow(){
	}
	
	private void OnHide(){
		gameObject.SetActive(false);
		Control.Enable();
	}
	
	public void Boost(){
		EntityTrain.instance.boost();
		Close();
	}
	

}
