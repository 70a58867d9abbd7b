/*
 * Logs and additively loads a scene, yielding one frame; pFolder is only logged.
 */
using System.Collections;
using UnityEngine;

public static class Scenes
{
	public static IEnumerator LoadScene(string pName, string pFolder)
	{
		Game.Log("load scene " + pFolder + "/" + pName);
		Application.LoadLevelAdditive(pName);
		yield return null;
	}
}
