/*
 * Shows a signup form whose getters return the text of the user-name, password, confirm-password,
 * email and confirm-email inputs. Pressing signup passes this popup to a view controller found by
 * object name, which reads the entered values. The close button and the Android back key both
 * close the window.
 */
using UnityEngine;

public class GARVONOSignupPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }
	
	public UIInput userNameInput;
	public UIInput passwordInput;
	public UIInput confirmPasswordInput;
	public UIInput emailInput;
	public UIInput confirmEmailInput;
	
	void Start()
	{
		this.IsDataSend = false;
		this.IsSupportOpen = false;
	}

	void Update()
	{
		// Checked every frame, so the back key closes the form the same way as the close button.
		if (this.IsPushingAndroidBackButton()) {
			this.OnCloseButtonClick ();
		}
	}
	
	/// <summary>
	/// Returns the user-name input's text, not the email input.
	/// </summary>
	public string GetUserMailAddress()
	{
		return this.userNameInput.value;
	}
	
	public string GetPassword()
	{
		return this.passwordInput.value;
	}
	
	public string GetConfirmPassword()
	{
		return this.confirmPasswordInput.value;
	}
	
	public string GetEmail()
	{
		return this.emailInput.value;
	}
	
	public string GetConfirmEmail()
	{
		return this.confirmEmailInput.value;
	}
	
	public void OnSignupButtonClick()
	{
        // Needs an "JALMEVIOLoginButton" object holding the view controller, or "TapCollision" when the
        // login button is not in the scene; it reads all five fields through the getters.
        GameObject viewObj = GameObject.Find("JALMEVIOLoginButton");
        if (viewObj == null) {
            viewObj = GameObject.Find("TapCollision");
        }
        // The controller gets this popup itself, so the inputs must still hold their values when
        // the call is made.
        viewObj.GetComponent<GARVONOViewController>().OnPressSignupCallback(base.GetComponent<GARVONOSignupPopup>());
	}
	
	public void OnCloseButtonClick()
	{
		this.IsDataSend = false;
		this.ClosePopUpWindow();
	}
}
