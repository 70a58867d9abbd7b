using UnityEngine;

/// <summary>
/// An object lying on the farm to be tapped: a hidden object or a flower, drawn as the sprite of
/// its item.
/// </summary>
public class hiddenGameObject : MonoBehaviour
{
	public UISprite sprite;

	public string spriteName
	{
		get { return sprite.spriteName; }
		set { sprite.spriteName = value; }
	}

	public float alpha
	{
		get { return sprite.alpha; }
		set { sprite.alpha = value; }
	}

	public void kill()
	{
		Destroy(gameObject);
	}
}
