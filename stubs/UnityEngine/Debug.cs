// Stand-in for UnityEngine.Debug (Unity engine): log lines go to the console (errors to standard error).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
