/*
 * Keeps the friends by Facebook ID, with the built-in fermer put in first, and mirrors them into
 * SerializedData: unSerialize rebuilds the table, LateUpdate rewrites the string after changed is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Friends : MonoBehaviour
{
	public static Friends instance;
	public static string SerializedData = string.Empty;
	public static bool changed;
	public static bool notReady = true;
	public static bool fromSocial;

	public Friend fermer = new Friend("fermer", "NAME_FERMER", "fermer");
	public Dictionary<string, Friend> friends = new Dictionary<string, Friend>();

	void Awake()
	{
		instance = this;
	}

	public void unSerialize()
	{
		friends.Clear();
		// fermer outlives reloads, so his job count restarts here before shops count it up.
		fermer.works = 0;
		friends[fermer.FBid] = fermer;
		if (!string.IsNullOrEmpty(SerializedData))
		{
			foreach (var el in new JSONObject(SerializedData).list)
			{
				var friend = new Friend(el);
				// A repeated ID, fermer's included, replaces the earlier entry.
				friends[friend.FBid] = friend;
			}
		}
		changed = false;
		notReady = false;
	}

	void LateUpdate()
	{
		if (!changed)
			return;
		changed = false;

		var list = new JSONObject(JSONObject.Type.ARRAY);
		foreach (var friend in friends.Values)
			list.Add(friend.Serialize());
		SerializedData = list.print();
	}
}
