using UnityEngine;

/// <summary>
/// Rules of the slot machine: the price of a spin, the prize of a line, and the line and prize
/// that a steered spin makes win.
/// </summary>
public static class CasinoGameLogic
{
	public const int SPIN_PRICE = 50;
	private const int LINES_COUNT = 3;

	/// <summary>
	/// Spins without a win in a row; CasinoWindow counts it.
	/// </summary>
	public static int looseCount = 0;

	/// <summary>
	/// Spins started since the game was launched.
	/// </summary>
	public static int SpinsInSession = 0;

	/// <summary>
	/// The prize that SetSlotWin puts on the winning line of the current spin.
	/// </summary>
	public static CasinoStuff.STUFF_TYPE WinStuff { get; private set; }

	private static int randomLineIndex = -1;

	/// <summary>
	/// A paid spin takes SPIN_PRICE coins; without them the bank opens and the spin does not start.
	/// </summary>
	public static bool MakeSpin(bool isFree)
	{
		if (!isFree && !PlayerItems.RemoveItem(PlayerItems.coinName, SPIN_PRICE, null, "Casino"))
		{
			GUID.instance.notEnought(PlayerItems.coinName, SPIN_PRICE - PlayerItems.itemCount(PlayerItems.coinName), "Casino");
			return false;
		}

		SpinsInSession++;
		return true;
	}

	/// <summary>
	/// A line of equal prizes pays its prize and returns it; any other line returns NOTHING.
	/// </summary>
	public static CasinoStuff.STUFF_TYPE CheckStuffLine(CasinoStuff[] line)
	{
		CasinoStuff.STUFF_TYPE prize = line[0].StuffType;

		if (prize == CasinoStuff.STUFF_TYPE.NOTHING || prize == CasinoStuff.STUFF_TYPE.COIN_0)
			return CasinoStuff.STUFF_TYPE.NOTHING;

		for (int i = 1; i < line.Length; i++)
		{
			if (line[i].StuffType != prize)
				return CasinoStuff.STUFF_TYPE.NOTHING;
		}

		PayPrize(prize);
		return prize;
	}

	public static int GetRandomLineIndex()
	{
		if (randomLineIndex < 0)
			UpdateRandomLineIndex();

		return randomLineIndex;
	}

	/// <summary>
	/// Chooses the line and the prize for the next steered spin.
	/// </summary>
	public static void UpdateRandomLineIndex()
	{
		randomLineIndex = Random.Range(0, LINES_COUNT);
		WinStuff = CasinoStuff.GetRandomStuff(1);
	}

	private static void PayPrize(CasinoStuff.STUFF_TYPE prize)
	{
		switch (prize)
		{
			case CasinoStuff.STUFF_TYPE.COIN_1:
				PlayerItems.AddItem(PlayerItems.coinName, 100, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.COIN_2:
				PlayerItems.AddItem(PlayerItems.coinName, 250, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.COIN_3:
				PlayerItems.AddItem(PlayerItems.coinName, 500, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.EXPERIENCE_1:
				PlayerItems.AddItem(PlayerItems.experienceName, 10, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.EXPERIENCE_2:
				PlayerItems.AddItem(PlayerItems.experienceName, 30, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.RUBY_1:
				PlayerItems.AddItem(PlayerItems.rubyName, 1, null, false, true);
				break;
			case CasinoStuff.STUFF_TYPE.RUBY_2:
				PlayerItems.AddItem(PlayerItems.rubyName, 3, null, false, true);
				break;
		}
	}
}
