using UnityEngine;

/// <summary>
/// A slot under a tree or a yard. It is busy while myObject (a fruit or an animal) stands on it.
/// </summary>
public class positioner : MonoBehaviour
{
	[System.NonSerialized]
	public bool busy;

	[System.NonSerialized]
	public GameObject myObject;
}
