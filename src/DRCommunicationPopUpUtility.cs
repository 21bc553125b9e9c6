using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wait popup shown while the game talks to a server, and the common error popup.
/// </summary>
public class DRCommunicationPopUpUtility
{
	private static DRCommunicationPopUpUtility inst;
	private readonly List<GameObject> waitPopUps = new List<GameObject>();

	public static DRCommunicationPopUpUtility Inst
	{
		get { return inst ?? (inst = new DRCommunicationPopUpUtility()); }
	}

	public void CreateCommunicationWaitPopUp(string message)
	{
		GameObject wait = new GameObject("PopUpCommunicationWait");
		wait.transform.parent = DRPopUpUtility.AttachUI.transform;
		GameObject label = new GameObject("DescriptionLabel");
		label.transform.parent = wait.transform;
		label.AddComponent<UILabel>().text = message;
		waitPopUps.Add(wait);
	}

	/// <summary>Closes the wait popup shown now, if any.</summary>
	public void OnNowPopUpClose()
	{
		waitPopUps.RemoveAll(w => w == null);
		if (waitPopUps.Count == 0) return;
		GameObject.Destroy(waitPopUps[waitPopUps.Count - 1]);
		waitPopUps.RemoveAt(waitPopUps.Count - 1);
	}

	/// <summary>Shows "PopUpCommonError(Clone)" with the message in its DescriptionLabel and a close button.</summary>
	public void CreateCommonErrorPopUp(string message)
	{
		DRCommonPopUpMessageBox.Settings settings = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
		settings.Message = message;
		settings.Button1Text = Localization.Get("Common_Close");
		settings.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
		DRCommonPopUpMessageBox.Create(settings, "PopUpCommonError(Clone)");
	}
}
