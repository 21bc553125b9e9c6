// Stand-in for the Facebook login service: it gives the device's Facebook user when the host has set one.
namespace GARVONO
{
	public static class FacebookLogin
	{
		/// <summary>The host's call: the Facebook user signed in on this device, or null.</summary>
		public static string UserId { get; set; }
		public static string AccessToken { get; set; }

		public static void Reset() { UserId = null; AccessToken = null; }

		/// <summary>Asks the user to log in; false when the device gave nothing.</summary>
		public static bool Login(out string userId, out string accessToken)
		{
			userId = UserId;
			accessToken = AccessToken;
			return !string.IsNullOrEmpty(userId);
		}
	}
}
