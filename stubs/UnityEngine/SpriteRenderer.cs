// Stand-in for UnityEngine.SpriteRenderer (Unity engine): a renderer that keeps the sprite it shows and its tint.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
