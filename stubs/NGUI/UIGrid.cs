// Stand-in for UIGrid (NGUI 2.x UI library): lays its active children out in one row of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) children.Add(t);
		}

		int x = 0;
		foreach (Transform t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = new Vector3(200f * x, 0f, z);
			++x;
		}
	}
}
