using UnityEngine;
using System.Collections;

/// <summary>
/// One row of the storage window: the good's icon, name and count.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel countLabel;

	public IEnumerator type(string itemName, int count)
	{
		icon.spriteName = itemName;
		icon.MakePixelPerfect();
		nameLabel.text = Language.GetValue(itemName);
		countLabel.text = count.ToString();
		yield break;
	}
}
