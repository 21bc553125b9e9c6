using System;
using System.Collections.Generic;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;

/// <summary>
/// Starts the game at the title screen against the platform stand-in. With EMAIL PASSWORD it signs up
/// through the signup popup (which logs in and taps start); with no arguments it plays as a guest.
/// </summary>
public static class Program
{
	private static readonly List<string> seen = new List<string>();

	public static int Main(string[] args)
	{
		Host.Reset();
		PlatformServer.Serve();
		TitleScene scene = TitleScene.Build();
		Run(2);
		if (args.Length >= 2)
		{
			scene.View.OnSignupButtonClick();
			GARVONOSignupPopup signup = GameObject.Find("PopUpJALMEVIOSignup(Clone)").GetComponent<GARVONOSignupPopup>();
			signup.userNameInput.value = args[0];
			signup.emailInput.value = args[0];
			signup.confirmEmailInput.value = args[0];
			signup.passwordInput.value = args[1];
			signup.confirmPasswordInput.value = args[1];
			Run(1);
			signup.OnSignupButtonClick();
		}
		else
		{
			scene.View.OnGuestButtonClick();
			Run(1);
			GameObject.Find("PopUpJALMEVIOConfirmGuest(Clone)").GetComponent<GARVONOConfirmGuestPopup>().OnConfirmGuestClick();
		}
		Run(5);
		Console.WriteLine("Popups seen: " + string.Join(", ", seen));
		Console.WriteLine("CurrentStatus: " + scene.Sdk.CurrentStatus);
		Console.WriteLine("Scene: " + DRSceneNameHistory.NowSceneName);
		return DRSceneNameHistory.NowSceneName == "ResourceDownloadScene" ? 0 : 1;
	}

	/// <summary>Runs frames, noting each popup shown under AttachUI.</summary>
	private static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.Frame(0.1f);
			Transform attach = GameObject.Find("AttachUI").transform;
			for (int c = 0; c < attach.childCount; c++)
			{
				GameObject popup = attach.GetChild(c).gameObject;
				UILabel text = popup.transform.FindChild("DescriptionLabel") != null ? popup.transform.FindChild("DescriptionLabel").GetComponent<UILabel>() : null;
				string entry = popup.name + (text != null ? " \"" + text.text + "\"" : string.Empty);
				if (!seen.Contains(entry)) seen.Add(entry);
			}
		}
	}
}
