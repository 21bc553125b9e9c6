using DRData;
using UnityEngine;

/// <summary>Which button of a purchase popup was pressed.</summary>
public enum EMSPopUpPushButtonYesNo { None, Yes, No }

/// <summary>
/// Base of the shop buttons that buy with magic stones: the button's look, the platform and the popups.
/// </summary>
public class DRBootPurchaseButtonBase : MonoBehaviour
{
	public UIButton RefButton;
	public UISprite RefIconSprite;
	public UILabel RefLabel;

	protected EPlatformType TempPlatformType;
	protected EMSPopUpPushButtonYesNo PushButtonYesNo;

	protected void Initialize()
	{
		TempPlatformType = Application.platform == RuntimePlatform.IPhonePlayer ? EPlatformType.iOS : EPlatformType.Android;
		PushButtonYesNo = EMSPopUpPushButtonYesNo.None;
	}

	protected void CreateConfirmPopUp(string message, string buttonText, DRCommonPopUpFrameBase.EButtonStyle style)
	{
		DRPopUpUtility.CreateAlertPopup(string.Empty, message, buttonText, style, DRCommonPopUpUIBase.EPriorityLevel.Communication, null);
	}

	protected void CreateSelectPopUp(string message, string okText, string cancelText, DRCommonPopUpUIBase.EBackKeyButtonType backKey, DRCommonPopUpFrameBase.OnClickDelegateType onClick, DRCommonPopUpUIBase.OnCloseDelegateType onClose)
	{
		DRCommonPopUpMessageBox.Settings settings = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
		settings.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
		settings.Message = message;
		settings.Button1Text = okText;
		settings.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Green;
		settings.Button2Text = cancelText;
		settings.BackButtonType = backKey;
		settings.OnClickDelegate = onClick;
		settings.OnCloseDelegate = onClose;
		settings.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
		DRPopUpUtility.Add(settings);
	}

	/// <summary>Records Yes for Button1 and No otherwise, then closes the box.</summary>
	protected void OnPurchasePopUpButtonClick(DRCommonPopUpFrameBase popupBox, DRCommonPopUpUIBase.EButtonType buttonType)
	{
		PushButtonYesNo = buttonType == DRCommonPopUpUIBase.EButtonType.Button1 ? EMSPopUpPushButtonYesNo.Yes : EMSPopUpPushButtonYesNo.No;
		popupBox.Close();
	}
}
