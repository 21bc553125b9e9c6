/*
 * Shows a binding-account form whose getters return the current text of its user-name, email and
 * confirm-email inputs. The send button finds a view controller by object name and passes it this
 * popup, so the controller reads the entered values through those getters. The close button and
 * the Android back key both close the window.
 */
using UnityEngine;

public class GARVONOBindingAccountPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }
	
	public UIInput userNameInput; 
	public UIInput emailInput;
	public UIInput confirmEmailInput;

	void Start()
	{
		this.IsDataSend = false;
		this.IsSupportOpen = false;
	}

	void Update()
	{
		// Polled every frame, so the back key takes the same path as the close button.
		if (this.IsPushingAndroidBackButton()) {
			this.OnCloseButtonClick ();
		}
	}
	
	public string GetUserName()
	{
		return this.userNameInput.value;
	}
	
	public string GetEmail()
	{
		return this.emailInput.value;
	}
	
	public string GetConfirmEmail()
	{
		return this.confirmEmailInput.value;
	}
	
	public void OnBindingAccountButtonClick()
	{
        // Needs an "JALMEVIOBindingAccButton" object holding the view controller, which reads the
        // fields through the getters.
        GameObject.Find("JALMEVIOBindingAccButton").GetComponent<GARVONOViewController>().OnPressBindingAccountCallback(base.GetComponent<GARVONOBindingAccountPopup>());
	}
	
	public void OnCloseButtonClick()
	{
		this.IsDataSend = false;
		base.ClosePopUpWindow();
	}
}
