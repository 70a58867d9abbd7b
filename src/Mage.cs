using System.Collections;
using UnityEngine;

public class Mage : MonoBehaviour
{
	public static Mage instance;

	public preloader loader;

	void Awake()
	{
		instance = this;
	}

	public static IEnumerator Init()
	{
		yield return Game.instance.StartCoroutine(Onliner.stat("start"));
	}
}
