using UnityEngine;

/// <summary>
/// The friends panel: the list of friends to visit or to hire for the open building.
/// </summary>
public class FriendsMenu : MonoBehaviour
{
	public FriendItemsContainer friendsContainer;

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener sh = GetComponent<ShowHideTweener>();
			if (value)
			{
				gameObject.SetActive(true);
				friendsContainer.init(true);
				if (sh)
				{
					sh.Show();
				}
				else
				{
					OnShow();
				}
			}
			else
			{
				if (sh)
				{
					sh.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}

	void OnShow()
	{
		Training.changeState(EnableAction.FRIENDS_OPEN);
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
