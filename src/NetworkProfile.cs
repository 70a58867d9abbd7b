/*
 * Loads saved player profiles over HTTP. loadProfileURI asks the server for a base path for an id
 * and stores it in the static profURI. The loaders then fetch one text file per key from that
 * path, using fname, into the shared static data dictionary, and pass each value to the game
 * systems that deserialize it. doLoadMyProfile replaces the player's own profile with the full key
 * set, while doLoad saves first and then shows a friend's farm from five keys. CheckTransfer looks
 * up a device-based id and, if the server knows it, offers to load it through doLoadMyProfile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkProfile : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; the static entry points start their coroutines on this instance, so they need
	/// the component to have awoken first.
	/// </summary>
	public static NetworkProfile instance;
	/// <summary>
	/// Maps each profile key to the text fetched for it; each loader clears it before fetching.
	/// </summary>
	private static Dictionary<string, string> data = new Dictionary<string, string>();
	/// <summary>
	/// Load and loadMyProfile start nothing while this is true.
	/// </summary>
	public static bool loading = false;
	public static bool transfer = false;
	private string netProfID = string.Empty;
	/// <summary>
	/// Base path returned by the server, always ending in '/'; empty when the request failed or the
	/// server answered "-".
	/// </summary>
	public static string profURI = string.Empty;
	/// <summary>
	/// Cleared when a lookup starts and set when it ends, so doLoad can poll it instead of yielding
	/// on the coroutine.
	/// </summary>
	private bool uriloaded = false;
	/// <summary>
	/// Optional second line of the server's reply.
	/// </summary>
	private string serverMess = string.Empty;

	void Awake(){
		instance = this;
	}
	#region URI LOADER
	public IEnumerator loadProfileURI(string pFBID, bool CanCopy){
		uriloaded = false;
		// cc=1 is added only when CanCopy is true; rand carries the clock value so the URL differs
		// on each call.
		string addr = Profile.server + Profile.profiles + "?id=" + pFBID + "&mode=PATH" + (CanCopy ? "&cc=1" : string.Empty) + "&rand=" + Clocks.time.ToString();
		Game.Log(" prof uri loader = " + addr);
		var www = new WWW(addr);
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		// A reply of exactly "-" counts as failure, the same as a transport error.
		if (!string.IsNullOrEmpty(www.error) || www.text == "-"){
			profURI = string.Empty;
		}
		else{
			// The reply is split on '\r': the first part is the path and the second, if present,
			// is a message. For example, "a/b\rhi" gives profURI "a/b/" and serverMess "hi".
			var sp = www.text.Split('\r');
			profURI = sp[0];
			if (profURI[profURI.Length-1] != '/') profURI += '/';
			if (sp.Length > 1)
				serverMess = sp[1];
		}
		// Set on both outcomes so that a poller waiting on it always stops.
		uriloaded = true;
		Game.Log("profuri setted " + profURI);
	}
	#endregion
	
	public string fname(string uri, string file) {
		// For example, uri "a/b/" and file "items" give "a/b/user_items.txt?rand=" followed by the
		// current clock value.
		return uri + "user_" + file + ".txt?rand=" + Clocks.time.ToString();
	}

	#region lader myprofile
	public static void loadMyProfile(Friend pFriend) {
		if (!loading) 
			instance.StartCoroutine(instance.doLoadMyProfile(pFriend));
	}

	/// <summary>
	/// pID is used only when pFriend is null, which is how loadNetworkProfile calls it.
	/// </summary>
	public IEnumerator doLoadMyProfile(Friend pFriend, string pID = ""){
		Mage.instance.loader.gameObject.SetActive(true);
		Mage.instance.loader.show();
		var fbid = pFriend == null ? pID : pFriend.FBid;
		string vURI = string.Empty;
		int cntFail = 0;
		loading = true;
		bool loaded = true;
		WWW ewww = null;
		if (Onliner.isOnline) {
			yield return StartCoroutine(loadProfileURI(fbid, true));
			vURI = profURI;
			data.Clear();

			if (vURI != string.Empty) {
				// A failed or empty fetch still stores an empty string, so later reads by key find
				// an entry.
				foreach (var str in Profile.keys) {
					ewww = new WWW(fname(vURI, str));
					while (!ewww.isDone && string.IsNullOrEmpty(ewww.error))
						yield return null;
					if (ewww == null || ewww.error != null || string.IsNullOrEmpty(ewww.text)) {
						cntFail++;
						Debug.Log(str + " not found");
						data.Add(str, string.Empty);
					} else {
						data.Add(str, ewww.text);
					}
					if (ewww.text == string.Empty) Debug.Log(str + " empty");
					// The eleventh failure aborts with a message; loaded=false then skips applying
					// the partial data.
					if (cntFail > 10){
						GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
						loaded = false;
						break;
					}
				}
				// load data
			} else {
				GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
				loaded = false;
			}
			if (loaded){
				// Resets profile state, stops training, waits for the end of the frame and
				// destroys current entities before any new data is applied.
				Profile.gameVersion = 0;
				Profile.loaded = false;
				Training.Stop();
				yield return new WaitForEndOfFrame();
				PlayerEntities.destroyNow();
				// An unparsable or non-positive maxID leaves nextID unchanged, and nextID is then
				// raised to at least 1000. For example, "42" becomes 1000 and "5000" stays 5000.
				if (data.ContainsKey("maxID")){
					int val;
					int.TryParse(data["maxID"], out val);
					if (val > 0)
						EntityBase.nextID = val;
				}
				if (EntityBase.nextID < 1000)
					EntityBase.nextID = 1000;
				// These keys must be in Profile.keys, because the dictionary indexer throws for a
				// missing key.
				PlayerEntities.instance.serializedEntities = data["entities"];
				EntityStorageSeeds.Serialized							 			 = data["store_prod"];
				EntityStorageToolsAndProds.Serialized					 			 = data["store_tools"];
				Mobs.serializedQuests												 = data["mobs"];
				Terrains.SerializedObjects											 = data["terrains"];
				Sections.SerializedObjects 											 = data["sections"];
				PlayerItems.instance.serializedItems								 = data["items"];
				FBProc.serializedData 												 = data["FB"];
				Friends.SerializedData 												 = data["Friends"];
				Quests.serializedQuests												 = data["quests"];
				EntityCar.serializedCar 											 = data["car"];
				Player.instance.serializedProfile 									 = data["profile"];
				StoryList.serializedData 											 = data["story"];
				HiddenObjectProcessor.SerializedData 								 = data["ho"];
				FlowersProcessor.serialized 										 = data["flowers"];
				Gifts.serializedData												 = data["gift"];
				Language.doLoad(data["lang"]);
				
				StoryList.unSerialize();
				Player.Unserialize(); // then load other

			}
		}else{
			GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED"));
		}
		loading = false;
	}
	#endregion

#region loader load
	public static void Load (Friend pFriend)
	{
		if (!loading) 
		instance.StartCoroutine(instance.doLoad(pFriend));
	}
	
	public IEnumerator doLoad (Friend pFriend)
	{
		if (!loading) {
			Mage.instance.loader.gameObject.SetActive(true);
			Mage.instance.loader.show ();
			string vURI = string.Empty;
			// Saves the current profile before anything is replaced.
			yield return StartCoroutine(Profile.Save(true, true));
			loading = true;
			bool loaded = true;
			WWW ewww = null;
			
			if (Onliner.isOnline) {
				data.Clear ();
				// A friend's farm needs only these five files.
				var keys = new string[]{"entities", "mobs", "profile", "sections", "terrains"};
				uriloaded = false;
				// uriloaded is reset before the coroutine starts, so a true value left from an
				// earlier lookup cannot end the wait early.
				StartCoroutine(loadProfileURI(pFriend.FBid, false));
				while(!uriloaded)
					yield return null;
				vURI = profURI;
				if (vURI != string.Empty) {
					foreach (var str in keys) {
						var addr = fname (vURI, str);
						ewww = new WWW (addr);
						while (!ewww.isDone && string.IsNullOrEmpty (ewww.error))
							yield return null;
						// Text shorter than 10 characters counts as a failure, and the first
						// failure aborts the whole load.
						if (ewww == null || string.IsNullOrEmpty (ewww.text) || ewww.text.Length < 10) {
							Game.Log(str + " empty error:" + ewww.error + " by address [" + addr + "]");
							GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED") + " ..");
							loaded = false;
							break;
						} else {
							data.Add (str, ewww.text);
						}

					}
					// load data
				} else
					loaded = false;
				if (loaded) {
					yield return new WaitForEndOfFrame();
					// Marks the session as visiting pFriend rather than the player's own farm.
					Profile.MyFarm = false;
					Profile.curFriend = pFriend;
					// destroy my entities!
					PlayerEntities.destroyNow();
					FlowersProcessor.killAll();
					PlayerEntities.instance.serializedEntities   = data["entities"];
					Mobs.serializedQuests						 = data["mobs"];
					Terrains.SerializedObjects					 = data["terrains"];
					Sections.SerializedObjects 					 = data["sections"];

					// Mobs, terrains and sections are rebuilt first; entities load as an awaited
					// coroutine, and only then do post-loading, re-enabled input and the
					// game-loaded call run.
					Mobs.Unserialize();
					Terrains.instance.doLoadData(new JSONObject(Terrains.SerializedObjects));
					Sections.instance.loadData();
					yield return PlayerEntities.instance.StartCoroutine(Entities.LoadEntities(new JSONObject(PlayerEntities.instance.serializedEntities)));
					DragButton.instance.init("but_ico_home");
					Entities.postLoader(pFriend);
					Control.Enable();
					Game.doGameLoaded();
				}
				loading = false;
			} else {
				GUID.instance.message(Language.GetValue("INTERNET"), Language.GetValue("NOT_CONNECTED") + " ...");
				loading = false;
			}
			// Hides the loader whether or not the load succeeded.
			if (Mage.instance.loader.gameObject.activeSelf)
			Mage.instance.loader.hide ();
		}
	}
#endregion
#region network transfer profile

	public IEnumerator CheckTransfer(){
		// The lookup id is "tr" followed by the device's unique identifier.
		netProfID = "tr" + SystemInfo.deviceUniqueIdentifier.ToString();
		yield return StartCoroutine(loadProfileURI(netProfID, false));
		// The window appears only when the server returned a path; its two callbacks either load
		// that profile or discard the id.
		if (profURI != string.Empty) {
			GUID.instance.showLoadNetProfileWindow(loadNetworkProfile, reAuthorized);
		}
	}

	void loadNetworkProfile(){
		// Clearing the id after starting means a repeated callback starts nothing.
		if (netProfID != string.Empty){
			instance.StartCoroutine(instance.doLoadMyProfile(null, pID: netProfID));
			netProfID = string.Empty;
		}
	}

	void reAuthorized(){
		netProfID = string.Empty;
	}
#endregion
}
