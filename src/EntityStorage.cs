using System;
using UnityEngine;

/// <summary>
/// A storehouse: the granary holds the seeds, the warehouse the tools and products, each up to its
/// capacity. An upgrade costs needMaterials and adds capacityStep. The level is kept in the
/// storage's own save string (EntityStorageSeeds.Serialized or EntityStorageToolsAndProds.Serialized).
/// </summary>
public class EntityStorage : EntityBase
{
	public int baseCapacity = 50;
	public int capacityStep = 25;
	public ItemPrice[] needMaterials = new ItemPrice[0];

	[NonSerialized]
	public int level;

	public bool seedsStorage
	{
		get { return this is EntityStorageSeeds; }
	}

	public int capacity
	{
		get { return baseCapacity + level * capacityStep; }
	}

	public int nextCapacity
	{
		get { return capacity + capacityStep; }
	}

	private string saved
	{
		get { return seedsStorage ? EntityStorageSeeds.Serialized : EntityStorageToolsAndProds.Serialized; }
		set
		{
			if (seedsStorage)
				EntityStorageSeeds.Serialized = value;
			else
				EntityStorageToolsAndProds.Serialized = value;
		}
	}

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.STORAGE;
	}

	void Start()
	{
		lounch();
	}

	public override void lounch(bool forcibly = false)
	{
		if (lounched && !forcibly)
			return;

		if (!String.IsNullOrEmpty(saved))
			LoadParameters(new JSONObject(saved));

		base.lounch(forcibly);
	}

	/// <summary>
	/// Whether count more items of this storage's kind still fit.
	/// </summary>
	public bool CanAccommodate(int count)
	{
		int stored = seedsStorage ? PlayerItems.seedsCount : PlayerItems.toolsAndProdsCount;
		return stored + count <= capacity;
	}

	/// <summary>
	/// Pays needMaterials and raises the capacity; false, with nothing taken, when a material is
	/// short.
	/// </summary>
	public bool upGrade()
	{
		if (!PlayerItems.Enought(needMaterials))
			return false;

		PlayerItems.pay(needMaterials, gameObject);
		level++;
		saved = Serialize().print();
		return true;
	}

	public override void OnClick()
	{
		GUID.instance.ShowStore(true, this);
	}

	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}

	public override void AttachToParent()
	{
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("lvl", level);
		return data;
	}

	public override void LoadParameters(JSONObject data)
	{
		level = data.HasField("lvl") ? (int)data.GetField("lvl").n : 0;
	}
}
