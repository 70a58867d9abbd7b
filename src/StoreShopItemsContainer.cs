/*
 * Holds the town shop's goods rows and the slot multiplier. Setting mult shows it as "x" and the
 * number. Setting numItems reuses every StoreShopItem under this object, adds prefab copies until
 * there are enough, hides the rest and lists only the shown ones for getItems.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The goods list of the town shop window, and the multiplier of how many go into a slot at once.
/// </summary>
public class StoreShopItemsContainer : MonoBehaviour
{
	public GameObject itemPrefab;
	public UILabel multLabel;

	private int mMult = 1;
	private List<StoreShopItem> items = new List<StoreShopItem>();

	public int mult
	{
		get { return mMult; }
		set
		{
			mMult = value;
			multLabel.text = "x" + mMult;
		}
	}

	public int numItems
	{
		get { return items.Count; }
		set
		{
			UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
			// The first UIGrid found, inactive ones included, gets the new rows and is told to
			// reposition; without one, rows go straight under this object.
			UIGrid grid = grids.Length > 0 ? grids[0] : null;
			items = new List<StoreShopItem>(GetComponentsInChildren<StoreShopItem>(true));
			while (items.Count < value)
			{
				GameObject go = (GameObject)Instantiate(itemPrefab);
				go.transform.parent = grid != null ? grid.transform : transform;
				go.transform.localScale = Vector3.one;
				items.Add(go.GetComponent<StoreShopItem>());
			}
			for (int i = 0; i < items.Count; i++)
			{
				NGUITools.SetActive(items[i].gameObject, i < value);
			}
			items.RemoveRange(value, items.Count - value);
			if (grid != null)
			{
				grid.repositionNow = true;
			}
		}
	}

	public List<StoreShopItem> getItems()
	{
		return items;
	}
}
