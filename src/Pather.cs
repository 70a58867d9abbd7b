using UnityEngine;

/// <summary>
/// Walks its entity along a path of named points. doMove walks the whole path (backwards when
/// asked) and sends "wayDone" at its end; moveTo and WalkTo walk to one point and send "OnCome"
/// there. The walk pauses `pause` seconds at each point it passes.
/// </summary>
public class Pather : MonoBehaviour
{
	public Transform[] points;
	public float speed = 1f;
	public float pause = 0f;

	/// <summary>
	/// The next doMove starts from the first point of its direction instead of from where the
	/// entity stands.
	/// </summary>
	[System.NonSerialized]
	public bool first = true;
	[System.NonSerialized]
	public bool reverseMoving;
	/// <summary>
	/// Set at a point when a mob walks while the tutorial forbids mobs to move; the path walk holds
	/// there until it is cleared.
	/// </summary>
	[System.NonSerialized]
	public bool waitTraining;
	/// <summary>
	/// Seconds still to wait at the current point.
	/// </summary>
	[System.NonSerialized]
	public float curPause;

	EntityBase entity;
	Transform myTrans;
	bool moving;
	bool walking;
	bool toEnd;
	Vector3 walkTarget;
	int reached = -1;
	int next = -1;
	int stop = -1;
	AnimationSituation moveView = AnimationSituation.NONE;

	void Awake()
	{
		entity = GetComponent<EntityBase>();
		myTrans = transform;
	}

	public void doMove(bool back)
	{
		if (points == null || points.Length < 1)
			return;
		if (!first && moving && !walking && toEnd && reverseMoving == back)
			return;

		reverseMoving = back;
		if (first)
		{
			first = false;
			reached = back ? points.Length - 1 : 0;
			myTrans.position = points[reached].position;
		}
		stop = back ? 0 : points.Length - 1;
		toEnd = true;
		walking = false;
		curPause = 0;

		if (reached == stop)
		{
			moving = false;
			SendMessage("wayDone", SendMessageOptions.DontRequireReceiver);
			return;
		}
		next = reached < 0 ? (back ? points.Length - 1 : 0) : reached + (back ? -1 : 1);
		moving = true;
		moveView = AnimationSituation.NONE;
	}

	public void moveTo(string pointName)
	{
		int index = pointIndex(pointName);
		if (index < 0)
			return;

		stop = index;
		toEnd = false;
		walking = false;
		if (reached == stop)
		{
			moving = false;
			return;
		}
		reverseMoving = reached > stop;
		next = reached < 0 ? stop : reached + (reverseMoving ? -1 : 1);
		moving = true;
		moveView = AnimationSituation.NONE;
	}

	public void WalkTo(Vector3 target)
	{
		walkTarget = target;
		walking = true;
		moving = true;
		curPause = 0;
		moveView = AnimationSituation.NONE;
	}

	/// <summary>
	/// With stay the entity shows its STAY situation; callers that set the view themselves pass
	/// false.
	/// </summary>
	public void stopMove(bool stay)
	{
		moving = false;
		walking = false;
		moveView = AnimationSituation.NONE;
		if (stay && entity != null)
			entity.ChangeViewState(AnimationSituation.STAY);
	}

	public Vector3 pointPosition(string pointName)
	{
		int index = pointIndex(pointName);
		return index < 0 ? myTrans.position : points[index].position;
	}

	int pointIndex(string pointName)
	{
		if (points != null)
		{
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i] != null && points[i].name == pointName)
					return i;
			}
		}
		return -1;
	}

	void Update()
	{
		if (!moving)
			return;

		if (curPause > 0)
		{
			curPause -= Time.deltaTime;
			if (curPause > 0)
				return;
			curPause = 0;
		}
		if (waitTraining && !walking)
			return;

		Vector3 target = walking ? walkTarget : points[next].position;
		showMove(target - myTrans.position);
		myTrans.position = Vector3.MoveTowards(myTrans.position, target, speed * Time.deltaTime);
		if (myTrans.position == target)
			arrived();
	}

	void arrived()
	{
		if (walking)
		{
			come();
			return;
		}

		reached = next;
		if (reached == stop)
		{
			if (toEnd)
			{
				moving = false;
				moveView = AnimationSituation.NONE;
				SendMessage("wayDone", SendMessageOptions.DontRequireReceiver);
			}
			else
				come();
			return;
		}

		next = reached + (reverseMoving ? -1 : 1);
		curPause = pause;
		if (entity != null && entity.WhoAmI == EntityTypes.MOB && Training.Active && !Training.isEnabled(EnableAction.MOB_CAN_MOVE))
			waitTraining = true;
		if (curPause > 0 || waitTraining)
		{
			moveView = AnimationSituation.NONE;
			if (entity != null)
				entity.ChangeViewState(AnimationSituation.STAY);
		}
	}

	void come()
	{
		stopMove(true);
		SendMessage("OnCome", SendMessageOptions.DontRequireReceiver);
		Training.changeState(EnableAction.MOB_COME, gameObject);
	}

	void showMove(Vector3 dir)
	{
		AnimationSituation view = MoveSituation(dir);
		if (view == moveView)
			return;
		moveView = view;
		if (entity != null)
			entity.ChangeViewState(view);
	}

	/// <summary>
	/// The walking view for a direction on the ground: sideways when x changes more than z.
	/// </summary>
	public static AnimationSituation MoveSituation(Vector3 dir)
	{
		float ax = dir.x < 0 ? -dir.x : dir.x;
		float az = dir.z < 0 ? -dir.z : dir.z;
		if (ax >= az)
			return dir.x > 0 ? AnimationSituation.MOVERIGHT : AnimationSituation.MOVELEFT;
		return dir.z > 0 ? AnimationSituation.MOVEBACK : AnimationSituation.MOVEFORW;
	}
}
