using UnityEngine;

/// <summary>
/// While enabled, the Android back key goes to the previous scene; while a popup is open under AttachUI the
/// key is the popup's.
/// </summary>
public class DRAndroidBackButtonInput : MonoBehaviour
{
	private void Update()
	{
		GameObject attach = GameObject.Find("AttachUI");
		if (Input.GetKeyDown(KeyCode.Escape) && (attach == null || attach.transform.childCount == 0))
		{
			DRCommonUIUtility.ChangeScene(DRTemporaryGameData.DRSceneNameHistory.PrevSceneName);
		}
	}
}
