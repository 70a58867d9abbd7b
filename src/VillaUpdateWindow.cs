/*
 * Upgrade panel for a villa. init fills the labels for the next level and sets up the
 * required-item slots. When a slot's item is dropped, UpdateItems calls LevelUp, which pays and
 * moves the villa to the next state. The visible property turns dropping on when the panel shows
 * and cancels any drag when it hides. init must run before LevelUp, because LevelUp uses the
 * next-state index that init stores.
 */
using UnityEngine;

public class VillaUpdateWindow : MonoBehaviour
{
    // Controls
    public UISprite entityIcon;
    public StaticMovieClipBehaviour entityClip;
    public UILabel inhabitantsCount;
    public UILabel entityProfit;
    public UILabel time;

    // Variables
    public static VillaUpdateWindow instance;
    public EntityVilla myEntity;
    /// <summary>
    /// Index into myEntity.states of the level being offered; set by init.
    /// </summary>
    int nextStateIndex;
    public UpdateItems[] updateItems = new UpdateItems[MAX_UPDATE_ITEMS_COUNT];

    #region Const
    const int MAX_UPDATE_ITEMS_COUNT = 3;
    #endregion Const

    public void Awake()
    {
        instance = this;
    }

    // Calls when player level up level of building
    public void LevelUp()
    {
        // Getting the next state name and EntityStateType
        string nextStateName = myEntity.states[nextStateIndex].name;
        // The state is looked up by name to get its requiredItems for the check and the payment.
        EntityStateType nextState = myEntity.GetStateByName(nextStateName);

        // If player has enought items to upgrade building
        if (PlayerItems.Enought(nextState.requiredItems))
        {
            // Spending the resources on the upgrade
            PlayerItems.pay(nextState.requiredItems, myEntity.gameObject);

            // Changing the state of this building.
            myEntity.ChangeState(nextStateName);
            // Refreshing the window of entity
            Sections.changed = true;
        }
        else
        {
            // When items are short, the shortage dialog gets the items, the villa and the target
            // state.
            GUID.instance.notEnought(nextState.requiredItems, myEntity, nextStateName);
        }
    }

    #region Work with drop buttons

    /// <summary>
    /// Turns every slot's collider on or off and locks dragging when disabled, so items can only be
    /// dragged while the panel is open.
    /// </summary>
    void EnableDrop(bool enable)
    {
        for (int i = 0; i < updateItems.Length; i++)
        {
            updateItems[i].collider.enabled = enable;
            updateItems[i].lockDrag = !enable;
        }
    }

    void ResetDrop()
    {
        for (int i = 0; i < updateItems.Length; i++)
        {
            // Any item still being dragged is put back before drops are disabled.
            if (updateItems[i].mIsDragging)
                updateItems[i].Hide(true);
        }
        EnableDrop(false);
    }

	public void init(EntityVilla pEntity)
    {
		// Init parameters of window (description, profit, time and progress)
		myEntity = pEntity;
        int lvl = pEntity.GetLevel;
        // Profit shows the next level as a rounded percent, e.g. a profit of 0.15 shows "+15%".
        entityProfit.text = string.Format("+{0}%", Mathf.Round(EntityVilla.GetProfit(lvl + 1) * 100));
		
		entityClip.swf=pEntity.player.AnimationFile();
        // The clip shows the next level's fence, e.g. name "villa" at level 2 gives
        // "villa_fence3".
        entityClip.symbolName=pEntity.name+"_fence"+(lvl+1).ToString();
		entityClip.Awake ();
		
        inhabitantsCount.text = EntityVilla.GetMaxInhabitantsSlots(lvl + 1).ToString();
        // Next level index
        nextStateIndex = pEntity.currentState.StateIndex(pEntity.states) + 1;
        // On the last level the index equals the state count, so the time and item slots are left
        // as they were.
        if (nextStateIndex < pEntity.states.Length)
        {
            // Time of leveling
            time.text = Clocks.secToStr(pEntity.states[nextStateIndex].timer);
            // Info about resources for leveling building; only the slots in use are shown
            for (int i = 0; i < updateItems.Length; i++)
                updateItems[i].gameObject.SetActive(i < pEntity.states[nextStateIndex].requiredItems.Length);
            // Slots without a required item are hidden, e.g. two items show slots 0 and 1; the
            // break keeps extra items past the 3 slots from overrunning.
            for (int i = 0; i < pEntity.states[nextStateIndex].requiredItems.Length; i++)
            {
				if (i >= MAX_UPDATE_ITEMS_COUNT )	break;
                updateItems[i].Init(pEntity.states[nextStateIndex].requiredItems[i].typeName, pEntity.states[nextStateIndex].requiredItems[i].count);
            }
        }

    }

    // Turn on drag for resources
    void Prepare()
    {
        EnableDrop(true);
    }
    #endregion Work with drop buttons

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
                gameObject.SetActive(true);
                // Dropping is turned on before the tween starts, so slots work during the show
                // animation.
                Prepare();
                if (tweener)
                {
                    tweener.Show();
                }
            }
            else
            {
                // Drag is reset before hiding so no item stays in the drag root after the panel
                // goes.
                ResetDrop();
                if (tweener)
                {
                    tweener.Hide();
                }
                else
                {
                    OnHide();
                }
            }
        }
    }

    private void OnShow()
    {
    }

    /// <summary>
    /// Reached directly or through the tweener's OnHide message; it deactivates the panel and gives
    /// input back to Control.
    /// </summary>
    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }

}
