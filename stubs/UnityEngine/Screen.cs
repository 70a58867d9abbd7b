// Stand-in for UnityEngine.Screen (Unity engine): a fixed 1024x768 screen that tests may resize.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
