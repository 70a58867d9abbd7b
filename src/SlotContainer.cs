using UnityEngine;

/// <summary>
/// The sale slots of the town shop window: every DragDropItem under this object, in order.
/// </summary>
public class SlotContainer : MonoBehaviour
{
	public DragDropItem[] SlotItems;

	void Awake()
	{
		SlotItems = GetComponentsInChildren<DragDropItem>(true);
	}
}
