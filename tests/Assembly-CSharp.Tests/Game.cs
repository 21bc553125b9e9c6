using System.Collections.Generic;
using System.Linq;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a clean engine and game state, and reads what the popups show.
/// </summary>
public static class Game
{
	public static void Reset()
	{
		Host.Reset();
		DRData.DRDataManager.Instance = new DRData.DRDataManager();
		DRSceneNameHistory.NowSceneName = string.Empty;
		DRSceneNameHistory.PrevSceneName = string.Empty;
		JALMEVIOSpecialPack.Clear();
		while (EvraNexAPIClient.TryNextPlatformURL()) { }
		EvraNexAPIClient.ChangeToProduction();
		JALMEVIONotificationScript.PushSceneName = string.Empty;
		JALMEVIONotificationScript.IsSetNextScene = false;
		JALMEVIODataObject.PushSceneName = string.Empty;
		DRPresentListManager.IsForceOpenGiftBox = false;
		GARVONOSelectLanguagesPopup.IsClickClosedButton = false;
		DRServerTime.SetServerTime(System.DateTime.Now);
		DRDateChangeCheck.Inst.LoadedDate = DRServerTime.Time.Date;
		DRBattleResultManager.JALMEVIOIsAvailableRequest = false;
	}

	/// <summary>The open popups under AttachUI, by object name.</summary>
	public static List<GameObject> Popups(string name = null)
	{
		GameObject attach = GameObject.Find("AttachUI");
		if (attach == null) return new List<GameObject>();
		return Enumerable.Range(0, attach.transform.childCount).Select(i => attach.transform.GetChild(i).gameObject)
			.Where(p => p != null && (name == null || p.name == name)).ToList();
	}

	/// <summary>The message of the last message box or error popup open now.</summary>
	public static string Message()
	{
		GameObject box = Popups().LastOrDefault(p => p.GetComponent<DRCommonPopUpMessageBox>() != null);
		return box == null ? null : box.transform.FindChild("DescriptionLabel").GetComponent<UILabel>().text;
	}

	public static DRCommonPopUpMessageBox MessageBox()
	{
		return Popups().Select(p => p.GetComponent<DRCommonPopUpMessageBox>()).LastOrDefault(b => b != null);
	}

	/// <summary>Sets a field as the scene's inspector would, private ones included.</summary>
	public static void Inspect(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Frame(0.1f);
	}
}
