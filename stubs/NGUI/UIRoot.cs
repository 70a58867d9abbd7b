// Stand-in for UIRoot (NGUI 2.x UI library): the UI root; with a manual height the UI is that many virtual pixels tall.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight;

	public float pixelSizeAdjustment
	{
		get { return manualHeight > 0 ? (float)manualHeight / Screen.height : 1f; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
