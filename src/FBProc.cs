/*
 * Keeps the Facebook quest stage and the player's own account in serializedData. unSerialize reads
 * the string and clears changed. LateUpdate writes the string again in any frame where changed is
 * set. The quest buttons pass a stage number to FBButtonPressed, and login goes through FB.Init
 * and FB.Login before it ends in onLogin. Each stage that advances pays reward rubies.
 */
using Facebook;
using UnityEngine;

public class FBProc : MonoBehaviour
{
	public static FBProc instance;
	public static string serializedData = string.Empty;
	public static bool changed;
	public static int questStage;

	public int reward = 5;
	public string pageURL = string.Empty;

	[System.NonSerialized] public Friend myAcc;

	void Awake()
	{
		instance = this;
	}

	public void unSerialize()
	{
		questStage = (int)FBQuestStage.NONE;
		myAcc = null;
		if (!string.IsNullOrEmpty(serializedData))
		{
			var data = new JSONObject(serializedData);
			if (data.HasField("stage"))
				questStage = (int)data.GetField("stage").n;
			if (data.HasField("acc"))
				myAcc = new Friend(data.GetField("acc"));
		}
		changed = false;
	}

	void LateUpdate()
	{
		if (!changed)
			return;
		changed = false;

		var data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("stage", questStage);
		if (myAcc != null)
			data.AddField("acc", myAcc.Serialize());
		serializedData = data.print();
	}

	public void login()
	{
		FB.Init(() => FB.Login("email", onLogin));
	}

	void onLogin(bool success)
	{
		if (!success)
		{
			Game.Log("facebook login failed");
			return;
		}
		// A new Friend is made only when no account is kept or a different Facebook user logged
		// in; otherwise the saved account stays as it is.
		if (myAcc == null || myAcc.FBid != FB.UserId)
			myAcc = new Friend(FB.UserId, string.Empty, string.Empty);
		changed = true;
		questDone(FBQuestStage.LOGIN);
	}

	public void FBButtonPressed(int pType)
	{
		switch ((FBQuestStage)pType)
		{
		case FBQuestStage.LOGIN:
			login();
			break;
		case FBQuestStage.LIKE:
			Application.OpenURL(pageURL);
			// The LIKE stage counts as done as soon as the page is opened.
			questDone(FBQuestStage.LIKE);
			break;
		case FBQuestStage.INVITE:
			inviteFriends(string.Empty);
			break;
		}
	}

	void questDone(FBQuestStage pStage)
	{
		// Stages are taken in order: a stage pays once, and only when questStage is exactly one
		// below its number; a repeated or skipped stage returns here.
		if (questStage != (int)pStage - 1)
			return;
		questStage = (int)pStage;
		changed = true;
		PlayerItems.AddItem(PlayerItems.rubyName, reward, null, false, true);
		// Refreshes an open quest window so it shows the new stage.
		if (FBQuestWindow.instance != null && FBQuestWindow.instance.visible)
			FBQuestWindow.instance.Init();
	}

	public void hideQuestWindow()
	{
		FBQuestWindow.instance.visible = false;
	}

	public void inviteFriends(string pMessage)
	{
		Game.Log("invite friends " + pMessage);
		GUID.instance.friendsWindow.visible = true;
		questDone(FBQuestStage.INVITE);
	}
}
