// Stand-in for UnityEngine.Rigidbody (Unity engine): no physics runs here; the body only keeps its settings.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
	}
}
