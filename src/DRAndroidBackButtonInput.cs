using UnityEngine;

/// <summary>
/// While enabled, the Android back key goes to the previous scene.
/// </summary>
public class DRAndroidBackButtonInput : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DRCommonUIUtility.ChangeScene(DRTemporaryGameData.DRSceneNameHistory.PrevSceneName);
		}
	}
}
