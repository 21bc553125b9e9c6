using UnityEngine;

/// <summary>
/// While enabled, the Android back key goes to the previous scene; while a popup is open under AttachUI the
/// key is the popup's.
/// </summary>
public class DRAndroidBackButtonInput : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && DRPopUpUtility.AttachUI.transform.childCount == 0)
		{
			DRCommonUIUtility.ChangeScene(DRTemporaryGameData.DRSceneNameHistory.PrevSceneName);
		}
	}
}
