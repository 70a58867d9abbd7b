using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the game's scenes hold, built the way Unity loads them: objects made inactive, their
/// components added with the inspector's values, public fields wired, then activated (Awake runs).
/// Build makes the start scene and hands the "main" scene to the engine, so Scenes.LoadScene
/// loads it while the game starts.
/// </summary>
public static class MainScene
{
	public const string MAIN = "main";

	/// <summary>
	/// Starts the game's server on 127.0.0.1, keeping its files in pFolder, and points the game at it.
	/// </summary>
	public static GameServer StartServer(string pFolder)
	{
		GameServer server = new GameServer(pFolder);
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		return server;
	}

	/// <summary>
	/// The start scene: Game with the profile, the player, the input, the GUI with its windows, the
	/// tutorial's window and arrow, and the car, the preloader and the entity prefabs. Game.Start
	/// runs on the next frame.
	/// </summary>
	public static Game Build()
	{
		Application.scenes[MAIN] = BuildMain;

		GameObject prefabs = Root("Prefabs");
		MyObjects objects = Add<MyObjects>(prefabs);
		objects.gameObjects = new GameObject[] {
			Child(prefabs, "Fence"),
			Prefab<EntityGardenBed>(prefabs, "garden_bed"),
			Prefab<EntityYard>(prefabs, "coop"),
			Prefab<EntityYard>(prefabs, "hive"),
			Prefab<EntityAnimal>(prefabs, "bee")
		};
		objects.gameObjects[4].GetComponent<EntityAnimal>().myBuilding = "hive";

		GameObject game = Root("Game");
		Game main = Add<Game>(game);
		Add<Profile>(game);
		Add<NetworkProfile>(game);
		Add<StoryList>(game);
		Add<Quests>(game);
		Add<FBProc>(game);
		Add<Friends>(game);
		Add<Gifts>(game);
		Add<Entities>(game).prefabs = objects;
		Add<Control>(game);
		GameObject sound = Child(game, "Sound");
		Add<AudioSource>(sound);
		Add<SoundControl>(sound);

		GameObject player = Root("Player");
		Add<Player>(player);
		Add<PlayerItems>(player);
		Add<PlayerEntities>(player);

		GameObject loading = Root("Preloader");
		preloader loader = Add<preloader>(loading);
		loader.texture = Add<UITexture>(Child(loading, "Texture"));
		Add<Mage>(game).loader = loader;

		GameObject gui = Root("GUI");
		GUID hub = Add<GUID>(gui);
		hub.GUIButtons = new GameObject[] { Child(gui, "ButtonsLeft"), Child(gui, "ButtonsRight") };
		hub.facedQList = QuestList(gui);
		hub.naw = Window<NAWindow>(gui, "NAWindow");
		hub.presents = Window<PresentWindow>(gui, "PresentWindow");
		hub.bonusWindow = Window<DailyBonus>(gui, "DailyBonus");
		hub.rateWnd = Window<RateWindow>(gui, "RateWindow");
		hub.buyTerrWND = Window<TerrainBuyWindow>(gui, "MessageWindow");
		hub.traningWindow = Window<TraningWindow>(gui, "TraningWindow");
		Add<TraningButtonClose>(hub.traningWindow.Button);
		hub.BgFill = Add<UIFilledSprite>(Child(gui, "BgFill"));
		hub.BgFill.gameObject.SetActive(false);
		GameObject arrow = Child(gui, "TArrow");
		Add<TArrow>(arrow).arrow = Child(arrow, "arrow");
		GameObject car = Root("Car");
		hub.Car = Add<EntityCar>(car);

		foreach (GameObject root in new GameObject[] { game, player, loading, gui, car })
			root.SetActive(true);
		return main;
	}

	/// <summary>
	/// Steps frames until Game.gameLoaded fires, at most pMaxFrames; true when it did.
	/// </summary>
	public static bool Load(int pMaxFrames = 2000)
	{
		bool loaded = false;
		PlayerItemsHandler onLoaded = () => loaded = true;
		Game.gameLoaded += onLoaded;
		try
		{
			for (int i = 0; i < pMaxFrames && !loaded; i++)
				Frames.Step();
		}
		finally
		{
			Game.gameLoaded -= onLoaded;
		}
		return loaded;
	}

