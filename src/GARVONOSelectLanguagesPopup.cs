/*
 * Lets the player pick English, Thai or Japanese. English and Thai clicks only record the choice
 * and swap the highlight sprites, and the choice is applied on close by a cache clear with a
 * language switch. Japanese is applied and saved to PlayerPrefs at once, and the window closes.
 */
using UnityEngine;

public class GARVONOSelectLanguagesPopup : DRPopUpWindowBase
{
	public bool IsDataSend { get; protected set; }
	public bool IsSupportOpen { get; protected set; }

	public static bool IsClickClosedButton = false;

	public UISprite EngBG;
	public UISprite ThaiBG;
	
	public DRBootTitleCacheClearButton cacheButton;

	private string previousLang = string.Empty;
	private string selectedLang = string.Empty;
	
	void Start()
	{
		this.IsDataSend = false;
		this.IsSupportOpen = false;

		if (Localization.language == "jp")
		{
			EngBG.spriteName = "eng-normal";
			ThaiBG.spriteName = "th-normal";
		}
		else if (Localization.language == "en")
		{
			EngBG.spriteName = "eng-hover";
		}
		else
		{
			// Any language other than "jp" or "en" highlights Thai.
			ThaiBG.spriteName = "th-hover";
		}
	}
	
	void Update()
	{
		if (this.IsPushingAndroidBackButton()) {
			this.OnCloseButtonClick ();
		}
	}

	public void OnSelctEnglishClick()
	{
		previousLang = Localization.language;
		selectedLang = "en";

		// The sprites swap only when English is not already highlighted, so repeated taps change
		// nothing visually.
		if (EngBG.spriteName == "eng-normal") {
			EngBG.spriteName = "eng-hover";
			ThaiBG.spriteName = "th-normal";
		}
	}

	public void OnSelectThaiClick()
	{
		previousLang = Localization.language;
		selectedLang = "th";

		if (ThaiBG.spriteName == "th-normal")
		{
			EngBG.spriteName = "eng-normal";
			ThaiBG.spriteName = "th-hover";
		}
	}

	public void OnSelectJapaneseClick()
	{
		Localization.language = "jp";
		PlayerPrefs.SetString("lang", "jp");
		PlayerPrefs.Save();
		
		ClosePopUpWindow();
	}

	public void OnCloseButtonClick()
	{
		// With current "en" and a Thai tap, previous is "en" and selected is "th", so the cache
		// clear runs with "th". With no tap, both are empty and the window just closes.
		if (previousLang != selectedLang) {
			cacheButton.isSwitchLanguage = true;
			cacheButton.selectedLang = selectedLang;
			cacheButton.OnClickCacheClearButton ();
			IsClickClosedButton = true;
		}

		ClosePopUpWindow();
	}
}
