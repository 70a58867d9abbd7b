using UnityEngine;

/// <summary>
/// Recolors every child UILabel whose font is named "Arial" to one fixed dark reddish color,
/// logging each label. It also runs in the editor.
/// </summary>
[ExecuteInEditMode]
public class TempScript: MonoBehaviour
{
	void Start()
	{
		Color color = new Color(0.317f,0.121f,0.125f,1f);
		foreach(UILabel label in GetComponentsInChildren<UILabel>())
		{
			Debug.Log (label.font.name+" "+GetComponentsInChildren<UILabel>().Length);
			if(label.font.name == "Arial") 
				label.color = color;
		}
	}

	/// <summary>
	/// Repeats the pass every frame, so labels added or recolored later are set again, with one log
	/// line per label per frame.
	/// </summary>
	void Update()
	{
		Color color = new Color(0.317f,0.121f,0.125f,1f);
		foreach(UILabel label in GetComponentsInChildren<UILabel>())
		{
			Debug.Log (label.font.name+" "+GetComponentsInChildren<UILabel>().Length);
			if(label.font.name == "Arial") 
				label.color = color;
		}
	}
}
