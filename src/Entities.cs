using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes, loads and removes entities. prefabs holds one prefab per asset name; a saved entity is
/// rebuilt from the prefab named by its "asset" field.
/// </summary>
public class Entities : MonoBehaviour
{
	public static Entities instance;

	public MyObjects prefabs;

	void Awake()
	{
		instance = this;
	}

	public static GameObject GetEntityPrefab(string pName)
	{
		return instance.prefabs.GetByName(pName);
	}

	/// <summary>
	/// Builds the entities of a saved list under PlayerEntities, a few per frame. A record is
	/// loaded right after its entity wakes, so trees saved before their fruit are found by it.
	/// </summary>
	public static IEnumerator LoadEntities(JSONObject data)
	{
		PlayerEntities.instance.built = true;

		if (data.type != JSONObject.Type.ARRAY)
			yield break;

		int made = 0;
		foreach (JSONObject record in data.list)
		{
			if (!record.HasField("asset"))
				continue;

			string asset = record.GetField("asset").str;
			GameObject prefab = GetEntityPrefab(asset);
			if (prefab == null)
			{
				Debug.LogError("no prefab for entity " + asset);
				continue;
			}

			GameObject go = (GameObject)Instantiate(prefab);
			go.name = asset;
			go.transform.parent = PlayerEntities.instance.transform;
			if (!go.activeSelf)
				go.SetActive(true);

			EntityBase entity = go.GetComponent<EntityBase>();
			if (entity != null)
				entity.LoadParameters(record);

			if (++made % 10 == 0)
				yield return null;
		}
	}

	/// <summary>
	/// Runs after a farm was loaded: the player's own farm is built from its save if nobody did
	/// that yet, every entity is started, IDs continue above the highest one, entities on closed plots
	/// are closed, and the farm owner's chest is placed.
	/// </summary>
	public static void postLoader(Friend pFriend)
	{
		PlayerEntities farm = PlayerEntities.instance;

		if (Profile.MyFarm && !farm.built)
		{
			IEnumerator loading = LoadEntities(new JSONObject(farm.serializedEntities));
			while (loading.MoveNext())
			{
			}
		}

		int maxID = 0;
		foreach (EntityBase entity in farm.GetComponentsInChildren<EntityBase>())
		{
			entity.lounch();
			if (entity.ID > maxID)
				maxID = entity.ID;
		}

		if (EntityBase.nextID <= maxID)
			EntityBase.nextID = maxID + 1;
		if (Terrains.instance != null)
			Terrains.instance.disableColliders();

		farm.live = Profile.MyFarm;

		if (Chestprocessor.instance != null && pFriend != null)
			Chestprocessor.instance.PlaceNewChests(pFriend);
	}

	/// <summary>
	/// Takes the entity off the farm at once, so it is no longer found or saved, and destroys it at
	/// the end of the frame.
	/// </summary>
	public static void DestroyEntity(GameObject go)
	{
		if (go == null)
			return;

		go.transform.parent = null;
		Destroy(go);
	}

	/// <summary>
	/// The products (not coins, experience or rubies) that entities in the world drop, up to pMax
	/// names.
	/// </summary>
	public static List<string> canMake(int pMax)
	{
		List<string> result = new List<string>();
		foreach (EntityBase entity in FindObjectsOfType(typeof(EntityBase)))
		{
			foreach (EntityStateType state in entity.states)
			{
				foreach (EntityDropItem drop in state.dropItems)
				{
					string item = drop.itemType;
					if (item == PlayerItems.coinName || item == PlayerItems.experienceName || item == PlayerItems.rubyName || result.Contains(item))
						continue;

					result.Add(item);
					if (result.Count >= pMax)
						return result;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// On a visited farm, once nothing is left to find, its entities no longer take taps.
	/// </summary>
	public static void disableAllClickers()
	{
		foreach (EntityBase entity in PlayerEntities.instance.GetComponentsInChildren<EntityBase>())
		{
			foreach (Collider col in entity.GetComponents<Collider>())
				col.enabled = false;
		}
	}
}
