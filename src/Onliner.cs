/*
 * stat sends one escaped line with the current clock time to the server, and isOnline records
 * whether the request ended without an error.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Onliner
{
	public static bool isOnline;

	public static IEnumerator stat(string pLine)
	{
		var www = new WWW(Profile.server + "stat?line=" + Uri.EscapeDataString(pLine) + "&rand=" + Clocks.time.ToString());
		yield return www;
		isOnline = string.IsNullOrEmpty(www.error);
		if (!isOnline)
			Game.Log("stat not sent: " + www.error);
	}
}
