using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved game. Save writes every piece of the player's game, each as its own text, into one
/// JSON object kept in PlayerPrefs under PREFS_KEY, and when asked (and online) posts the pieces
/// of keys to the game's server; Load hands the pieces back to their owners. The server's address
/// is the GAME_SERVER environment variable (default DEFAULT_SERVER).
/// While a friend's farm is shown, the farm's own pieces keep their last saved text.
/// </summary>
public class Profile : MonoBehaviour
{
	public const string PREFS_KEY = "save";
	public const string DEFAULT_SERVER = "http://127.0.0.1:8080/";
	public const int SAVE_VERSION = 1;

	public static Profile instance;

	public static string profiles = "profiles";
	public static string[] keys = {
		"entities", "store_prod", "store_tools", "mobs", "terrains", "sections", "items", "FB", "Friends",
		"quests", "car", "profile", "story", "ho", "flowers", "gift", "lang", "maxID", "buys"
	};
	private static readonly string[] farmKeys = { "entities", "mobs", "terrains", "sections" };

	public static bool MyFarm = true;
	public static Friend curFriend;
	public static int gameVersion;

	private static List<string> buys = new List<string>();
	private static bool mLoaded;
	private static bool reloading;

	public static string server
	{
		get
		{
			string addr = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(addr))
				addr = DEFAULT_SERVER;
			return addr.EndsWith("/") ? addr : addr + "/";
		}
	}

	/// <summary>
	/// Cleared while NetworkProfile loads the player's own profile from the server; the load is
	/// finished here once it is done.
	/// </summary>
	public static bool loaded
	{
		get
		{
			return mLoaded;
		}
		set
		{
			if (mLoaded && !value && NetworkProfile.loading)
				reloading = true;
			mLoaded = value;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (reloading && !NetworkProfile.loading)
		{
			reloading = false;
			finishNetworkLoad();
		}
	}

	/// <summary>
	/// NetworkProfile set the pieces and loaded the story and the player; the rest follows as at the
	/// game's start, on the player's own farm.
	/// </summary>
	void finishNetworkLoad()
	{
		MyFarm = true;
		curFriend = null;
		PlayerItems.Unserialize();
		FBProc.instance.unSerialize();
		Quests.Unserialize();
		EntityCar.Unserialize();
		Friends.instance.unSerialize();
		Mobs.Unserialize();
		EntityStorageSeeds.instance.LoadParameters(new JSONObject(EntityStorageSeeds.Serialized));
		EntityStorageToolsAndProds.instance.LoadParameters(new JSONObject(EntityStorageToolsAndProds.Serialized));
		Terrains.instance.doLoadData(new JSONObject(Terrains.SerializedObjects));
		Sections.instance.loadData();
		Gifts.Unserialize();
		loaded = true;

		Entities.postLoader(FBProc.instance.myAcc);
		if (HiddenObjectProcessor.instance != null)
			HiddenObjectProcessor.instance.Regenerate(true);
		Control.Enable();
		Game.doGameLoaded();
		Mage.instance.loader.hide();
		checkNeedTransfer();
	}

	public static void Load()
	{
		JSONObject save = new JSONObject(PlayerPrefs.GetString(PREFS_KEY, string.Empty));
		gameVersion = save.HasField("version") ? (int)save.GetField("version").n : 0;

		PlayerEntities.instance.serializedEntities = piece(save, "entities");
		EntityStorageSeeds.Serialized = piece(save, "store_prod");
		EntityStorageToolsAndProds.Serialized = piece(save, "store_tools");
		Mobs.serializedQuests = piece(save, "mobs");
		Terrains.SerializedObjects = piece(save, "terrains");
		Sections.SerializedObjects = piece(save, "sections");
		PlayerItems.instance.serializedItems = piece(save, "items");
		FBProc.serializedData = piece(save, "FB");
		Friends.SerializedData = piece(save, "Friends");
		Quests.serializedQuests = piece(save, "quests");
		EntityCar.serializedCar = piece(save, "car");
		Player.instance.serializedProfile = piece(save, "profile");
		StoryList.serializedData = piece(save, "story");
		HiddenObjectProcessor.SerializedData = piece(save, "ho");
		FlowersProcessor.serialized = piece(save, "flowers");
		Gifts.serializedData = piece(save, "gift");
		Language.doLoad(piece(save, "lang"));

		int maxID;
		if (int.TryParse(piece(save, "maxID"), out maxID) && maxID > EntityBase.nextID)
			EntityBase.nextID = maxID;

		buys.Clear();
		foreach (string sku in piece(save, "buys").Split(','))
		{
			if (sku != string.Empty)
				buys.Add(sku);
		}

		if (SoundControl.instance != null)
			SoundControl.instance.serializedSettings = piece(save, "sound");
	}

	static string piece(JSONObject save, string key)
	{
		return save.HasField(key) ? save.GetField(key).str : string.Empty;
	}

	/// <summary>
	/// pNow rebuilds the pieces that keep a cached text; pUpload also sends the profile to the
	/// server. Nothing is saved before the game is loaded.
	/// </summary>
	public static IEnumerator Save(bool pNow, bool pUpload)
	{
		if (!loaded)
			yield break;

		JSONObject stored = new JSONObject(PlayerPrefs.GetString(PREFS_KEY, string.Empty));
		Dictionary<string, string> pieces = collect(pNow);
		if (!MyFarm)
		{
			foreach (string key in farmKeys)
				pieces[key] = piece(stored, key);
		}

		JSONObject save = new JSONObject(JSONObject.Type.OBJECT);
		save.AddField("version", gameVersion);
		foreach (KeyValuePair<string, string> p in pieces)
			save.AddField(p.Key, p.Value);
		PlayerPrefs.SetString(PREFS_KEY, save.print());
		PlayerPrefs.Save();

		if (!pUpload || !Onliner.isOnline)
			yield break;

		WWWForm form = new WWWForm();
		foreach (string key in keys)
			form.AddField(key, pieces[key]);
		string id = FBProc.instance.myAcc != null ? FBProc.instance.myAcc.FBid : string.Empty;
		WWW www = new WWW(server + profiles + "?id=" + id + "&mode=SAVE", form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			Game.Log("profile not uploaded: " + www.error);
	}

	static Dictionary<string, string> collect(bool pNow)
	{
		Dictionary<string, string> pieces = new Dictionary<string, string>();
		pieces["entities"] = PlayerEntities.instance.serializedEntities;
		pieces["store_prod"] = EntityStorageSeeds.Serialized;
		pieces["store_tools"] = EntityStorageToolsAndProds.Serialized;
		pieces["mobs"] = Mobs.Serialize(pNow);
		pieces["terrains"] = Terrains.instance != null ? Terrains.instance.Serialize(pNow) : Terrains.SerializedObjects;
		pieces["sections"] = Sections.SerializedObjects;
		pieces["items"] = PlayerItems.Serialize();
		pieces["FB"] = FBProc.serializedData;
		pieces["Friends"] = Friends.SerializedData;
		pieces["quests"] = Quests.Serialize();
		pieces["car"] = EntityCar.serializedCar;
		pieces["profile"] = Player.Serialize();
		pieces["story"] = StoryList.Serialize();
		if (HiddenObjectProcessor.instance != null)
			HiddenObjectProcessor.serialize(pNow);
		pieces["ho"] = HiddenObjectProcessor.SerializedData ?? string.Empty;
		pieces["flowers"] = FlowersProcessor.instance != null ? FlowersProcessor.serialize(pNow) : FlowersProcessor.serialized ?? string.Empty;
		pieces["gift"] = Gifts.serializedData;
		pieces["lang"] = Language.lang;
		pieces["maxID"] = EntityBase.nextID.ToString();
		pieces["buys"] = string.Join(",", buys);
		pieces["sound"] = SoundControl.instance != null ? SoundControl.Serialize() : string.Empty;
		return pieces;
	}

	public void SaveNow(bool pNow = false, bool pUpload = false)
	{
		StartCoroutine(Save(pNow, pUpload));
	}

	public static void addBuy(string sku)
	{
		buys.Add(sku);
	}

	/// <summary>
	/// A profile from an older version, from the server or a new one is saved once in the current
	/// form and sent to the server.
	/// </summary>
	public void checkNeedTransfer()
	{
		if (gameVersion >= SAVE_VERSION)
			return;
		gameVersion = SAVE_VERSION;
		SaveNow(true, true);
	}
}
