// Stand-in for the app store's billing (in-app purchases): no store is reached. A purchase is
// answered unpaid unless a test's own call has set Paid.
public static class AppStore
{
	public static bool Paid { get; set; }

	/// <summary>
	/// Asks the store to buy sku; onPaid runs only when the store answers paid.
	/// </summary>
	public static void Purchase(string sku, System.Action<string> onPaid)
	{
		if (Paid)
			onPaid(sku);
	}
}
