using UnityEngine;

/// <summary>
/// A worker slot of the town shop or villa window: a plus button while empty, the worker's face
/// and name once filled. Clicking an empty slot opens the friends panel to hire someone.
/// </summary>
public class SocialItem : MonoBehaviour
{
	public UISprite Face;
	public UILabel Name;
	public GameObject plus;

	public string workerID;

	public void Active(bool pActive)
	{
		NGUITools.SetActive(gameObject, pActive);
	}

	public void setEmpty()
	{
		workerID = null;
		plus.SetActive(true);
		Face.gameObject.SetActive(false);
		Name.gameObject.SetActive(false);
	}

	/// <summary>
	/// A null id only clears the slot's look.
	/// </summary>
	public void setFull(string pID)
	{
		workerID = pID;
		bool full = pID != null;
		plus.SetActive(!full);
		Face.gameObject.SetActive(full);
		Name.gameObject.SetActive(full);
	}

	public void OnClick()
	{
		Control.GUIClick = true;
		if (workerID == null && !GUID.instance.friendsMenu.visible)
		{
			GUID.instance.callFriends(true);
		}
	}
}
