using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the chosen language, read from Resources/lang/&lt;lang&gt;: one "KEY&lt;tab&gt;text" a line,
/// "\n" for a line break, %1 and %2 for the values given. A key is looked up in its own case first,
/// then in any case. A missing key shows the key itself.
/// </summary>
public static class Language
{
	public const string DEFAULT_LANG = "en";

	public static string lang = DEFAULT_LANG;

	private static Dictionary<string, string> texts;
	private static Dictionary<string, string> anyCase;

	/// <summary>
	/// Switches to the language named by pLang (the profile's saved choice); empty keeps the
	/// current one.
	/// </summary>
	public static void doLoad(string pLang)
	{
		if (!string.IsNullOrEmpty(pLang))
			lang = pLang.Trim();

		texts = new Dictionary<string, string>();
		anyCase = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		TextAsset asset = Resources.Load("lang/" + lang, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("language not found: " + lang);
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab < 1) continue;
			string key = line.Substring(0, tab).Trim();
			texts[key] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
			if (!anyCase.ContainsKey(key))
				anyCase[key] = texts[key];
		}
	}

	public static string GetValue(string key, object p1 = null, object p2 = null)
	{
		if (texts == null)
			doLoad(lang);
		string text;
		if (!texts.TryGetValue(key, out text) && !anyCase.TryGetValue(key, out text))
			return key;
		if (p1 != null)
			text = text.Replace("%1", p1.ToString());
		if (p2 != null)
			text = text.Replace("%2", p2.ToString());
		return text;
	}
}
