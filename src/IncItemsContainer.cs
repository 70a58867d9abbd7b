/*
 * Keeps a pool of material rows. The numItems setter reuses the rows already among the children,
 * adds prefab copies until there are enough, shows the first ones and hides the rest, and then
 * asks the grid to lay them out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of required-material rows. Setting numItems makes that many rows from the prefab and
/// hides the rest.
/// </summary>
public class IncItemsContainer : MonoBehaviour
{
	public GameObject itemPrefab;

	private List<IncItem> items = new List<IncItem>();

	public int numItems
	{
		get { return items.Count; }
		set
		{
			UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
			UIGrid grid = grids.Length > 0 ? grids[0] : null;
			// Inactive children count too, so hidden rows get reused. For example, with 5 rows,
			// value 3 makes no new row and hides two, while value 7 adds two.
			items = new List<IncItem>(GetComponentsInChildren<IncItem>(true));
			while (items.Count < value)
			{
				GameObject go = (GameObject)Instantiate(itemPrefab);
				go.transform.parent = grid != null ? grid.transform : transform;
				go.transform.localScale = Vector3.one;
				items.Add(go.GetComponent<IncItem>());
			}
			for (int i = 0; i < items.Count; i++)
			{
				NGUITools.SetActive(items[i].gameObject, i < value);
			}
			// Hidden rows leave the list, so getItems returns only the shown ones.
			items.RemoveRange(value, items.Count - value);
			if (grid != null)
			{
				grid.repositionNow = true;
			}
		}
	}

	public List<IncItem> getItems()
	{
		return items;
	}
}
