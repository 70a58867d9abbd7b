/*
 * Runs the town shop window, where the player picks owned goods to send off by car for coins and
 * experience. The selected goods live in the shop entity's lastSet. addToSell and removeFromSell
 * edit it, and storeRecount redraws store counts and slots and recomputes the coin, experience and
 * hour totals that getQuest and doIt use later. Friends fill the shop's worker slots through
 * addWorker, and DragMultButs sets the step by which goods move. SendToSoc leads to login or the
 * invite dialog when it has no SocialItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragMultButs : MonoBehaviour
{
	public StoreShopItemsContainer cont;
	public bool pm;

	private void OnClick()
	{
		if (Training.isEnabled(EnableAction.TOWNSHOP_PM, string.Empty)) 
		{
			// The plus button raises the step without limit; the minus button stops at 1.
			if (pm)
			{
				cont.mult ++;
			}
			else
			{
				if (cont.mult > 1)
					cont.mult --;
			}
		}
	}
}

public class SendToSoc : MonoBehaviour
{
	public SocialItem soc;
	public GameObject BG;
	public UISprite FG;

	public void Awake()
	{
		// Without a Facebook account the button shows a doubled pixel-perfect Facebook icon and no
		// background. With an account it shows a plus sign on its background.
		if (this.BG == null || this.FG == null) return;
		if (FBProc.instance.myAcc == null) {
			this.BG.SetActive(false);
			this.FG.spriteName = "facebook_ico";
			this.FG.MakePixelPerfect();
			this.FG.transform.localScale *= 2f;
		} else {
			this.BG.SetActive(true);
			this.FG.spriteName = "plus";
			this.FG.transform.localScale = new Vector3(31, 35, 1);
			this.FG.transform.localScale *= 2f;
		}
	}

	private void OnClick()
	{
		if (soc == null) 
		{
			if (Training.isEnabled(EnableAction.FRIEND_SEND_GIFT, string.Empty)) 
			{
				if ( FBProc.instance.myAcc == null )
				{
					FBProc.instance.login();
				}
				else if (Onliner.isOnline) 
				{
					GUID.instance.ShowInviteFriends();
				}
				else
				{
					GUID.instance.message( Language.GetValue("INTERNET", string.Empty, string.Empty),
                            Language.GetValue("NOT_CONNECTED", string.Empty, string.Empty), string.Empty,
					                      string.Empty);
				}
			}
		}
		else
		{
			soc.OnClick();
		}
		// The collider is re-enabled after every click, whichever branch ran.
		if (collider) {
			collider.enabled = true;
		}
	}
}

public class TownShop : MonoBehaviour
{
	public static TownShop instance;
	public SlotContainer TradeItems;
	public SocialItem[] SocialItems;
	public StoreShopItemsContainer InStore;
	/// <summary>
	/// timeNum, coinNum and expNum hold the trip hours, coin reward and experience from the last
	/// storeRecount.
	/// </summary>
	int timeNum;
	float coinNum;
	int expNum;
	public EntityShop myEntity;
	
	public UILabel shopName;
	public UILabel butText;
	public UILabel workerComment;
	public UILabel time;
	public UILabel coin;
	public UILabel exp;
	
	public void Awake()
	{
		instance = this;
		InStore.mult = 1;
	}
	
	public void init(EntityShop pEntity)
	{
		myEntity = pEntity;
	}

	void prepare()
	{
		UIDraggablePanel p = InStore.GetComponent<UIDraggablePanel>();
		if (p)
		{
			p.SetDragAmount(10f, 0f, false);
		}
		shopName.text = Language.GetValue(myEntity.name, string.Empty, string.Empty);
		shopName.gameObject.SetActive(!Training.Active);
		workerComment.gameObject.SetActive(!Training.Active);
		butText.text = Language.GetValue("STARTSHOP", string.Empty, string.Empty);
		// Worker slot layout depends on workNum, and the last branch places only the first two
		// items.
		if (myEntity.workNum == 1)
		{
			SocialItems[0].transform.localPosition = new Vector3(-225, 208, 0);
		}
		else if( myEntity.workNum == 2)
		{
			SocialItems[0].transform.localPosition = new Vector3(-370, 208, 0);
			SocialItems[1].transform.localPosition = new Vector3(-80, 208, 0);
		}
		else 
		{
			SocialItems[0].transform.localPosition = new Vector3(-515, 208, 0);
			SocialItems[1].transform.localPosition = new Vector3(-225, 208, 0);
		}
		
		for (int i = 0; i < SocialItems.Length; i ++)
		{
			if (i < myEntity.workNum)
			{
				SocialItems[i].gameObject.SetActive(true);
				if (myEntity.workerIDs[i] == String.Empty)
				{
					SocialItems[i].setEmpty();
				}
				else
				{
					SocialItems[i].setFull(myEntity.workerIDs[i]);
					// Friend name and picture are looked up by the slot's worker ID, and the
					// placeholder name NAME_FERMER is translated.
					SocialItems[i].Name.text = Friends.instance.friends[myEntity.workerIDs[i]].Name;
					if (SocialItems[i].Name.text == "NAME_FERMER")
					{
						SocialItems[i].Name.text = Language.GetValue(SocialItems[i].Name.text, String.Empty, string.Empty);
					}
					SocialItems[i].Face.spriteName = Friends.instance.friends[myEntity.workerIDs[i]].picture;
				}
			}
			else
			{
				SocialItems[i].gameObject.SetActive(false);
			}
		}
		
		if (isReady())
		{
			workerComment.text = Language.GetValue("HAVE_WORKERS", String.Empty, string.Empty);
		}
		else
		{
			if (workersNeeded() == 1)
			{
				workerComment.text = Language.GetValue("NEED_WORKERS_1", myEntity.workNum.ToString(), string.Empty);
			}else 
			{
				workerComment.text = Language.GetValue("NEED_WORKERS_2", myEntity.workNum.ToString(), string.Empty);
			}
		}
		storeRecount();
	}

	public void storeRecount()
	{
		int num=0;
		// Drops entries the player no longer owns and clamps counts to what is owned. The i--
		// keeps the loop on the entry that shifted into the removed one's place.
		for (int i = 0; i < myEntity.lastSet.Count; i ++)
		{
			num = PlayerItems.itemCount(myEntity.lastSet[i].typeName);
			if ( num == 0 )
			{
				myEntity.lastSet.Remove(myEntity.lastSet[i]);
				i--;
			}
			else if (myEntity.lastSet[i].count> num)
			{
				myEntity.lastSet[i].count = num;
			}
		}
		InStore.numItems = myEntity.myGoods.Length;
		List<StoreShopItem> Items = InStore.getItems();
		for (int i = 0; i < Items.Count; i ++)
		{
			Items[i].item.spriteName = myEntity.myGoods[i];
			Items[i].item.MakePixelPerfect();
			
			num = PlayerItems.itemCount(myEntity.myGoods[i]);
			if (num > 0)
			{
				// Store counts show the owned quantity minus what is already in a slot.
				Items[i].count.text = (num-inSlotCount(myEntity.myGoods[i])).ToString();
			}
			else
			{
				Items[i].count.text = "0";
			}
		}
		coinNum = 0;
		expNum = 0;
		for (int i = 0; i < TradeItems.SlotItems.Length; i ++)
		{
			if (i < myEntity.lastSet.Count)
			{
				TradeItems.SlotItems[i].init(myEntity.lastSet[i].typeName, myEntity.lastSet[i].count);
				// Each slotted item pays its price times count times 1.8 in coins; for example, 10
				// items priced 5 give 90.
				coinNum += QuestTable.ItemPrice(myEntity.lastSet[i].typeName, false)*myEntity.lastSet[i].count*1.8f;
				expNum += QuestTable.ItemExp(myEntity.lastSet[i].typeName) * myEntity.lastSet[i].count;
			}
			else
			{
				TradeItems.SlotItems[i].init(null, 0);
			}
		}
		// Hours grow with coins and fall with level, with a minimum of 6. For example, at level 9
		// the divisor is 10 + 3*4 = 22, so 220 coins give 10 hours.
		timeNum = Mathf.CeilToInt(coinNum/(10 + Mathf.Sqrt(Player.instance.level)*(Player.instance.level-5)));
		if (timeNum < 6)
		{
			timeNum = 6;
		}
		coin.text = Mathf.FloorToInt(coinNum).ToString();
		exp.text = expNum.ToString();
		time.text = Language.GetValue("HOURS", timeNum.ToString(), String.Empty);
	}

	public int inSlotCount(string itemName)
	{
		for (int i = 0; i < myEntity.lastSet.Count; i ++)
		{
			if (myEntity.lastSet[i].typeName == itemName)
			{
				return myEntity.lastSet[i].count;
			}
		}
		return 0;
	}
	
	public bool isReady()
	{
		for (int i = 0; i < myEntity.workNum; i ++)
		{
			if (myEntity.workerIDs[i] == string.Empty)
			{
				return false;
			}
		}
		return true;
	}

	public int workersNeeded()
	{
		int num = 0;
		for (int i = 0; i < myEntity.workNum; i ++)
		{
			if (myEntity.workerIDs[i] == string.Empty)
			{
				num ++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns null before init has assigned an entity.
	/// </summary>
	public GameObject getShop()
	{
		if (myEntity != null)
		{
			return myEntity.gameObject;
		}
		return null;
	}

	/// <summary>
	/// With lookupOnly true this only looks up an existing slot. Otherwise a new slot is added while
	/// there are at most 5, so a sixth can be created but not a seventh.
	/// </summary>
	private ItemPrice getSlot(string itemName, bool lookupOnly)
	{
		for (int i = 0; i < myEntity.lastSet.Count; i ++)
		{
			if (itemName == myEntity.lastSet[i].typeName)
			{
				return myEntity.lastSet[i];
			}
		}
		if (lookupOnly|| (myEntity.lastSet.Count>5) )
		{
			return null;
		}
		myEntity.lastSet.Add(new ItemPrice(itemName, 0));
		return myEntity.lastSet[myEntity.lastSet.Count-1];
	}
	
	public void addToSell(string itemName)
	{
		// Goods cannot be added once the last computed trip exceeds 15 hours.
		if (timeNum > 15)
		{
			return;
		}
		ItemPrice slot = getSlot(itemName, false);
		if (slot == null)
		{
			return;
		}
		else
		{
			int num = PlayerItems.itemCount(itemName);
			if (num > 0)
			{
				// Adds the step but never past what is owned: owning 7 with 5 slotted and step 10
				// adds 2. A new slot for an item not owned stays at 0 and is dropped by
				// storeRecount.
				slot.count += Mathf.Min(InStore.mult, num-slot.count);
			}
		}
		Training.changeState( EnableAction.TOWNSHOP_ADD, null );
		storeRecount();
	}
	
	public void removeFromSell(string itemName)
	{
		if (Training.isEnabled(EnableAction.SHOP_REMOVE, string.Empty)) 
		{
			ItemPrice slot = getSlot(itemName, true);
			if (slot == null)
			{
				return;
			}
			else
			{
				// Subtracts the step, or removes the slot when the step would bring it to zero or
				// below.
				if (slot.count > InStore.mult)
				{
					slot.count -= InStore.mult;
				}
				else
				{
					myEntity.lastSet.Remove(slot);
				}
			}
			storeRecount();
		}
	}
	
	public void doIt(QuestType newQuest)
	{
		if (myEntity.lastSet.Count < 1)
		{
			return;
		}
		// Recounts first so that counts, the hour total and the timer below use current holdings.
		storeRecount();
		if (GUID.instance.Car.carState == carStateEnum.IDLE)
		{
			foreach (QuestItem it in newQuest.requiredItems)
			{
				PlayerItems.RemoveItem(it.itemName, it.count, this.gameObject, "townShopStart");
			}
			// The timer is set in seconds from the hour total; for example, 10 hours give 36000.
			myEntity.GetStateByName("recipe_1").timer = timeNum*3600;
			myEntity.ChangeState("recipe_1");
			myEntity.currentQuest = newQuest;
			Sections.changed = true;
			Training.changeState( EnableAction.TOWNSHOP_SELL, null );
			GUID.instance.Car.setQuest(newQuest, carDestEnum.SHOP_PRODUCT);
		} else {
			// When the car is busy nothing is charged; the window closes and the camera moves to
			// the car.
			this.visible = false;
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, false);
		}
	}
	
	public QuestType getQuest()
	{
		if (myEntity == null)
		{
			return null;
		}
		
		// Rewards come from the last storeRecount, so call it first to get current totals.
		QuestType newQuest = new QuestType(string.Empty, myEntity.name);
		for (int i = 0; i < myEntity.lastSet.Count; i ++)
		{
			newQuest.requiredItems.Add(new QuestItem(myEntity.lastSet[i].typeName, myEntity.lastSet[i].count));
		}

		newQuest.rewardItems.Add(new QuestItem("coin", Mathf.FloorToInt(coinNum)));
		newQuest.rewardItems.Add(new QuestItem("experience", expNum));
		return newQuest;
	}
	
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
				// prepare runs on every show, refreshing workers and goods for the current entity.
				prepare();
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

	void OnShow()
	{
		Training.changeState(EnableAction.TOWNSHOP_SHOW, null);
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}

	public void addWorker(Friend friend)
	{
		// Only the first empty worker slot is filled per call.
		if (!isReady())
		{
			Training.changeState(EnableAction.TOWNSHOP_ADDWORKER, null);
			for (int i = 0; i < myEntity.workNum; i ++)
			{
				if (myEntity.workerIDs[i] == string.Empty)
				{
					// The analytics call is wrapped so that a logging failure cannot stop the
					// hire.
					try {	NerdFlurry.log("Social - Assign Friend",
					               		NerdFlurry.str("Building ID", this.name) +
					               		NerdFlurry.userCoins()  +
						   				NerdFlurry.userRubies() +
						   				NerdFlurry.totalTime() +
						   				NerdFlurry.levTime(),
						   				false);
					} catch {
						Debug.LogError("error log assign friend");
					}
					// The first job for a friend is free. Each later one costs 25 rubies per job
					// already held, so a friend with 2 jobs costs 50.
					// Without the rubies nobody is hired and the bank opens on rubies.
					if (friend.works > 0 && !PlayerItems.RemoveItem("ruby", friend.works*25, this.gameObject, "add worker")) {
						GUID.instance.notEnought("ruby", friend.works*25, "add worker");
						return;
					}
					myEntity.workerIDs[i] = friend.FBid;
					friend.works ++;
					Sections.changed = true;
					break;
				}
			}
			// After hiring, the window refreshes. A full shop calls callFriends(false); otherwise
			// the friends container is reinitialized.
			prepare();
			if (isReady())
			{
				GUID.instance.callFriends(false);
			}
			else
			{
				GUID.instance.friendsMenu.friendsContainer.init(false);
			}
		}
	}

	public void resetWorkers()
	{
		for (int i = 0; i < SocialItems.Length; i ++)
		{
			// Passes null to setFull on every social item, whether or not it is active.
			SocialItems[i].setFull(null);
		}
	}

}

public class shopWindowClose : MonoBehaviour
{
	private void OnClick()
	{
		// Closing also calls callFriends(false), as addWorker does when the shop becomes full.
		if (Training.isEnabled( EnableAction.TOWNSHOP_CLOSE, string.Empty )) {
			TownShop.instance.visible = false;
			GUID.instance.callFriends(false);
		}
	}
}
