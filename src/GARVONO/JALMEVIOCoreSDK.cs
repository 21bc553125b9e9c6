/*
 * Each public action either fails a local check and reports an "sdk-error" at once through its
 * CoreSDKDelegate callback, or sends a form through Post, whose Request coroutine hands ToResult's
 * reading of the reply to the action's handler. An empty Error marks success, and only then do
 * handlers update this GameObject's JALMEVIODataObject and the "crv", "avo", "playNow" and "mbxfb"
 * keys, calling the delegate last. CurrentStatus and the parameterless Login read those keys back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GARVONO
{
	/// <summary>
	/// The publisher SDK's core: signs the player in to the platform and reports each result to
	/// CoreSDKDelegate. Requests go to EvraNexAPIClient.USING_PLATFORM_URL with the request token of
	/// JALMEVIOCryptoEncoder; the account is kept for the next start in PlayerPrefs, encrypted.
	/// </summary>
	public class JALMEVIOCoreSDK : MonoBehaviour
	{
		public JALMEVIOCoreSDKInterface CoreSDKDelegate;
		public string Lang = string.Empty;

		private readonly JALMEVIOCryptoEncoder encoder = new JALMEVIOCryptoEncoder();
		private readonly JALMEVIOAuthentication authentication = new JALMEVIOAuthentication();
		private bool isHealthChecking;

		private JALMEVIODataObject Data
		{
			get { return GetComponent<JALMEVIODataObject>(); }
		}

		public GARVONOStatus CurrentStatus
		{
			get
			{
				// Logout only when neither "crv" nor "mbxfb" is stored; otherwise the "playNow"
				// key, which a guest request stores and a binding or a login as another user
				// deletes, marks a guest.
				if (!IsExistingUserStatus && !IsFBAccountStatus) return GARVONOStatus.Logout;
				return PlayerPrefs.HasKey("playNow") ? GARVONOStatus.GuestAccount : GARVONOStatus.MemberAccount;
			}
		}

		public bool IsShowBindingJALMEVIOAccountButton { get { return PlayerPrefs.HasKey("playNow"); } }
		public bool IsExistingUserStatus { get { return PlayerPrefs.HasKey("crv"); } }
		public bool IsFBAccountStatus { get { return PlayerPrefs.HasKey("mbxfb"); } }

		public void InitSDK(string gameId, string lang, string countryId, string gameVersion)
		{
			Data.JALMEVIOGameID = gameId;
			Data.JALMEVIOLang = lang;
			JALMEVIODataObject.CurrentLang = lang;
			Data.JALMEVIOCountryID = countryId;
			Data.JALMEVIOGameVersion = gameVersion;
			Lang = lang;
			// Only a stored "server" of "3" picks the test server; any other value, or none, since
			// GetString then gives an empty string, picks production.
			if (PlayerPrefs.GetString("server") == "3")
			{
				EvraNexAPIClient.ChangeToTestServer();
			}
			else
			{
				EvraNexAPIClient.ChangeToProduction();
			}
			JALMEVIODataObject.AIS_URL = EvraNexAPIClient.OTK_PRODCUTION_URL_AIS;
			// Every view of the title initialises the SDK; one health check at a time walks the platform URLs.
			if (!isHealthChecking)
			{
				StartCoroutine(HealthCheck());
			}
		}

		private IEnumerator HealthCheck()
		{
			// The flag is set inside the coroutine, whose body runs up to its first yield during
			// StartCoroutine, so a second InitSDK right after already sees it true.
			isHealthChecking = true;
			WWW www = new WWW(EvraNexAPIClient.USING_PLATFORM_URL + EvraNexAPIClient.CHECK_PLATFORM_STATUS);
			yield return www;
			// Only unreachable hosts move on: any HTTP status, even 503, ends the loop, as does
			// TryNextPlatformURL returning false, and the delegate gets the last request's result.
			while (IsUnreachable(www) && EvraNexAPIClient.TryNextPlatformURL())
			{
				www = new WWW(EvraNexAPIClient.USING_PLATFORM_URL + EvraNexAPIClient.CHECK_PLATFORM_STATUS);
				yield return www;
			}
			isHealthChecking = false;
			CoreSDKDelegate.HealthCheckCallback(ToResult(www));
		}

		public void Login()
		{
			if (!IsExistingUserStatus)
			{
				CoreSDKDelegate.LoginCallback(SdkError("No account is kept on this device."));
				return;
			}
			Login(encoder.Decrypt(PlayerPrefs.GetString("crv")), encoder.Decrypt(PlayerPrefs.GetString("avo")));
		}

		public void Login(string userName, string password)
		{
			JALMEVIOCoreSDKResult error = Check(authentication.CheckUserName(userName), "user name") ?? Check(authentication.CheckPassword(password), "password");
			if (error != null)
			{
				CoreSDKDelegate.LoginCallback(error);
				return;
			}
			Post(EvraNexAPIClient.LOGIN_URL, Fields("username", userName, "password", password), result =>
			{
				// On success the session goes into Data, the name and password are kept for the
				// next Login(), a guest marker naming someone else is dropped, and the pack fetch
				// starts; the delegate is called before that fetch answers.
				if (result.Error == string.Empty)
				{
					SignedIn(result);
					result.UserName = userName;
					KeepAccount("crv", userName);
					KeepAccount("avo", password);
					if (PlayerPrefs.HasKey("playNow") && encoder.Decrypt(PlayerPrefs.GetString("playNow")) != userName)
					{
						PlayerPrefs.DeleteKey("playNow");
					}
					FetchSpecialPacks();
				}
				CoreSDKDelegate.LoginCallback(result);
			});
		}

		public void LoginAsGuest()
		{
			Post(EvraNexAPIClient.REQUEST_GUEST_URL, Fields(), result =>
			{
				if (result.Error == string.Empty)
				{
					// Only the guest user name is kept, under "playNow"; nothing goes into Data
					// and "crv" is not set, so with no kept account CurrentStatus stays Logout.
					KeepAccount("playNow", AccountData(result)["username"].ToString());
				}
				CoreSDKDelegate.LoginAsGuestCallback(result);
			});
		}

		public void Signup(string email, string emailConfirmation, string password, string passwordConfirmation)
		{
			// Checks run email, email confirmation, password, then password confirmation, and only
			// the first failure is reported; confirmations must match exactly, case included.
			JALMEVIOCoreSDKResult error = Check(authentication.CheckEmail(email), "email")
				?? (email != emailConfirmation ? SdkError("The email confirmation does not match.") : null)
				?? Check(authentication.CheckPassword(password), "password")
				?? (password != passwordConfirmation ? SdkError("The password confirmation does not match.") : null);
			if (error != null)
			{
				CoreSDKDelegate.SignupCallback(error);
				return;
			}
			Post(EvraNexAPIClient.REGISTER_URL, Fields("email", email, "password", password), result =>
			{
				if (result.Error == string.Empty)
				{
					// Sign-up does not sign in: the reply's user name and the typed password come
					// back in the result, and neither Data nor PlayerPrefs is written.
					result.UserName = AccountData(result)["username"].ToString();
					result.Password = password;
				}
				CoreSDKDelegate.SignupCallback(result);
			});
		}

		public void BindingAccount(string userName, string email, string emailConfirmation, JALMEVIODataObject data)
		{
			JALMEVIOCoreSDKResult error = Check(authentication.CheckUserName(userName), "user name")
				?? Check(authentication.CheckEmail(email), "email")
				?? (email != emailConfirmation ? SdkError("The email confirmation does not match.") : null);
			if (error != null)
			{
				CoreSDKDelegate.BindingAccountCallback(error);
				return;
			}
			Post(EvraNexAPIClient.TIE_ACC_URL, Fields("user_id", data.JALMEVIOUserID, "session_key", data.JALMEVIOSessionKey, "username", userName, "email", email), result =>
			{
				if (result.Error == string.Empty)
				{
					data.SetBindingAccount();
					// Dropping the guest marker makes CurrentStatus stop reporting a guest and
					// turns IsShowBindingJALMEVIOAccountButton false.
					PlayerPrefs.DeleteKey("playNow");
				}
				CoreSDKDelegate.BindingAccountCallback(result);
			});
		}

		public void LoginWithFacebook()
		{
			string facebookId, accessToken;
			if (!FacebookLogin.Login(out facebookId, out accessToken))
			{
				CoreSDKDelegate.FacebookLoginCallback(new JALMEVIOCoreSDKResult { Error = "fb-error", Message = "Facebook login was not completed." });
				return;
			}
			Post(EvraNexAPIClient.LOGIN_WITH_FACEBOOK, Fields("fb_id", facebookId, "access_token", accessToken), result =>
			{
				if (result.Error == string.Empty)
				{
					SignedIn(result);
					result.UserName = AccountData(result)["username"].ToString();
					KeepAccount("mbxfb", facebookId);
					FetchSpecialPacks();
				}
				CoreSDKDelegate.FacebookLoginCallback(result);
			});
		}

		public void SendPaymentLogStart(string productId) { SendPaymentLog(productId, "start"); }
		public void SendPaymentlogCancel(string productId) { SendPaymentLog(productId, "cancel"); }
		public void SendPaymentLogFailed(string productId) { SendPaymentLog(productId, "failed"); }
		public void SendPaymentLogFinish(string productId) { SendPaymentLog(productId, "finish"); }

		private void SendPaymentLog(string productId, string step)
		{
			Post(EvraNexAPIClient.PAYMENT_TRANSACTION_LOG, Fields("user_id", Data.JALMEVIOUserID, "session_key", Data.JALMEVIOSessionKey, "product_id", productId, "step", step), result => { });
		}

		/// <summary>Fills JALMEVIOSpecialPack from the platform's package list.</summary>
		private void FetchSpecialPacks()
		{
			Post(EvraNexAPIClient.GET_PACKAGE, Fields("user_id", Data.JALMEVIOUserID, "session_key", Data.JALMEVIOSessionKey), result =>
			{
				Dictionary<string, object> json = Json.Deserialize(result.Message) as Dictionary<string, object>;
				// The packs are replaced only by a successful reply with a "data" array, so a
				// failed fetch keeps the previous ones; the new list follows the reply's order.
				if (result.Error != string.Empty || json == null || !(json["data"] is List<object>)) return;
				JALMEVIOSpecialPack.Clear();
				foreach (object item in (List<object>)json["data"])
				{
					JALMEVIOSpecialPack.Add((Dictionary<string, object>)item);
				}
			});
		}

		private void SignedIn(JALMEVIOCoreSDKResult result)
		{
			Dictionary<string, object> account = AccountData(result);
			Data.JALMEVIOUserID = account["user_id"].ToString();
			Data.JALMEVIOSessionKey = account["session_key"].ToString();
		}

		private void KeepAccount(string key, string value)
		{
			PlayerPrefs.SetString(key, encoder.OldEncrypt(value));
			PlayerPrefs.Save();
		}

		private static Dictionary<string, object> AccountData(JALMEVIOCoreSDKResult result)
		{
			return (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(result.Message))["data"];
		}

		private void Post(string path, Dictionary<string, string> fields, Action<JALMEVIOCoreSDKResult> done)
		{
			// The encoder's token fields come first; WWWForm.AddField appends, so a field here
			// with the same name is sent twice, not replaced.
			WWWForm form = encoder.GetJALMEVIOToken(Lang, Data.JALMEVIOCountryID, Data);
			foreach (KeyValuePair<string, string> field in fields)
			{
				form.AddField(field.Key, field.Value);
			}
			StartCoroutine(Request(new WWW(EvraNexAPIClient.USING_PLATFORM_URL + path, form), done));
		}

		private static IEnumerator Request(WWW www, Action<JALMEVIOCoreSDKResult> done)
		{
			yield return www;
			done(ToResult(www));
		}

		private static Dictionary<string, string> Fields(params string[] namesAndValues)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			// Names and values alternate; a trailing name without a value is dropped and a
			// repeated name keeps its last value, so Fields("a", "1", "b") gives only a = 1.
			for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
			{
				fields[namesAndValues[i]] = namesAndValues[i + 1];
			}
			return fields;
		}

		/// <summary>No HTTP status came back: the host could not be reached.</summary>
		private static bool IsUnreachable(WWW www)
		{
			int status;
			// Unity's WWW error text for an HTTP failure starts with the status code, as in "404
			// Not Found"; any error whose first word is not a number counts as unreachable.
			return www.error != null && !int.TryParse(www.error.Split(' ')[0], out status);
		}

		private static JALMEVIOCoreSDKResult ToResult(WWW www)
		{
			// An error object in the body wins over the HTTP error, so a 400 reply with
			// {"error":{"message":"x"}} becomes "platform-error" with message x. Otherwise a 503
			// gives "servcie-unavailable-error", any other transport error gives "network-error",
			// and the rest is a success whose Message is the raw body.
			Dictionary<string, object> json = Json.Deserialize(www.text) as Dictionary<string, object>;
			Dictionary<string, object> error = json != null && json.ContainsKey("error") ? json["error"] as Dictionary<string, object> : null;
			if (error != null)
			{
				return new JALMEVIOCoreSDKResult { Error = "platform-error", Message = error["message"].ToString(), JsonStr = www.text };
			}
			if (www.error != null && www.error.StartsWith("503"))
			{
				return new JALMEVIOCoreSDKResult { Error = "servcie-unavailable-error", Message = "The service is under maintenance. Please try again later." };
			}
			if (www.error != null)
			{
				return new JALMEVIOCoreSDKResult { Error = "network-error", Message = "Could not connect to the server (" + www.error + ")." };
			}
			return new JALMEVIOCoreSDKResult { Message = www.text };
		}

		private static JALMEVIOCoreSDKResult Check(JALMEVIOAuthenState state, string field)
		{
			switch (state)
			{
				case JALMEVIOAuthenState.EMPTY: return SdkError("Please enter your " + field + ".");
				case JALMEVIOAuthenState.NOT_MATCH_LENGTH: return SdkError("The " + field + " must be 8 to 20 characters.");
				case JALMEVIOAuthenState.WRONG_EMAIL_FORMAT: return SdkError("The " + field + " is not a valid address.");
				// Any other state, passing ones included, gives null, so the ?? chains in the
				// callers go on to the next check.
				default: return null;
			}
		}

		private static JALMEVIOCoreSDKResult SdkError(string message)
		{
			return new JALMEVIOCoreSDKResult { Error = "sdk-error", Message = message };
		}
	}
}
