/*
 * Manages a yard entity that holds animal objects, saves and restores its position, state and free
 * slots as JSON, and drives its look through named states and their situation views. Launching
 * moves it into its default state, and ChangeState then clears the timers and picks the DEFAULT
 * situation view, which decides through playAnimation whether the textured object is shown. When
 * an object is added, it is parented to the yard and set up one frame later so that it hops
 * between the child positioner places. Clicking the yard selects its first held item, or opens the
 * shop page if the yard is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityYard : EntityBase  {
	[System.NonSerialized]
	public positioner[] places;
	
	public string itemName;

	[System.NonSerialized]
	public List<GameObject> items = new List<GameObject>();

	public string ChildsShopPage = "ANIMAL";

	public float MoveSpeed = 1.0f;

	public override void AfterWake()
	{
		places = GetComponentsInChildren<positioner>(true);
	}

	void Start () {
		if (Profile.loaded) lounch();
	}
	
	public override void lounch(bool forcibly = false) {
		// Launching is done once; a second call does nothing unless forcibly is true.
		if (lounched && !forcibly) return;
		lounched = true;
		ChangeState(defaultState);
	}
	
	public override void stop() {
		lounched = false;
		currentState = null;
		currentSituation = null;
	}
	
	public override void AttachToParent() {
		if (myTrans.parent == null) {
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
		}
	}

	public string ParentID() {
		return string.Empty;
	}
	
	public override void LoadParameters(JSONObject data) {
		// Stopping first clears the current state and situation, so a record without a "state"
		// field leaves the yard with no state.
		stop();
		if (data.HasField("ID")) 
			ID = (int)data.GetField("ID").n;

		AttachToParent();
		// When "X" is present, "Z" is read as well, and the height is kept.
		if (data.HasField("X"))
			myTrans.position = new Vector3(data.GetField("X").n, myTrans.position.y, data.GetField("Z").n);

		if (data.HasField("terrID")) {
			territory_id = (int)data.GetField("terrID").n;
		}

		if (data.HasField("slotAvail")) {
			stackSlotAvail = (int)data.GetField("slotAvail").n;
		} else {
			stackSlotAvail = stackSlotBase;
		}

		// The state is assigned directly and not through ChangeState, so the timer, the percent
		// and the view are not reset here.
		if (data.HasField("state")) currentState = GetStateByName(data.GetField("state").str);
	}
	
	public override JSONObject Serialize() {
		// When shopItem has the same name as this object, no save record is made and null is
		// returned.
		if (shopItem!=null&&shopItem.name==name) return null;
		JSONObject tmpJO = new JSONObject(JSONObject.Type.OBJECT);
		tmpJO.AddField("X", myTrans.position.x);
		tmpJO.AddField("Z", myTrans.position.z);
		tmpJO.AddField("asset", gameObject.name);
		tmpJO.AddField("ID", ID);
		// The territory is written only when it is positive; on load, a missing "terrID" leaves
		// territory_id as it was.
		if (territory_id>0) tmpJO.AddField("terrID", territory_id);
		if (currentState != null)
			tmpJO.AddField("state", currentState.name);

		tmpJO.AddField("slotAvail", stackSlotAvail);
			
		return tmpJO;
	}

	public override bool revert {
		get;
		set;
	}

	public override bool setJob(string pName) {
		return false;
	}

	public override int boostPrice() {
		return 0; 
	}

	public override void boost() {
	}
	
	public override void ChangeState(string stateName) {

		// A yard with no states keeps its current state and view untouched.
		if (states.Length == 0) return;
		currentState = GetStateByName(stateName);
		currentTimer = 0;
		percent = 0;
		currentSituation = null;
		ChangeViewState(AnimationSituation.DEFAULT);
	}

	public override PlaintState ActionState() {
		return PlaintState.NONE;
	}


	
	public override void NextState() {
		// An empty nextState, or one naming the current state, leaves the state as it is.
		if (currentState.nextState != string.Empty) {
			if (currentState.nextState == currentState.name) return;
			ChangeState(currentState.nextState);
		}
	}

	/// <summary>
	/// A view matching the non-empty name, or the situation other than NONE, is returned at once.
	/// Otherwise the last DEFAULT view found is returned. With no DEFAULT, it returns the view that
	/// follows cs, or else the first one. For example, with views [A, B(DEFAULT)] and no name or
	/// situation, B is returned.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE,SituationView cs=null) {
		SituationView defView = null;
		if (state == null) return null;
		foreach(SituationView sView in state.situations) {
			if ((sView.name == pName && pName != string.Empty) || (sView.situation == pSit && pSit != AnimationSituation.NONE)) 
				return sView;
			if (sView.situation == AnimationSituation.DEFAULT)
				defView = sView;
			
		}
		if (defView == null) {
			if (cs!=null) {
				for(int i = 0;i < state.situations.Length-1;i++) {
					if (state.situations[i]==cs) return state.situations[i+1];
				}
			}


			return state.situations[0];
		}
		return defView;
	}



	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD) {
		return false;
	}

	public override void harvest() {
	}



	public override void Show() {
		if (texturedObject != null && !texturedObject.activeSelf) {
			texturedObject.SetActive(true);
		}
	}

	public override void Hide() {
		if (texturedObject != null && texturedObject.activeSelf) {
			texturedObject.SetActive(false);
		}
	}


	public override void ChangeViewState(AnimationSituation pSituation) {
		currentSituation = getSituation(currentState, string.Empty, pSituation);
		if (currentSituation != null) {
			// Only the first percent view of the chosen situation is used, and a view with an
			// empty name hides the object.
			PercentView cView = currentSituation.views[0];
			if (cView != null   &&   cView.name!=string.Empty) {
				if (cView.playSound  &&  SoundControl.instance.enableSounds) audio.Play();
				if (playAnimation(cView))
					Show();
				else Hide();
				
			} else Hide();
		}
	}

	
	public override void placed() {
		afterPlaced();
	}

	public override void OnClick () {
		if (items.Count > 0) {
			Control.instance.ChangeCurrentTarget(items[0]);
			Control.instance.doShowMenu();
		} else {
			GUID.instance.OpenShop(ChildsShopPage);
		}
	}

	/// <summary>
	/// Moves each place along the depth axis. With koeff 4, a place at local (0,0,0) gets curY 0,
	/// so y becomes minY = -0.75 and x and z shift by 0.75*sqrt(6)/2 ≈ 0.918, to -0.918. A name of
	/// "coop" uses koeff 3.
	/// </summary>
	private void depthCalibration() {
		int koeff = 4;
		if (name == "coop") koeff = 3;
		float maxY = (0.4f / Mathf.Sqrt(6) + 0.05f) / koeff;
		maxY += 0.5f / Mathf.Sqrt (6);
		float minY = 0.05f-koeff*0.2f;

		for (int i = 0; i < places.Length; i++) {
			float curY = ((places[i].transform.localPosition.x+places[i].transform.localPosition.z)/Mathf.Sqrt(6) + places[i].transform.localPosition.y) / koeff;

			Vector3 endPos = places[i].transform.localPosition;
			endPos.y = minY + 0.2f * koeff * curY / maxY;

			float koefAxis = (places[i].transform.localPosition.y - endPos.y)*Mathf.Sqrt(6)/2;
			endPos.x -= koefAxis;
			endPos.z -= koefAxis;
			
			places[i].transform.localPosition = endPos;
			
		}
	}

	public bool canAdd(string pName) {
		if (pName != itemName) return false;
		// The yard is full once the item count reaches StackSlotMax.
		if (StackSlotMax <= items.Count) return false;
		return true;
	}

	public void added(GameObject obj) {

		obj.transform.parent = transform;
		// The same object is not stored twice, but a repeated call still reparents it and starts
		// another setup.
		if (!items.Contains(obj)) items.Add(obj);
		StartCoroutine(firstInit(obj));
	}

	IEnumerator firstInit(GameObject obj) {
		// Setup waits until the end of the frame before it reads the added object's components.
		yield return new WaitForEndOfFrame();
		EntityAnimal es = obj.GetComponent<EntityAnimal>();
		RandomMove rm = obj.GetComponent<RandomMove>();
		Rigidbody rb = obj.GetComponent<Rigidbody>();

		

		if (es) {
			es.movable = false;
			// The parent ID comes from the first EntityBase on this object, and the facing is
			// picked at random.
			es.parentID = GetComponent<EntityBase>().ID;
		}
			
		if (es) {
			es.revert = Random.value > 0.5f;
		}

		if (rm) {
			rm.initPoints(places, MoveSpeed);
			rm.doRandJump();
		}
		
		// The Rigidbody is removed so that RandomMove alone positions the object among the places.
		if (rb) Destroy(rb);
	}
}
