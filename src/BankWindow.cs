using UnityEngine;

/// <summary>
/// The bank: a ruby tab and a coin tab, each listing its goods with their bonuses. item is the
/// currency whose goods are shown.
/// </summary>
public class BankWindow : MonoBehaviour
{
	public static string from = string.Empty;

	public string item = PlayerItems.rubyName;

	public UILabel label;
	public StoreButtonTween rubyTab;
	public StoreButtonTween coinTab;

	public string[] rubyGoods;
	public string[] coinGoods;

	public UILabel[] countLabels;
	public UILabel[] priceLabels;
	public BankBonus[] bonuses;
	/// <summary>
	/// Pressing a good asks the app store to buy it; only a paid answer credits it.
	/// </summary>
	public ButtonClick[] buyButtons;

	public void TabChange()
	{
		(item == PlayerItems.coinName ? coinTab : rubyTab).setStatus(true);
		changeGoods();
	}

	public void changeGoods()
	{
		bool coins = item == PlayerItems.coinName;
		string[] goods = coins ? coinGoods : rubyGoods;
		label.text = Language.GetValue(coins ? "BANK_COINS" : "BANK_RUBIES");
		for (int i = 0; i < countLabels.Length; i++)
		{
			virtualGood good = i < goods.Length ? BankAssets.getGood(goods[i] + BankAssets.suffix) : null;
			countLabels[i].transform.parent.gameObject.SetActive(good != null);
			if (good == null) continue;

			string sku = goods[i] + BankAssets.suffix;
			buyButtons[i].clickAction = () => AppStore.Purchase(sku, PlayerItems.purchase);
			countLabels[i].text = good.count.ToString();
			priceLabels[i].text = good.price.ToString();
			bool hasBonus = good.bonuses != null && good.bonuses.Length > 0;
			bonuses[i].gameObject.SetActive(hasBonus);
			if (hasBonus)
			{
				bonuses[i].init(good.bonuses[0]);
			}
		}
	}

	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			if (value)
				Control.Disable();
			ShowHideTweener.SetVisible(gameObject, value, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}
}
