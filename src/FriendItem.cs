using UnityEngine;

/// <summary>
/// One friend in the friends panel. A click hires the friend for the open town shop or villa; the
/// VisitButton under it visits the friend's farm.
/// </summary>
public class FriendItem : MonoBehaviour
{
	public UISprite face;
	public UILabel nameLabel;
	public UILabel priceLabel;

	public Friend friend;

	public void init(Friend pFriend)
	{
		friend = pFriend;
		face.spriteName = friend.picture;
		nameLabel.text = friend.Name == "NAME_FERMER" ? Language.GetValue(friend.Name) : friend.Name;
		// A friend's first job is free; each job already held costs 25 rubies, as TownShop charges.
		priceLabel.text = friend.works > 0 ? (friend.works * 25).ToString() : Language.GetValue("FREE");
	}

	void OnClick()
	{
		Control.GUIClick = true;
		if (TownShop.instance != null && TownShop.instance.visible)
		{
			TownShop.instance.addWorker(friend);
		}
		else if (VillaWindow.instance != null && VillaWindow.instance.visible)
		{
			VillaWindow.instance.addWorker(friend, friend.works * 25);
		}
	}
}
