// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value settings kept in memory and written as a JSON
// object to <Application.persistentDataPath>/PlayerPrefs.json, so they survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (loadedFrom != path)
				{
					loadedFrom = path;
					values = new Dictionary<string, object>();
					if (File.Exists(path))
					{
						var read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
						foreach (var kv in read)
						{
							if (kv.Value.ValueKind == JsonValueKind.String) values[kv.Key] = kv.Value.GetString();
						}
					}
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// The file is rewritten on every set, while Unity keeps changes in memory until Save
			// is called or the application quits.
			Save();
		}

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			var all = Values;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}
}
