using UnityEngine;

/// <summary>
/// Base of the prefab popups: the settings they were opened with, the Android back key and closing.
/// </summary>
public class DRPopUpWindowBase : MonoBehaviour
{
	public DRPopUpOriginalBox.Settings Settings;

	/// <summary>True in the frame the back key is pressed, for the popup shown on top only.</summary>
	protected bool IsPushingAndroidBackButton()
	{
		return Input.GetKeyDown(KeyCode.Escape) && DRPopUpUtility.IsTop(gameObject);
	}

	protected void ClosePopUpWindow()
	{
		DRPopUpUtility.Close(Settings);
	}
}
