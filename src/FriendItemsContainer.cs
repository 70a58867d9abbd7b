using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friends of the friends panel, one FriendItem each.
/// </summary>
public class FriendItemsContainer : MonoBehaviour
{
	public GameObject itemPrefab;

	private List<FriendItem> items = new List<FriendItem>();

	/// <summary>
	/// Fills the list again, e.g. after a friend was hired; resetPosition scrolls back to the start.
	/// </summary>
	public void init(bool resetPosition)
	{
		List<Friend> friends = new List<Friend>(Friends.instance.friends.Values);

		UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
		UIGrid grid = grids.Length > 0 ? grids[0] : null;
		items = new List<FriendItem>(GetComponentsInChildren<FriendItem>(true));
		while (items.Count < friends.Count)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.transform.parent = grid != null ? grid.transform : transform;
			go.transform.localScale = Vector3.one;
			items.Add(go.GetComponent<FriendItem>());
		}
		for (int i = 0; i < items.Count; i++)
		{
			NGUITools.SetActive(items[i].gameObject, i < friends.Count);
		}
		items.RemoveRange(friends.Count, items.Count - friends.Count);
		for (int i = 0; i < items.Count; i++)
		{
			items[i].init(friends[i]);
		}
		if (grid != null)
		{
			grid.repositionNow = true;
		}

		UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
		if (resetPosition && panel != null)
		{
			panel.SetDragAmount(0f, 0f, false);
		}
	}

	public List<FriendItem> getItems()
	{
		return items;
	}
}
