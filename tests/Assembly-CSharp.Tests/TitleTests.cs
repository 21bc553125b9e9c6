/*
 * Covers the title screen's account flows through xUnit facts: sign-up, a failed auto-login and
 * retries, guest play then binding, the social login, auto-login, special packs and payment logs,
 * server health checks, the buttons shown for each status and the forgot-password page. Each fact
 * starts from a reset game whose platform server is also reached through a counting route, so a
 * fact can prove a form sent no request at all. Popups appear a frame after a click and replies
 * need a few more, hence the Frames calls after each action.
 */
using System.Collections.Generic;
using System.Linq;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	private readonly PlatformServer server;
	private readonly TitleScene scene;
	/// <summary>
	/// Counts requests to the first API host; the mismatched-email fact expects zero.
	/// </summary>
	private int accountRequests;

	public TitleTests()
	{
		Game.Reset();
		server = PlatformServer.Serve();
		// The handler gets the path after "/api", so the prefix is put back before passing the
		// request to the same server, counting it on the way.
		Host.Serve("https://api1.platform.example/api", (path, form) => { accountRequests++; return server.Handle("/api" + path, form); });
		scene = TitleScene.Build();
		Game.Frames(1);
	}

	/// <summary>
	/// Advances one frame first, since a popup asked for by a click exists only after it; name is
	/// given without the clone suffix.
	/// </summary>
	private T Open<T>(string name) where T : Component
	{
		Game.Frames(1);
		return GameObject.Find(name + "(Clone)").GetComponent<T>();
	}

	private void SignUp(string email, string confirmEmail, string password)
	{
		scene.View.OnSignupButtonClick();
		FillSignUp(email, confirmEmail, password);
	}

	/// <summary>Fills the open signup popup and sends it.</summary>
	private void FillSignUp(string email, string confirmEmail, string password)
	{
		// The email also goes into the user-name field, and the password fills both password
		// fields, so only the email confirmation can differ.
		GARVONOSignupPopup popup = Open<GARVONOSignupPopup>("PopUpJALMEVIOSignup");
		popup.userNameInput.value = email;
		popup.emailInput.value = email;
		popup.confirmEmailInput.value = confirmEmail;
		popup.passwordInput.value = password;
		popup.confirmPasswordInput.value = password;
		popup.OnSignupButtonClick();
		// Three frames cover the request and its reply.
		Game.Frames(3);
	}

	[Fact]
	public void SignUpMakesAnAccountAndStarts()
	{
		SignUp("player@example.com", "player@example.com", "secret123");
		// Signing up leaves one account on the server, keeps its id in the data object, sets
		// member status and starts the download scene.
		Assert.Equal("player@example.com", server.Accounts.Single().Email);
		Assert.Equal(server.Accounts.Single().UserId, scene.Data.JALMEVIOUserID);
		Assert.Empty(Game.Popups("PopUpJALMEVIOSignup(Clone)"));
		Assert.Equal(GARVONOStatus.MemberAccount, scene.Sdk.CurrentStatus);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void SignUpWithMismatchedEmailSendsNothing()
	{
		// Mismatched emails are caught in the popup: nothing reaches the counted host and the
		// scene stays the title.
		SignUp("player@example.com", "other@example.com", "secret123");
		Assert.Equal(0, accountRequests);
		Assert.Equal("The email confirmation does not match.", Game.Message());
		Assert.Equal("BootTitleScene", DRSceneNameHistory.NowSceneName);
	}

	/// <summary>
	/// Builds the title again for a member whose password was changed on the server; the auto-login fails
	/// into a login popup on TapCollision, the login button being hidden.
	/// </summary>
	private GARVONOLoginPopup FailAutoLogin()
	{
		SignUp("player@example.com", "player@example.com", "secret123");
		// With the password changed on the server, the kept credentials fail at the next
		// auto-login.
		server.Accounts.Single().Password = "changed456";
		TitleScene next = TitleScene.Build();
		Game.Frames(1);
		next.TapCollision.GetComponent<GARVONOViewController>().OnAutoLogin();
		Game.Frames(3);
		return GameObject.Find("PopUpJALMEVIOLogin(Clone)").GetComponent<GARVONOLoginPopup>();
	}

	[Fact]
	public void WrongPasswordShowsErrorAndKeepsOneLoginPopup()
	{
		GARVONOLoginPopup popup = FailAutoLogin();
		Assert.Equal("The user name or password is wrong.", Game.Message());
		// The old password fails again while the same login popup stays; each failure adds a
		// common error popup, two in all.
		popup.userNameInput.value = "player@example.com";
		popup.passwordInput.value = "secret123";
		popup.OnLoginButtonClick();
		Game.Frames(3);
		Assert.Single(Game.Popups("PopUpJALMEVIOLogin(Clone)"));
		Assert.Equal(2, Game.Popups("PopUpCommonError(Clone)").Count);

		// The server's new password succeeds, closing the popup and starting the download scene.
		popup.passwordInput.value = "changed456";
		popup.OnLoginButtonClick();
		Game.Frames(3);
		Assert.Empty(Game.Popups("PopUpJALMEVIOLogin(Clone)"));
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void SignUpFromTheLoginPopupWithoutTheLoginButton()
	{
		// Signing up from the failed-login popup closes it once the new account exists, which is
		// the last one on the server.
		FailAutoLogin().OnSignupButtonClick();
		FillSignUp("hero@example.com", "hero@example.com", "secret456");
		Assert.Empty(Game.Popups("PopUpJALMEVIOLogin(Clone)"));
		Assert.Equal("hero@example.com", server.Accounts.Last().Email);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void GuestPlaysThenBindsAnAccount()
	{
		// Confirming guest play creates one guest account on the server and starts the game.
		scene.View.OnGuestButtonClick();
		Open<GARVONOConfirmGuestPopup>("PopUpJALMEVIOConfirmGuest").OnConfirmGuestClick();
		Game.Frames(3);
		Assert.Equal(GARVONOStatus.GuestAccount, scene.Sdk.CurrentStatus);
		Assert.True(server.Accounts.Single().IsGuest);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);

		// A title rebuilt for a guest shows the binding button; binding renames the server
		// account, makes it a member and sets the analytics tracker id to the new user name.
		TitleScene next = TitleScene.Build();
		Game.Frames(1);
		Assert.True(next.BindingButton.activeSelf);
		next.View.OnBindingAccountClick();
		GARVONOBindingAccountPopup bind = Open<GARVONOBindingAccountPopup>("PopUpJALMEVIOBindingAccount");
		bind.userNameInput.value = "hero_player";
		bind.emailInput.value = "hero@example.com";
		bind.confirmEmailInput.value = "hero@example.com";
		bind.OnBindingAccountButtonClick();
		Game.Frames(3);
		Assert.Equal("hero_player", server.Accounts.Single().UserName);
		Assert.False(server.Accounts.Single().IsGuest);
		Assert.Equal(GARVONOStatus.MemberAccount, next.Sdk.CurrentStatus);
		Assert.Equal("hero_player", JALMEVIOAnalytic.TrackerID);
		Assert.Empty(Game.Popups("PopUpJALMEVIOBindingAccount(Clone)"));
	}

	[Fact]
	public void FacebookLoginNeedsTheDevicesUser()
	{
		// With no device user the social login shows a message and sets no status; with a user id
		// and token it signs in to the single server account within two frames.
		scene.View.OnFacebookLoginButtonClick();
		Game.Frames(1);
		Assert.Equal("Facebook login was not completed.", Game.Message());
		Assert.False(scene.Sdk.IsFBAccountStatus);

		FacebookLogin.UserId = "10001";
		FacebookLogin.AccessToken = "token";
		scene.View.OnFacebookLoginButtonClick();
		Game.Frames(2);
		Assert.True(scene.Sdk.IsFBAccountStatus);
		Assert.Equal(server.Accounts.Single().UserId, scene.Data.JALMEVIOUserID);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void AutoLoginUsesTheKeptAccount()
	{
		// With no kept account, auto-login only shows a message.
		scene.View.OnAutoLogin();
		Game.Frames(1);
		Assert.Equal("No account is kept on this device.", Game.Message());

		SignUp("player@example.com", "player@example.com", "secret123");
		// After signup the id and scene are cleared, so the fact can see auto-login restore both
		// from the kept account.
		scene.Data.JALMEVIOUserID = string.Empty;
		DRSceneNameHistory.NowSceneName = "BootTitleScene";
		scene.View.OnAutoLogin();
		Game.Frames(2);
		Assert.Equal(server.Accounts.Single().UserId, scene.Data.JALMEVIOUserID);
		Assert.Equal("ResourceDownloadScene", DRSceneNameHistory.NowSceneName);
	}

	[Fact]
	public void LoginFillsSpecialPacksAndPaymentLogsReachThePlatform()
	{
		// A package holding a special-pack item makes login fill SpecialPackList, keyed by its
		// product id.
		server.Packages.Add(new Dictionary<string, object> { { "specialPack_item", new Dictionary<string, object> { { "icon_number", 12 }, { "product_id", "stone_100" }, { "redirect", 1 } } } });
		SignUp("player@example.com", "player@example.com", "secret123");
		Game.Frames(1);
		Assert.Equal(12, JALMEVIOSpecialPack.SpecialPackList["stone_100"].icon_number);

		// Start and finish logs reach the server in order, each as user id, product and stage.
		JALMEVIOPaymentController payment = new GameObject("DRBGCommunicationManager").AddComponent<JALMEVIOPaymentController>();
		payment.TempProductID = "stone_100";
		payment.SendPaymentLogStart();
		payment.SendPaymentLogFinish();
		Game.Frames(1);
		string user = server.Accounts.Single().UserId;
		Assert.Equal(new[] { user + " stone_100 start", user + " stone_100 finish" }, server.PaymentLogs);
	}

	[Fact]
	public void HealthCheckTriesTheNextServers()
	{
		// Only the second host is served, so the health check moves on to it and shows no message.
		Game.Reset();
		Host.Serve("https://api2.platform.example", new PlatformServer().Handle);
		TitleScene.Build();
		Game.Frames(3);
		Assert.Null(Game.Message());
		Assert.Equal("https://api2.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);

		Game.Reset();
		// A server in maintenance fails the check with the connection message.
		PlatformServer.Serve().Maintenance = true;
		TitleScene.Build();
		Game.Frames(3);
		Assert.Equal("Failed to connect to Game Server\nPlease try again later.", Game.Message());

		// With no server at all the message still appears and the client is left on the first
		// host.
		Game.Reset();
		TitleScene.Build();
		Game.Frames(3);
		Assert.Contains("Failed to connect to Game Server\nPlease try again later.", Game.Message());
		Assert.Equal("https://api1.platform.example", EvraNexAPIClient.USING_PLATFORM_URL);
	}

	[Fact]
	public void TitleShowsTheButtonsOfTheStatus()
	{
		// A title with no account shows the login, guest and social buttons, hides the
		// tap-to-start parts and saves the video-capture setting as 1.
		Assert.True(scene.LoginButton.activeSelf && scene.GuestButton.activeSelf && scene.FacebookButton.activeSelf);
		Assert.False(scene.TapCollision.activeSelf || scene.TapStartUI.activeSelf || scene.BindingButton.activeSelf);
		Assert.Equal(1, DRPlayerPrefs.GetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey));

		SignUp("player@example.com", "player@example.com", "secret123");
		// With video capture reported unsupported, the next title saves 0 and, for a member, shows
		// only the tap-to-start parts.
		Everyplay.SetSupported(false);
		TitleScene next = TitleScene.Build();
		Game.Frames(1);
		Assert.True(next.TapCollision.activeSelf && next.TapStartUI.activeSelf);
		Assert.False(next.LoginButton.activeSelf || next.GuestButton.activeSelf || next.BindingButton.activeSelf);
		Assert.Equal(0, DRPlayerPrefs.GetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey));
	}

	[Fact]
	public void ForgotPasswordOpensThePageOfTheLanguage()
	{
		scene.View.OnLoginButtonClick();
		GARVONOLoginPopup popup = Open<GARVONOLoginPopup>("PopUpJALMEVIOLogin");
		// The forgot-password page follows CurrentLang at each click, not at the time the popup
		// opened.
		JALMEVIODataObject.CurrentLang = "th";
		popup.OnForgotPassword();
		JALMEVIODataObject.CurrentLang = "en";
		popup.OnForgotPassword();
		Assert.Equal(new[] { "https://www.account-portal.example/th/forget", "https://www.account-portal.example/en/forget" }, Host.OpenedUrls);
	}
}
