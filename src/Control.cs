using System.Collections;
using UnityEngine;

/// <summary>
/// Input on the world. A tap (press and release on the same object without dragging) reaches the
/// entity under it: it becomes the target, gets OnClick, and its menu is shown. A press that a GUI
/// control took (GUIClick) never reaches the world. Holding a press on an entity picks it up for
/// moving.
/// </summary>
public class Control : MonoBehaviour
{
	public static Control instance;

	/// <summary>
	/// Set by GUI buttons when pressed; the press in progress is then not a world tap.
	/// </summary>
	public static bool GUIClick;
	public static GameObject currentTarget;
	public static EntityBase currentTargetEntity;
	/// <summary>
	/// Taps reach the world only while this is set (Enable/Disable).
	/// </summary>
	public static bool enableControl = true;
	/// <summary>
	/// Cleared while an entity is being moved, so taps do not pick another target.
	/// </summary>
	public static bool enableTargetChange = true;

	public TimerBar timerBar;
	public TaskMenu taskMenu;
	public LayerMask groundMask = -1;
	/// <summary>
	/// Screen pixels a press may travel and still be a tap.
	/// </summary>
	public float tapDistance = 10f;
	/// <summary>
	/// Seconds a press must be held on an entity to pick it up for moving.
	/// </summary>
	public float moveDelay = 1f;

	[System.NonSerialized] public GardenBedItem activeItem;

	private bool pressed;
	private bool pressUsed;
	private float pressTime;
	private Vector3 pressPosition;
	private GameObject pressedObject;

	void Awake()
	{
		instance = this;
	}

	public static void Enable()
	{
		enableControl = true;
	}

	public static void Disable()
	{
		enableControl = false;
	}

	void Update()
	{
		if (activeItem != null && activeItem.mIsDragging)
			activeItem.UpdatePosition();

		bool down = Input.GetMouseButton(0);

		if (down && !pressed)
		{
			pressed = true;
			pressUsed = false;
			pressTime = Time.time;
			pressPosition = Input.mousePosition;
			pressedObject = ObjectUnderPointer();
		}
		else if (down)
		{
			if (!pressUsed && (Input.mousePosition - pressPosition).magnitude > tapDistance)
				pressUsed = true;
			else if (!pressUsed && Time.time - pressTime >= moveDelay)
				PickUp();
		}
		else
		{
			if (pressed && !pressUsed && !GUIClick && (enableControl || Training.Active))
			{
				GameObject released = ObjectUnderPointer();
				if (released != null && released == pressedObject)
					Tap(released);
			}

			pressed = false;
			GUIClick = false;
		}
	}

