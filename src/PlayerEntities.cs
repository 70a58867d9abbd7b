using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent of the entities on the shown farm. serializedEntities is the farm's save: while the
/// player's own farm is up it is rebuilt from the live entities each time it is read; otherwise
/// it holds the data last given to it.
/// </summary>
public class PlayerEntities : MonoBehaviour
{
	public static PlayerEntities instance;

	/// <summary>
	/// Set once the shown farm was built from saved data, cleared by destroyNow.
	/// </summary>
	[System.NonSerialized] public bool built;
	/// <summary>
	/// Set by Entities.postLoader while the player's own farm is shown.
	/// </summary>
	[System.NonSerialized] public bool live;

	private string mSerialized = string.Empty;

	void Awake()
	{
		instance = this;
	}

	public string serializedEntities
	{
		get
		{
			if (live)
				mSerialized = Serialize();
			return mSerialized;
		}
		set
		{
			mSerialized = value ?? string.Empty;
		}
	}

	string Serialize()
	{
		JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
		foreach (EntityBase entity in GetComponentsInChildren<EntityBase>(true))
		{
			JSONObject data = entity.Serialize();
			if (data != null)
				list.Add(data);
		}
		return list.print();
	}

	/// <summary>
	/// Entities on the farm by name and state name (empty matches any), territory (-1 matches any).
	/// With pSort the nearest to (pX, pZ) come first.
	/// </summary>
	public static EntityBase[] getEnteties(string pName, string pState = "", int pTerritory = -1, float pX = 0f, float pZ = 0f, bool pSort = false)
	{
		List<EntityBase> found = new List<EntityBase>();
		foreach (EntityBase entity in instance.GetComponentsInChildren<EntityBase>())
		{
			if (pName != string.Empty && entity.name != pName)
				continue;
			if (pState != string.Empty && (entity.currentState == null || entity.currentState.name != pState))
				continue;
			if (pTerritory != -1 && entity.territory_id != pTerritory)
				continue;
			found.Add(entity);
		}

		if (pSort)
		{
			Vector3 point = new Vector3(pX, 0f, pZ);
			found.Sort((a, b) => Flat(a.transform.position - point).CompareTo(Flat(b.transform.position - point)));
		}

		return found.ToArray();
	}

	static float Flat(Vector3 v)
	{
		return v.x * v.x + v.z * v.z;
	}

	/// <summary>
	/// The seeds among the items that the player would give away to the last one, or null.
	/// </summary>
	public static List<string> checkSeeds(ItemPrice[] items)
	{
		List<string> seeds = null;
		foreach (ItemPrice item in items)
		{
			ItemType type = Items.GetItemType(item.typeName);
			if (type != null && type.category == ItemCategory.SEED && PlayerItems.itemCount(item.typeName) == item.count)
			{
				if (seeds == null)
					seeds = new List<string>();
				seeds.Add(item.typeName);
			}
		}
		return seeds;
	}

	/// <summary>
	/// Removes every entity of the shown farm at once, before another farm is loaded.
	/// </summary>
	public static void destroyNow()
	{
		instance.live = false;
		instance.built = false;

		if (Control.currentTargetEntity != null)
			Control.instance.ChangeCurrentTarget(null);

		foreach (EntityBase entity in instance.GetComponentsInChildren<EntityBase>(true))
		{
			if (entity != null)
				DestroyImmediate(entity.gameObject);
		}
	}
}
