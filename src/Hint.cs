/*
 * A popup that shows what a factory state needs and what it makes. init fills one HintItem per
 * required item and sets the product label and amount text. The visible setter hides through an
 * attached ShowHideTweener if there is one; otherwise OnHide deactivates the popup directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hint : MonoBehaviour {
	public UILabel label;
	public UILabel count;
	public HintItem[] Items;

	public bool visible {
		get {
			return gameObject.activeSelf;
		}
		set {
			ShowHideTweener hider = this.GetComponent<ShowHideTweener>();
			if (value == true) {
				gameObject.SetActive(true);
				if (hider) hider.Show();
			} else {
				if (hider) hider.Hide();
				else OnHide();
			}
		}
	}

	void OnEnable() {
		enableLabels(false);
	}

	void OnDisable() {
		enableLabels(true);
	}

	private void enableLabels(bool enable) {
	}

	int activeItems {
		get {
			return getActiveItems().Count;
		}
		// Shows the first value items and hides the rest, clamped to Items.Length: with 5 items
		// and value 3, items 0 to 2 show.
		set {
			int count = Items.Length;

			if (value > count) value = count;

			for (int i = 0; i < count; i++) {
				if (i < value) {
					Items[i].gameObject.SetActive(true);
				} else {
					Items[i].gameObject.SetActive(false);
				}

			}
		}
	}

	private List<HintItem> getActiveItems() {
		List<HintItem> AItems = new List<HintItem>();
		foreach (HintItem h in Items)
			if (h.gameObject.activeSelf)
				AItems.Add(h);

		return AItems;
	}

	/// <summary>
	/// Returns false for null, for non-factory entities and for states without required items.
	/// Required items are paired with active items by index, so any beyond Items.Length are not
	/// shown. The label takes the last non-experience drop and stays No Drop? if there is none.
	/// </summary>
	public bool init(EntityBase pEs, string pState) {
		if (pEs) {
			EntityStateType state = pEs.GetStateByName(pState);
			if (state == null || pEs.WhoAmI != EntityTypes.FACTORY || state.requiredItems == null || state.requiredItems.Length < 1) {
				return false;
			}

			activeItems = state.requiredItems.Length;

			List<HintItem> AItems = getActiveItems();
			for (int i = 0, ln = AItems.Count; i < ln; i++)
				AItems[i].init(state.requiredItems[i]);

			label.text = "No Drop?";

			foreach (EntityDropItem e in state.dropItems)
			{
			      if (e.itemType != "experience")
				{
					label.text = Language.GetValue(e.itemType);
					count.text = Language.GetValue("MAKE_FOR", e.maxCount.ToString(), Clocks.secToStr(state.timer));
				}
			}
			return true;
		}
		return false;
	}

	private void OnHide() {
		this.gameObject.SetActive(false);
	}
}
