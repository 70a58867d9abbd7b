// Stand-in for UISprite (NGUI 2.x UI library): a sprite widget that keeps the name of its atlas sprite.
public class UISprite : UIWidget
{
	public string spriteName;
}
