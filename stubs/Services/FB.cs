// Stand-in for Facebook.FB (Facebook SDK sign-in): starts logged out; only a test sets IsLoggedIn.
namespace Facebook
{
	public static class FB
	{
		public static bool IsLoggedIn { get; set; }
		public static string UserId { get; set; } = "";

		public static void Init(System.Action onInitComplete)
		{
			onInitComplete();
		}

		public static void Login(string scope, System.Action<bool> callback)
		{
			callback(IsLoggedIn);
		}
	}
}
