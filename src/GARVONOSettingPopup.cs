/*
 * Closes on the close button or the Android back key, and its clear-cache button closes the window
 * before starting the cache clear on the linked button.
 */
using UnityEngine;

public class GARVONOSettingPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }
	public DRBootTitleCacheClearButton cacheButton;

	void Update()
	{
		if (this.IsPushingAndroidBackButton()) {
			OnCloseButtonClick ();
		}
	}

	private void OnCloseButtonClick()
	{
		this.ClosePopUpWindow();
	}
	
	public void OnClearCachButtonClick()
	{
		this.ClosePopUpWindow();
		cacheButton.OnClickCacheClearButton ();
	}
}
