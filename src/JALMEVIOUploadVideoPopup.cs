using UnityEngine;

/// <summary>
/// Asks before the first video upload; its upload button remembers the answer and shares the video.
/// </summary>
public class JALMEVIOUploadVideoPopup : DRPopUpWindowBase
{
	public static bool MainQuestFlag;
	public static bool SPQuestFlag;

	public static void Reset()
	{
		MainQuestFlag = false;
		SPQuestFlag = false;
	}

	private void Update()
	{
		if (IsPushingAndroidBackButton())
		{
			OnCloseButtonClick();
		}
	}

	public void OnUploadButtonClick()
	{
		DRPlayerPrefs.SetInt("jalmevio_ignoreUpload", 1);
		DRPlayerPrefs.Save();
		GameObject.Find("GARVONO").GetComponent<JALMEVIOEveryPlay>().ShareVideo();
		ClosePopUpWindow();
	}

	public void OnCloseButtonClick()
	{
		ClosePopUpWindow();
	}
}
