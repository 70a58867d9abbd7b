/*
 * Keeps the delivery board's sticker count: the numItems setter reuses every StickerItem already
 * under this object, adds prefab copies until there are enough, hides the surplus and lists only
 * the shown ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stickers of the delivery board. Setting numItems makes that many from the prefab and hides
/// the rest.
/// </summary>
public class StickerItemsContainer : MonoBehaviour
{
	public GameObject itemPrefab;

	public List<StickerItem> itemsList = new List<StickerItem>();

	public int numItems
	{
		get { return itemsList.Count; }
		set
		{
			UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
			UIGrid grid = grids.Length > 0 ? grids[0] : null;
			itemsList = new List<StickerItem>(GetComponentsInChildren<StickerItem>(true));
			while (itemsList.Count < value)
			{
				GameObject go = (GameObject)Instantiate(itemPrefab);
				go.transform.parent = grid != null ? grid.transform : transform;
				go.transform.localScale = Vector3.one;
				itemsList.Add(go.GetComponent<StickerItem>());
			}
			for (int i = 0; i < itemsList.Count; i++)
			{
				NGUITools.SetActive(itemsList[i].gameObject, i < value);
			}
			// Surplus stickers stay in the scene hidden, so a later larger count finds and reuses
			// them; for example, 5 found and a value of 3 lists 3 and hides 2.
			itemsList.RemoveRange(value, itemsList.Count - value);
			if (grid != null)
			{
				grid.repositionNow = true;
			}
		}
	}
}
