/*
 * Shows one required item: its sprite, the player's owned count (reddish when short) and the
 * required count.
 */
using UnityEngine;

public class HintItem : MonoBehaviour {
	public UISprite sprite;
	public UILabel reqCount;
	public UILabel count;

	public void init(ItemPrice item) {
		sprite.spriteName = item.typeName;
		sprite.MakePixelPerfect();
		int itemCount = PlayerItems.itemCount(item.typeName);
		int reqCount = item.count;
		if (itemCount < reqCount ) {
			count.color = new Color(0.85f, 0.51f, 0.51f, 1f);
		} else {
			count.color = Color.white;
		}
		count.text = itemCount.ToString() + " /";
		this.reqCount.text = reqCount.ToString();
	}
}
