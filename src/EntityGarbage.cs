/*
 * Runs a removable obstacle that is cleared in steps. harvest pays the next state's required
 * items, rolls the current drops and advances the state; each state plays the first view of its
 * first situation. When that animation completes, a GROW state runs Cutter, which switches to the
 * idle_stump state, hides top and shrinks the collider, while a HARVEST state runs Destroyer,
 * which removes the entity. Serialize keeps its JSON cached until changed is set, and a saved c
 * flag makes LoadParameters rebuild the stump directly. There is no timer or boost.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using P31RestKit;

public class EntityGarbage : EntityBase
{
	private const string STUMP_STATE = "idle_stump";

	public GameObject top;

	/// <summary>
	/// Saved as c so that a cut tree loads as a stump.
	/// </summary>
	private bool isCutted;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.TREE;

		if (player != null)
			player.AnimationComplete += OnAnimationComplete;
	}

	public override void Show()
	{
		if (texturedObject != null && !texturedObject.activeSelf)
			texturedObject.SetActive(true);
	}

	public override void Hide()
	{
		if (texturedObject != null && texturedObject.activeSelf)
			texturedObject.SetActive(false);
	}

	private void OnAnimationComplete()
	{
		if (currentState != null && currentState.plaintState == PlaintState.HARVEST) {
			// The handler unsubscribes first, so the destroy sequence starts only once.
			player.AnimationComplete -= OnAnimationComplete;
			StartCoroutine(Destroyer());
		} else if (currentState != null && currentState.plaintState == PlaintState.GROW) {
			StartCoroutine(Cutter());
			// Setting changed makes Serialize rebuild its cached data instead of returning the old
			// object.
			changed = true;
		}
	}

	IEnumerator Destroyer()
	{
		var destroyEffect = Effects.Spawn("destroy", transform.position);

		// The effect plays for 0.75 seconds before the entity is removed, and then the effect
		// itself is destroyed.
		yield return new WaitForSeconds(0.75f);
		//cuted tree
		if (top != null)
			isCutted = false;
		
		Entities.DestroyEntity(this.gameObject);

		Object.Destroy(destroyEffect);
	}

	IEnumerator Cutter()
	{
		var destroyEffect = Effects.Spawn("destroy", transform.position);

		yield return new WaitForSeconds(0.75f);

		LounchCuttedTree();

		Object.Destroy(destroyEffect);
	}

	public override JSONObject Serialize()
	{
		// Returns null when shopItem's name equals this object's name, and otherwise returns the
		// cached object unless changed is set.
		if (shopItem != null && shopItem.name == name)
			return null;
		
		if (serialized != null && !changed)
			return serialized;

		serialized = new JSONObject(JSONObject.Type.OBJECT);

		serialized.AddField("X", transform.position.x);
		serialized.AddField("Z", transform.position.z);
		serialized.AddField("asset", gameObject.name);
		serialized.AddField("ID", ID);

		//if tree cutted
		if (isCutted)
			serialized.AddField("c", isCutted);

		return serialized;
	}

	public override void LoadParameters(JSONObject data)
	{
		gameObject.name = data.GetField("asset").str;

		if (data.HasField("ID"))
			ID = (int)data.GetField("ID").n;

		if (data.HasField("X"))
			transform.position = new Vector3(
				data.GetField("X").n,
				transform.position.y,
				data.GetField("Z").n
			);

		// The mere presence of c rebuilds the stump; its value is not read.
		if (data.HasField("c"))
			LounchCuttedTree();

		AttachToParent();
	}

	/// <summary>
	/// Launches if needed, switches to the stump state, hides top, and lowers the box collider to a
	/// height of 0.3 with its centre at 0.1.
	/// </summary>
	void LounchCuttedTree()
	{
		if (!lounched) {
			this.lounched = true;
			AttachToParent();
		}

		ChangeState(STUMP_STATE);
		isCutted = true;
		top.SetActive(false);
		BoxCollider bc = collider as BoxCollider;
		bc.center = new Vector3(bc.center.x, 0.1f, bc.center.z);
		bc.size = new Vector3(bc.size.x, 0.3f, bc.size.z);
	}

	public override void lounch(bool forcibly = false)
	{
		// Unlike the fruit, forcibly has no effect here.
		if (lounched)
			return;

		lounched = true;

		currentState = GetStateByName(defaultState);

		if (currentState != null)
			playAnimation(currentState.situations[0].views[0]);
		else
			Debug.LogError("not found state [" + defaultState + "] in " + gameObject.name);

		AttachToParent();
	}

	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;

		if (currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		else if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		else
			return PlaintState.GROW;
	}

	public override bool setJob(string pName)
	{
		return false;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType == DropType.FIELD) {
			// The check passes only when there are drop items and storage can hold them. Otherwise
			// the storage upgrade for st is shown.
			if (currentState.dropItems.Length > 0) {
				EntityStorage st;
				
				if(PlayerItems.CanAccommodate(currentState.dropItems, out st))
					return true;
				else {
					GUID.instance.ShowStoreInc(st);
					return false;
				} 
			} else
				return false;
		} else
			return false;
	}

	public override void harvest()
	{
		// Requirements come from the next state. When all are available, they are removed, each
		// drop rolls its chance with a count from minCount to maxCount, and the state advances.
		// When any is short, a notice lists them and nothing changes.
		var state = GetStateByName(currentState.nextState);

		if (state != null) {
			if (PlayerItems.Enought(state.requiredItems)) {
				foreach (ItemPrice iPrice in state.requiredItems)
					PlayerItems.RemoveItem(iPrice.typeName, iPrice.count, gameObject, "harvest");

				foreach (EntityDropItem dItem in currentState.dropItems) {
					
					var r = Random.Range(0, 100);
					
					if (r < dItem.chance) {
						var c = Random.Range(dItem.minCount, dItem.maxCount + 1);
						dropItem(dItem.itemType, c, "Harvest");
					}
				}

				Training.changeState(EnableAction.ENTITY_HARVEST);

				NextState();
			} else {
				GUID.instance.notEnought(state.requiredItems, this, state.name);
			}
		}
	}

	public override void boost()
	{

	}

	public override int boostPrice()
	{
		return 0;
	}

	/// <summary>
	/// Unlike the fruit, this gives no drops and starts no timer: it plays the state's sound and
	/// first view, then resets the timer and percent.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		currentState = GetStateByName(stateName);
		PlayStateSound(currentState);
		player.playAnimation(currentState.situations[0].views[0]);

		currentTimer = 0;
		percent = 0;

		if (Profile.loaded && GUID.instance != null && Training.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll();
	}

	private void PlayStateSound(EntityStateType state)
	{
		// iconName also serves as the tool sound name, and an empty one stays silent.
		if (string.IsNullOrEmpty(state.iconName))
			return;

		SoundControl.instance.PlayToolSound(state.iconName);
	}
	
	public override void NextState()
	{
		ChangeState(currentState.nextState);
	}

	public override bool revert { get; set; }

	public override void stop()
	{

	}

	public override void AttachToParent()
	{
		// Parents the object to PlayerEntities only when it has no parent yet.
		if (myTrans.parent == null)
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{

	}

	public override void placed()
	{
		afterPlaced();
	}

	public override void OnClick()
	{

	}
}
