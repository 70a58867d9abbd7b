/*
 * Shows the active story quests as a vertical list of pooled rows spaced CellHeight apart. On the
 * player's own farm, init fills rows from the active quests; on a friend's farm it shows a
 * lost-counter panel instead. Item updates schedule a check one second later through checkTime,
 * counted down in Update. CheckStory then refreshes every row, sorts the rows by state and slides
 * each to its new slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestList : MonoBehaviour
{
	public QuestListItem	ItemPrefab;
	public GameObject		LostObject;
	public UILabel			lostLabel;
	public float			CellHeight = 250f;
	
	private List<QuestListItem> Items = new List<QuestListItem>();
	private float checkTime = 0;

	int numItems
	{
		get
		{
			return Items.Count;
		}
		set
		{
			// Rows are never destroyed: with 3 rows, setting 5 creates rows 3 and 4; setting 1
			// then hides rows 1 and 2.
			int prevCount = Items.Count;

			if (value > prevCount)
			{
				for (int n = prevCount; n < value; ++n)
				{
					AddNewItem();
				}
			}

			// Only rows that existed before are toggled; rows just created keep the active state
			// they were instantiated with.
			for (int n = 0; n < prevCount; ++n)
			{
				if (n < value)
				{
					Items[n].gameObject.SetActive(true);
				}
				else
				{
					Items[n].gameObject.SetActive(false);
				}
			}
		}
	}
	
	void AddNewItem()
	{
		// A new row goes below the last one: with the default CellHeight of 250, the row at index
		// 2 sits at y = -500.
		float pos = Items.Count;
		
		QuestListItem item = GameObject.Instantiate(ItemPrefab) as QuestListItem;
		item.transform.parent			= transform;
		item.transform.localScale		= ItemPrefab.transform.localScale;
		item.transform.localPosition	= new Vector3(0f, pos * -CellHeight, 0f);
		
		item.noPos = (int)pos;
		
		Items.Add(item);
	}
	
	public List<QuestListItem>
	getItems()
	{
		// Returns only visible rows, in their current sorted order.
		List<QuestListItem> it = new List<QuestListItem>();
		int count = Items.Count;
		
		for(int i = 0; i < count; ++i)
		{
			if(Items[i].gameObject.activeSelf == true)
			{
				it.Add(Items[i]);
			}
		}
		
		return it;
	}
	
	public void
	init()
	{
		// Unsubscribing first keeps repeated init calls from adding the handler twice.
		PlayerItems.ItemsUpdatedEvent -= checkAll;
		
		if (Profile.MyFarm)
		{
			LostObject.SetActive(false);
			List<StoryQuest>quests = StoryList.instance.getActiveQuests();
			
			numItems = quests.Count;
			for(int i = 0; i < quests.Count; ++i)
			{
				Items[i].init(quests[i]);
			}
			
			
			PlayerItems.ItemsUpdatedEvent += checkAll;
		}
		else
		{
			numItems = 0;
			LostObject.SetActive(true);
			Profile.curFriend.clickLost();
		}
		
		CheckStory();
	}
	
	public void
	lost(int cnt)
	{
		if(cnt < 1)Entities.disableAllClickers();
		
		lostLabel.text = cnt.ToString();
	}
	
	void RunChecking()
	{
		// Each call restarts a one-second delay, so a burst of item updates leads to a single
		// check.
		checkTime = 1f;
	}
	
	public void
	checkAll()
	{
		if(gameObject.activeInHierarchy)
		{
			RunChecking();
		}
		else if(GUID.instance.naw.gameObject.activeSelf)
		{
			if(gameObject.activeSelf)
			{
				RunChecking();
			}
			else
				CheckStory();
		}
	}
	
	public void
	zeroProgress()
	{
		int count = Items.Count;
		
		for(int i = 0; i < count; ++i)
		{
			if(Items[i].quest != null)
			{
				// Resetting prognum makes the next check treat its reading as the first, so
				// progress stays cleared.
				Items[i].prognum = -1;
				Items[i].quest.progress = false;
			}
		}
		
		RunChecking();
	}
	
	static int 
	sortByState( QuestListItem i1, QuestListItem i2 )
	{
		// Inactive items sort last, among themselves by current slot. Active ones go by descending
		// state, then by current slot, which keeps ties stable.
		if(!i2.gameObject.activeSelf)return i1.gameObject.activeSelf ? -1 : i1.noPos.CompareTo(i2.noPos);
		if(!i1.gameObject.activeSelf)return 1;
		
		// A higher state comes first: with states 2 and 1, the state-2 row goes above.
		int s1 = i1.quest.getState();
		int s2 = i2.quest.getState();

		if(s1 > s2)return -1;
		if(s1 < s2)return 1;
		
		if(i1.noPos < i2.noPos)return -1;
		if(i1.noPos > i2.noPos)return 1;
 
		return 0;
	}
	
	void Update()
	{
		// A negative checkTime means no check is pending.
		if(checkTime >= 0)
		{
			checkTime -= Time.deltaTime;
			
			if(checkTime < 0)
			{
				checkTime = -1f;
				
				CheckStory();
			}
		}
	}
	
	private void
	CheckStory()
	{
		foreach( QuestListItem it in Items )
			it.check();
		
		// Ties are broken by the old noPos, so rows with equal state keep their relative order;
		// noPos is renumbered afterwards.
		Items.Sort( sortByState );

		for(int i = Items.Count - 1; i >= 0; --i)
		{
			Items[i].noPos = i;
			Items[i].moveTo((int) (-i * CellHeight));
		}
	}
}
