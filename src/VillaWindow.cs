/*
 * Window for a villa that shows its level, its profit and the inhabitant slots, and lets friends
 * be assigned as workers. init fills the labels and decides whether the upgrade button shows. The
 * visible property disables world input, fills the slots through prepare and plays the show tween.
 * Hiding is allowed only when training permits it; otherwise the window is shown again. addWorker
 * puts one friend into the first free slot, charging rubies when the friend already works, and
 * then redraws the slots.
 */
using UnityEngine;

// Window for inspecting buildings or remove friends from buildings
public class VillaWindow : MonoBehaviour
{

    public UISprite entityIcon;
    public StaticMovieClipBehaviour entityClip;
    public UILabel entityLevel;
    public UILabel entityProfit;
    public VillaUpdateWindow updateWindow;
    public UILabel villaNameLabel;

    public SocialItem[] SocialItems;

    public static VillaWindow instance;
    public EntityVilla myEntity;
    public OpenVillaUpdateWindow updateButton;

    public void Awake()
    {
        instance = this;
    }

    public void init(EntityVilla pEntity, bool showUpgradeButton = true)
    {
        // Unlike the upgrade window, the clip here uses the current level, e.g. "villa_fence2" at
        // level 2.
        entityClip.symbolName = pEntity.name + "_fence" + pEntity.GetLevel;
        entityClip.swf = pEntity.player.AnimationFile();
        entityClip.Awake();
        myEntity = pEntity;
        villaNameLabel.text = Language.GetValue(myEntity.name);
        entityLevel.text = pEntity.GetLevel.ToString();
        entityProfit.text = string.Format("+{0}%", Mathf.Round(EntityVilla.GetProfit(pEntity.GetLevel) * 100));
        updateButton.label.text = Language.GetValue("UPGRADE");
		// hide the upgrade button when there is no next state
        if (pEntity.currentState.StateIndex(pEntity.states) + 1 >= pEntity.states.Length || !showUpgradeButton)
        {
            updateButton.gameObject.SetActive(false);
        }
        else
        {
            updateButton.gameObject.SetActive(true);
        }
    }

    void OnClick()
    {
        visible = false;
    }

    public void OpenVillaUpdateWindow()
    {
        // Disable window
        updateWindow.init(myEntity);
        updateWindow.visible = true;
        // Only the parts of this window are hidden, with no OnHide, so it stays active and Control
        // stays disabled while the upgrade panel is open.
        GetComponent<ShowHideTweener>().InstantHide();
    }

    private void prepare()
    {
        // Prepare slots
        for (int i = 0; i < SocialItems.Length; i++)
        {
            // Slots up to the level's maximum are active, and the rest are turned off.
            if (i < EntityVilla.GetMaxInhabitantsSlots(myEntity.GetLevel))
            {
                SocialItems[i].Active(true);
                // An empty string marks a free slot; myMobs is read at the same index as workerIDs
                // for face and name.
                if (myEntity.workerIDs[i] == string.Empty)
                {
                    // Enable empty button (+)
                    SocialItems[i].setEmpty();
                }
                else
                {
                    // If slot with friend
                    // Enable face for slot (image of friend)
                    SocialItems[i].setFull(myEntity.workerIDs[i]);
                    // Change image to friend
                    SocialItems[i].Face.spriteName = myEntity.myMobs[i].name + "_small";
                    // The face is sized to its sprite after the sprite name changes.
                    SocialItems[i].Face.MakePixelPerfect();
                    // Change the name 
                    SocialItems[i].Name.text = Language.GetValue("NAME_" + myEntity.myMobs[i].name);
                }
            }
            else
            {
                // Disable the button of inhabitant
                SocialItems[i].Active(false);
            }
        }
    }

    /// <summary>
    /// Returns the count of the first lastSet entry whose type matches, or 0 when none does.
    /// </summary>
    public int inSlotCount(string itemName)
    {
        for (int i = 0; i < myEntity.lastSet.Count; i++)
		{
			if (myEntity.lastSet[i].typeName == itemName)
			{
				return myEntity.lastSet[i].count;
			}
		}
		return 0;
    }

