using UnityEngine;

/// <summary>
/// The casino building: a tap opens the slot-machine window. One spin a day is free, and the
/// first game of a player is steered by CasinoWindow until IsFirstGame is cleared.
/// </summary>
public class EntityCasino : EntityBase
{
	private const long FREE_GAME_PERIOD = 86400;

	public static EntityCasino instance;
	private static bool mIsFirstGame = true;

	/// <summary>
	/// The Clocks.time from which the next free spin may be taken.
	/// </summary>
	private static long nextFreeGameTime = 0;

	public GameObject freeSpinLabel;

	/// <summary>
	/// Clearing it uses the free spin up until FREE_GAME_PERIOD has passed.
	/// </summary>
	public static bool IsFreeGame
	{
		get { return nextFreeGameTime <= Clocks.time; }
		set
		{
			nextFreeGameTime = value ? 0 : Clocks.time + FREE_GAME_PERIOD;
			Sections.changed = true;
		}
	}

	public static bool IsFirstGame
	{
		get { return mIsFirstGame; }
		set
		{
			mIsFirstGame = value;
			Sections.changed = true;
		}
	}

	public override void AfterWake()
	{
		instance = this;
		WhoAmI = EntityTypes.BUILDING;
	}

	void Update()
	{
		if (IsFreeGame != freeSpinLabel.activeSelf)
			freeSpinLabel.SetActive(IsFreeGame);
	}

	public override void OnClick()
	{
		GUID.instance.casinoWindow.visible = true;
	}

	public override JSONObject Serialize()
	{
		JSONObject data = base.Serialize();
		if (data == null)
			return null;

		data.AddField("first", mIsFirstGame);
		data.AddField("free", nextFreeGameTime.ToString());
		return data;
	}

	public override void LoadParameters(JSONObject data)
	{
		base.LoadParameters(data);

		if (data.HasField("first"))
			mIsFirstGame = data.GetField("first").b;

		if (data.HasField("free"))
			nextFreeGameTime = long.Parse(data.GetField("free").str);
	}
}