	/// <summary>
	/// The "main" scene: the train on its rails, the town quarters with the delivery desk and the
	/// station, the farm's plots, the mobs, the two storages and the camera over the farm.
	/// </summary>
	static void BuildMain()
	{
		GameObject world = Root("World");
		GameObject rails = Child(world, "Train");
		Add<AudioSource>(rails);
		TrainController train = Add<TrainController>(rails);
		train.trainSprite = Child(rails, "train");
		Add<SpriteSheetMovieClipBehaviour>(train.trainSprite);
		GameObject town = Child(world, "Sections");
		Add<Sections>(town);
		Add<DeskBuilding>(Child(town, "desk"));
		Add<EntityTrain>(Child(town, "train"));
		Add<Mobs>(Child(world, "Mobs"));
		GameObject terrains = Child(world, "Terrains");
		Add<Terrains>(terrains);
		for (int i = 0; i < Terrains.terrLevels.Length; i++)
			Add<closedTerrain>(Child(terrains, "Terrain" + i)).terrainNumber = i;
		Add<EntityStorageSeeds>(Child(world, "granary"));
		Add<EntityStorageToolsAndProds>(Child(world, "warehouse"));
		GameObject view = Child(world, "Camera");
		view.tag = "MainCamera";
		view.transform.position = new Vector3(0f, 20f, 0f);
		Add<Camera>(view);
		Add<IsoCameraMove>(view);
		world.SetActive(true);
	}

	static QuestList QuestList(GameObject pParent)
	{
		GameObject go = Child(pParent, "QuestList");
		QuestList list = Add<QuestList>(go);
		GameObject holder = Child(go, "Prefab");
		holder.SetActive(false);
		GameObject item = Child(holder, "QuestListItem");
		QuestListItem prefab = Add<QuestListItem>(item);
		prefab.done = Add<UISprite>(Child(item, "done"));
		prefab.face = Add<UISprite>(Child(item, "face"));
		prefab.label = Add<UILabel>(Child(item, "label"));
		list.ItemPrefab = prefab;
		list.LostObject = Child(go, "Lost");
		list.lostLabel = Add<UILabel>(Child(list.LostObject, "label"));
		return list;
	}

	/// <summary>
	/// A hidden window whose widget, button and object fields each hold a child of that kind.
	/// </summary>
	public static T Window<T>(GameObject pParent, string pName) where T : MonoBehaviour
	{
		GameObject go = Child(pParent, pName);
		go.SetActive(false);
		T window = Add<T>(go);
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.GetValue(window) != null)
				continue;
			if (f.FieldType == typeof(GameObject))
				f.SetValue(window, Child(go, f.Name));
			else if (typeof(UIWidget).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(ButtonClick))
				f.SetValue(window, Add(Child(go, f.Name), f.FieldType));
		}
		return window;
	}

	static GameObject Prefab<T>(GameObject pHolder, string pName) where T : Component
	{
		GameObject go = Child(pHolder, pName);
		Add<T>(go);
		return go;
	}

	public static GameObject Root(string pName)
	{
		GameObject go = new GameObject(pName);
		go.SetActive(false);
		return go;
	}

	public static GameObject Child(GameObject pParent, string pName)
	{
		GameObject go = new GameObject(pName);
		go.transform.parent = pParent.transform;
		return go;
	}

	static T Add<T>(GameObject pGo) where T : Component
	{
		return (T)Add(pGo, typeof(T));
	}

	/// <summary>
	/// Adds the component with what Unity's serializer gives a loaded one: no array, list or text
	/// field left null.
	/// </summary>
	public static Component Add(GameObject pGo, Type pType)
	{
		Component c = pGo.AddComponent(pType);
		for (Type t = pType; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(string))
					f.SetValue(c, string.Empty);
				else if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}
		return c;
	}
}