    /// <summary>
    /// True when every slot allowed at this level has a worker; a level with 0 slots is always
    /// ready.
    /// </summary>
    public bool isReady()
    {
        int maxSlots = EntityVilla.GetMaxInhabitantsSlots(myEntity.GetLevel);
        for (int i = 0; i < maxSlots; i++)
        {
            if (myEntity.workerIDs[i] == string.Empty) {
                return false;
            }
        }
        return true;
    }

    public GameObject getShop()
    {
        if (myEntity != null)
            return myEntity.gameObject;
        else
            return null;
    }

    public bool visible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            ShowHideTweener tweener = GetComponent<ShowHideTweener>();

            if (value)
            {
                // World input is disabled before activation, and OnHide enables it again.
                Control.Disable();
                gameObject.SetActive(true);
                prepare();
                if (tweener)
                {
                    tweener.Show();
                }
            }
            else
            {
                // Training can block closing; then the else sets visible to true again, which
                // refreshes the slots and keeps the window open.
                if(Training.isEnabled(EnableAction.TOWNSHOP_HIDE, string.Empty))
                {
                    if(GUID.instance.friendsMenu.visible) FriendsDragButton.instance.doClosePanel();
                    if(Control.instance.timerBar.gameObject.activeSelf) Control.instance.timerBar.close();
                    // The friends panel, timer bar and upgrade panel close with this window.
                    updateWindow.visible = false;
                    if (tweener)
                    {
                        tweener.Hide();
                    }
                    else
                    {
                        OnHide();
                    }
                } else visible = true;
            }
        }
    }

    private void OnShow() {
        // Tells training the window has finished showing.
        Training.changeState(EnableAction.TOWNSHOP_SHOW, null);
    }

    private void OnHide() {
        gameObject.SetActive(false);
        Control.Enable();
    }

    public void addWorker(Friend friend, int price, bool realFriend = true)
    {
        // A full villa takes no worker and skips the slot redraw.
        if (isReady()) { return; }
		Training.changeState(EnableAction.TOWNSHOP_ADDWORKER, null);
        for (int i = 0; i < myEntity.workNum; i++)
        {
            if (myEntity.workerIDs[i] == string.Empty)
            {
                try
                {
                    // Analytics logging is wrapped so a failure there only writes an error and
                    // does not stop the assignment.
                    NerdFlurry.log("Social - Assign Friend", NerdFlurry.str("Building ID", name) + NerdFlurry.userCoins() + NerdFlurry.userRubies() + NerdFlurry.totalTime() + NerdFlurry.levTime(), false);
                }
                catch
                {
                    Debug.LogError("error log assign friend");
                }

                // A friend who already works somewhere costs price rubies. A first assignment is
                // free. Without the rubies nobody is hired and the bank opens on rubies.
                if (friend.works > 0 && !PlayerItems.RemoveItem("ruby", price, gameObject, "add worker"))
                {
                    GUID.instance.notEnought("ruby", price, "add worker");
                    return;
                }

                if (realFriend)
                {
                    friend.works++;
                    myEntity.workerIDs[i] = friend.FBid;
                }
                else
                {
                    EntityVilla.totalFakeInhabitants++;
                    myEntity.workerIDs[i] = "0";
                }

                Mobs.levelUpEvent();
                Sections.changed = true;
                // Only the first free slot is filled per call.
                break;
            }
        }
        // Slots are redrawn and the friends list closed even if the loop found no free slot.
        prepare();
        GUID.instance.callFriends(false);
    }

    /// <summary>
    /// Calls setFull(null) on every inhabitant slot, whatever its state.
    /// </summary>
    public void resetWorkers()
    {
        for (int i = 0; i < SocialItems.Length; i++)
        {
            SocialItems[i].setFull(null);
        }
    }
}
