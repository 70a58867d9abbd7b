/*
 * Only logs a message when called; it initializes nothing else.
 */
using UnityEngine;

public static class TapJoyInit
{
	public static void init()
	{
		Debug.Log("Tapjoy: init");
	}
}
