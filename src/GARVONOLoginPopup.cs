/*
 * Shows a login form that exposes its account and password inputs through getters and passes
 * itself to a view controller, which reads them when login is pressed. The controller sits on
 * "JALMEVIOLoginButton" or, when that object is absent, on "TapCollision". The popup can also
 * switch to signup through the same controller, or open a forgotten-password web page chosen by
 * the current language.
 */
using UnityEngine;
using GARVONO;

public class GARVONOLoginPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }

	public UIInput userNameInput;
	public UIInput passwordInput;
	
	void Start()
	{
		this.IsDataSend = false;
		this.IsSupportOpen = false;
	}

	void Update()
	{
		if (this.IsPushingAndroidBackButton()) {
			this.OnCloseButtonClick ();
		}
	}

	/// <summary>
	/// Returns the text of the user-name input; the view controller reads it as the login account.
	/// </summary>
	public string GetUserMailAddress()
	{
		return this.userNameInput.value;
	}

	public string GetPassword()
	{
		return this.passwordInput.value;
	}

	public void OnLoginButtonClick()
	{
        GameObject loginBtnObj = GameObject.Find("JALMEVIOLoginButton");
        GARVONOViewController viewController;
        // Falls back to "TapCollision" so login still works in scenes without the login button
        // object.
        if (loginBtnObj != null) {
            viewController = loginBtnObj.GetComponent<GARVONOViewController>();
        } else {
			viewController = GameObject.Find("TapCollision").GetComponent<GARVONOViewController>();
        }
        viewController.OnPressLoginCallback(base.GetComponent<GARVONOLoginPopup>());
	}
	
	public void OnCloseButtonClick()
	{
		this.IsDataSend = false;
		base.ClosePopUpWindow();
	}
	
	public void OnSignupButtonClick()
	{
		this.IsDataSend = false;
		// The popup closes first, then signup is opened through "JALMEVIOLoginButton", or "TapCollision"
		// when the login button is not in the scene, as for login.
		base.ClosePopUpWindow();

		GameObject viewObj = GameObject.Find("JALMEVIOLoginButton");
		if (viewObj == null) {
			viewObj = GameObject.Find("TapCollision");
		}
		viewObj.GetComponent<GARVONOViewController>().OnSignupButtonClick();
	}
	
	public void OnForgotPassword()
	{
		string url = string.Empty;
        // Only the exact string "th" gets the Thai page; any other language, including an empty
        // one, opens the English page.
        if (JALMEVIODataObject.CurrentLang == "th")
        {
            url = "https://www.account-portal.example/th/forget";
        }
        else
        {
            url = "https://www.account-portal.example/en/forget";
        }
		
		Application.OpenURL(url);
	}
}
