/*
 * Tracks the player's item counts in a name→counter dictionary on a singleton component. AddItem
 * and RemoveItem change counts and then call OnItemsUpdate, which recounts seed and tool/product
 * totals, may show a drop effect and raises ItemsUpdatedEvent. Unserialize rebuilds the dictionary
 * from serializedItems JSON, or grants a starter set to a new player, and Serialize writes it back
 * in the same format. purchase credits a bought good and its bonuses, logs analytics and saves.
 * The CanAccommodate overloads check storage capacity by category before items are granted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A mutable holder, so a dictionary entry can be changed in place without reassigning the key.
/// </summary>
public class counter
{
	public int count = 0;
	public counter(int pCount) {count = pCount;}
	/// <summary>
	/// Returns the new total; pAdd isn't checked, so a negative value lowers the count.
	/// </summary>
	public int Add(int pAdd) {count = count + pAdd; return count;}
}

public class PlayerItems : MonoBehaviour
{
	#region singleton
	public static PlayerItems instance;
	/// <summary>
	/// JSON array text; it is assigned before Unserialize reads it and overwritten by Serialize.
	/// </summary>
	public string serializedItems;
	/// <summary>
	/// Both totals are recomputed from scratch on every OnItemsUpdate.
	/// </summary>
	public static int seedsCount;
	public static int toolsAndProdsCount;

	private Dictionary<string, counter> items = new Dictionary<string, counter>();
	
	public static event PlayerItemsHandler ItemsUpdatedEvent;
	
	#endregion
	#region const
	public const string experienceName	= "experience";
	public const string rubyName		= "ruby";
	public const string coinName		= "coin";
	#endregion
	public static string lastRemoved;
	public static string lastAdded;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void callEvent(){
		if (ItemsUpdatedEvent != null) ItemsUpdatedEvent();
	}
	
	/// <summary>
	/// Unserialize calls this with an empty name and zero count only to refresh totals and fire the
	/// event.
	/// </summary>
	public static void OnItemsUpdate(string pName, int pCount, GameObject pObject)
	{
		lastAdded = pName;
		UpdateItemsCount();
		// The drop effect needs both an object and a nonzero count; RemoveItem passes a negative
		// count.
		if (pObject && pCount != 0) {
			GUID.instance.DropContainer.DropItem(pName, pObject? pObject : Control.currentTarget, pCount);
		}
		if (ItemsUpdatedEvent != null) ItemsUpdatedEvent();
		
	}
	public static void adddelayed(string pName, int count, GameObject obj){
		instance.StartCoroutine(instance.delayer(pName, count, obj));
	}

	/// <summary>
	/// Waits two seconds, adds without delay, then saves immediately.
	/// </summary>
	IEnumerator delayer(string pName, int count, GameObject obj){
		yield return new WaitForSeconds(2f);
		AddItem(pName, count, obj);
		Profile.instance.SaveNow();
	}

	public static void purchase(string sku){
		virtualGood good = BankAssets.getGood(sku);
		// An unknown sku is logged and nothing is credited or saved.
		if (good == null){
			Debug.LogError("not found good for " + sku);
			return;
		}
		// Analytics calls are wrapped so that a failure there cannot stop the purchase from being
		// credited.
		try { 
			NerdFlurry.log("Monetization - Purchase Currency",            
			               NerdFlurry.str("Currency", NerdFlurry.inAppName(good.item)) + 
			               NerdFlurry.str("Tier ID", good.price.ToString()) +
			               NerdFlurry.str("Reference", BankWindow.from)+
			               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			if (good.item == rubyName){
				NerdFlurry.log("Monetization - Purchase Rubies",
				               NerdFlurry.str("Tier ID", good.price.ToString()) +
				               NerdFlurry.str("Reference", BankWindow.from) +
				               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				NerdFlurry.log("Monetization - Purchase Rubies - " + good.price.ToString(),
				               NerdFlurry.str("Reference", BankWindow.from) +
				               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			}
			else if (good.item == coinName){
				NerdFlurry.log("Monetization - Purchase Coins",
				               NerdFlurry.str("Tier ID", good.price.ToString()) +
				               NerdFlurry.str("Reference", BankWindow.from) +
				               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				NerdFlurry.log("Monetization - Purchase Coins - " + good.price.ToString(),
				               NerdFlurry.str("Reference", BankWindow.from) +
				               NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
			}

		} catch { 
			Debug.LogError("log exception when buying");
		}
		// The good itself is added at once; each bonus with a positive count is added with
		// delay=true, so it arrives two seconds later through delayer and triggers its own save.
		PlayerItems.AddItem(good.item, good.count, null);
		if (good.bonuses != null && good.bonuses.Length > 0){
			foreach (virtualBonus bon in good.bonuses)
				if (bon.count > 0)
					PlayerItems.AddItem (bon.name, bon.count, EntityStorageToolsAndProds.instance.gameObject, true);
		}
		// The stat string has the form "item:price/tag".
		instance.StartCoroutine(Onliner.stat(good.item + ":" + good.price.ToString() + "/" + good.tag));
		GUID.instance.HideBank();
		GUID.instance.message(Language.GetValue("BUY"), Language.GetValue("BUY_" + good.item.ToUpper(), good.count));
		Profile.addBuy(sku);
		SpecialOffer.stopOffer();
		Profile.instance.SaveNow(true);
	}

	public static void AddItem(string pName, int count, GameObject obj, bool delay = false, bool free = false)
	{
		// Does nothing until Awake has set the instance.
		if (instance == null)
			return;
		// A delayed add skips everything below, including experience handling; delayer calls back
		// with delay false.
		if (delay){
			adddelayed(pName, count, obj);
			return;
		}

		// Experience never enters the items dictionary; it goes to the player directly.
		if (pName == experienceName){
			if (obj != null)
				SoundControl.instance.PlaySound(SoundControl.instance.expSound);
			Player.AddExperience(count);
			OnItemsUpdate(pName, count, obj);
			return;
		}
		// Free rubies are only logged here and are still stored below.
		if (pName == rubyName && free) {
				try{ 
					NerdFlurry.log("Monetization - Free Rubies Earned", 
					               NerdFlurry.num("Rubies", count) + NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime());
				}catch {
					Debug.Log ("Error log when add rubies");
				}
		}
		if (pName == coinName && obj != null) {
			SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
		}
		// A null or empty name returns only after the sound and logging checks above.
		if (pName == null || pName == string.Empty)
			return;
		if (instance.items.ContainsKey(pName)){
			instance.items[pName].Add(count);
		}else{
			instance.items[pName] = new counter(count);
		}
		OnItemsUpdate(pName, count, obj);
	}

	/// <summary>
	/// Returns false, changing nothing, for an empty name, an unknown item or too few units.
	/// Removing the exact amount deletes the key: count 5 minus 5 removes it, and count 5 minus 3
	/// leaves 2.
	/// </summary>
	public static bool RemoveItem(string pName, int amount, GameObject obj = null, string pStatisticTag = null)
	{
		if (pName == null || pName == string.Empty)	return false;
		if (instance.items.ContainsKey(pName)){
			int count = instance.items[pName].count;
			if (count < amount)
			{
				return false;
			}else if (count == amount) {
				instance.items.Remove(pName);
			}else{
				instance.items[pName].count = count - amount;
			}

			OnItemsUpdate(pName, -amount, obj);
			if (pName == coinName){
				SoundControl.instance.PlaySound(SoundControl.instance.coinSound);
			};
			lastRemoved = pName;
			return true;
		}
		return false;
	}
#region serialization
	#region unser
	/// <summary>
	/// A player below level 2 with no saved items gets the starter set. Each AddItem there fires
	/// the update event, and free=true makes the ruby grant go through the analytics log. Otherwise
	/// each JSON element with a "type" field becomes an entry, with its numeric count truncated to
	/// int.
	/// </summary>
	public static void Unserialize()
	{	
		instance.items.Clear();
		if (string.IsNullOrEmpty(instance.serializedItems) && Player.instance.level < 2){
			AddItem(coinName, 100, null, false, true);
			AddItem(rubyName, 10, null, false, true);
			AddItem("corn", 5, null, false, true);
			AddItem("wheat", 5, null, false, true);
			AddItem("feed_chicken", 2, null, false, true);
			AddItem("glass", 5, null, false, true);
			AddItem("bricks", 5, null, false, true);
			AddItem("feed_bee", 5, null, false, true);
			AddItem("icon_pick", 2, null, false, true);
			AddItem("icon_saw", 1, null, false, true);
			AddItem("icon_axe", 1, null, false, true);
			AddItem("cutter", 3, null, false, true);
			AddItem("icon_shovel", 1, null, false, true);
			AddItem("cabbage", 5, null, false, true);
			AddItem("f_clever", 4, null, false, true);
			AddItem("f_knapweed", 4, null, false, true);
			AddItem("water", 1, null, false, true);
			AddItem("beet", 3, null, false, true);
		}
		else {
			var inJSON = new JSONObject(instance.serializedItems);
			foreach (var el in inJSON.list){
				if (el.HasField("type")){
					instance.items[el.GetField("type").str] = new counter((int)el.GetField("count").n);
				}
			}
		}
		PlayerItems.OnItemsUpdate(string.Empty, 0, null);
	}
	#endregion
	#region ser
	public static string Serialize()
	{	
		// Produces [{"type":name,"count":n},...], the shape Unserialize reads.
		JSONObject outJSON = new JSONObject(JSONObject.Type.ARRAY);
		foreach (KeyValuePair<string, counter> entry in instance.items){
			JSONObject el = new JSONObject(JSONObject.Type.OBJECT);
			el.AddField("type", entry.Key);
			el.AddField("count", entry.Value.count);
			outJSON.Add(el);
		}
		instance.serializedItems = outJSON.print();
		return instance.serializedItems;
	}
	#endregion
#endregion
	public string[] itemsKeys()
	{
		var arr = new string[items.Count];
		var i = 0;
		foreach (KeyValuePair<string, counter> entry in items){
			arr[i++] = entry.Key;
		}
		return arr;
	}

	public static int itemCount(string pName)
	{		
		if (pName == null || pName == string.Empty)	return 0;
		if (instance.items.ContainsKey(pName)){
			return instance.items[pName].count;
		}else{
			return 0;
		}
	}

	/// <summary>
	/// An empty price list returns true.
	/// </summary>
	public static bool Enought(ItemPrice[] items){
		foreach (var item in items){
			if (PlayerItems.itemCount(item.typeName) < item.count) return false;
		}
		return true;
	}

	/// <summary>
	/// Doesn't check totals itself; an item the player lacks makes its RemoveItem return false and
	/// is skipped, so callers use Enought first.
	/// </summary>
	public static void pay(ItemPrice[] items, GameObject go){
		foreach (var item in items){
			PlayerItems.RemoveItem(item.typeName, item.count, go, "pay");
		}
		
	}
	#region acomplish
	/// <summary>
	/// Counts every unit except HIDDEN and TOOL categories; names with no registered type are
	/// logged and skipped.
	/// </summary>
	static int totalCount(){
		var cn = 0;
		foreach (var it in instance.items){
			ItemType itemType = Items.GetItemType(it.Key);
			if (itemType != null && itemType.category != ItemCategory.HIDDEN && itemType.category != ItemCategory.TOOL){
				cn += it.Value.count;
			}else 
			if (itemType == null)
				Debug.Log(it.Key + " have not category!");
		}
		return cn;
	}
	
	/// <summary>
	/// Unlike totalCount, TOOL items count here, under toolsAndProdsCount.
	/// </summary>
	static void UpdateItemsCount(){
		toolsAndProdsCount = seedsCount = 0;
		foreach (var it in instance.items){
			ItemType itemType = Items.GetItemType(it.Key);
			if (itemType != null && itemType.category != ItemCategory.HIDDEN){
				if (itemType.category == ItemCategory.SEED){
					seedsCount += it.Value.count;
				}
				else{
					toolsAndProdsCount += it.Value.count;
				}
			}
			else 
			if (itemType == null)
				Debug.Log(it.Key + " have not category!");
		}
	}
	#endregion
#region accommodateChecker
	/// <summary>
	/// Sums maxCount per category, skipping experience and coins, and asks each storage. Seeds are
	/// checked first, so when both are full the seed storage is returned; on success storage is
	/// null.
	/// </summary>
	public static bool CanAccommodate(EntityDropItem[] items, out EntityStorage storage)
	{
		var pseed = 0;
		var ptools = 0;
		for (var i = 0; i < items.Length; i++){
			if (items[i].itemType != PlayerItems.experienceName && items[i].itemType != PlayerItems.coinName){
				// Every other listed item type must be registered, since the category is read from
				// the returned type directly.
				var it = Items.GetItemType(items[i].itemType).category;
				if (it == ItemCategory.SEED)
					pseed += items[i].maxCount;
				else
				if (it != ItemCategory.HIDDEN)
					ptools += items[i].maxCount;
			}
		}

		var canaccSeed = EntityStorageSeeds.instance.CanAccommodate(pseed);
		var canaccTools = EntityStorageToolsAndProds.instance.CanAccommodate(ptools);
		if (!canaccSeed && pseed > 0){
			storage = EntityStorageSeeds.instance;
			return false;
		}
		if (!canaccTools && ptools > 0){
			storage = EntityStorageToolsAndProds.instance;
			return false;
		}
		storage = null;
		return true;
	}
	
	public static bool CanAccommodate(string itemName, int count, out EntityStorage storage)
	{
		var pseed = 0;
		var ptools = 0;

		// Same rules as the array overload, for a single item and count.
		var it = Items.GetItemType(itemName).category;
		if (it == ItemCategory.SEED)
			pseed = count;
		else
		if (it != ItemCategory.HIDDEN)
			ptools = count;

		var canaccSeed = EntityStorageSeeds.instance.CanAccommodate(pseed);
		var canaccTools = EntityStorageToolsAndProds.instance.CanAccommodate(ptools);
		if (!canaccSeed && pseed > 0){
			storage = EntityStorageSeeds.instance;
			return false;
		}
		if (!canaccTools && ptools > 0){
			storage = EntityStorageToolsAndProds.instance;
			return false;
		}
		storage = null;
		return true;
	}
#endregion

}
