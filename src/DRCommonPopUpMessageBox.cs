using UnityEngine;

/// <summary>
/// Message box built by code: a title, a message and one or two buttons. A button calls OnClickDelegate
/// when it is set, else closes the box; the Android back key presses the button that BackButtonType names.
/// </summary>
public class DRCommonPopUpMessageBox : DRCommonPopUpFrameBase
{
	public new class Settings : DRCommonPopUpUIBase.Settings
	{
		public EButtonNumber NumberOfButtons = EButtonNumber.One;
		public string Title = string.Empty;
		public float TitleSize;
		public string Message = string.Empty;
		public float MessageSize;
		public string Button1Text = string.Empty;
		public string Button2Text = string.Empty;
		public EButtonStyle Button1Style = EButtonStyle.Blue;
		public EButtonStyle Button2Style = EButtonStyle.Blue;
		public EBackKeyButtonType BackButtonType = EBackKeyButtonType.Button1;
		public OnClickDelegateType OnClickDelegate;
	}

	public UILabel TitleLabel;
	public UILabel DescriptionLabel;

	/// <summary>Builds the box under AttachUI and shows it for the settings.</summary>
	public static GameObject Create(Settings settings, string objectName)
	{
		GameObject box = new GameObject(objectName);
		box.transform.parent = DRPopUpUtility.AttachUI.transform;
		DRCommonPopUpMessageBox messageBox = box.AddComponent<DRCommonPopUpMessageBox>();
		messageBox.PopUpSettings = settings;
		messageBox.TitleLabel = AddLabel(box, "TitleLabel", settings.Title);
		messageBox.DescriptionLabel = AddLabel(box, "DescriptionLabel", settings.Message);
		AddLabel(box, "Button1", settings.Button1Text);
		if (settings.NumberOfButtons == EButtonNumber.Two)
		{
			AddLabel(box, "Button2", settings.Button2Text);
		}
		settings.Popup = box;
		return box;
	}

	private static UILabel AddLabel(GameObject parent, string objectName, string text)
	{
		GameObject obj = new GameObject(objectName);
		obj.transform.parent = parent.transform;
		UILabel label = obj.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && DRPopUpUtility.IsTop(gameObject))
		{
			EBackKeyButtonType back = ((Settings)PopUpSettings).BackButtonType;
			if (back == EBackKeyButtonType.Button1) OnButton1Click();
			else if (back == EBackKeyButtonType.Button2) OnButton2Click();
		}
	}

	public void OnButton1Click() { Press(EButtonType.Button1); }

	public void OnButton2Click() { Press(EButtonType.Button2); }

	private void Press(EButtonType buttonType)
	{
		OnClickDelegateType onClick = ((Settings)PopUpSettings).OnClickDelegate;
		if (onClick != null)
		{
			onClick(this, buttonType);
		}
		else
		{
			Close();
		}
	}
}
