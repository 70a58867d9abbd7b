/*
 * Shows a bonus, using its name as the sprite and its count as label text.
 */
using UnityEngine;

public class BankBonus : MonoBehaviour 
{
	
	public UISprite sprite;
	public UILabel label;
	
	
	public BankBonus () {}
	
	public void init(virtualBonus bonus)
	{
		sprite.spriteName = bonus.name;
		sprite.MakePixelPerfect();
		label.text = bonus.count.ToString();
	}
}
