using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class TestWorld
{
	/// <summary>
	/// A clean world: no objects, no handlers on the game's static events, targets free to change,
	/// and a fresh save folder (or pSaveFolder, for a restart on the same save). Returns the save
	/// folder.
	/// </summary>
	public static string Reset(string pSaveFolder = null)
	{
		Frames.Reset();
		Control.enableTargetChange = true;
		foreach (Type type in typeof(Game).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
					field.SetValue(null, null);
		string folder = pSaveFolder ?? Path.Combine(Path.GetTempPath(), "farm-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		return folder;
	}

	/// <summary>
	/// Saves the profile of a player at tutorial step pStep (NONE: finished); the rest of the save
	/// is a new player's, so the next start loads the starting kit at that step.
	/// </summary>
	public static void SaveTutorialStep(TranStateNums pStep)
	{
		JSONObject save = new JSONObject(JSONObject.Type.OBJECT);
		save.AddField("profile", "{\"tut\":" + (int)pStep + "}");
		PlayerPrefs.SetString(Profile.PREFS_KEY, save.print());
	}

	/// <summary>
	/// A click on a GUI button, as NGUI sends it.
	/// </summary>
	public static void Click(GameObject pButton)
	{
		pButton.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		pButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		pButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public static void Click(Component pButton)
	{
		Click(pButton.gameObject);
	}

	/// <summary>
	/// The player's finger on the point of the world, pressed for a frame and lifted.
	/// </summary>
	public static void Tap(Vector3 pWorld)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(pWorld);
		Input.SetMouseButton(0, true);
		Frames.Step();
		Input.SetMouseButton(0, false);
		Frames.Step();
	}

	/// <summary>
	/// The GUI's drop container under pGui: gained items fly to the experience or the store icon,
	/// coins and rubies to theirs.
	/// </summary>
	public static DropContainer Drops(GameObject pGui)
	{
		DropContainer drops = MainScene.Child(pGui, "Drops").AddComponent<DropContainer>();
		drops.iconPrefab = MainScene.Child(drops.gameObject, "icon");
		drops.iconPrefab.SetActive(false);
		drops.iconPrefab.AddComponent<UISprite>();
		MainScene.Child(drops.iconPrefab, "count").AddComponent<UILabel>();
		drops.coinTarget = MainScene.Child(drops.gameObject, "coins").transform;
		drops.rubyTarget = MainScene.Child(drops.gameObject, "rubies").transform;
		drops.expTarget = MainScene.Child(drops.gameObject, "exp").AddComponent<ExpIcon>().transform;
		drops.storeTarget = MainScene.Child(drops.gameObject, "store").AddComponent<StoreIcon>().transform;
		pGui.GetComponent<GUID>().DropContainer = drops;
		return drops;
	}

	static readonly Type[] parts = {
		typeof(UILabel), typeof(UISprite), typeof(ButtonClick), typeof(StoreButtonTween), typeof(RubyButton), typeof(StoreProgressBar),
		typeof(UpgradeButton), typeof(UpIncButton), typeof(BankBonus), typeof(ArrowController), typeof(StaticMovieClipBehaviour),
		typeof(OpenVillaUpdateWindow)
	};

	/// <summary>
	/// Fills the empty public fields an editor would wire: arrays empty, labels, sprites, buttons and
	/// plain child objects each on a child of their own (prefab fields are left to the test).
	/// </summary>
	public static T Wire<T>(T c) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null || f.Name.EndsWith("Prefab")) continue;
			if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t == typeof(GameObject)) f.SetValue(c, MainScene.Child(c.gameObject, f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, MainScene.Child(c.gameObject, f.Name).transform);
			else if (Array.IndexOf(parts, t) >= 0) f.SetValue(c, Wire(MainScene.Child(c.gameObject, f.Name).AddComponent(t)));
		}
		return c;
	}
}
