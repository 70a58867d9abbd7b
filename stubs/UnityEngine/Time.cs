// Stand-in for UnityEngine.Time (Unity engine): game time advanced by Frames.Step; one fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Frames.now; } }
		public static float deltaTime { get; } = 0.05f;
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
	}
}
