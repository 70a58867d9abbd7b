// Stand-in for UnityEngine.Physics (Unity engine): a ray tested against the world bounds of the enabled colliders
// on active objects whose layer is in the mask; the nearest hit wins.
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (GameObject go in GameObject.all)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					float d;
					if (col == null || !col.enabled || !col.bounds.IntersectRay(ray, out d) || d > distance || (hit && d >= hitInfo.distance)) continue;
					hit = true;
					hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
				}
			}
			return hit;
		}
	}
}
