/*
 * Counts down a special offer on its button and hides the button when time runs out; showOffer
 * opens the bank on the offered good.
 */
using UnityEngine;

public class SpecialOffer : MonoBehaviour
{
	public static SpecialOffer instance;

	public Specialbutton button;
	public string good = "rubies_2";
	public float duration = 3600f;

	private float endTime;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Time.time is scaled game time since start, so with the default 3600 the offer lasts an
		// hour of play after this object starts.
		endTime = Time.time + duration;
		button.textLabel.text = Language.GetValue("SPECIAL_OFFER");
	}

	void Update()
	{
		float left = endTime - Time.time;
		if (left <= 0f)
		{
			stopOffer();
			return;
		}
		button.timeLabel.text = Clocks.secToStr(left);
	}

	public static void showOffer()
	{
		GUID.instance.ShowBank(BankAssets.getGood(instance.good + BankAssets.suffix).item, true, "Special Offer");
	}

	public static void stopOffer()
	{
		if (instance == null)
			return;
		instance.button.gameObject.SetActive(false);
		instance.enabled = false;
	}
}
