using System;
using DRData;
using DRTemporaryGameData;
using UnityEngine;

/// <summary>
/// Scene changes, the save keys of the recording settings, button states, hints, the store review and the
/// stamina notification.
/// </summary>
public static class DRCommonUIUtility
{
	public static string JALMEVIOEveryPlayEnableRecord = "JALMEVIOEveryPlayEnableRecord";
	public static string VideoCapturingSettingSaveKey = "VideoCapturingSetting";
	public static string LobiSortieMicEnableSaveKey = "LobiSortieMicEnable";
	public static string LobiSortieRecEnableSaveKey = "LobiSortieRecEnable";

	/// <summary>The store page where the player reviews the game.</summary>
	public static string StoreReviewURL = "market://details?id=com.example.game";

	/// <summary>When the device notification that stamina is full is due (recorded here).</summary>
	public static DateTime LocalNotificationTime { get; private set; }

	/// <summary>Leaves for the scene; the change is recorded in DRSceneNameHistory.</summary>
	public static void ChangeScene(string sceneName)
	{
		DRSceneNameHistory.PrevSceneName = DRSceneNameHistory.NowSceneName;
		DRSceneNameHistory.NowSceneName = sceneName;
	}

	/// <summary>Moves the scene's UI out, then leaves for the scene.</summary>
	public static void ChangeScene(string sceneName, DRUIMoveSceneStart slideFadeUIData)
	{
		if (slideFadeUIData != null)
		{
			slideFadeUIData.FinishScene();
		}
		ChangeScene(sceneName);
	}

	/// <summary>When the player holds more units than the max, shows the unit-over popup and answers true.</summary>
	public static bool ChangeSceneWithUnitOverCheck(string sceneName)
	{
		DRDataUnitManager units = DRDataManager.Instance.UnitManager;
		if (units.UnitCount <= units.UnitCountMyMax)
		{
			return false;
		}
		DRPopUpUtility.CreateAlertPopup(string.Empty, string.Format(Localization.Get("Common_UnitOver_Message"), units.UnitCount, units.UnitCountMyMax),
			Localization.Get("Common_Close"), DRCommonPopUpFrameBase.EButtonStyle.Blue, DRCommonPopUpUIBase.EPriorityLevel.Game, null);
		return true;
	}

	/// <summary>The group's hint page hash; the hints button shows only when that page is known.</summary>
	public static string SettingOrca(DRDataQuestGroup questGroup, DRDataPlayer player, GameObject hintsButton)
	{
		hintsButton.SetActive(Orca.IsRecommendPage(questGroup.HintPageHash));
		return questGroup.HintPageHash;
	}

	public static void ChangeButtonGrayOut(bool grayOut, bool enable, GameObject button)
	{
		Color color = grayOut ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
		UISprite sprite = button.GetComponent<UISprite>();
		if (sprite != null) sprite.color = color;
		Collider2D collider = button.collider2D;
		if (collider != null) collider.enabled = enable;
	}

	/// <summary>Whether the player already reviewed this version of the app.</summary>
	public static bool IsAlreadyStoreReview()
	{
		return DRDataManager.Instance.UserManager.Player.ReviewVersion == Application.version;
	}

	public static void OpenStoreReviewPage()
	{
		Application.OpenURL(StoreReviewURL);
	}

	/// <summary>Registers the device notification for the time the stamina will be full.</summary>
	public static void RegisterLocalNotification()
	{
		DRDataPlayer player = DRDataManager.Instance.UserManager.Player;
		LocalNotificationTime = DRServerTime.Time.AddSeconds(Math.Max(0, player.StaminaMax - player.Stamina) * (double)player.StaminaRecoverySeconds);
	}
}
