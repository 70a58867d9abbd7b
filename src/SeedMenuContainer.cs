using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The seed and job menu of an entity. Its GardenBedItems are dragged out onto the map: every
/// entity of the menu's kind that the pointer passes over gets the item's job once per drag (an
/// item for the READY state harvests it), and letting go or hiding the menu ends the drag.
/// </summary>
public class SeedMenuContainer : MonoBehaviour
{
	public GardenBedItem[] items;
	public Transform back;
	public Transform navBar;
	public Transform taskLabel;
	public ArrowController arrows;

	/// <summary>
	/// A release closer than this to where the icon was pressed is a tap, not a drop.
	/// </summary>
	public float dropDistance = 60f;

	private List<EntityBase> served = new List<EntityBase>();
	private int jobsDone;

	public void init(menuState[] states, EntityTypes whoCall)
	{
		SeedItemsPos.arrowController = arrows;
		int count = Mathf.Min(Mathf.Min(states.Length, items.Length), (int)SeedItemsPos.ITEMS_TEMPLATE.NINE);
		SeedItemsPos layout = SeedItemsPos.GetData(Template(count));
		for (int i = 0; i < items.Length; i++)
		{
			if (i < count)
			{
				items[i].transform.localPosition = layout.itemPositions[i];
				items[i].init(states[i], whoCall);
			}
			else
			{
				NGUITools.SetActive(items[i].gameObject, false);
			}
		}
		back.localScale = layout.backScale;
		navBar.localPosition = layout.navBarPosition;
		taskLabel.localPosition = layout.taskLabelPosition;
	}

	private static SeedItemsPos.ITEMS_TEMPLATE Template(int count)
	{
		if (count <= 3) return (SeedItemsPos.ITEMS_TEMPLATE)Mathf.Max(count, 1);
		if (count <= 5) return SeedItemsPos.ITEMS_TEMPLATE.FIVE;
		if (count <= 7) return SeedItemsPos.ITEMS_TEMPLATE.SEVEN;
		return SeedItemsPos.ITEMS_TEMPLATE.NINE;
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			if (!value)
			{
				foreach (GardenBedItem item in items)
				{
					if (item.mIsDragging)
						item.Hide();
				}
			}
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Sent by a GardenBedItem when its drag starts.
	/// </summary>
	void CheckDrag()
	{
		served.Clear();
		jobsDone = 0;
	}

	void Update()
	{
		GardenBedItem dragged = null;
		foreach (GardenBedItem item in items)
		{
			if (item.mIsDragging) dragged = item;
		}
		if (dragged == null) return;

		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) return;
		EntityBase entity = null;
		for (Transform t = hit.collider.transform; t != null && entity == null; t = t.parent)
		{
			entity = t.GetComponent<EntityBase>();
		}
		if (entity != null && entity.WhoAmI == dragged.whoItem && !served.Contains(entity))
		{
			served.Add(entity);
			if (dragged.useInState == PlaintState.READY)
			{
				if (entity.IsReadyForDrop(DropType.FIELD))
				{
					entity.harvest();
					jobsDone++;
				}
			}
			else if (entity.setJob(dragged.sowName))
			{
				jobsDone++;
			}
		}
	}

	public void CheckDrop(float dist)
	{
		if (dist < dropDistance) return;
		visible = false;
		Training.changeState(jobsDone > 0 ? EnableAction.MENU_LEAVE_ACTIVE : EnableAction.MENU_LEAVE_EMPTY);
		jobsDone = 0;
	}
}
