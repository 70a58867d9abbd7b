// Stand-in for UnityEngine.Random (Unity engine): Unity's ranges over one System.Random; seed makes runs repeatable.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int seed
		{
			set { rng = new System.Random(value); }
		}

		public static float value { get { return Range(0f, 1f); } }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 16777217) / 16777216.0); }
	}
}
