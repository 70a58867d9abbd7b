/*
 * Spawns collectible flower objects on the player's own farm and grants an item when one is
 * clicked. Each flowerSetting keeps the end of its cooldown in lastTime. generate clears existing
 * flowers, restores cooldowns from the JSON in serialized, spawns each setting whose cooldown has
 * passed and whose level the player meets, then saves. hit looks for a spawned flower near a
 * ground point, and hitTo grants the item and starts a new cooldown. The spawned list and the
 * saved string are static, so they are shared across instances.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class flowerSetting
{
	public string name;
	public int periodInMinutes;
	public string itemName;
	public int minLevel;
	
	/// <summary>
	/// Kept out of Unity serialization; it is persisted through serialize and load instead, in
	/// Clocks.time units.
	/// </summary>
	[System.NonSerialized]
	public long lastTime;
}

public class FlowersProcessor : MonoBehaviour {
	
	public static FlowersProcessor instance;

	public flowerSetting[] flowerSettings;

	private static List<hiddenGameObject> HObjects = new List<hiddenGameObject>();
	public hiddenGameObject hoPrefab;
	public static string serialized;

    public int minLevel = 0;

	void Awake (){
		instance = this;
	}


    /// <summary>
    /// Only the first flower in range is considered. Returns true when the click is consumed,
    /// whether collected or refused for lack of room, and false when nothing is near or the flower
    /// matches no setting.
    /// </summary>
    public static bool hit(Vector3 place)
    {

        foreach (hiddenGameObject ho in HObjects)
        {
            // A squared distance under 0.35 means within about 0.59 units.
            if ((ho.gameObject.transform.position - place).sqrMagnitude < 0.35 )
            {
                int result = instance.hitTo(ho);

                if(result > 0)
                {
                    HObjects.Remove(ho);
                    ho.kill();
                    return true;
                }
                else if (result < 0)
                {
                    return true;
                }

                return false;
            }
        }

        return false;

    }

    /// <summary>
    /// Training layout: only the three named bushes are spawned, with cooldowns cleared, at fixed
    /// spots assigned in their order within flowerSettings.
    /// </summary>
    public static void GenerateForTraning()
    {
        Vector3 place = Vector3.zero;

        int i = 0;
        foreach (flowerSetting setting in instance.flowerSettings)
        {
            
            if (setting.name != "bush_campanula" &&
                setting.name != "bush_camomile" &&
                setting.name != "bush_clever")
            {
                continue;
            }
            setting.lastTime = 0;
            switch (i++)
            {

                case 0:
                    place = new Vector3(5.4f, 0f, 0.6f);
                    break;
                case 1:
                    place = new Vector3(7.8f, 0f, -2f);
                    break;                
                case 2:
                    place = new Vector3(8.7f, 0f, -4.3f);
                    break;
                case 3:
                    place = new Vector3(8.7f, 0f, 7f);
                    break;
                default:
                    place = new Vector3(3.4f, 0f, 6f);                    
                    break;
            }



            GameObject go = (GameObject)GameObject.Instantiate(instance.hoPrefab.gameObject);
            go.transform.parent = instance.gameObject.transform;
            go.name = go.name.Replace("(Clone)", string.Empty);
            go.transform.position = place;

            hiddenGameObject ho = go.GetComponent<hiddenGameObject>();
            ho.alpha = 1f;
            ho.spriteName = setting.name;
            
            HObjects.Add(ho);
        }
    }

    public static GameObject GetHob()
    {
        if (HObjects.Count > 0)
        {
            return HObjects[0].gameObject;
        }
        else
        return null;
    }

	public void generate()
	{
        // Flowers are generated only on the player's own farm and only at or above minLevel.
        if (Player.instance.level < minLevel || !Profile.MyFarm)
            return;
		killAll();
		load();
		
		Vector3 place;
		foreach (flowerSetting setting in flowerSettings) {
		
            if(Player.instance.level < setting.minLevel)
                continue;
			if(setting.lastTime < Clocks.time)
			{
				// Cleared so that serialize leaves this setting out until it is collected again.
				setting.lastTime = 0;

				place	= Chestprocessor.findFreePlace(HiddenObjectProcessor.places);					
				
				GameObject go = (GameObject)GameObject.Instantiate(hoPrefab.gameObject);
				go.transform.parent = gameObject.transform;
				go.name =go.name.Replace("(Clone)",string.Empty);			
				go.transform.position = place;
				
				hiddenGameObject ho = go.GetComponent<hiddenGameObject>();
				ho.alpha = 1f;
				ho.spriteName = setting.name;
				
				HObjects.Add(ho);
			}
		}
		
		
		serialize(true);
	}

	public static void killAll()
	{
		foreach(hiddenGameObject ho in HObjects)
		{
			Destroy(ho.gameObject);
		}
		
		HObjects.Clear();		
	}
	
	/// <summary>
	/// Returns 1 when collected, -1 when storage has no room (the store for that storage is shown
	/// and the flower stays), and 0 when no setting matches.
	/// </summary>
	public int hitTo(hiddenGameObject ho)
	{		
		
		foreach (flowerSetting setting in flowerSettings) {
			
			if(setting.name == ho.spriteName)
			{
                EntityStorage target;

                if (!PlayerItems.CanAccommodate(setting.itemName, 1, out target))
                {
                    GUID.instance.ShowStoreInc(target);
                    
                    return -1;
                }



				// The period is converted to seconds: a 30-minute flower collected at time 1000
				// becomes available again after 2800.
				setting.lastTime = Clocks.time + (setting.periodInMinutes*60);						

                PlayerItems.AddItem(setting.itemName, 1, ho.gameObject, false, true);


				serialize(true);
                return 1;
			}
		}
	
        return 0;
	}

    /// <summary>
    /// Rebuilds the cached string when it is empty or pNow is set; only settings still cooling down
    /// are written, as name to end time.
    /// </summary>
    public static string serialize(bool pNow)
    {
        if (serialized == null || serialized == string.Empty || pNow)
        {

            JSONObject TextObj = new JSONObject();

            foreach (flowerSetting setting in instance.flowerSettings)
            {
                if (setting.lastTime > 0 && setting.lastTime > Clocks.time)
                {
                    TextObj.AddField(setting.name, setting.lastTime.ToString());
                }
            }

            serialized = TextObj.print();
        }

        return serialized;
    }

    public void load()
    {
        if (serialized != null && serialized != string.Empty)
        {
            JSONObject TextObj = new JSONObject(serialized);

            foreach (flowerSetting setting in flowerSettings)
            {
                if (TextObj.HasField(setting.name))
                {
                    // Settings absent from the saved object keep their current lastTime.
                    setting.lastTime = long.Parse(TextObj.GetField(setting.name, null).str);
                }
            }
        }
    }


	
}
