using UnityEngine;

/// <summary>
/// One entry of an entity's seed or job menu. count is the multiplier shown on factory entries.
/// </summary>
[System.Serializable]
public class menuState
{
	public string name;
	public string icon;
	public string count = "1";
	public int minLevel;
	public GameObject obj;
	public PlaintState state;
}
