// Stand-in for UnityEngine.BoxCollider (Unity engine): a box (center, size in local space); its bounds are the
// world axis-aligned box around the transformed corners.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
				}
				return b;
			}
		}
	}
}
