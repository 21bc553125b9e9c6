/*
 * Exercises the shared popup stack through DRPopUpUtility. Each test builds settings, shows them
 * with Add, and presses a button or the back key. It then lets a frame pass so the closed popup
 * leaves Game.Popups.
 */
using UnityEngine;
using Xunit;

public class PopUpTests
{
	/// <summary>
	/// Game.Reset runs before every test so that popups and global state from one test do not leak
	/// into the next.
	/// </summary>
	public PopUpTests() { Game.Reset(); }

	[Fact]
	public void MessageBoxButtonCallsClickThenCloses()
	{
		DRCommonPopUpMessageBox.Settings settings = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
		DRCommonPopUpUIBase.EButtonType? pressed = null;
		bool closed = false;
		settings.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
		settings.Message = "Buy?";
		// The click handler has to close the box itself, and OnCloseDelegate then fires inside
		// that Close call, before any frame passes.
		settings.OnClickDelegate = (box, button) => { pressed = button; box.Close(); };
		settings.OnCloseDelegate = () => closed = true;
		DRPopUpUtility.Add(settings);
		Assert.Equal("Buy?", Game.Message());

		Game.MessageBox().OnButton1Click();
		Assert.Equal(DRCommonPopUpUIBase.EButtonType.Button1, pressed);
		Assert.True(closed);
		Game.Frames(1);
		Assert.Empty(Game.Popups());
	}

	[Fact]
	public void MessageBoxWithoutClickHandlerClosesOnBackKeyButton()
	{
		bool closed = false;
		// No click handler is given, so the back key mapped to Button2 must close the box and run
		// the close callback on its own.
		DRCommonPopUpMessageBox.Settings settings = DRPopUpUtility.CreateYesNoPopupNotAdd("", "Sure?", null, () => closed = true, DRCommonPopUpUIBase.EBackKeyButtonType.Button2);
		DRPopUpUtility.Add(settings);
		Host.PressBack();
		Game.Frames(1);
		Assert.True(closed);
		Assert.Empty(Game.Popups());
	}

	[Fact]
	public void BackKeyClosesOnlyTheTopPrefabPopup()
	{
		int closed = 0;
		GARVONOSettingPopup below = OpenSettingPopup(() => closed++);
		GARVONOSettingPopup top = OpenSettingPopup(() => closed++);
		Assert.Equal(new Vector3(0f, 5f, 0f), top.transform.localPosition);
		Host.PressBack();
		Game.Frames(1);
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
		// detect.
		Assert.True(top == null);
		Assert.True(below != null);
		Assert.Equal(1, closed);
		Host.PressBack();
		Game.Frames(1);
		Assert.True(below == null);
		Assert.Equal(2, closed);
		Assert.Empty(Game.Popups());
	}

	private static GARVONOSettingPopup OpenSettingPopup(DRCommonPopUpUIBase.OnCloseDelegateType onClose)
	{
		GameObject obj = new GameObject("PopUpSetting");
		obj.AddComponent<UIPanel>();
		GARVONOSettingPopup popup = obj.AddComponent<GARVONOSettingPopup>();
		DRPopUpOriginalBox.Settings settings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		settings.Panel = obj.GetComponent<UIPanel>();
		settings.CenterPanel = false;
		settings.Location = new Vector2(0f, 5f);
		settings.OnCloseDelegate = onClose;
		popup.Settings = settings;
		DRPopUpUtility.Add(settings);
		return popup;
	}
}
