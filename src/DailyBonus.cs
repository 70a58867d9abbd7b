using UnityEngine;

/// <summary>
/// The bonus paid once a day. Player.BonusDayNo counts the days taken in a row; GUID resets it
/// when a day was missed, and the reward grows with it up to the last day's.
/// </summary>
public class DailyBonus : MonoBehaviour
{
	public UILabel label;
	public UILabel text;
	public UILabel[] dayLabels;
	public UISprite[] dayIcons;
	public UISprite[] dayDone;
	public ButtonClick okButton;

	public string[] rewardItems = { "coin", "coin", "coin", "coin", "ruby" };
	public int[] rewardCounts = { 100, 200, 300, 400, 5 };

	void Awake()
	{
		okButton.clickAction = Take;
	}

	private static string Today
	{
		get { return System.DateTime.Now.ToString("yyyy-MM-dd"); }
	}

	private int RewardDay
	{
		get { return Mathf.Min(Player.BonusDayNo, rewardCounts.Length - 1); }
	}

	public void init()
	{
		int day = RewardDay;
		label.text = Language.GetValue("DAILY_BONUS");
		text.text = Language.GetValue("DAILY_BONUS_TEXT", (Player.BonusDayNo + 1).ToString());
		for (int i = 0; i < dayLabels.Length && i < rewardCounts.Length; i++)
		{
			dayLabels[i].text = rewardCounts[i].ToString();
			dayIcons[i].spriteName = rewardItems[i];
			dayIcons[i].MakePixelPerfect();
			dayDone[i].gameObject.SetActive(i < day);
		}
	}

	private void Take()
	{
		if (Player.lastBonusDay != Today)
		{
			int day = RewardDay;
			PlayerItems.AddItem(rewardItems[day], rewardCounts[day], null, false, true);
			Player.BonusDayNo = Player.BonusDayNo + 1;
			Player.lastBonusDay = Today;
			Profile.instance.SaveNow();
		}
		visible = false;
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
		Control.Enable();
	}
}
