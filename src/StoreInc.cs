/*
 * Shows what a storage building needs for its next capacity upgrade, with one IncItem row for each
 * required material. Each row compares the requirement with the player's stock and offers a ruby
 * purchase for the shortfall. Buying refreshes this window and any open repair window. Init must
 * set the storage before InitUI or visible is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class IncItem : MonoBehaviour
{
	public UISprite okIcon;
    public UILabel label;
    public UISprite sprite;
	public RubyButton ruby;
        
    public void init(string pName, int pCount)
    {
        // The shortfall is clamped at 0 and priced per unit with a floor of 1: needing 5 while
        // owning 2 at a unit price of 4 gives need 3 and price 12.
        int need = pCount - PlayerItems.itemCount(pName);

        int price = 0;
        if (need < 0) need = 0;
        else if (need > 0)
        {
            price = QuestTable.ItemPrice(pName, true) * need;
            if (price < 1) price = 1; // минимум обезъяны
        }
		// The tick shows when nothing is missing and the ruby button only when something is; the
		// label shows the full requirement, not the shortfall.
		NGUITools.SetActive(okIcon.gameObject, (price == 0));
        label.text = pCount.ToString();

        sprite.spriteName = pName;
        sprite.MakePixelPerfect();
		NGUITools.SetActive(ruby.gameObject, (price > 0));
		ruby.init(pName, need, price);
		// Removing before adding keeps exactly one handler when init runs again on the same row.
		ruby.ClickEvent -= rubyClick;
		ruby.ClickEvent += rubyClick;
			
	}
			
	void rubyClick()
	{
		if (Training.isEnabled(EnableAction.TOWNSHOP_BUY, string.Empty))
		{
			PlayerItems.AddItem(ruby.item, ruby.count, EntityStorageToolsAndProds.instance.gameObject, false, false);
			// Only InitUI sets instance, so it stays null until the window has been built once.
			if (StoreInc.instance != null && StoreInc.instance.visible)
			{
				StoreInc.instance.InitUI();
			}
			if (RepairWindow.instance != null && RepairWindow.instance.visible)
			{
				RepairWindow.instance.init(RepairWindow.instance.myEntity, null);
			}
			Training.changeState(EnableAction.TOWNSHOP_BUY, null);
		}
	}
}

public class StoreInc : MonoBehaviour
{
    public IncItemsContainer IncItems;
    public UILabel upToLabel;
    public UILabel capacityLabel;
	public UILabel comment;
    public StoreProgressBar storeProgress;
    
    public static StoreInc instance;

    public UISprite flagSprite;

    public UpIncButton upStorageButton;

    private EntityStorage currentStorage = null;
    
    public void Init(EntityStorage storage)
	{
		currentStorage = storage;
        upStorageButton.storage = currentStorage;
    }

    public void InitUI()
    {
        instance = this;
        // The container is sized to the material count before its items are fetched, and each
        // material then binds to the row at the same index.
        IncItems.numItems = currentStorage.needMaterials.Length;
        List<IncItem> incItems = IncItems.getItems();

        upToLabel.text = Language.GetValue("STOREUPTO", currentStorage.nextCapacity.ToString(),string.Empty);
        if (currentStorage.seedsStorage)
        {
            capacityLabel.text = Language.GetValue("GRANARY", PlayerItems.seedsCount.ToString() + " / " + currentStorage.capacity.ToString(), string.Empty);
        }
        else
        {
            capacityLabel.text = Language.GetValue("STORE", PlayerItems.toolsAndProdsCount.ToString() + " / " + currentStorage.capacity.ToString(), string.Empty);
        }

		comment.text = Language.GetValue("NEED_MATERIALS", string.Empty, string.Empty);
        int idx = 0;
		foreach (ItemPrice material in currentStorage.needMaterials)
        {
            incItems[idx++].init(material.typeName, material.count);
        }
    }

    public bool visible
    {
        get { return gameObject.activeSelf; }
        set
        {
			ShowHideTweener sht = GetComponent<ShowHideTweener>();
			if (value)
			{
				storeProgress.calcProgress(currentStorage);
				Control.Disable();
				gameObject.SetActive(true);
				InitUI();
				if (sht)
				{
					sht.Show ();
				}
			}
			else
			{
				if (sht)
				{
					sht.Hide ();
				}
				else
				{
					OnHide();
				}
			}
        }
    }

    private void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }
}
