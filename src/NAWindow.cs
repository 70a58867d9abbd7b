using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Says what the player lacks and offers the way out: missing goods are bought for rubies in the
/// rows, missing coins or rubies send the player to the bank. GUID opens and closes it and
/// switches Control.
/// </summary>
public class NAWindow : MonoBehaviour
{
	public UILabel label;
	public UILabel text;
	public UILabel buttonLabel;
	public ButtonClick button;
	public IncItemsContainer Items;

	private string bankItem;
	private string textKey;
	private string textParam = string.Empty;
	private List<string> needNames = new List<string>();
	private List<int> needCounts = new List<int>();

	void Awake()
	{
		button.clickAction = OnButton;
	}

	public void init(ItemPrice[] items, EntityBase es, string pState)
	{
		Clear("NOT_ENOUGHT_ITEMS", Language.GetValue(es.name));
		foreach (ItemPrice it in items)
		{
			Need(it.typeName, it.count);
		}
		Fill();
	}

	public void init(closedTerrain terr)
	{
		Clear("NOT_ENOUGHT_TERRAIN", string.Empty);
		foreach (ItemPrice it in terr.price)
		{
			Need(it.typeName, it.count);
		}
		Fill();
	}

	public void init(EntityBase ent)
	{
		Clear("NOT_ENOUGHT_COINS", Language.GetValue(ent.name));
		Fill();
		bankItem = PlayerItems.coinName;
		buttonLabel.text = Language.GetValue("TO_BANK");
	}

	public void init(EntityTypes pType, EntityBase pEntity)
	{
		Clear("NOT_ENOUGHT_MATERIALS", Language.GetValue(pEntity.name));
		EntityStorage storage = pEntity as EntityStorage;
		if (pType == EntityTypes.STORAGE && storage != null)
		{
			foreach (ItemPrice it in storage.needMaterials)
			{
				Need(it.typeName, it.count);
			}
		}
		Fill();
	}

	public void init(QuestType quest, bool isShop, bool isTrain)
	{
		Clear(isTrain ? "NOT_ENOUGHT_TRAIN" : (isShop ? "NOT_ENOUGHT_SHOP" : "NOT_ENOUGHT_QUEST"), quest.localeName());
		foreach (QuestItem it in quest.requiredItems)
		{
			Need(it.itemName, it.count);
		}
		Fill();
	}

	public void initRoom(EntityBase ent, EntityBase yard)
	{
		Clear("NOT_ENOUGHT_ROOM", Language.GetValue(ent.name));
		Fill();
		text.text = Language.GetValue(textKey, Language.GetValue(ent.name), Language.GetValue(yard.name));
	}

	private void Clear(string pTextKey, string pParam)
	{
		textKey = pTextKey;
		textParam = pParam;
		needNames.Clear();
		needCounts.Clear();
	}

	private void Need(string pName, int pCount)
	{
		needNames.Add(pName);
		needCounts.Add(pCount);
	}

	/// <summary>
	/// Goods get a row each. Coins and rubies get no row: when they are short, the button leads to
	/// the bank for them.
	/// </summary>
	private void Fill()
	{
		bankItem = null;
		List<int> rows = new List<int>();
		for (int i = 0; i < needNames.Count; i++)
		{
			string itemName = needNames[i];
			if (itemName == PlayerItems.coinName || itemName == PlayerItems.rubyName)
			{
				if (PlayerItems.itemCount(itemName) < needCounts[i] && bankItem == null)
				{
					bankItem = itemName;
				}
			}
			else if (itemName != PlayerItems.experienceName)
			{
				rows.Add(i);
			}
		}

		Items.numItems = rows.Count;
		List<IncItem> its = Items.getItems();
		for (int i = 0; i < rows.Count; i++)
		{
			its[i].init(needNames[rows[i]], needCounts[rows[i]]);
			its[i].ruby.ClickEvent -= Fill;
			its[i].ruby.ClickEvent += Fill;
		}

		label.text = Language.GetValue("NOT_ENOUGHT");
		if (bankItem != null && rows.Count == 0)
		{
			text.text = Language.GetValue(bankItem == PlayerItems.coinName ? "NOT_ENOUGHT_COINS" : "NOT_ENOUGHT_RUBIES", textParam);
		}
		else
		{
			text.text = Language.GetValue(textKey, textParam);
		}
		buttonLabel.text = Language.GetValue(bankItem != null ? "TO_BANK" : "OK");
	}

	private void OnButton()
	{
		// The bank opens once this window's hide tween is over, as notEnoughtDelay waits.
		if (bankItem != null)
		{
			GUID.instance.StartCoroutine(GUID.instance.notEnoughtDelay(bankItem, 0, "Not Enought"));
		}
		GUID.instance.closeNAW();
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
