/*
 * Holds the closed-terrain children and the unlock flags for nine territories. Loaded data is
 * routed to each closedTerrain by terrainNumber. After that the fence is rebuilt, and each
 * entity's box collider is switched on or off by whether its territory is enabled. Serialize
 * caches its JSON in a static string that only a rebuild or an empty cache refreshes.
 */
using System;
using UnityEngine;

public class Terrains : MonoBehaviour
{
	public static Terrains instance;
	public GameObject fence;
	public static int[] terrLevels = new int[]
	{ 0, 4, 8, 12, 18, 23, 29, 36, 43 };
	public bool[] enTerrs = new bool[]{ true, false, false, 
		false, false, false, 
		false, false, false };

	public bool[]  isForSale = new bool[9];
	public static GameObject actualTab; 
	public static String SerializedObjects = String.Empty;

	private void Awake()
	{
		instance = this;
	}
	
	public void wallCleaner()
	{
		if (fence  != null) {
			GameObject.Destroy(fence);
		}
		fence = (GameObject)Instantiate(Entities.GetEntityPrefab("Fence"));
		fence.name = fence.name.Replace("(Clone)", String.Empty);
		fence.transform.parent = gameObject.transform;
		disableColliders();
	}

	public bool checkElders(int num)
	{
		// True when every terrain below index num is enabled, and num 0 gives true. For example,
		// num 2 with enTerrs {true, false, ...} returns false.
		for (int i = 0; i < num; i++)
		{
			if (!this.enTerrs[i])
				return false;
		}
		return true;
	}

	public String Serialize(bool reBuild = false)
	{
		if (SerializedObjects == String.Empty || reBuild)
		{
			closedTerrain[] terrs = GetComponentsInChildren<closedTerrain>();
			SerializedObjects = String.Empty;
			JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
			foreach (closedTerrain it in terrs)
			{
				JSONObject tmp = it.Serialize();
				if (tmp != null)
				{
					arr.Add(tmp);
				}
			}
			SerializedObjects = arr.print();
		}
		return SerializedObjects;
	}

	public void doLoadData(JSONObject data)
	{
		closedTerrain[] terrs = GetComponentsInChildren<closedTerrain>();
		// Records whose terrainNumber matches no child are skipped.
		foreach (JSONObject st in data.list)
		{
			int num = (int)st.GetField("terrainNumber", null).n;
			foreach (closedTerrain tmp in terrs)
			{
				if (tmp.terrainNumber == num)
				{
					tmp.loadData(st);
					break;
				}
			}
		}
		wallCleaner();
	}

	
	public closedTerrain getByNumber(int pNr)
	{
		closedTerrain[] terrs = GetComponentsInChildren<closedTerrain>();
		foreach (closedTerrain tmp in terrs)
		{
			if (tmp.terrainNumber == pNr)
			{
				return tmp;
			}
		}
		return null;
	}

	public void disableColliders()
	{
		EntityBase[] entities = Player.instance.gameObject.GetComponentsInChildren<EntityBase>();
		foreach (EntityBase entity in entities)
		{
			BoxCollider box = entity.GetComponent<BoxCollider>();
			if (box) 
			{
				// entity.territory_id indexes enTerrs, so it must lie in 0 to 8.
				box.enabled = enTerrs[entity.territory_id];
			}
		}
	}
}
