/*
 * Sets up an icon tile, showing the label only for non-empty text, then sizes the sprite
 * pixel-perfect.
 */
using UnityEngine;

public class SimpleItem : MonoBehaviour {

	public UISprite icon;
	public UISprite back;
	public UILabel label;


	public void Init(string iconName, string labelText = null)
	{
		if(string.IsNullOrEmpty(labelText))
		{
			label.gameObject.SetActive(false);
		}
		else
		{
			label.gameObject.SetActive(true);
			label.text = labelText;
		}
		
		icon.spriteName = iconName;
		icon.MakePixelPerfect();
	}

}
