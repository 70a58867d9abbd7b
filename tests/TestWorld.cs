using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class TestWorld
{
	public static string Reset()
	{
		Frames.Reset();
		foreach (Type type in typeof(Game).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
					field.SetValue(null, null);
		string folder = Path.Combine(Path.GetTempPath(), "farm-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		return folder;
	}
}
