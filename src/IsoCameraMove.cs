using UnityEngine;

/// <summary>
/// The camera rig over the farm; its position is the point of the ground in the middle of the
/// view. SetTarget glides it to an object or point and reports the arrival through
/// cameraAtPosition; follow keeps it on a moving object until follow(null).
/// </summary>
public class IsoCameraMove : MonoBehaviour
{
	public static IsoCameraMove instance;

	public static event CameraAtPos cameraAtPosition;

	/// <summary>
	/// Glide speed in world units per second.
	/// </summary>
	public float speed = 8f;
	/// <summary>
	/// How far outside the screen, in pixels, an entity still counts as seen.
	/// </summary>
	public float screenMargin = 50f;

	private Transform myTrans;
	private GameObject target;
	private Vector3 targetPosition;
	private bool moving;
	private bool showMenu;
	private bool targetMoves;
	private GameObject followed;

	void Awake()
	{
		instance = this;
		myTrans = transform;
	}

	/// <summary>
	/// With needShowMenu the entity of the object becomes the target and shows its menu on
	/// arrival; with pMoving the glide keeps aiming at the object while it moves.
	/// </summary>
	public static void SetTarget(GameObject go, bool needShowMenu = false, bool pMoving = false)
	{
		if (instance == null || go == null)
			return;

		instance.followed = null;
		instance.target = go;
		instance.targetPosition = go.transform.position;
		instance.showMenu = needShowMenu;
		instance.targetMoves = pMoving;
		instance.moving = true;
	}

	public static void SetTarget(Vector3 pPosition)
	{
		if (instance == null)
			return;

		instance.followed = null;
		instance.target = null;
		instance.targetPosition = pPosition;
		instance.showMenu = false;
		instance.targetMoves = false;
		instance.moving = true;
	}

	public static void follow(GameObject go)
	{
		if (instance == null)
			return;

		instance.followed = go;
		if (go != null)
			instance.moving = false;
	}

	/// <summary>
	/// Shows the entities that are on screen; hidden ones stay hidden until they come into view.
	/// </summary>
	public static void setEntetiesVisible()
	{
		Camera view = Camera.main;
		if (view == null)
			return;

		float margin = instance != null ? instance.screenMargin : 0f;
		foreach (EntityBase entity in FindObjectsOfType(typeof(EntityBase)))
		{
			Vector3 p = view.WorldToScreenPoint(entity.transform.position);
			if (p.x > -margin && p.y > -margin && p.x < Screen.width + margin && p.y < Screen.height + margin)
				entity.Show();
		}
	}

	void LateUpdate()
	{
		Vector3 before = myTrans.position;

		if (followed != null)
		{
			myTrans.position = Ground(followed.transform.position);
		}
		else if (moving)
		{
			if (target != null && targetMoves)
				targetPosition = target.transform.position;

			Vector3 goal = Ground(targetPosition);
			myTrans.position = Vector3.MoveTowards(myTrans.position, goal, speed * Time.deltaTime);

			if ((myTrans.position - goal).sqrMagnitude < 0.0001f)
				Arrived();
		}

		if (myTrans.position != before)
			setEntetiesVisible();
	}

	Vector3 Ground(Vector3 point)
	{
		return new Vector3(point.x, myTrans.position.y, point.z);
	}

	void Arrived()
	{
		moving = false;
		GameObject go = target;
		target = null;

		Training.changeState(EnableAction.CAM_AT_PLACE, go);

		if (showMenu && go != null)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				EntityBase entity = t.GetComponent<EntityBase>();
				if (entity != null)
				{
					Control.instance.ChangeCurrentTarget(entity.gameObject);
					Control.instance.doShowMenu();
					break;
				}
			}
		}

		if (cameraAtPosition != null)
			cameraAtPosition(go, showMenu, targetMoves);
	}
}