	GameObject ObjectUnderPointer()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
			return hit.collider.gameObject;
		return null;
	}

	static EntityBase EntityOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			EntityBase entity = t.GetComponent<EntityBase>();
			if (entity != null)
				return entity;
		}
		return null;
	}

	void Tap(GameObject go)
	{
		EntityBase entity = EntityOf(go);

		if (entity == null)
		{
			Wall wall = go.GetComponent<Wall>();
			if (wall != null)
				GUID.instance.showTerrainWindow(wall.myTerr);
			else if (!HiddenObjectProcessor.hit())
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return;
		}

		if (!enableTargetChange)
			return;

		// During the tutorial only the object it points at can be chosen.
		if (Training.Active && !Training.changeState(EnableAction.ENTITY_GET_TARGET, entity.gameObject))
			return;

		ChangeCurrentTarget(entity.gameObject);
		entity.OnClick();

		// OnClick may have handed the target on (a tree to its fruit) and shown that menu itself.
		if (currentTarget == entity.gameObject)
			doShowMenu();
	}

	void PickUp()
	{
		pressUsed = true;

		if (pressedObject == null || !enableControl || !enableTargetChange || !Training.isEnabled(EnableAction.ENTITY_MOVE))
			return;

		EntityBase entity = EntityOf(pressedObject);
		if (entity == null)
			return;

		ChangeCurrentTarget(entity.gameObject);
		if (ControlMoveTarget.Enable(false))
			enableTargetChange = false;
	}

	public void ChangeCurrentTarget(GameObject go)
	{
		if (go != currentTarget)
			hideMenu();

		currentTarget = go;
		currentTargetEntity = go != null ? go.GetComponent<EntityBase>() : null;
	}

	public IEnumerator delayChangeTarget(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);

		ChangeCurrentTarget(go);
		doShowMenu();
	}

	/// <summary>
	/// The target's menu: a ready entity shows its menu when that has an item for the ready state
	/// (dragged over ripe entities, it harvests them), else it is harvested; a growing one shows its
	/// timer and task menu, a waiting visitor shows its request, an empty one the seed menu of its
	/// jobs.
	/// </summary>
	public void doShowMenu()
	{
		EntityBase entity = currentTargetEntity;
		if (entity == null || entity.currentState == null)
			return;

		switch (entity.ActionState())
		{
		case PlaintState.READY:
			Training.changeState(EnableAction.ENTITY_SEED_SHOW, entity.gameObject);
			if (System.Array.Exists(entity.menu, item => item.state == PlaintState.READY))
				showSeedMenu(entity);
			else if (entity.IsReadyForDrop(DropType.FIELD))
				entity.harvest();
			break;
		case PlaintState.GROW:
			if (entity.currentTimer < 1)
				break;
			if (timerBar != null)
			{
				NGUITools.SetActive(timerBar.gameObject, true);
				timerBar.init(entity);
			}
			if (taskMenu != null)
				taskMenu.Show(entity);
			break;
		case PlaintState.EMPTY:
			Training.changeState(EnableAction.ENTITY_SEED_SHOW, entity.gameObject);
			if (entity.WhoAmI == EntityTypes.MOB)
				GUID.instance.showMobQuest(entity);
			else if (entity.menu.Length > 0)
				showSeedMenu(entity);
			break;
		}
	}

	static void showSeedMenu(EntityBase pEntity)
	{
		GUID.SeedMenu.init(pEntity.menu, pEntity.WhoAmI);
		GUID.SeedMenu.visible = true;
	}

	/// <summary>
	/// Called by an entity whose state changed: the task menu and the timer bar of a target that
	/// stopped growing close.
	/// </summary>
	public void updateState(GameObject go)
	{
		if (go != currentTarget || currentTargetEntity == null || currentTargetEntity.ActionState() == PlaintState.GROW)
			return;

		if (taskMenu != null && taskMenu.gameObject.activeSelf)
			taskMenu.Hide();
		if (timerBar != null && timerBar.gameObject.activeSelf)
			timerBar.close();
	}

	void hideMenu()
	{
		if (taskMenu != null && taskMenu.gameObject.activeSelf)
			taskMenu.Hide();
		if (timerBar != null && timerBar.gameObject.activeSelf)
			timerBar.close();
		if (opened(GUID.SeedMenu))
			GUID.SeedMenu.visible = false;
	}

	static bool opened(Component window)
	{
		return window != null && window.gameObject.activeSelf;
	}

	public void closeAllInterfaces()
	{
		hideMenu();

		GUID g = GUID.instance;
		if (g == null)
			return;

		if (opened(g.naw)) g.naw.visible = false;
		if (opened(g.questWindow)) g.questWindow.visible = false;
		if (opened(g.repairWindow)) g.repairWindow.visible = false;
		if (opened(g.buyTerrWND)) g.buyTerrWND.visible = false;
		if (opened(g.villaWindow)) g.villaWindow.visible = false;
		if (opened(g.wharfWindow)) g.wharfWindow.visible = false;
		if (opened(g.wharfRewardWindow)) g.wharfRewardWindow.visible = false;
		if (opened(g.trainWindow)) g.trainWindow.visible = false;
		if (opened(g.townShopWindow)) g.townShopWindow.visible = false;
		if (opened(g.storeInc)) g.storeInc.visible = false;
		if (opened(g.LSWindow)) g.LSWindow.visible = false;
		if (opened(g.Bank)) g.Bank.visible = false;
		if (opened(g.settingsWindow)) g.settingsWindow.visible = false;
		if (opened(g.presents)) g.presents.visible = false;
		if (opened(g.messageWindow)) g.messageWindow.visible = false;
		if (opened(g.storyWind)) g.storyWind.visible = false;
		if (opened(g.friendsWindow)) g.friendsWindow.visible = false;
		if (opened(GUID.Hint)) GUID.Hint.visible = false;
	}

	/// <summary>
	/// Whether a GUID window is open; with pMenus the target's timer bar and task menu count too.
	/// </summary>
	public bool anyWindowOpened(bool pMenus)
	{
		GUID g = GUID.instance;
		if (g != null)
		{
			Component[] windows = {
				g.naw, g.questWindow, g.repairWindow, g.buyTerrWND, g.villaWindow, g.wharfWindow,
				g.wharfRewardWindow, g.trainWindow, g.townShopWindow, g.storeInc, g.LSWindow, g.Bank,
				g.settingsWindow, g.presents, g.messageWindow, g.storyWind, g.friendsWindow
			};
			foreach (Component window in windows)
			{
				if (opened(window))
					return true;
			}
		}

		return pMenus && (opened(taskMenu) || opened(timerBar));
	}

	/// <summary>
	/// The preloader covered the screen: a press begun under it is forgotten.
	/// </summary>
	public void OnPreloaderDisabled()
	{
		pressed = false;
		GUIClick = false;
	}
}
