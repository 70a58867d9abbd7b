using System;
using UnityEngine;

/// <summary>
/// An animal living in a yard (its building, found by parentID). A hungry animal is fed through
/// setJob with the feed state, the product comes on the state timer and is harvested. While idle
/// it plays the situations of its state; RANDOMMOVE walks it to another free place of the yard.
/// </summary>
public class EntityAnimal : EntityBase
{
	[NonSerialized]
	public int parentID;

	private RandomMove mover;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.ANIMAL;
		mover = GetComponent<RandomMove>();
	}

	void Start()
	{
		if (player != null)
			player.AnimationComplete += OnAnimationComplete;

		if (Profile.loaded)
			lounch();
	}

	/// <summary>
	/// Finds the yard with ID parentID among the entities named myBuilding and moves in.
	/// </summary>
	public override void AttachToParent()
	{
		if (parentID != 0 && myBuildingObject == null && PlayerEntities.instance != null)
		{
			foreach (EntityBase entity in PlayerEntities.getEnteties(myBuilding))
			{
				EntityYard yard = entity as EntityYard;
				if (yard != null && yard.ID == parentID)
				{
					myBuildingObject = yard.gameObject;
					yard.added(gameObject);
					return;
				}
			}
		}

		base.AttachToParent();
	}

	public override void LoadParameters(JSONObject data)
	{
		parentID = data.HasField("p_id") ? (int)data.GetField("p_id").n : 0;
		base.LoadParameters(data);
	}

	public override JSONObject Serialize()
	{
		JSONObject data = base.Serialize();
		if (data != null && parentID != 0)
			data.AddField("p_id", parentID);
		return data;
	}

	/// <summary>
	/// An animal put down into a yard moves in.
	/// </summary>
	public override void placed()
	{
		EntityYard yard = myBuildingObject != null ? myBuildingObject.GetComponent<EntityYard>() : null;
		if (yard != null && !yard.items.Contains(gameObject))
			yard.added(gameObject);

		base.placed();
	}

	public override bool setJob(string pName)
	{
		if (!base.setJob(pName))
			return false;

		Training.changeState(EnableAction.ENTITY_PLANT, gameObject);
		return true;
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		base.ChangeViewState(pSituation);

		// With nowhere to walk, the animal stays with its default view.
		if (currentSituation != null && currentSituation.situation == AnimationSituation.RANDOMMOVE
		    && (mover == null || !mover.doRandMove()))
			base.ChangeViewState(AnimationSituation.DEFAULT);
	}

	/// <summary>
	/// In a RANDOM state the next situation is drawn by AutoUseChance when a view ends.
	/// </summary>
	private void OnAnimationComplete()
	{
		if (!lounched || currentState == null || currentState.AutoChangeType != changeViewType.RANDOM)
			return;
		// A walk ends by itself; its views are not replaced.
		if (currentSituation != null && (currentSituation.situation == AnimationSituation.RANDOMMOVE
		    || currentSituation.situation == AnimationSituation.MOVERIGHT || currentSituation.situation == AnimationSituation.MOVELEFT
		    || currentSituation.situation == AnimationSituation.MOVEFORW || currentSituation.situation == AnimationSituation.MOVEBACK))
			return;

		int roll = UnityEngine.Random.Range(0, 100);
		int sum = 0;
		foreach (SituationView sit in currentState.situations)
		{
			sum += sit.AutoUseChance;
			if (sit.AutoUseChance > 0 && sum > roll)
			{
				ChangeViewState(sit.situation);
				return;
			}
		}
	}
}
