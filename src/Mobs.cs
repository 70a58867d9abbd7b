/*
 * Keeps a static registry of mob entities and decides which are visible. A mob with no villa may
 * appear once the player's level reaches its minimum, one with a villa when the villa allows it,
 * and only while fewer than two other mobs are on screen. Mobs register through AddMob, which also
 * applies any saved parameters from serializedQuests. Each level-up, or a mob returning to its
 * start state, re-checks the whole list in order. Serialize caches all mobs as a JSON array
 * string, which Unserialize and AddMob read back by matching each entry's asset field to a mob
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mobs : MonoBehaviour
{
    /// <summary>
    /// A mob that reaches its start state is hidden, which frees its slot; then every mob is
    /// re-checked so another can take that slot.
    /// </summary>
    public static void stateChanged( EntityMOB pMob )
    {
        if( pMob.currentState.name == "start" )pMob.gameObject.SetActive(false);
		
		levelUpEvent();
    }

    #region manage mobs.
    const byte MAX_ACTIVE_MOBS = 2;
    public static Mobs instance;

    public static string serializedQuests = null;
	

    /// <summary>
    /// Counts other visible mobs whose state is not moving back. For example, two other visible
    /// mobs with one moving back give a count of one, so this mob may start.
    /// </summary>
    public static bool canIStart(EntityMOB pMob)
    {
        int activeMobs = 0;

        foreach(EntityMOB mob in mobs)
        {
            if( (mob != pMob && mob.gameObject.activeSelf) && (mob.currentState != null && mob.currentState.AutoChangeType != changeViewType.MOVINGBACK) )
                ++activeMobs;
        }

        return activeMobs < MAX_ACTIVE_MOBS;
    }

    public static List<EntityMOB> mobs = new List<EntityMOB>();
    public static bool needReSerialize = false;

    void Awake()
    {
        instance = this;

        Player.LevelUpEvent += levelUpEvent;
    }
    /// <summary>
    /// Visible mobs are hidden when they stop qualifying, but the two-mob limit is checked only
    /// when showing a mob, so the limit alone never hides a visible one.
    /// </summary>
    static void CheckMob(EntityMOB mob)
    {
        if(mob != null && mob.gameObject != null)
        {
            if(mob.gameObject.activeSelf)
            {
                if(mob.myVilla == null)
                {
                    if(Player.instance.level < mob.minLevel)
                        mob.gameObject.SetActive(false);
                }
                else
                {
                    if(!mob.myVilla.CanMobStart(mob))
                        mob.gameObject.SetActive(false);
                }
            }
            else
            {
                if(mob.myVilla == null)
                {
                    if(Player.instance.level >= mob.minLevel)
                    {
                        if(canIStart(mob))
                        {
                            mob.gameObject.SetActive(true);
                            mob.ChangeState("start");
                        }
                    }
                }
                else
                {
                    if(mob.myVilla.CanMobStart(mob))
                    if( canIStart(mob) )
                    {
                        mob.gameObject.SetActive(true);
                        mob.ChangeState("start");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mobs earlier in the list get free slots first.
    /// </summary>
    public static void CheckMobs()
    {
        foreach(EntityMOB mob in mobs)
        {
            CheckMob(mob);
        }
    }

    public static void levelUpEvent()
    {
        CheckMobs();
    }

    public void AddMob(EntityMOB mob)
    {
        if(!mobs.Contains(mob))
        {
            mobs.Add(mob);		
	
            // Parses the whole saved string for each new mob and loads every entry whose asset
            // equals the mob's name.
            if( serializedQuests != null && serializedQuests != string.Empty)
            {
                JSONObject js = new JSONObject(serializedQuests);
				
                foreach(JSONObject dt in js.list)
                {
                    if(dt != null && dt.HasField("asset") )
                    {
                        if(mob.name == dt.GetField("asset").str)
                        {
                            mob.LoadParameters(dt);
                        }
                    }
                }
            }
        }

        // Runs even when the mob was already registered.
        CheckMob(mob);
    }

    /// <summary>
    /// Delays the check until the end of the current frame.
    /// </summary>
    IEnumerator CheckMobAtFrameEnd(EntityMOB mob)
    {
        yield return new WaitForEndOfFrame();

        CheckMob(mob);
    }
	
	/// <summary>
	/// Returns the first mob with the given name, or null, logging each name it passes.
	/// </summary>
	public static EntityMOB getMob(string pName)
	{
        foreach(EntityMOB m in mobs)
		{
            Game.Log("mob " + m.name);
			if(m.name == pName)return m;
		}
		
		return null;
	}

    public static void Unserialize()
    {
        JSONObject js = new JSONObject(serializedQuests);

        foreach(JSONObject dt in js.list)
        {
            if(dt != null && dt.HasField("asset") )
            {
                EntityMOB mob = getMob(dt.GetField("asset").str);

                if(mob != null)
                {
                    mob.LoadParameters(dt);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the cache when asked, when flagged, or when the cache is an empty string; otherwise
    /// the stored value, even null, is returned as is.
    /// </summary>
    public static string Serialize(bool rebuild)
    {
        if(rebuild  || needReSerialize || serializedQuests == string.Empty)
        {
            needReSerialize = false;
            JSONObject mobData = new JSONObject(JSONObject.Type.ARRAY);

            foreach(EntityMOB mob in mobs)
            {
                mobData.Add(mob.Serialize());
            }

            serializedQuests = mobData.print();
        }

        return serializedQuests;
    }
    #endregion
}
