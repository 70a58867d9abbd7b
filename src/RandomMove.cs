using UnityEngine;

/// <summary>
/// Wanders its entity around. Given places (a yard's positioners), it goes from one free place
/// to another and holds the place it stands on; without places it walks to random spots within
/// radius of where its wandering began (a stop from outside ends the wandering).
/// </summary>
public class RandomMove : MonoBehaviour
{
	public float speed = 1f;
	public float radius = 1f;

	positioner[] places;
	positioner myPlace;
	EntityBase entity;
	Transform myTrans;
	Vector3 home;
	bool anchored;
	Vector3 target;
	bool moving;
	AnimationSituation moveView = AnimationSituation.NONE;

	void Awake()
	{
		entity = GetComponent<EntityBase>();
		myTrans = transform;
	}

	public void initPoints(positioner[] pPlaces, float pSpeed)
	{
		places = pPlaces;
		speed = pSpeed;
	}

	/// <summary>
	/// Puts the entity on a random free place at once.
	/// </summary>
	public void doRandJump()
	{
		positioner place = freePlace();
		if (place == null)
			return;
		takePlace(place);
		stopMove(false);
		myTrans.localPosition = place.transform.localPosition;
	}

	/// <summary>
	/// Starts a walk to a random spot. True while a walk runs; false when there is nowhere to go.
	/// </summary>
	public bool doRandMove()
	{
		if (moving)
			return true;

		if (places != null && places.Length > 0)
		{
			positioner place = freePlace();
			if (place == null)
				return false;
			takePlace(place);
			target = place.transform.localPosition;
		}
		else if (radius > 0)
		{
			if (!anchored)
			{
				home = myTrans.localPosition;
				anchored = true;
			}
			target = home + new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
		}
		else
			return false;

		moving = true;
		moveView = AnimationSituation.NONE;
		return true;
	}

	/// <summary>
	/// With stay (a walk that arrived) the entity shows its STAY situation; a stop from outside
	/// passes false and sets the view itself.
	/// </summary>
	public void stopMove(bool stay)
	{
		moving = false;
		if (!stay)
			anchored = false;
		moveView = AnimationSituation.NONE;
		if (stay && entity != null)
			entity.ChangeViewState(AnimationSituation.STAY);
	}

	void Update()
	{
		if (!moving)
			return;

		AnimationSituation view = Pather.MoveSituation(target - myTrans.localPosition);
		if (view != moveView)
		{
			moveView = view;
			if (entity != null)
				entity.ChangeViewState(view);
		}

		myTrans.localPosition = Vector3.MoveTowards(myTrans.localPosition, target, speed * Time.deltaTime);
		if (myTrans.localPosition == target)
			stopMove(true);
	}

	positioner freePlace()
	{
		if (places == null || places.Length < 1)
			return null;

		int start = Random.Range(0, places.Length);
		for (int i = 0; i < places.Length; i++)
		{
			positioner place = places[(start + i) % places.Length];
			if (place != null && place != myPlace && (!place.busy || place.myObject == null))
				return place;
		}
		return null;
	}

	void takePlace(positioner place)
	{
		if (myPlace != null && myPlace.myObject == gameObject)
		{
			myPlace.busy = false;
			myPlace.myObject = null;
		}
		myPlace = place;
		place.busy = true;
		place.myObject = gameObject;
	}

	void OnDestroy()
	{
		if (myPlace != null && myPlace.myObject == gameObject)
		{
			myPlace.busy = false;
			myPlace.myObject = null;
		}
	}
}
