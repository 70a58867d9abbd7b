// Stand-in for UnityEngine.Application (Unity engine): paths, browser calls logged, and scene loading through
// builders that the example or tests hand in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");

		public static void LoadLevelAdditive(string name)
		{
			Action build;
			if (scenes.TryGetValue(name, out build) && build != null) build();
		}

		public static void ExternalEval(string script) { Console.WriteLine("Application.ExternalEval: " + script); }

		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}
}
