/*
 * Shows one quest requirement: the item icon and the owned count over the required count. When
 * owned meets required, the done mark shows and the count is white; otherwise the mark is hidden
 * and the count is orange-red.
 */
using UnityEngine;

public class ReqItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel count;
	public UILabel reqCount;
	public UISprite done;
	public void init(QuestItem pItem)
	{
		NGUITools.SetActive(done.gameObject, true);
		icon.spriteName = pItem.itemName;
		icon.MakePixelPerfect();
		if (pItem.haveCount >= pItem.count)
		{
			NGUITools.SetActive(done.gameObject, true);
			count.color = Color.white;
		}
		else 
		{
			NGUITools.SetActive(done.gameObject, false);
			count.color = new Color(1f, 0.2f, 0f);
		}
		reqCount.text = pItem.count.ToString() + " /";
		count.text = pItem.haveCount.ToString();
	}
}
