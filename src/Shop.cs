/*
 * Showing the shop reopens the last page, or ShopTable's start page the first time, then plays the
 * tweener or calls OnShow directly, which reports SHOP_OPEN to Training. A page change asks
 * ShopTable for that page's goods, given how many of each are built. It reuses the item objects
 * already under the panel, instantiates more from itemPrefab only when too few exist, and switches
 * off the spare ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The build shop panel: one page of goods at a time, taken from ShopTable.
/// </summary>
public class Shop : MonoBehaviour
{
	public static Shop instance;

	public GameObject itemsPanel;
	public GameObject itemPrefab;

	public string currentPage = string.Empty;

	void Awake()
	{
		instance = this;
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
				gameObject.SetActive(true);
				changePage(currentPage != string.Empty ? currentPage : ShopTable.startPage);
				if (sh)
				{
					sh.Show();
				}
				else
				{
					OnShow();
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

	public void changePage(string pPageName)
	{
		currentPage = pPageName;
		Dictionary<string, ShopType> types = ShopTable.getTypes(entityCounts(), currentPage);

		UIGrid[] grids = itemsPanel.GetComponentsInChildren<UIGrid>(true);
		UIGrid grid = grids.Length > 0 ? grids[0] : null;
		List<ShopItem> items = new List<ShopItem>(itemsPanel.GetComponentsInChildren<ShopItem>(true));
		// Item objects are kept between pages: 5 goods with 3 existing items instantiates 2, and a
		// later 2-good page hides the other 3.
		while (items.Count < types.Count)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.transform.parent = grid != null ? grid.transform : itemsPanel.transform;
			go.transform.localScale = Vector3.one;
			items.Add(go.GetComponent<ShopItem>());
		}

		int i = 0;
		foreach (ShopType type in types.Values)
		{
			NGUITools.SetActive(items[i].gameObject, true);
			items[i].init(type);
			i++;
		}
		for (; i < items.Count; i++)
		{
			NGUITools.SetActive(items[i].gameObject, false);
		}
		if (grid != null)
		{
			// Asks the grid to reposition its items, as the active set has changed.
			grid.repositionNow = true;
		}
	}

	/// <summary>
	/// How many of each good already stand on the farm, for the shop's conditions.
	/// </summary>
	private Dictionary<string, int> entityCounts()
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		foreach (ShopType type in ShopTable.types)
		{
			// A good listed in several rows, one per level, is counted only once.
			if (!counts.ContainsKey(type.name))
			{
				EntityBase[] built = PlayerEntities.getEnteties(type.name);
				counts[type.name] = built != null ? built.Length : 0;
			}
		}
		return counts;
	}

	void OnShow()
	{
		Training.changeState(EnableAction.SHOP_OPEN, gameObject);
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
