/*
 * Shows the cost of moving a building into a named state and performs that change. init fills the
 * labels, the building icon and the item list from that state's required items. It picks a villa
 * or non-villa layout, and a taller or compact frame. repair later rereads the same state, then
 * either pays and switches to it or opens the shortage dialog. The visible setter locks Control
 * while the window is open and unlocks it on hide, either directly or through a ShowHideTweener.
 * RWCloseButton reaches the window through the static instance, so init must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RWCloseButton : MonoBehaviour
{
	/// <summary>
	/// Closes only while Training allows REPAIR_CLOSE, then reports the action to Training.
	/// </summary>
	private void OnClick()
	{
		if (Training.isEnabled(EnableAction.REPAIR_CLOSE, string.Empty)) 
		{
			RepairWindow.instance.visible = false;
			Training.changeState(EnableAction.REPAIR_CLOSE, null);
		}
	}
}

public class RepairWindow : MonoBehaviour
{
	public IncItemsContainer Items;
	public static RepairWindow instance;
	public EntityBase myEntity;
	public UILabel coinLabel;
	public UILabel timeLabel;
	public UILabel matText;
	public UILabel Label;
	public UILabel info;
	public UILabel coinText;
	public UILabel timeText;
	public UILabel butLabel;
	public GameObject line;
	public GameObject buttonOk; 
	public GameObject backMain;
	public GameObject backItems;
	public StaticMovieClipBehaviour buildingIcon;

	/// <summary>
	/// Target state name, kept across init calls, so a null or empty argument reuses the previous
	/// one.
	/// </summary>
	string newName;
	

	public void init(EntityBase pEntity, String pNewName)
	{
		instance = this;
		myEntity = pEntity;
		if (myEntity.audio) {
			myEntity.audio.mute = false;
		}
		if (pNewName != null && pNewName != String.Empty)
		{
			newName = pNewName;
		}
		// When no state has this name, only the title and info visibility below change, and the
		// rest of the window keeps its earlier content.
		EntityStateType curS = pEntity.GetStateByName(newName);
		int num = 0;
		Label.gameObject.SetActive(!Training.Active);
		info.gameObject.SetActive(!Training.Active);

		if (curS != null)
		{
			timeLabel.text = Clocks.secToStr(curS.timer);
			matText.text = Language.GetValue("NEED_MATERIALS", string.Empty, string.Empty);
			Label.text = Language.GetValue(myEntity.name, string.Empty, string.Empty);
			info.text = Language.GetValue(myEntity.name + "_INFO", String.Empty, string.Empty);
			coinText.text = Language.GetValue("WORK_PRICE", String.Empty, string.Empty);
			buildingIcon.swf = myEntity.player.AnimationFile();
			buildingIcon.symbolName = myEntity.player.symbolName;
			EntityVilla pVilla = myEntity.GetComponent<EntityVilla>();
			if (pVilla != null)
			{
				butLabel.text = Language.GetValue("SQ_BUILD", string.Empty, string.Empty);
				timeText.text = Language.GetValue("TIME_REPAIR", String.Empty, string.Empty);
				buildingIcon.transform.localPosition = new Vector3(pVilla.spriteShift.x, pVilla.spriteShift.y, -25);
				buildingIcon.drawScale = pVilla.drawScale;
				buildingIcon.gotoAndStopFrame = 5;
			}
			else
			{
				if (newName == "mine") {
					butLabel.text = Language.GetValue("STARTMINE", string.Empty, string.Empty);
				} else {
					butLabel.text = Language.GetValue("REPAIR", string.Empty, string.Empty);
				}
				timeText.text = Language.GetValue("TIME_MINE", String.Empty, string.Empty);
				buildingIcon.transform.localPosition = new Vector3(-10, -105, -25);
				buildingIcon.drawScale = new Vector2(0.7f, 0.7f);
				if (myEntity.currentState.plaintState == PlaintState.BROKEN) {
			        buildingIcon.gotoAndStopFrame = 27;
				} else {
			        buildingIcon.gotoAndStopFrame = 26;
				}
			}
			buildingIcon.Awake();

			// Coin entries go to the price label and are not counted. If the state needs no coins,
			// coinLabel keeps the text from an earlier init.
			foreach(ItemPrice it in curS.requiredItems)
			{
				if (it.typeName == "coin")
				{
					coinLabel.text = it.count.ToString();
				}
				else
				{
					num++;
				}
			}
			// The container is sized before getItems, so the list has one slot per non-coin item,
			// filled in the same order by the second pass.
			Items.numItems = num;

			List<IncItem> its = Items.getItems();
			num=0;
			foreach(ItemPrice it in curS.requiredItems)
			{
				if (it.typeName != "coin")
				{
					its[num++].init(it.typeName, it.count);
				}
			}
			// With no materials, the heading and divider hide and the button and backgrounds
			// shrink to the compact layout; otherwise the taller layout is restored.
			if ( num == 0 )
			{
				matText.gameObject.SetActive(false);
				line.SetActive(false);
				buttonOk.transform.localPosition = new Vector3(buttonOk.transform.localPosition.x, -29, buttonOk.transform.localPosition.z);
				backMain.transform.localScale = new Vector3(backMain.transform.localScale.x, 564, backMain.transform.localScale.z);
				backItems.transform.localScale = new Vector3(backItems.transform.localScale.x, 152, backItems.transform.localScale.z);
			} else {
				matText.gameObject.SetActive(true);
				line.SetActive(true);
				buttonOk.transform.localPosition = new Vector3(buttonOk.transform.localPosition.x, -419, buttonOk.transform.localPosition.z);
				backMain.transform.localScale = new Vector3(backMain.transform.localScale.x, 923, backMain.transform.localScale.z);
				backItems.transform.localScale = new Vector3(backItems.transform.localScale.x, 574, backItems.transform.localScale.z);
			}
		}
	}

	/// <summary>
	/// Showing locks Control before activating. Hiding goes through the tweener when present, else
	/// straight to OnHide, which unlocks Control.
	/// </summary>
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener sh = GetComponent<ShowHideTweener>();
			if (value) 
			{
				Control.Disable();
				gameObject.SetActive(true);
				
				if (sh)
				{
					sh.Show();
				}
			}
			else 
			{
				if (sh)
				{
					sh.Hide();
				}
				else
				{
					OnHide();
				}
			}

		}
	}

	/// <summary>
	/// Tells Training the repair window was shown.
	/// </summary>
	void OnShow()
	{
		Training.changeState( EnableAction.TOWNSHOP_REP_SHOW, null );
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
	/// <summary>
	/// Payment and the state change happen only when the player has enough. Otherwise the shortage
	/// dialog opens. The window closes in both cases, and also when no state has the name.
	/// </summary>
	public void repair()
	{
		// Rereads the state by newName, so repair acts on the name given to the latest init.
		if (Training.isEnabled(EnableAction.TOWNSHOP_REPAIR, string.Empty)) {
			EntityStateType nSt = myEntity.GetStateByName(newName);
			if (nSt == null) {
				visible = false;
				return;
			}
			if (PlayerItems.Enought(nSt.requiredItems)) {
				PlayerItems.pay (nSt.requiredItems, myEntity.gameObject);
				myEntity.ChangeState(newName);
				Training.changeState( EnableAction.TOWNSHOP_REPAIR, null);
				Sections.changed = true;
			} else {
				GUID.instance.notEnought(nSt.requiredItems, myEntity, newName);
			}
			visible = false;
		}
	}
}
