/*
 * Locks or unlocks a map zone by switching the colliders on its child entities, keeping
 * terrainEnabled mirrored in Terrains.instance.enTerrs at terrainNumber. Start and loadData set
 * the flag from that array or from saved JSON. buy unlocks the zone after first checking and then
 * deducting every price item, and then saves Terrains.
 */
using UnityEngine;

public class closedTerrain : MonoBehaviour
{
	public int terrainNumber;
	public bool terrainEnabled;
	public ItemPrice[] price;
	
	void Start()
	{
		terrainEnabled = Terrains.instance.enTerrs[terrainNumber];
		enableColliders( terrainEnabled );
	}
	
	/// <summary>
	/// Only colliders on active objects in this subtree that carry EntityBase, this object
	/// included, are toggled; other colliders keep their state.
	/// </summary>
	void enableColliders( bool pEnable )
	{
		EntityBase[] allEnt = gameObject.GetComponentsInChildren<EntityBase>();
		foreach (EntityBase ent in allEnt)
		{
			Collider[] cols = ent.GetComponents<Collider>();
			foreach (Collider col in cols)
			{
				col.enabled = pEnable;
			}
		}
	}
	
	public JSONObject Serialize()
	{
		JSONObject so = new JSONObject(JSONObject.Type.OBJECT);
		so.AddField( "terrainNumber", terrainNumber );
		so.AddField( "terrainEnabled", terrainEnabled );
		return so;
	}
	
	public void loadData( JSONObject data )
	{
        // If the key is missing, both the local flag and the shared array stay unchanged.
        if ( data.HasField( "terrainEnabled" ) )
        {
			terrainEnabled = data.GetField( "terrainEnabled" ).b;
			Terrains.instance.enTerrs[terrainNumber] = terrainEnabled;
			enableColliders( terrainEnabled );
		}
	}
	
	public void buy()
	{
		if ( terrainEnabled ) return;
		// All counts are checked before anything is removed, so a shortfall in the last price
		// removes nothing.
		foreach ( ItemPrice p in price )
		{
			if ( PlayerItems.itemCount( p.typeName ) < p.count )
			{
				GUID.instance.notEnought( this );
				return;
			}
		}
		foreach ( ItemPrice p in price )
		{
			PlayerItems.RemoveItem( p.typeName, p.count, gameObject, "OpenTerrain" );
		}
		NerdFlurry.log( "Gameplay - Zone Unlocked " + terrainNumber.ToString(), NerdFlurry.userLevel() + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false );
		Terrains.instance.enTerrs[terrainNumber] = true;
		terrainEnabled = true;
		enableColliders( terrainEnabled );
		Terrains.instance.wallCleaner();
		Terrains.instance.Serialize(true);
	}
	
	public bool operationEnabled()
	{
		if ( terrainEnabled ) return true;
		return false;
	}
}
