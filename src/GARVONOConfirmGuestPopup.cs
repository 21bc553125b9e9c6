/*
 * Asks the player to confirm guest play: confirming hands control to a view controller found by
 * name, while the close button or Android back key only closes the window.
 */
using UnityEngine;

public class GARVONOConfirmGuestPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }
	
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

	public void OnConfirmGuestClick()
	{
        // Needs an "JALMEVIOGuestButton" object holding the view controller that continues the guest
        // flow.
        GameObject.Find("JALMEVIOGuestButton").GetComponent<GARVONOViewController>().OnConfirmPlayAsGuestClick();
	}
	
	public void OnCloseButtonClick()
	{
		this.IsDataSend = false;
		base.ClosePopUpWindow();
	}
}
