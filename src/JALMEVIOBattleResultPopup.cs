/*
 * Shows the battle result popup with back, repeat, next and video-upload buttons. Each action
 * button first runs the delegate an opener assigned to it, if there is one, and then closes the
 * popup through ClosePopUpWindow. JALMEVIOBattleShotcut sets these delegates after it instantiates
 * the popup. OnEnable turns the upload button on or off from JALMEVIOEveryPlay.CanRecord and a
 * stored preference. OnUploadVideo either replays the last recording straight away or closes this
 * popup and opens the upload popup.
 */
using System;
using UnityEngine;

public class JALMEVIOBattleResultPopup : DRPopUpWindowBase
{
	/// <summary> メインクエスト戻るPOPUPデリゲート </summary>
	public Action BackToMainQuestDelegate;

	/// <summary> メインクエストリピートPOPUPデリゲート </summary>
	public Action RepeatQuestDelegate;
	/// <summary> メインクエスト次へPOPUPデリゲート </summary>
	public Action NextQuestDelegate;
	/// <summary>
	/// Prefab that OnUploadVideo instantiates under this popup's object; it needs a UIPanel and a
	/// JALMEVIOUploadVideoPopup component, or the settings lines throw.
	/// </summary>
	public GameObject UploadPopup;

	/// <summary>
	/// Rebuilt each time OnUploadVideo opens the upload popup, so it only ever holds the latest
	/// popup's settings.
	/// </summary>
	private DRPopUpOriginalBox.Settings JALMEVIOUploadPopupSettings;

	#region プロパティ

	public bool IsDataSend
	{
		get;
		protected set;
	}

	public bool IsSupportOpen
	{
		get;
		protected set;
	}
	#endregion
	#region Unityイベント
	/// <summary> Unityイベント：更新時 </summary>
	private void Update()
	{
		// On BattleResultScene, a popup whose object name contains PopUpJALMEVIOBattleResult
		// ignores the back key and can only be left through its buttons; anywhere else the key
		// closes it.
		if (IsPushingAndroidBackButton())
		{
			//新しいリザルトはボタン必須のため、カバー範囲で戻るを許可しない
			if (DRTemporaryGameData.DRSceneNameHistory.NowSceneName == "BattleResultScene" && gameObject.name.Contains("PopUpJALMEVIOBattleResult"))
			{
				return;
			}
			OnCloseButtonClick();
		}
	}

	/// <summary> Unityイベント：活性化時 </summary>
	private void OnEnable()
	{
		// The button is disabled only when both hold: recording is not possible and the stored
		// preference is 0. If either one differs, for example CanRecord false but a preference of
		// 1, the else branch enables it.
		if (!JALMEVIOEveryPlay.CanRecord && DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == 0)
		{
			transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			// The label takes the button's disabledColor so its text matches the greyed button,
			// since SetState is not shown to recolour the label.
			transform.FindChild("PopUp/UploadVideoButton/Label").gameObject.GetComponent<UILabel>().color = transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().disabledColor;		
			transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().enabled = false;
		}
		else
		{
			// Enabling the component again is needed because the other branch switches it off, and
			// this runs each time the popup becomes active.
			transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().enabled = true;
			transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
			transform.FindChild("PopUp/UploadVideoButton/Label").gameObject.GetComponent<UILabel>().color = transform.FindChild("PopUp/UploadVideoButton").gameObject.GetComponent<UIButton>().defaultColor;		
		}
	}
	#endregion

	#region ボタン処理
	/// <summary>
	/// ポップアップを閉じる処理
	/// </summary>
	private void OnCloseButtonClick()
	{
		ClosePopUpWindow();
	}

	/// <summary>
	/// トップの画面に戻る
	/// </summary>
	public void BackToMainQuest()
	{
		// A null delegate is skipped, so a popup opened without wiring just closes.
		if (BackToMainQuestDelegate != null)
		{
			BackToMainQuestDelegate();
		}
		// Closing comes after the delegate, so the delegate runs while this popup still exists.
		OnCloseButtonClick();
	}

	/// <summary>
	/// メインクエストの次のクエストを開始
	/// </summary>
	public void NextQuest()
	{
		if (NextQuestDelegate != null)
		{
			NextQuestDelegate();
		}
		OnCloseButtonClick();
	}

	/// <summary>
	/// メインクエストのクエストをリピート
	/// </summary>
	public void RepeatQuest()
	{
		if (RepeatQuestDelegate!= null)
		{
			RepeatQuestDelegate();
		}
		OnCloseButtonClick();
	}
	#endregion
	public void OnUploadVideo()
	{
		// Once the stored key exists, no upload popup is shown; the recording is replayed at once.
		// This needs a scene object named GARVONO that carries JALMEVIOEveryPlay.
		if (DRPlayerPrefs.HasKey("jalmevio_ignoreUpload"))
		{
			JALMEVIOEveryPlay everyPlay = GameObject.Find("GARVONO").GetComponent<JALMEVIOEveryPlay>();
			everyPlay.ShareVideo();
			return;
		}
		else 
		{
			// This popup is closed before the upload popup is created as a child of this same
			// object.
			OnCloseButtonClick();
			GameObject UploadPopupObjet = DRUtility.Instantiate(UploadPopup, this.gameObject.transform);
			JALMEVIOUploadPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
			JALMEVIOUploadPopupSettings.Panel = UploadPopupObjet.GetComponent<UIPanel>();
			JALMEVIOUploadPopupSettings.CenterPanel = false;
			JALMEVIOUploadPopupSettings.Location = new Vector2(0, 5);
			UploadPopupObjet.GetComponent<JALMEVIOUploadVideoPopup>().Settings = JALMEVIOUploadPopupSettings;
			DRPopUpUtility.Add(JALMEVIOUploadPopupSettings);
			
		}
	}
}
