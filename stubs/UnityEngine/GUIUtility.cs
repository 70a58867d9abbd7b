// Stand-in for UnityEngine.GUIUtility (Unity engine): no immediate-mode GUI here, so no control holds the mouse.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static int hotControl;
	}
}
