// Stand-in for UnityEngine.Input (Unity engine): no device here; tests set the mouse position and buttons.
namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] buttons = new bool[3];

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button) { return button >= 0 && button < buttons.Length && buttons[button]; }

		public static void SetMouseButton(int button, bool pressed) { buttons[button] = pressed; }
	}
}
