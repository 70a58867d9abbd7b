/*
 * Writes analytics events to the Unity log as "Flurry: event {params}" lines. The helpers build
 * params from "key=value;" pairs, and a timed event keeps its start time until EndTimedEvent logs
 * its duration.
 */
using System.Collections.Generic;
using UnityEngine;

public static class NerdFlurry
{
	/// <summary>
	/// Start times of timed events, by name. Logging the same timed event again restarts its clock.
	/// </summary>
	static Dictionary<string, float> timedEvents = new Dictionary<string, float>();
	static int levelSeen = -1;
	static float levelStart;

	public static void log(string pEvent, string pParams, bool pTimed = false)
	{
		if (pTimed)
			timedEvents[pEvent] = Time.time;
		Debug.Log("Flurry: " + pEvent + " {" + pParams + "}" + (pTimed ? " timed" : string.Empty));
	}

	public static void EndTimedEvent(string pEvent)
	{
		float start;
		// An event that was never started as timed, or that has already ended, logs nothing.
		if (!timedEvents.TryGetValue(pEvent, out start))
			return;
		timedEvents.Remove(pEvent);
		Debug.Log("Flurry: " + pEvent + " ended {" + num("Duration", Time.time - start) + "}");
	}

	public static string str(string pKey, string pValue)
	{
		return pKey + "=" + pValue + ";";
	}

	public static string num(string pKey, float pValue)
	{
		// pValue.ToString() follows the current culture's number format.
		return str(pKey, pValue.ToString());
	}

	public static string inAppName(string pItem)
	{
		if (pItem == PlayerItems.rubyName)
			return "Rubies";
		if (pItem == PlayerItems.coinName)
			return "Coins";
		return pItem;
	}

	public static string userLevel()
	{
		return num("Level", Player.instance.level);
	}

	public static string userCoins()
	{
		return num("Coins", PlayerItems.itemCount(PlayerItems.coinName));
	}

	public static string userRubies()
	{
		return num("Rubies", PlayerItems.itemCount(PlayerItems.rubyName));
	}

	public static string totalTime()
	{
		return num("Total Time", (int)Time.time);
	}

	public static string levTime()
	{
		// The level clock restarts on the first call after the level changes. For example, if
		// level 3 is first seen at 100 s and this is asked at 160 s, it gives "Level Time=60;".
		if (Player.instance.level != levelSeen)
		{
			levelSeen = Player.instance.level;
			levelStart = Time.time;
		}
		return num("Level Time", (int)(Time.time - levelStart));
	}
}
