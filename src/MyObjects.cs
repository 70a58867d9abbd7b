/*
 * Finds a GameObject in the assigned array by exact name, returning the first match or null.
 */
using UnityEngine;

public class MyObjects : MonoBehaviour {

	public GameObject[] gameObjects;

	public GameObject GetByName (string name) {
		for(int i = 0; i < gameObjects.Length; i++)
		{
			if(gameObjects[i].name == name)
			{
				return gameObjects[i];
			}
		}
		return null;
	}
}
