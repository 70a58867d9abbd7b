using System;
using UnityEngine;

/// <summary>
/// The town quarters and their buildings. SerializedObjects holds the buildings' saved data; it
/// is rebuilt at the end of any frame in which changed was set.
/// </summary>
public class Sections : MonoBehaviour
{
	public static Sections instance;
	public static String SerializedObjects = String.Empty;
	public static bool changed;

	void Awake()
	{
		instance = this;
	}

	public static T GetEntity<T>(string pName) where T : EntityBase
	{
		foreach (T entity in instance.GetComponentsInChildren<T>(true))
		{
			if (entity.name == pName)
				return entity;
		}
		return null;
	}

	/// <summary>
	/// Each saved record goes to the building named by its "asset" (records naming no building are
	/// ignored); then every building is started.
	/// </summary>
	public void loadData()
	{
		EntityBase[] entities = GetComponentsInChildren<EntityBase>();

		if (!String.IsNullOrEmpty(SerializedObjects))
		{
			JSONObject data = new JSONObject(SerializedObjects);
			foreach (JSONObject st in data.list)
			{
				if (st == null || !st.HasField("asset"))
					continue;
				string asset = st.GetField("asset").str;
				foreach (EntityBase entity in entities)
				{
					if (entity.name == asset)
					{
						entity.LoadParameters(st);
						break;
					}
				}
			}
		}

		foreach (EntityBase entity in entities)
			entity.lounch();
		changed = false;
	}

	void LateUpdate()
	{
		if (!changed)
			return;
		changed = false;

		JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
		foreach (EntityBase entity in GetComponentsInChildren<EntityBase>())
		{
			JSONObject tmp = entity.Serialize();
			if (tmp != null)
				arr.Add(tmp);
		}
		SerializedObjects = arr.print();
	}
}
