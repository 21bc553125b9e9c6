/*
 * Drives the title screen frame by frame through xUnit facts beyond plain sign-in: the language
 * popup, clearing the cache from settings, routing of push notifications and URL-scheme messages,
 * the data object's decoding, reset and single-instance rule, the debug server and language
 * switches, the gift-shop key flow and the connection helper's error strings. Every fact starts
 * from the constructor's state, and its counters such as Caching.CleanCount are expected at zero.
 * Time moves only through Game.Frames or Host.Run, so each assertion on a popup or a delayed
 * action follows one of those calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;
using Xunit;

public class TitleExtrasTests
{
	private readonly PlatformServer server;
	/// <summary>
	/// Not readonly: SignedIn and the Thai-language fact replace it with a rebuilt title, and later
	/// calls must reach that newest scene's view and data.
	/// </summary>
	private TitleScene scene;

	/// <summary>
	/// Runs before every fact: reset, serve, build, then one frame so the title's start-up work has
	/// run before any button is pressed.
	/// </summary>
	public TitleExtrasTests()
	{
		Game.Reset();
		server = PlatformServer.Serve();
		scene = TitleScene.Build();
		Game.Frames(1);
	}

	/// <summary>Signs up and starts the title again signed in.</summary>
	private void SignedIn()
	{
		scene.Sdk.Signup("player@example.com", "player@example.com", "secret123", "secret123");
		// Three frames let the signup request and its reply finish; the rebuilt title then starts
		// from the kept account and shows the signed-in layout.
		Game.Frames(3);
		scene = TitleScene.Build();
		Game.Frames(1);
		// A successful signup starts the download scene, so the name is set back to the title and
		// later assertions on scene changes start from it.
		DRSceneNameHistory.NowSceneName = "BootTitleScene";
	}

	private GARVONOSelectLanguagesPopup OpenLanguages()
	{
		// The popup exists only after the next frame, which is why the lookup by its clone name
		// follows Game.Frames(1).
		scene.View.OnChooseLanguagesClick();
		Game.Frames(1);
		return GameObject.Find("PopUpJALMEVIOSelectLanguages(Clone)").GetComponent<GARVONOSelectLanguagesPopup>();
	}

	[Fact]
	public void ChoosingThaiClearsTheCacheAndSwitches()
	{
		GARVONOSelectLanguagesPopup popup = OpenLanguages();
		// English starts highlighted; picking Thai swaps the hover sprite to Thai and sets English
		// to normal before anything is applied.
		Assert.Equal("eng-hover", popup.EngBG.spriteName);
		popup.OnSelectThaiClick();
		Assert.Equal(new[] { "eng-normal", "th-hover" }, new[] { popup.EngBG.spriteName, popup.ThaiBG.spriteName });
		// Thai takes effect only on closing: the cache button gets the switch flag and language,
		// Localization and the "lang" pref become Thai, and the cache is cleaned once.
		popup.OnCloseButtonClick();
		Game.Frames(1);
		Assert.True(scene.CacheButton.isSwitchLanguage);
		Assert.Equal("th", scene.CacheButton.selectedLang);
		Assert.Equal("th", Localization.language);
		Assert.Equal("th", PlayerPrefs.GetString("lang"));
		Assert.Equal(1, Caching.CleanCount);
		Assert.True(GARVONOSelectLanguagesPopup.IsClickClosedButton);
		Assert.Empty(Game.Popups("PopUpJALMEVIOSelectLanguages(Clone)"));

		// A title rebuilt after the switch builds the forgot-password page from the new language,
		// so exactly one Thai-path address is opened.
		scene = TitleScene.Build();
		Game.Frames(1);
		scene.View.OnLoginButtonClick();
		Game.Frames(1);
		GameObject.Find("PopUpJALMEVIOLogin(Clone)").GetComponent<GARVONOLoginPopup>().OnForgotPassword();
		Assert.Equal("https://www.account-portal.example/th/forget", Assert.Single(Host.OpenedUrls));
	}

	[Fact]
	public void ClosingWithoutChoiceClearsNothingAndJapaneseAppliesAtOnce()
	{
		// Closing without picking applies nothing: no cache clean, and the closed-button flag
		// stays false.
		OpenLanguages().OnCloseButtonClick();
		Game.Frames(1);
		Assert.Equal(0, Caching.CleanCount);
		Assert.False(GARVONOSelectLanguagesPopup.IsClickClosedButton);

		// Japanese, unlike Thai, applies at selection: language and pref change, the popup is gone
		// a frame later, and no cache is cleaned.
		OpenLanguages().OnSelectJapaneseClick();
		Game.Frames(1);
		Assert.Equal("jp", Localization.language);
		Assert.Equal("jp", PlayerPrefs.GetString("lang"));
		Assert.Equal(0, Caching.CleanCount);
		Assert.Empty(Game.Popups("PopUpJALMEVIOSelectLanguages(Clone)"));
		// Reopened while Japanese is the language, neither the English nor the Thai button is
		// highlighted.
		Assert.Equal(new[] { "eng-normal", "th-normal" }, new[] { OpenLanguages().EngBG.spriteName, OpenLanguages().ThaiBG.spriteName });
	}

	[Fact]
	public void SettingsClearsTheCacheAndReloadsTheTitle()
	{
		scene.View.OnOpenSetting();
		Game.Frames(1);
		// Clearing the cache from settings closes that popup, cleans once and reloads the title,
		// so the previous and current scene names are both the title's.
		GameObject.Find("PopUpJALMEVIOSetting(Clone)").GetComponent<GARVONOSettingPopup>().OnClearCachButtonClick();
		Game.Frames(1);
		Assert.Empty(Game.Popups("PopUpJALMEVIOSetting(Clone)"));
		Assert.Equal(1, Caching.CleanCount);
		Assert.Equal(new[] { "BootTitleScene", "BootTitleScene" }, new[] { DRSceneNameHistory.PrevSceneName, DRSceneNameHistory.NowSceneName });
	}

	[Fact]
	public void PushNotificationsGoToTheirScene()
	{
		SignedIn();
		// Pushes naming the battle or the download scene are ignored while on the title.
		foreach (string ignored in new[] { "BattleScene", "ResourceDownloadScene" })
		{
			scene.Data.remoteNotificationReceivedAtBackground(ignored);
			Assert.Equal("BootTitleScene", DRSceneNameHistory.NowSceneName);
		}
		// A push naming the title starts the download scene and sets the next-scene flag; one
		// naming the home scene then goes there directly.
		scene.Data.remoteNotificationReceivedAtBackground("BootTitleScene");
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
		Assert.True(JALMEVIONotificationScript.IsSetNextScene);
		scene.Data.remoteNotificationReceivedAtBackground("HomeScene");
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void TitleTapsOnceForAPendingPushAfterHalfASecond()
	{
		SignedIn();
		// A push scene pending when the title is built makes it tap itself once: nothing has
		// happened at 0.4 s, and the download scene has started by 0.6 s.
		JALMEVIONotificationScript.PushSceneName = "HomeScene";
		TitleScene.Build();
		Host.Run(0.4f);
		Assert.Equal("BootTitleScene", DRSceneNameHistory.NowSceneName);
		Host.Run(0.2f);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
		// Set back to the title, a further 2 s brings no second tap, and a title built later does
		// not tap within 1 s either.
		DRSceneNameHistory.NowSceneName = "BootTitleScene";
		Host.Run(2f);
		Assert.Equal("BootTitleScene", DRSceneNameHistory.NowSceneName);
		TitleScene.Build();
		Host.Run(1f);
		Assert.Equal("BootTitleScene", DRSceneNameHistory.NowSceneName);
	}

	/// <summary>
	/// Receives the gift-box click that the URL-scheme handler sends to the object named
	/// MenuWindow; the count shows its private method was reached.
	/// </summary>
	public class MenuWindow : MonoBehaviour
	{
		public int GiftOpened;
		private void OnGiftPopUpButtonClick() { GiftOpened++; }
	}

	[Fact]
	public void UrlSchemeOpensTheGiftBox()
	{
		MenuWindow menu = new GameObject("MenuWindow").AddComponent<MenuWindow>();
		DRSceneNameHistory.NowSceneName = "HomeScene";
		// On the home scene the giftbox scheme opens the gift box in place.
		scene.Garvono.SendMessage("GetURLSchemeCallback", "giftbox");
		Assert.Equal(1, menu.GiftOpened);

		// On any other scene it sets the force-open flag and moves to the home scene.
		DRSceneNameHistory.NowSceneName = "QuestSortieConfirmationScene";
		DRPresentListManager.IsForceOpenGiftBox = false;
		scene.Garvono.SendMessage("GetURLSchemeCallback", "giftbox");
		Assert.True(DRPresentListManager.IsForceOpenGiftBox);
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);

		// An empty GetSceneName leaves the scene as it is, a named one switches to it, and
		// resuming from pause does not change it.
		scene.Garvono.SendMessage("GetSceneName", "");
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);
		scene.Garvono.SendMessage("GetSceneName", "GachaTopScene");
		Assert.Equal("GachaTopScene", DRSceneNameHistory.NowSceneName);
		scene.Garvono.SendMessage("OnApplicationPause", false);
		Assert.Equal("GachaTopScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void DataObjectDecodesResetsAndStaysSingle()
	{
		// In-app data arrives base64-encoded and is kept as decoded UTF-8 JSON text.
		scene.Data.AddAndroidInAppData(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"orderId\":\"A1\"}")));
		Assert.Equal("{\"orderId\":\"A1\"}", scene.Data.MBXinapp_data);
		// ResetValue empties the game id, the language, the in-app data and the static current
		// language.
		scene.Data.ResetValue();
		Assert.Equal(new[] { "", "", "", "" }, new[] { scene.Data.JALMEVIOGameID, scene.Data.JALMEVIOLang, scene.Data.MBXinapp_data, JALMEVIODataObject.CurrentLang });

		// A second data object is destroyed within one frame while the first stays.
		GameObject second = new GameObject("GARVONO2");
		second.AddComponent<JALMEVIODataObject>();
		Game.Frames(1);
		// Unity's overloaded equality reports a destroyed object as null, which is how the removal
		// is seen.
		Assert.True(second == null);
		Assert.True(scene.Garvono != null);
	}

	[Fact]
	public void DebugMenuSwitchesServerAndLanguage()
	{
		SignedIn();
		// Once started, the debug object has the server pref at "1", the value
		// ChangeProductionServer writes back below.
		JALMEVIODebugObject debug = new GameObject("Debug").AddComponent<JALMEVIODebugObject>();
		Game.Frames(1);
		Assert.Equal("1", PlayerPrefs.GetString("server"));
		// Switching to the test server writes "3" and quits; the next build points the API client
		// at the test address with the player logged out.
		debug.ChagneTestServer();
		Assert.Equal("3", PlayerPrefs.GetString("server"));
		Assert.True(Host.QuitCount > 0);
		TitleScene next = TitleScene.Build();
		Assert.Equal(EvraNexAPIClient.MODIFY_BASE_TESTSERVER_URL, EvraNexAPIClient.USING_PLATFORM_URL);
		Assert.Equal(GARVONOStatus.Logout, next.Sdk.CurrentStatus);
		debug.ChangeDevServer();
		Assert.Equal("2", PlayerPrefs.GetString("server"));
		debug.ChangeStagingServer();
		Assert.Equal("4", PlayerPrefs.GetString("server"));
		debug.ChangeProductionServer();
		Assert.Equal("1", PlayerPrefs.GetString("server"));

		int quits = Host.QuitCount;
		// ChangeLang cycles through languages: twenty presses land on "en", one more on "th".
		for (int i = 0; i < 20; i++) debug.ChangeLang();
		Assert.Equal("en", PlayerPrefs.GetString("lang"));
		debug.ChangeLang();
		Assert.Equal("th", PlayerPrefs.GetString("lang"));
		// The twenty-one presses add a single quit, which comes between 0.4 s and 0.6 s.
		Host.Run(0.4f);
		Assert.Equal(quits, Host.QuitCount);
		Host.Run(0.2f);
		Assert.Equal(quits + 1, Host.QuitCount);
	}

	/// <summary>
	/// Builds a gift-shop popup on a new object with its panel and connection, registers it with
	/// the popup utility, and copies whatever it reports into answer.
	/// </summary>
	private MBXOTKShopPopup OpenGiftShop(Dictionary<string, object> answer)
	{
		GameObject obj = new GameObject("PopUpOTKShop");
		obj.AddComponent<UIPanel>();
		obj.AddComponent<JALMEVIOConnection>();
		MBXOTKShopPopup popup = obj.AddComponent<MBXOTKShopPopup>();
		popup.Settings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		popup.Settings.Panel = obj.GetComponent<UIPanel>();
		// Each result pair is merged into the caller's dictionary, so several popups sharing one
		// dictionary add up their keys.
		popup.RequestOTKCallback = result => { foreach (var pair in result) answer[pair.Key] = pair.Value; };
		DRPopUpUtility.Add(popup.Settings);
		return popup;
	}

	[Fact]
	public void GiftShopKeyOpensThePortal()
	{
		SignedIn();
		// The portal address carries the current language, so it is set to Thai before the
		// request.
		JALMEVIODataObject.CurrentLang = "th";
		Dictionary<string, object> answer = new Dictionary<string, object>();
		// A granted key closes the wait popup and opens the portal with the key, callback,
		// language, gift-box redirect and game id, reporting nothing back.
		OpenGiftShop(answer).OnClickAISOTK();
		Game.Frames(1);
		Assert.Empty(Game.Popups("PopUpCommunicationWait"));
		string url = Assert.Single(Host.OpenedUrls);
		Assert.StartsWith(EvraNexAPIClient.OTK_PRODCUTION_URL_AIS + "?&otk=", url);
		Assert.EndsWith("&callback_url=mbxfairyhero3948394&lang=th&redirect=giftbox&game_id=18", url);
		Assert.Empty(answer);

		// Play store reports a "playstore" key; of the three shop popups opened, one is still
		// listed after cancel and a frame.
		OpenGiftShop(answer).OnClickPlaystore();
		Assert.True(answer.ContainsKey("playstore"));
		OpenGiftShop(answer).OnCancel();
		Game.Frames(1);
		Assert.Single(Game.Popups("PopUpOTKShop"));
	}

	[Fact]
	public void GiftShopKeyRefusedClosesThePopup()
	{
		// Without signing in, a bare user id gets the key refused: an error is reported and the
		// popup closes.
		scene.Data.JALMEVIOUserID = "9";
		Dictionary<string, object> answer = new Dictionary<string, object>();
		OpenGiftShop(answer).OnClickAISOTK();
		Game.Frames(1);
		Assert.True(answer.ContainsKey("error"));
		Assert.Empty(Game.Popups("PopUpOTKShop"));

		answer.Clear();
		// A 200 reply carrying markup instead of JSON is treated as an error too, closes the popup
		// and opens no address.
		Host.Serve(EvraNexAPIClient.USING_PLATFORM_URL + "/api/account/reqOTK", (path, form) => new KeyValuePair<int, string>(200, "<html>maintenance</html>"));
		OpenGiftShop(answer).OnClickAISOTK();
		Game.Frames(1);
		Assert.True(answer.ContainsKey("error"));
		Assert.Empty(Game.Popups("PopUpOTKShop"));
		Assert.Empty(Host.OpenedUrls);
	}

	[Fact]
	public void ConnectionReportsEachFailure()
	{
		// Each failure gets its own error string in the callback: no host, HTTP 400 and HTTP 500;
		// a 200 passes the body through, here echoing the form field 7.
		JALMEVIOConnection connection = new GameObject("Connection").AddComponent<JALMEVIOConnection>();
		List<string> answers = new List<string>();
		Host.Serve("https://bad.example", (path, form) => new KeyValuePair<int, string>(400, "bad"));
		Host.Serve("https://down.example", (path, form) => new KeyValuePair<int, string>(500, "down"));
		Host.Serve("https://good.example", (path, form) => new KeyValuePair<int, string>(200, "{\"data\":" + form["n"] + "}"));
		WWWForm body = new WWWForm();
		body.AddField("n", 7);
		foreach (string url in new[] { "https://nohost.example/a", "https://bad.example/a", "https://down.example/a", "https://good.example/a" })
		{
			connection.Connection(url, body, answers.Add);
		}
		// With the network unreachable, even the served host yields the unreachable error.
		Application.internetReachability = NetworkReachability.NotReachable;
		connection.Connection("https://good.example/a", body, answers.Add);
		Assert.Equal(new[] { "error,internet_ploblem", "error,bad_request", "error,service_unavailable", "{\"data\":7}", "error,internet_not_reacable" }, answers);
	}
}
