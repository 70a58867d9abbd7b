/*
 * Shows the player's items for one storage building as a scrolling grid split into product, seed
 * and tool categories. Init must supply the storage before visible is set to true, since the
 * setter reads it. Showing the window picks the page from the storage kind, fills the labels and
 * progress bar, disables Control and rebuilds the grid through changePage. Hiding runs the tweener
 * when there is one, and otherwise turns the window off and re-enables Control at once.
 */
using System;
using UnityEngine;

public class Store : MonoBehaviour
{
    public static Store instance;
    private UIGrid itemsGrid;
	public GameObject itemPrefab;

    public UILabel storeLabel;
    public UILabel upLabel;

    public StoreProgressBar storeProgress;
    public UpgradeButton upgradeButton;
    public GameObject itemsPanel;

	/// <summary>
	/// Starts at PRODUCT, so Awake highlights the product tab before any storage is known.
	/// </summary>
	private ItemCategory currentPage = ItemCategory.PRODUCT;

	private EntityStorage currentStorage;
    private StoreTab[] tabs;
    private float defaultPosY;
    private float defaultClippingY;

	/// <summary>
	/// Seed storage opens on the SEED page and any other storage on PRODUCT; both branches
	/// deactivate every tab.
	/// </summary>
	private void OnSetVisible()
	{
		if (currentStorage.seedsStorage)
		{
			currentPage = ItemCategory.SEED;
			for (int tab = 0; tab < tabs.Length; ++tab)
			{
				tabs[tab].gameObject.SetActive(false);
			}
		}
		else
		{
			currentPage = ItemCategory.PRODUCT;
			for (int tab = 0; tab < tabs.Length; ++tab)
			{
				tabs[tab].gameObject.SetActive(false);
			}
		}
	}
	
	public void Init(EntityStorage storage)
	{
		currentStorage = storage;
		upgradeButton.storage = currentStorage;
	}
	
    void Awake()
    {
        instance = this;
        tabs = GetComponentsInChildren<StoreTab>();
        foreach (StoreTab tb in tabs)
        {
			if (tb.pageName == currentPage)
			{
				StoreButtonTween bt = tb.gameObject.GetComponent<StoreButtonTween>();
				if (bt != null)
				{
					bt.setStatus(true);
				}
				else
				{
					Debug.Log("ButtonTween not found");
				}
			}
        }
        // Recorded once so ResetCurrentTab can return the scrolled panel to its starting offset.
        defaultPosY = itemsPanel.transform.localPosition.y;
        defaultClippingY = itemsPanel.GetComponent<UIPanel>().clipRange.y;
    }

    public bool visible
    {
        get { return gameObject.activeSelf; }
        set
        {
			ShowHideTweener sht = GetComponent<ShowHideTweener>();
			if (value)
			{
				gameObject.SetActive(true);
				OnSetVisible();
				if (currentStorage.seedsStorage)
				{
					storeLabel.text = Language.GetValue("GRANARY", PlayerItems.seedsCount.ToString() + " / " + currentStorage.capacity.ToString(), string.Empty);
					upLabel.text = Language.GetValue("GRANARYUP", string.Empty, string.Empty);
				}
				else
				{
					storeLabel.text = Language.GetValue("STORE", PlayerItems.toolsAndProdsCount.ToString() + " / " + currentStorage.capacity.ToString(), string.Empty);
					upLabel.text = Language.GetValue("STOREUP", string.Empty, string.Empty);
				}
				storeProgress.calcProgress(currentStorage);
				Control.Disable();
				if (sht)
				{
					sht.Show ();
				}
				changePage(currentPage);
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

    private StoreItem[] getStoreItems()
    {
        if (itemsGrid == null)
        {
            itemsGrid = GetComponentInChildren<UIGrid>();
        }
        // The grid is looked up lazily, and changePage relies on this call running before it uses
        // itemsGrid.
        return itemsGrid.GetComponentsInChildren<StoreItem>();
    }

    private void ResetCurrentTab()
    {
        itemsPanel.transform.localPosition = new Vector3(itemsPanel.transform.localPosition.x, defaultPosY, itemsPanel.transform.localPosition.z);
        UIPanel panel = itemsPanel.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(panel.clipRange.x, defaultClippingY, panel.clipRange.z, panel.clipRange.w);
        SpringPanel spring = panel.GetComponent<SpringPanel>();
        if (spring != null)
        {
            // Stops any spring animation so it does not pull the panel away from the reset
            // position.
            spring.enabled = false;
        }
    }

    public void changePage(ItemCategory pPage)
    {
        ResetCurrentTab();
        // The product page also lists TOOL items.
        bool withTools = pPage == ItemCategory.PRODUCT;
        int idx = 0;
        StoreItem item;
        StoreItem[] items = getStoreItems();
        if (currentPage != pPage)
        {
            itemsGrid.Reposition();
        }
		currentPage = pPage;
        GameObject itemGO;

        Vector3 pos = new Vector3(0, 0, 0);
        string[] keys = PlayerItems.instance.itemsKeys();
        foreach (string key in keys)
        {
            ItemType type = Items.GetItemType(key);
			if (type != null && (type.category == pPage || withTools && type.category == ItemCategory.TOOL))
            {
                // Existing grid children are reused in order, and new ones come from the prefab
                // only when matching items outnumber them: with 5 children and 7 matches, children
                // 0 to 4 are reused and 2 are created.
                if (idx < items.Length) item = items[idx];
                else
                {
                    itemGO = (GameObject)UnityEngine.Object.Instantiate(itemPrefab.gameObject);
                    item = (StoreItem)itemGO.GetComponent("StoreItem");
                }
                
                item.name = idx.ToString();
                item.gameObject.transform.parent = itemsGrid.transform;
                item.gameObject.transform.localPosition = pos;
                item.gameObject.transform.localScale = new Vector3(1, 1, 1);
                
                // Each item fills in its own display for the key and count in a coroutine run on
                // this window.
                StartCoroutine(item.type(key, PlayerItems.itemCount(key)));
                ++idx;
            }
        }

        // Surplus children from a longer earlier list are removed: with 5 children and 3 matches,
        // children 3 and 4 go. Detaching them first keeps them out of the grid layout, since
        // Destroy only takes effect later in the frame.
        while (idx < items.Length)
        {
            itemGO = items[idx++].gameObject;
            itemGO.transform.parent = null;
            UnityEngine.Object.Destroy(itemGO);
        }
        itemsGrid.repositionNow = true;
    }

    private void OnHide()
    {
			gameObject.SetActive(false);
			Control.Enable();
    }
}
