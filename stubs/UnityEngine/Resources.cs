// Stand-in for UnityEngine.Resources (Unity engine): text assets are read from <output folder>/Resources/;
// prefabs and art do not exist here and load as null.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", string.Empty };

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance != null && systemTypeInstance != typeof(Object) && systemTypeInstance != typeof(TextAsset)) return null;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(file));
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindAll(type, true); }
	}
}
