using UnityEngine;

/// <summary>
/// The title's tap-to-start: leaves the title for the resource download.
/// </summary>
public class DRBootTitleStartTap : MonoBehaviour
{
	public void TapScreen()
	{
		if (GARVONO.JALMEVIONotificationScript.PushSceneName != string.Empty)
		{
			GARVONO.JALMEVIONotificationScript.IsSetNextScene = true;
		}
		DRCommonUIUtility.ChangeScene("ResourceDownloadScene");
	}

	public void JALMEVIOTapScreen()
	{
		TapScreen();
	}
}
