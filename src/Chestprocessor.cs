/*
 * Manages the single chest shown on the current farm. Generate restores a friend's chest data from
 * a save, or creates fresh data when there is none or its cooldown has passed. PlaceNewChests then
 * picks a grid cell that no collider covers, keeps that position for 21600 s (six hours), and
 * spawns the prefab. Clicking the chest opens the window, windowChestClick spends rubies to open a
 * slot, and reward hands out the opened items and starts a six-hour wait for the next chest.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class Chestprocessor : MonoBehaviour {
	public static Chestprocessor instance;
	/// <summary>
	/// Candidate cells as "x_y" strings; they are rebuilt on demand and cleared after each
	/// placement.
	/// </summary>
	List<string> places = new List<string>();
	[System.NonSerialized]public chestObject chest;
	/// <summary>
	/// feelPlaces reads this as (min x, min z, max x, max z).
	/// </summary>
	public Vector4 chestSquare = new Vector4(-0.25f,-10,3.8f,14); //часть карты которую мы формируем для создания сундуков
	public chestObject chestPrefab; // Чест с которым работает процессор
	public int rubyNumber = 5; // рубли... это его номер
	public ChestWindow window; // окно сунудка
	public int[] rubyPercents; // процент чтобы дать рубли за проходимость окон
	private Friend myFriend;
	
	void Awake()
	{
		instance = this;
	}

	public void clearChests()
	{
		if (chest != null){
			Destroy(chest.gameObject);
			chest = null;
		}
		
	}
	
	/// <summary>
	/// Marks either the own account or the friends data as changed. With save data and no chest
	/// yet, the saved chest is loaded and the method returns before the expiry check.
	/// </summary>
	public static void Generate(Friend pFriend, JsonObject sData = null /* для сейвов */)
	{
		if (FBProc.instance != null && FBProc.instance.myAcc != null && FBProc.instance.myAcc == pFriend)
		{ 
			FBProc.changed = true;
		}			
		else
		{
			Friends.changed = true;
		}
		
		if (pFriend.chest == null) 
		{
			if (sData != null && (sData.ContainsKey("chest")))/*дасейв вызываем этот код*/
			{
				pFriend.chest = new chestData((JsonObject)sData["chest"]);
				return;
			}
			else 
				pFriend.chest = null;
		}
		
		// A nextGenTime of 0 means the chest is still available; a positive time in the past means
		// the cooldown is over, so a new chest is made.
		if (pFriend.chest == null 
		    || (pFriend.chest.nextGenTime > 0 && pFriend.chest.nextGenTime < Clocks.time))
		{
			pFriend.chest = new chestData(0);
		}
		
	}
	
	/// <summary>
	/// Nothing is placed during training. A chest spawns only while nextGenTime is 0, which means
	/// it has not been rewarded yet.
	/// </summary>
	public void PlaceNewChests (Friend pFriend)
	{	
		if (Training.Active) return;
		
		clearChests();
		Generate(pFriend);
		
		if (pFriend.chest.nextGenTime == 0) 
		{
			Vector3 newPos;
			
			if (pFriend.chest.reposGenTime < Clocks.time)
			{
				if (places.Count < 1)
				{
					places = feelPlaces(chestSquare);
				}
				
				newPos = findFreePlace(places);
				pFriend.chest.x = newPos.x;
				pFriend.chest.y = newPos.z;
				// The position is kept for 21600 s, after which a new cell is drawn. The world z
				// is stored in chest.y.
				pFriend.chest.reposGenTime = Clocks.time + 21600;
				
				if (pFriend == FBProc.instance.myAcc)
					FBProc.changed = true;
				else
					Friends.changed = true;
			}
			else
				newPos = new Vector3(pFriend.chest.x, 0, pFriend.chest.y);
				
			
			chest = ((GameObject)Instantiate(chestPrefab.gameObject , newPos, new Quaternion(0,0,0,0))).GetComponent<chestObject>();
			chest.name = chest.name.Replace("(Clone)","");
			chest.init(pFriend.chest);
		}
		places.Clear();
	}
	
	/// <summary>
	/// Removes the chosen cell from the list so repeated calls do not reuse it. An empty list
	/// yields Vector3.zero.
	/// </summary>
	public static Vector3 findFreePlace(List<string> pPlaces)
	{
		if (pPlaces.Count > 0)
		{
			int rnd = UnityEngine.Random.Range(0,pPlaces.Count);
			string str = pPlaces[rnd];
			pPlaces.RemoveAt(rnd);
			string[] cor = str.Split('_');
			return new Vector3(float.Parse(cor[0]),0,float.Parse(cor[1]));
			
		}

		return Vector3.zero;
	}
	

	/// <summary>
	/// Fills the bounding rectangle in steps of cellW and cellH, then removes every cell that a
	/// collider covers. Removal compares strings, so a cell is dropped only when its coordinates
	/// format the same as the grid entry.
	/// </summary>
	public static List<string> feelPlaces(Vector4 pChestSquare)
	{
		float x = pChestSquare.x, y = pChestSquare.y ;
		
		List<string> places = new List<string>();
		while (x < pChestSquare.z)
		{
			y = pChestSquare.y ;
			while (y < pChestSquare.w)
			{
				// This cuts off the far corner. For x = 5, the column stops at the first y above
				// 9.
				if ((x > 4 && y > 9) || (x > 9 && y > 4)) break;
				places.Add(x.ToString()+"_"+y.ToString());
				y += EntityBase.cellH;
			}
			
			x += EntityBase.cellW;
		}
		
		Collider[] cols = Resources.FindObjectsOfTypeAll(typeof(Collider)) as Collider[];
		
		foreach (var col in cols)
		{
			// Snaps the collider to the grid one cell back. With a cell width of 1 and x = 2.6,
			// the result is Round(1.6) = 2.
			float cx = Mathf.Round((col.gameObject.transform.position.x/EntityBase.cellW)-1)*EntityBase.cellW;
			float cy = Mathf.Round((col.gameObject.transform.position.z/EntityBase.cellH)-1)*EntityBase.cellH;
			
			// The blocked area is 1.5 times the collider's size plus one cell.
			float w = col.bounds.size.x*1.5f + EntityBase.cellW;
			float h = col.bounds.size.z*1.5f + EntityBase.cellH;
			x = 0;
			if (cx < pChestSquare.z && cy < pChestSquare.w && cx+w > pChestSquare.x && cy + h > pChestSquare.y)
			{
				// Colliders on layer 10 do not block any cells.
				if (col.gameObject.layer == 10) continue;//не забивам область острова
				while (x <= w)
				{
					y = 0;
					while (y < h)
					{
						string tempStr = (cx+x).ToString()+"_"+(cy+y).ToString();
						places.Remove(tempStr);
						
						y += EntityBase.cellH;
					}
					
					x+=EntityBase.cellW;
				}
			}
		}
		
		return places;
	} 
	
	
	public void clickChest(chestObject pChest)
	{
		if (!windowVisible())
		{
			window.visible = true;
			window.init(pChest.data);
		}
	}
	
	public static bool windowVisible()
	{
		if (instance == null) return false;
		if (instance.window == null) return false;
		return instance.window.visible;
	}
	
	public static void hideWindow() 
	{
		if (windowVisible()) instance.window.visible = false;
	}
	
	/// <summary>
	/// Grants each item whose index appears in the opened string. Both branches set the same 21600
	/// s cooldown, and only the changed flag differs.
	/// </summary>
	public void reward()
	{
		for (int i = 0; i < chest.data.dropItems.Length; i ++)
		{
			if (chest.data.dropItems[i] != null && chest.data.opened.Contains(i.ToString()))
			{
				PlayerItems.AddItem(chest.data.dropItems[i].typeName, chest.data.dropItems[i].count, chest.gameObject, false, true);
			}
		}
		if (Profile.MyFarm) {
			chest.data.nextGenTime = Clocks.time + 21600;
			FBProc.changed = true;
		}
		else {
			chest.data.nextGenTime = Clocks.time + 21600;
			Friends.changed = true;
		}
		chest.kill();
		chest = null;
	}
	
	/// <summary>
	/// The number of chests already opened selects a percentage from rubyPercents, and past the end
	/// of the table the chance is 0. The ruby slot can be opened only once.
	/// </summary>
	public void windowChestClick(int pNr, int pPrice)
	{
		if (PlayerItems.itemCount("ruby") >= pPrice)
		{
			int userProb = UnityEngine.Random.Range(0,100);
			int chestsOpened = chest.data.chestsOpened.Length;
			
			if (chestsOpened < rubyPercents.Length)
				chestsOpened = rubyPercents[chestsOpened];
			else
				chestsOpened = 0;
			
			if (!chest.data.opened.Contains(rubyNumber.ToString()) &&
			    chestsOpened > userProb)
			{
				chest.data.opened += rubyNumber.ToString();
			}
			else
			{
				// Picks the r-th unopened slot, with r from 1 to 9, cycling through slots 2 to
				// rubyNumber - 1. With rubyNumber 5, nothing opened and r = 4, the walk visits 2,
				// 3, 4, 2 and opens slot 2.
				int r = UnityEngine.Random.Range(1,10);
				int slot = 1;
				
				while (r > 0)
				{
					slot ++;
					if (slot >= rubyNumber) slot = 2;
					if (!chest.data.opened.Contains(slot.ToString())) r--;
				}
				
				chest.data.opened += slot.ToString();
			}		
			PlayerItems.RemoveItem("ruby", pPrice, chest.gameObject, "Monetization - Open Slot Chest");
			
			NerdFlurry.log("Monetization - Open Slot Chest", NerdFlurry.num("Slot ID", chest.data.opened.Length-1) + NerdFlurry.num("Rubies", pPrice) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
			NerdFlurry.log("Monetization - Open Slot Chest " + (chest.data.opened.Length-1).ToString(), NerdFlurry.num("Rubies", pPrice) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
			
			// Adds this button's number to the opened-chests string, so the next ruby chance uses
			// the next rubyPercents entry.
			chest.data.chestsOpened += pNr;
			window.init(chest.data);
		}
		else
		{
			// Without enough rubies, the bank opens instead.
			GUID.instance.ShowBank("ruby", true, "Monetization - Open Slot Chest");
		}
	}
}
