// Stand-in for UnityEngine.Collider (Unity engine): a switchable shape whose world bounds Physics.Raycast tests.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
