using System;

/// <summary>
/// Sends the player home when the server date has changed since the day the data was loaded.
/// </summary>
public class DRDateChangeCheck
{
	private static DRDateChangeCheck inst;

	public static DRDateChangeCheck Inst
	{
		get { return inst ?? (inst = new DRDateChangeCheck()); }
	}

	/// <summary>The server day the game data was loaded on.</summary>
	public DateTime LoadedDate { get; set; } = DRServerTime.Time.Date;

	public bool CheckDateChange()
	{
		if (DRServerTime.Time.Date == LoadedDate.Date)
		{
			return false;
		}
		LoadedDate = DRServerTime.Time.Date;
		DRPopUpUtility.CreateAlertPopup(string.Empty, Localization.Get("Common_DateChange_Message"), Localization.Get("Common_Close"),
			DRCommonPopUpFrameBase.EButtonStyle.Blue, DRCommonPopUpUIBase.EPriorityLevel.System, null);
		DRCommonUIUtility.ChangeScene("HomeScene");
		return true;
	}
}
