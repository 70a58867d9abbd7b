/*
 * Runs a fruit-bearing plant whose fruit are separate entities made from the prefab named by
 * itemName and hung on the child positioner slots found at wake. lounch picks the default state
 * and either turns the plant dead or starts Adder, which adds fruit every 0.1 s while addFruit
 * succeeds. harvestFruit takes a fruit off, counts it in the state's droppedCount and tries to
 * refill; once nothing more can be added and no fruit is left, the plant becomes a dead plant. The
 * items list and the slots' busy and myObject fields must stay in step, which removeFromPlaces and
 * findPlaceForMe keep.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EntityTree : EntityBase
{
	public string itemName;
	public GameObject leafs;

	/// <summary>
	/// Fruit currently attached to this plant; an entry can compare equal to null once Unity
	/// destroys its object, which OnClick checks for.
	/// </summary>
	List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Fruit slots; set to null by makeMeDead, after which haveFreePlace returns false and no fruit
	/// can be added.
	/// </summary>
	private positioner[] places;

	public override void Show()
	{
		if (texturedObject != null)
		if (!texturedObject.activeSelf)
		{
			texturedObject.SetActive(true);
		}
	}

	public override void Hide()
	{
		if (texturedObject != null)
		if (texturedObject.activeSelf)
		{
			texturedObject.SetActive(false);
		}
	}

	public override void AfterWake ()
	{
		WhoAmI = EntityTypes.PADDOCK;
		// The true argument also collects positioners on inactive children, so hidden slots still
		// count.
		places = this.GetComponentsInChildren<positioner> (true);
	}

	/// <summary>
	/// Runs when the state becomes HARVEST: waits for the first situation's play time, shows the
	/// effect for 0.75 s, then removes the entity and the effect.
	/// </summary>
	IEnumerator destroyer()
	{
		yield return new WaitForSeconds(currentState.situations[0].PlayTime);

		GameObject destroyEffect = Effects.Spawn("destroy", transform.position, 0);
		
		yield return new WaitForSeconds(0.75f);
		Entities.DestroyEntity(this.gameObject);
		Destroy(destroyEffect);
	}

	public override void harvest()
	{
		// The cost is read from the state being moved to, not from the current one.
		EntityStateType state = GetStateByName(currentState.nextState);
		if (state != null)
		{
			if (PlayerItems.Enought(state.requiredItems))
			{
				foreach(ItemPrice item in state.requiredItems)
				{ 
					PlayerItems.RemoveItem( item.typeName, item.count, this.gameObject, "harvest");
				}

				foreach(EntityDropItem item in currentState.dropItems)
				{
					// Range(0,100) on ints gives 0 to 99, so a chance of 30 succeeds on rolls 0 to
					// 29, which is 30 in 100.
					if (UnityEngine.Random.Range(0,100) < item.chance)
					{
						// The upper bound is exclusive, hence the +1: minCount 1 and maxCount 3
						// yield 1, 2 or 3.
						int c = UnityEngine.Random.Range( item.minCount, item.maxCount + 1 );
						dropItem( item.itemType, c, "Harvest" );
					}
				}

				Training.changeState(EnableAction.ENTITY_HARVEST, null);
				NextState();
			}
			else
			{
				GUID.instance.notEnought(state.requiredItems, this, state.name);
			}
		}
	}

	public override void AttachToParent ()
	{
		if (myTrans.parent == null)
		{
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
		}
	}
	
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		
	}

	#region Reset animations

	public override bool revert { get; set; }

	#endregion

	public override void placed()
	{
		lounch(false);
		afterPlaced();
	}
	
	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}
	
	/// <summary>
	/// Unlike the base flow, this version does not check the lounched flag, so each call can start
	/// another Adder.
	/// </summary>
	public override void lounch(bool forcibly = false)
	{
		if (currentState == null)
		{
			currentState = GetStateByName(defaultState);
		}

		if (currentState.name == "dead")
		{
			makeMeDead ();
		}
		else
		{
			StartCoroutine (Adder ());
		}
	}

	IEnumerator Adder()
	{
		while (addFruit())
		{

			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}
	
	#region currents

	
	public bool sow(string plaintName)
	{
		ChangeState(plaintName);
		return true;
	}
	
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType == DropType.FIELD)
		{
			return currentState.plaintState == PlaintState.READY;
		}
		return false;
	}
	
	public override PlaintState ActionState()
	{
		if (currentState.plaintState == PlaintState.READY)
		{
			return PlaintState.READY;
		}
		return PlaintState.NONE;
	}
	
	public override bool setJob(string pName)
	{
		bool setted = false;
		if (currentState != null)
		if (currentState.plaintState == PlaintState.EMPTY)
		{
			setted = sow(pName);
		}	
		return setted;
	}

	/// <summary>
	/// Clears every slot that holds obj, so an object never stays recorded in more than one slot.
	/// </summary>
	void removeFromPlaces(GameObject obj)
	{
		positioner plc = null;
		if (places != null)
		{
			for(int i = 0; i < places.Length; i++)
			{
				plc = places[i];
				if ((plc.busy) && (plc.myObject == obj))
				{
					plc.busy = false;
					plc.myObject = null;
				}
			}
		}
	}

	bool haveFreePlace()
	{
		if (places == null)
		{
			return false;
		}
		
		if (places.Length < 1)
		{
			return false;
		}

		foreach(positioner p in places)
		{
			if (p != null && !p.busy)
			{
				return true;
			}
		}
		return false;
	}

	void findPlaceForMe(GameObject obj)
	{
		EntityBase entity = obj.GetComponent<EntityBase>();

		removeFromPlaces (obj);

		positioner plc = null;
		if (places != null)
		{
			// Slots still marked busy for an object that is gone or no longer in items are freed
			// before the search.
			foreach(positioner p in places)
			{
				if (p.busy)
				{
					if (p.myObject == null || !items.Contains(p.myObject))
					{
						p.busy = false;
					}
				}
			}
			
			// Visits each slot once, starting at a random index and wrapping. With 4 slots and
			// start 2, it checks 2, 3, 0, 1 and then stops when j returns to 2.
			int start = UnityEngine.Random.Range(0, places.Length);
			
			for(int k = start, j = -1; k != j; j++)
			{
				if (j == -1) { j = k; }
				if (j >= places.Length)
				{
					j = 0;
					if (j == k) { break; }
				}

				plc = places[j]; 
				if (!plc.busy)
				{
					plc.busy = true;
					plc.myObject = obj;
					obj.transform.localPosition = plc.gameObject.transform.localPosition;
					entity.texturedObject.SetActive(true);

					// Slots in the second half of the array flip the fruit: with 4 slots, indexes
					// 2 and 3 give revert true, and 0 and 1 give false.
					entity.revert = (j*2) >= places.Length;

					break;
				}
			}
		}
	}
	
	public override int boostPrice()
	{
		return 0;	
	}
	
	public override void boost()
	{
		return;
	}
	
	public override void NextState()
	{
		if (currentState != null)
		{
			if (currentState.nextState != String.Empty )
			{
				if (currentState.nextState == currentState.name)
				{					
					return;
				}
				ChangeState(currentState.nextState);
			}
		}
	}
	
	public override void ChangeState(string stateName)
	{
		if (states.Length == 0) 
		{ 
			return; 
		}
		
		currentState = GetStateByName(stateName);

		currentTimer = 0;
		percent = 0;
		currentSituation = null;

		if (Profile.loaded)
		if (GUID.instance != null )
		if (Training.isEnabled( EnableAction.QUEST_CHECK ) )
		{
			GUID.instance.facedQList.checkAll();
		}

		if (currentState != null)
		if (currentState.plaintState == PlaintState.HARVEST)
		{
			StartCoroutine(destroyer());
		}

		if (currentState.situations != null)
		if (currentState.situations.Length > 0)
		if (currentState.situations[0].views != null)
		if (currentState.situations[0].views.Length > 0)
		{
			player.playAnimation(currentState.situations[0].views[0]);
		}
	}

	/// <summary>
	/// Ties the object to this plant, parents it under the plant, puts it in a slot and removes its
	/// Rigidbody so physics no longer moves it off the slot.
	/// </summary>
	void firstInit(GameObject obj)
	{
		Rigidbody rig = obj.GetComponent< Rigidbody >();
		EntityBase entity = obj.GetComponent<EntityBase>();
		if ( entity )
		{
			entity.myBuildingObject = this.gameObject;
			entity.movable = false;
			entity.lounch(false);
			obj.transform.parent = this.gameObject.transform;
		}

		findPlaceForMe (obj);

		if ( rig )
		{
			Destroy( rig );
		}
	}

	/// <summary>
	/// Removes the leaves and the slot components, moves the object to the "catch" layer and
	/// switches it to the dead state.
	/// </summary>
	void makeMeDead()
	{
		if (leafs != null)
			Destroy(leafs);

		if (places != null)
		{
			for(int i = 0; i < places.Length; i++)
			{
				Destroy(places[i]);
			}
			places = null;
		}

		this.gameObject.layer = LayerMask.NameToLayer("catch");

		WhoAmI = EntityTypes.DEADPLANT;
		ChangeState("dead");
	}

	public void harvestFruit(GameObject fruit)
	{
		items.Remove (fruit);

		removeFromPlaces (fruit);

		currentState.droppedCount++;

		if ( !addFruit() && (items.Count < 1 ))
		{
			makeMeDead();
		}
	}

	bool addFruit()
	{
		// Adds only while fruit still owed exceed those hanging: with countCanDrop 5, droppedCount
		// 2 and 2 items, 3 > 2 so one more is added; the stack limit and a free slot are also
		// required.
		if ( (currentState.countCanDrop - currentState.droppedCount > items.Count) && (items.Count < StackSlotMax)&& haveFreePlace())
		{
			createFruit();

			return true;
		}
		return false;
	}

	void createFruit()
	{
		GameObject fruit = (GameObject)Instantiate( Entities.GetEntityPrefab( itemName ) );

		items.Add(fruit);

		// Instantiate appends "(Clone)" to the name, and the name is later written as the asset
		// key.
		fruit.name = fruit.name.Replace( "(Clone)", string.Empty );

		EntityBase entity = fruit.GetComponent<EntityBase>();
		entity.ChangeState("fruit");

		firstInit(fruit);
	}

	public void added(GameObject obj)
	{
		if (!items.Contains(obj))
		{
			items.Add(obj);
		}
		firstInit(obj);
	}
	#endregion
	
	#region Save & Load
	
	public override JSONObject Serialize()
	{
		string state = string.Empty;
		if (currentState != null) { state = currentState.name; }
		
		// An entity that shares its shop item's name is not saved.
		if (shopItem != null)
		if (shopItem.name == this.name)
		{
			return null;
		}

		// A cached serialized object, when set, is returned unchanged instead of being rebuilt.
		if (serialized != null)
		{
			return serialized;
		}

		JSONObject jsonObject = new JSONObject (JSONObject.Type.OBJECT);

		jsonObject.AddField("X", this.transform.position.x);			
		jsonObject.AddField("Z", this.transform.position.z);		
		jsonObject.AddField("asset", this.gameObject.name.ToString());
		jsonObject.AddField("ID", ID);
		
		if (state != string.Empty)
		{
			jsonObject.AddField("s", state);
			jsonObject.AddField("sv", currentState.serialize());
		}
		return jsonObject;
	}
	
	public override void LoadParameters(JSONObject data)
	{
		// The state name is read before stop(), which clears currentState.
		string state = string.Empty;
		if (data.HasField("s"))
		{
			state = data.GetField("s").str;
		}
		
		stop();
		
		if (data.HasField("ID"))
		{
			ID = (int)data.GetField("ID").n;
		}
		
		AttachToParent();
		
		if (data.HasField("X"))
		{
			// Keeps the current height; a save with "X" is expected to have "Z" as well.
			transform.position = new Vector3(data.GetField("X").n, transform.position.y, data.GetField("Z").n);
		}
		
		if (state != string.Empty)
		{
			currentState = GetStateByName(state);
			currentSituation = null;
			
			if ( data.HasField("sv") )
			{
				if (currentState != null)
				{
					currentState.unserialize( data.GetField("sv") );
				}
			}
		}
	}

	#endregion
	
	public override void OnClick()
	{
		if (items.Count > 0)
		{
			// A destroyed first fruit empties the list and one new fruit is made, which lands at
			// index 0 for the menu target.
			if (items[0] == null )
			{
				items.Clear ();
				createFruit();
			}

			Control.instance.ChangeCurrentTarget ( items[0] );
			Control.instance.doShowMenu();
		}
	}
}
