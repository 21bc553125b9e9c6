/*
 * A click handler that shows the player's stamina and its maximum, as {0} and {1} of a localized
 * message, in an alert with one close button.
 */
using UnityEngine;

/// <summary>
/// Opens the stamina recovery popup.
/// </summary>
public class DRStaminaRecoveryPopUpButton : MonoBehaviour
{
	public void OnStaminaRecoverysWindowButtonClick()
	{
		DRData.DRDataPlayer player = DRData.DRDataManager.Instance.UserManager.Player;
		DRPopUpUtility.CreateAlertPopup(Localization.Get("Quest_StaminaRecovery_Title"),
			string.Format(Localization.Get("Quest_StaminaRecovery_Message"), player.Stamina, player.StaminaMax),
			Localization.Get("Common_Close"), DRCommonPopUpFrameBase.EButtonStyle.Blue, DRCommonPopUpUIBase.EPriorityLevel.Game, null);
	}
}
