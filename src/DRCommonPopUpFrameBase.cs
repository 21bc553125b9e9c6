/// <summary>
/// A popup frame with buttons; click callbacks get the frame and the button pressed.
/// </summary>
public class DRCommonPopUpFrameBase : DRCommonPopUpUIBase
{
	public delegate void OnClickDelegateType(DRCommonPopUpFrameBase popupBox, EButtonType buttonType);

	public enum EButtonStyle { Blue, Green }

	/// <summary>The settings this popup was opened with.</summary>
	public Settings PopUpSettings;

	public void Close()
	{
		DRPopUpUtility.Close(PopUpSettings);
	}
}
