namespace GARVONO
{
	/// <summary>
	/// Receives the results of the SDK's calls; Error is empty on success.
	/// </summary>
	public interface JALMEVIOCoreSDKInterface
	{
		void HealthCheckCallback(JALMEVIOCoreSDKResult result);
		void LoginCallback(JALMEVIOCoreSDKResult result);
		void LoginAsGuestCallback(JALMEVIOCoreSDKResult result);
		void SignupCallback(JALMEVIOCoreSDKResult result);
		void BindingAccountCallback(JALMEVIOCoreSDKResult result);
		void FacebookLoginCallback(JALMEVIOCoreSDKResult result);
	}

	/// <summary>
	/// A screen that shows the platform's account popups.
	/// </summary>
	public interface GARVONOInterface { }

	/// <summary>
	/// The result of an SDK call: Error "" on success and Message the server's answer; otherwise
	/// "sdk-error", "network-error", "servcie-unavailable-error", "platform-error" or "fb-error" and Message
	/// what went wrong.
	/// </summary>
	public class JALMEVIOCoreSDKResult
	{
		public string Error { get; set; } = string.Empty;
		public string Message { get; set; } = string.Empty;
		public string JsonStr { get; set; } = string.Empty;
		public string UserName { get; set; } = string.Empty;
		public string Password { get; set; } = string.Empty;
	}

	public enum GARVONOStatus { Logout, GuestAccount, MemberAccount }

	public enum JALMEVIOAuthenState { OK, EMPTY, NOT_MATCH_LENGTH, WRONG_EMAIL_FORMAT }

	/// <summary>
	/// A push notification's scene, waiting for the title to act on it.
	/// </summary>
	public class JALMEVIONotificationScript
	{
		public static string PushSceneName = string.Empty;
		/// <summary>True once the title has acted on the pending push scene.</summary>
		public static bool IsSetNextScene { get; set; }
	}
}
