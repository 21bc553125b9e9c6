using UnityEngine;

/// <summary>
/// Clears the downloaded data, applies a chosen language and reloads the title.
/// </summary>
public class DRBootTitleCacheClearButton : MonoBehaviour
{
	public bool isSwitchLanguage;
	public string selectedLang = string.Empty;

	public void OnClickCacheClearButton()
	{
		Caching.CleanCache();
		if (isSwitchLanguage)
		{
			Localization.language = selectedLang;
			PlayerPrefs.SetString("lang", selectedLang);
			PlayerPrefs.Save();
		}
		DRCommonUIUtility.ChangeScene("BootTitleScene");
	}
}
