/*
 * If the shop table is not loaded, Init loads the quest and shop tables, then waits until the
 * "start" stat request ends.
 */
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
		if (ShopTable.types == null)
		{
			QuestTable.Load();
			ShopTable.Load();
		}
		yield return Game.instance.StartCoroutine(Onliner.stat("start"));
	}
}
