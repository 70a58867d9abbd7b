// Stand-in for UnityEngine.Material (Unity engine): a name, a color and a render queue; no shader or texture here.
namespace UnityEngine
{
	public class Material : Object
	{
		internal Material() { name = "Default-Material"; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			renderQueue = source.renderQueue;
		}

		public Color color { get; set; } = Color.white;
		public int renderQueue { get; set; } = 2000;
	}
}
