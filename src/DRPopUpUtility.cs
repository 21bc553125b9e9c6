using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes popups. Open popups live under the scene object "AttachUI"; the last one added is on top.
/// </summary>
public static class DRPopUpUtility
{
	private static readonly List<GameObject> closing = new List<GameObject>();

	/// <summary>The scene object that holds the open popups, made at the root when missing.</summary>
	public static GameObject AttachUI
	{
		get
		{
			GameObject attach = GameObject.Find("AttachUI");
			return attach != null ? attach : new GameObject("AttachUI");
		}
	}

	public static DRPopUpOriginalBox.Settings GetDefaultOriginalPopupSettings()
	{
		return new DRPopUpOriginalBox.Settings();
	}

	public static DRCommonPopUpMessageBox.Settings GetDefaultPopupMessageBoxSettings()
	{
		return new DRCommonPopUpMessageBox.Settings { Button1Text = Localization.Get("Common_Ok") };
	}

	/// <summary>Shows the prefab popup whose Panel the settings name, under AttachUI.</summary>
	public static void Add(DRPopUpOriginalBox.Settings settings)
	{
		GameObject popup = settings.Panel.gameObject;
		popup.transform.parent = AttachUI.transform;
		popup.transform.localPosition = settings.CenterPanel ? Vector3.zero : new Vector3(settings.Location.x, settings.Location.y, 0f);
		settings.Popup = popup;
	}

	/// <summary>Builds and shows a message box.</summary>
	public static void Add(DRCommonPopUpMessageBox.Settings settings)
	{
		DRCommonPopUpMessageBox.Create(settings, "PopUpCommonMessageBox");
	}

	/// <summary>Destroys the popup shown for the settings, then calls their OnCloseDelegate.</summary>
	public static void Close(DRCommonPopUpUIBase.Settings settings)
	{
		if (settings == null || settings.Popup == null)
		{
			return;
		}
		closing.Add(settings.Popup);
		GameObject.Destroy(settings.Popup);
		settings.Popup = null;
		if (settings.OnCloseDelegate != null)
		{
			settings.OnCloseDelegate();
		}
	}

	/// <summary>Whether the popup is the last one open under AttachUI.</summary>
	public static bool IsTop(GameObject popup)
	{
		closing.RemoveAll(o => o == null);
		Transform attach = popup.transform.parent;
		if (attach == null || attach.name != "AttachUI") return false;
		for (int i = attach.childCount - 1; i >= 0; i--)
		{
			GameObject child = attach.GetChild(i).gameObject;
			if (child.activeSelf && !closing.Contains(child)) return child == popup;
		}
		return false;
	}

	public static void CreateAlertPopup(string title, string message, string buttonText, DRCommonPopUpFrameBase.EButtonStyle buttonStyle, DRCommonPopUpUIBase.EPriorityLevel priority, DRCommonPopUpUIBase.OnCloseDelegateType onClose)
	{
		DRCommonPopUpMessageBox.Settings settings = GetDefaultPopupMessageBoxSettings();
		settings.Title = title;
		settings.Message = message;
		settings.Button1Text = buttonText;
		settings.Button1Style = buttonStyle;
		settings.PriorityLevel = priority;
		settings.OnCloseDelegate = onClose;
		Add(settings);
	}

	/// <summary>Two-button Yes/No settings, not shown yet.</summary>
	public static DRCommonPopUpMessageBox.Settings CreateYesNoPopupNotAdd(string title, string message, DRCommonPopUpFrameBase.OnClickDelegateType onClick, DRCommonPopUpUIBase.OnCloseDelegateType onClose, DRCommonPopUpUIBase.EBackKeyButtonType backKey)
	{
		DRCommonPopUpMessageBox.Settings settings = GetDefaultPopupMessageBoxSettings();
		settings.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
		settings.Title = title;
		settings.Message = message;
		settings.Button1Text = Localization.Get("Common_Yes");
		settings.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Green;
		settings.Button2Text = Localization.Get("Common_No");
		settings.OnClickDelegate = onClick;
		settings.OnCloseDelegate = onClose;
		settings.BackButtonType = backKey;
		return settings;
	}
}
