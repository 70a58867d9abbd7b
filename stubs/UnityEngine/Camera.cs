// Stand-in for UnityEngine.Camera (Unity engine): a plain top-down view. The screen centre lies under the camera,
// one screen pixel is one world unit: screen (x, y) is world (camera.x + x - width/2, camera.z + y - height/2)
// on the x/z plane; ScreenPointToRay starts at the camera's height and points straight down.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in GameObject.all)
				{
					if (!go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled) continue;
					if (go.CompareTag("MainCamera")) return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + position.x - Screen.width / 2f, c.y, c.z + position.y - Screen.height / 2f), Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(position.x - c.x + Screen.width / 2f, position.z - c.z + Screen.height / 2f, c.y - position.y);
		}
	}
}
