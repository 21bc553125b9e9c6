using UnityEngine;

/// <summary>
/// The shared top (player data, stamina) and bottom UI of the game screens.
/// </summary>
public static class DRSharedUIUtility
{
	public static bool IsUpdateUpsideData { get; private set; } = true;
	public static bool IsEnableUpsideTapRange { get; private set; } = true;
	public static bool IsSharedBottomButtonEnable { get; private set; } = true;
	/// <summary>The stamina shown before a spend, from which the spend effect counts down.</summary>
	public static int OldUserStamina { get; private set; }
	private static int consumptionFrame = -1;

	public static void SetIsUpdateUpsideData(bool flag) { IsUpdateUpsideData = flag; }
	public static void SetIsEnableUpsideTapRange(bool flag) { IsEnableUpsideTapRange = flag; }
	public static void SetSharedBottomButtonEnable(bool flag) { IsSharedBottomButtonEnable = flag; }
	public static void SetOldUserStamina(int stamina) { OldUserStamina = stamina; }

	public static int GetNowUserStamina()
	{
		return DRData.DRDataManager.Instance.UserManager.Player.Stamina;
	}

	/// <summary>Starts the spend effect; the server's prepare answer has already lowered the stamina.</summary>
	public static void StartConsumptionStamina(int need)
	{
		consumptionFrame = Time.frameCount;
	}

	/// <summary>True until the spend effect's next frame.</summary>
	public static bool GetNowConsumptionStaminaDirection()
	{
		return Time.frameCount == consumptionFrame;
	}
}

/// <summary>The system UI: whether coming back to the app checks for changed data.</summary>
public static class DRSystemUIUtility
{
	public static bool IsIgnoreApplicationReturnDataChangeCheck { get; private set; }

	public static void IgnoreApplicationReturnDataChangeCheck(bool flag) { IsIgnoreApplicationReturnDataChangeCheck = flag; }
}

/// <summary>The fade's collision, which blocks taps while it is enabled.</summary>
public static class DRFadeUtility
{
	public static bool IsEnableFadeCollision { get; private set; }

	public static void SetEnableFadeCollision(bool flag) { IsEnableFadeCollision = flag; }
}
