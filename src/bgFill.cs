/// <summary>
/// The black full-screen fill behind tutorial slides and some windows.
/// </summary>
public static class bgFill
{
	/// <summary>
	/// Removes the fill and gives the GUI buttons back, whatever step left it on.
	/// </summary>
	public static void enableEl()
	{
		GUID.instance.BgFill.gameObject.SetActive(false);
		GUID.instance.blackScreen = false;
	}
}
