/*
 * Opens the battle result popup and carries out the player's choice of what to play next. The open
 * methods check that the quest fields set from outside are present, instantiate BattleResultPopup
 * and wire its delegates to the callbacks here. The callbacks look up the same quest or the
 * following quest in the active quest lists through ChangeMainQuest or ChangeSpecialQuest. When a
 * quest is found, it is stored in DRTemporaryGameData and the game moves to the helper-select
 * scene, or to the friend result scene when a request is available and the finished quest type is
 * not Gate. When none is found, a one-button popup clears the quest fields and returns to a list
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DRData;

public class JALMEVIOBattleShotcut : MonoBehaviour
{
	protected DRCommonPopUpMessageBox.Settings StaminaShortPopupSettings;
	private DRCommonPopUpMessageBox.Settings SuccessPopUpSetting;
	protected DRCommonPopUpMessageBox.Settings StaminaRecoveryItemPopupSettings;

	public GameObject BattleResultPopup;
	
	// メインクエスト情報
	public DRData.DRDataQuestCategory mainQuestCatagory = null;
	/// <summary>
	/// OpenPopupChangeMainQuest needs both this and mainQuestCatagory to be non-null; the main
	/// callbacks later read their IDs without checking again.
	/// </summary>
	public DRData.DRDataQuest mainQuestData = null;
	// サブクエスト情報
	public DRData.DRDataQuest spQuestData = null;

	public string normalQuestCatalog = "20002";
	public string normalQuestIDStr = "101001";

	public string spQuestIDStr = "300001";
	/// <summary>
	/// Target for BackToMainCallback. This class only ever overwrites it with the friend result
	/// scene; otherwise the value set from outside is used.
	/// </summary>
	public string tempNextScene = string.Empty;

	/// <summary>
	/// Overwritten by every popup this class opens, so it refers only to the most recent one.
	/// </summary>
	private DRPopUpOriginalBox.Settings BattleResultPopupSettings;
	
	/// <summary>
	/// Static, so it is shared by every instance and kept across scene loads. It is set to the
	/// helper-select scene before the unit-over check, so it holds that target even when the check
	/// takes over the transition.
	/// </summary>
	public static string TempScene = string.Empty;
	/// <summary>
	/// Opens the popup without assigning any delegates, so its action buttons only close it.
	/// </summary>
	public void OnChangeScene()
	{
		OpenBattleResultPopup();
	}

	/// <summary>
	/// バトルリザルトのポップアップを開く
	/// </summary>
	public void OpenBattleResultPopup()
	{
		// The popup is parented to this object, placed at (0, 5) without centring, and given its
		// settings before DRPopUpUtility.Add shows it.
		GameObject BattleResultPopupObject = DRUtility.Instantiate(BattleResultPopup, this.gameObject.transform);
		BattleResultPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		BattleResultPopupSettings.Panel = BattleResultPopupObject.GetComponent<UIPanel>();
		BattleResultPopupSettings.CenterPanel = false;
		BattleResultPopupSettings.Location = new Vector2(0, 5);
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().Settings = BattleResultPopupSettings;
		DRPopUpUtility.Add(BattleResultPopupSettings);
	}

	/// <summary>
	/// メイン⇔サブクエスト選択のポップアップを開く
	/// </summary>
	public void OpenPopupChangeMainQuest() 
	{
		// Both main quest fields are required because the repeat and next callbacks read IDs from
		// each of them.
		if (mainQuestCatagory == null || mainQuestData == null) {
			// Closing this error popup runs OnUnexpectedError, which clears the quest fields and
			// leaves for the home scene or the friend result scene.
			CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_UnexpedError"),
			                          Localization.Get("Common_Close"), OnUnexpectedError);	        
			return;
		}


		GameObject BattleResultPopupObject = DRUtility.Instantiate(BattleResultPopup, this.gameObject.transform);
		BattleResultPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		BattleResultPopupSettings.Panel = BattleResultPopupObject.GetComponent<UIPanel>();
		BattleResultPopupSettings.CenterPanel = false;
		BattleResultPopupSettings.Location = new Vector2(0, 5);
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().Settings = BattleResultPopupSettings;

		// The popup runs these callbacks before it closes itself, so the scene change is requested
		// while the popup is still open.
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().RepeatQuestDelegate = RepeatMainQuestCallback;
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().NextQuestDelegate = NextMainQuestCallback;
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().BackToMainQuestDelegate = BackToMainCallback;
		DRPopUpUtility.Add(BattleResultPopupSettings);
	}
	
	/// <summary>
	/// サブクエスト⇔メイン選択のポップアップを開く
	/// </summary>
	public void OpenPopupChangeSPQuest() 
	{
		// Only the special quest field is checked here; Back uses tempNextScene rather than the
		// main quest fields.
		if (spQuestData == null)
		{
			CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_UnexpedError"),
			                          Localization.Get("Common_Close"), OnUnexpectedError);
			return;
		}
		GameObject BattleResultPopupObject = DRUtility.Instantiate(BattleResultPopup, this.gameObject.transform);
		BattleResultPopupSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
		BattleResultPopupSettings.Panel = BattleResultPopupObject.GetComponent<UIPanel>();
		BattleResultPopupSettings.CenterPanel = false;
		BattleResultPopupSettings.Location = new Vector2(0, 5);
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().Settings = BattleResultPopupSettings;
		
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().BackToMainQuestDelegate = BackToMainCallback;
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().NextQuestDelegate = NextSPQuestCallback;
		BattleResultPopupObject.GetComponent<JALMEVIOBattleResultPopup>().RepeatQuestDelegate = RepeatSPQuestCallback;
		DRPopUpUtility.Add(BattleResultPopupSettings);
	}
	
	/// <summary>
	/// リザルト画面のフラグをリセット
	/// </summary>
	private void ResetFlag() {
		
		JALMEVIOUploadVideoPopup.MainQuestFlag = false;
		JALMEVIOUploadVideoPopup.SPQuestFlag = false;
	}
	
	/// <summary>
	/// リピートメインクエスト
	/// </summary>
	public void RepeatMainQuestCallback()
	{
		RepeatCurrentMainQuest(mainQuestCatagory.ID, mainQuestData.ID);
	}
	
	/// <summary>
	/// 次のメインクエスト
	/// </summary>
	public void NextMainQuestCallback()
	{
		NextMainQuest(mainQuestCatagory.ID, mainQuestData.ID);
	}
	
	/// <summary>
	/// リピートサブクエスト
	/// </summary>
	public void RepeatSPQuestCallback()
	{
		RepeatCurrentSpacialQuest(spQuestData.ID);
	}
	
	/// <summary>
	/// 次のサブクエスト
	/// </summary>
	public void NextSPQuestCallback()
	{
		NextSpecialQuest(spQuestData.ID);
	}
	
	/// <summary>
	/// 戻る
	/// </summary>
	public void BackToMainCallback()
	{
		// Clearing the shared target keeps a value from an earlier repeat or next choice from
		// carrying over.
		TempScene = string.Empty;
		// The friend result scene replaces the target only when a request is available and the
		// finished quest type is not Gate.
		if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
		{
			tempNextScene = "BattleResultFriendScene";
		}
		
		JALMEVIOUploadVideoPopup.Reset();
		DRCommonUIUtility.ChangeScene(tempNextScene);
	}
	
	/// <summary>
	/// 同じメインクエストを繰り返し実行
	/// </summary>
	/// <param name="catalogID">クエストカタログのID</param>
	/// <param name="questID">クエストのID</param>
	public void RepeatCurrentMainQuest(long catalogID, long questID)
	{
		// The IDs are turned into strings because ChangeMainQuest takes the group number from the
		// first four digits of the quest ID.
		DRData.DRDataQuest repeatQuest = ChangeMainQuest(catalogID.ToString(), questID.ToString());
		if (repeatQuest == null) 
		{
			// The quest is no longer among the active quests, so closing this popup returns to the
			// main quest category scene.
			CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_cannotRepeat"), Localization.Get("Common_Close"), OnCloseMainQuestPopup);
		}
		else
		{
			// Marks the main quest category scene as the previous scene before the selected quest
			// is stored for the helper-select scene.
			DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("MainQuestCategoryScene", true);
			DRTemporaryGameData.DRQuestSelectData.SelectQuestData = repeatQuest;
			
			
			// When a date change is detected, the method stops here, but the selected quest has
			// already been stored.
			if (DRDateChangeCheck.Inst.CheckDateChange())
			{
				return;
			}
			
			TempScene = "QuestHelperSelectScene";
			// A true result means the unit-over check has handled the transition, so no second
			// scene change is made.
			if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
			{
				return;
			}
			
			// When the friend result scene comes first, QuestFinishBackSceneName records the
			// helper-select scene so the flow can continue there.
			if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
			{
				DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
				TempScene = "BattleResultFriendScene";
			}
			
			JALMEVIOUploadVideoPopup.Reset();
			DRCommonUIUtility.ChangeScene(TempScene);
		}
		
	}
	/// <summary>
	/// 進行中のメインクエストの次のクエストを表示
	/// </summary>
	/// <param name="catalogID">クエストカタログのID</param>
	/// <param name="questID">クエストのID</param>
	public void NextMainQuest(long catalogID, long questID)
	{
		// The next quest is assumed to be the current ID plus one within the same group. For
		// example, 101001 becomes 101002, which keeps the group prefix 1010.
		DRData.DRDataQuest nextQuest = ChangeMainQuest(catalogID.ToString(), (questID + 1).ToString());
        //次のクエストが同一クエストグループ内にない
        if (nextQuest == null)
		{
			// The fallback runs in two stages: first the next group in the same category, then the
			// first quest of the next category.
			List<DRData.DRDataQuestCategory> categorys = new List<DRDataQuestCategory>(DRData.DRDataManager.Instance.QuestManager.GetActiveMainQuestCategoryList());
			// The group number is the first four digits of the quest ID. For example, 101005 gives
			// 1010, so the next group searched for is 1011.
			long nowSerial = long.Parse(questID.ToString().Substring(0, 4));
            //グループは見つかる場合
			foreach (DRData.DRDataQuestCategory catogory in categorys)
			{
				if (catalogID == catogory.ID)
				{
					foreach (DRData.DRDataQuestGroup group in catogory.QuestGroupList)
					{
						if (group.ID == nowSerial + 1)
						{
							// Starts the next group from its first listed quest. ChangeMainQuest
							// then confirms that quest is in the active lists before it is used.
							long nextNormalSerial = group.QuestList[0].ID;
							nextQuest = ChangeMainQuest(catogory.ID.ToString(), nextNormalSerial.ToString());
                            if (nextQuest != null)
							{
								DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("MainQuestCategoryScene", true);
								DRTemporaryGameData.DRQuestSelectData.SelectQuestData = nextQuest;
								if (DRDateChangeCheck.Inst.CheckDateChange())
								{
									return;
								}
								TempScene = "QuestHelperSelectScene";
								if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
								{
									return;
								}
								
								if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
								{
									DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
									TempScene = "BattleResultFriendScene";
								}
								
								JALMEVIOUploadVideoPopup.Reset();
								DRCommonUIUtility.ChangeScene(TempScene);
								return;
							}
						}
					}
				}
			}
			
			//次のカタログのノーマルかハードクエストの1章の1話のクエストが開放されている場合
			foreach (DRData.DRDataQuestCategory catogory in categorys)
			{
				// The next category is the current ID plus one, for example 20002 to 20003, and it
				// starts from its first group's first quest.
				if (catogory.ID == catalogID + 1)
				{
					long nextNormalSerial = catogory.QuestGroupList[0].QuestList[0].ID;
					nextQuest = ChangeMainQuest((catalogID + 1).ToString(), nextNormalSerial.ToString());
					if (nextQuest != null)
					{
						DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("MainQuestCategoryScene", true);
						DRTemporaryGameData.DRQuestSelectData.SelectQuestData = nextQuest;
						// Only this path also stores the category, because the quest now belongs
						// to a different category from the one already selected.
						DRTemporaryGameData.DRQuestSelectData.SelectQuestCategoryData = catogory;
						if (DRDateChangeCheck.Inst.CheckDateChange())
						{
							return;
						}
						TempScene = "QuestHelperSelectScene";
						if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
						{
							return;
						}
						
						if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
						{
							DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
							TempScene = "BattleResultFriendScene";
						}
						
						JALMEVIOUploadVideoPopup.Reset();
						DRCommonUIUtility.ChangeScene(TempScene);
						return;
					}
				}
			}

			// Neither the same group, the next group nor the next category gave an active quest,
			// so the player returns to the main quest category scene.
			CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_questNotAvailable"), Localization.Get("Common_Close"), OnCloseMainQuestPopup);
			return;
		}
		
		// The direct next quest in the same group was found, so it goes through the same store,
		// date-check and scene-change steps as the fallbacks.
		DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("MainQuestCategoryScene", true);
		DRTemporaryGameData.DRQuestSelectData.SelectQuestData = nextQuest;
		
		if (DRDateChangeCheck.Inst.CheckDateChange())
		{
			return;
		}
		
		TempScene = "QuestHelperSelectScene";
		if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
		{
			return;
		}
		
		if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
		{
			DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
			TempScene = "BattleResultFriendScene";
		}
		
		JALMEVIOUploadVideoPopup.Reset();
		DRCommonUIUtility.ChangeScene(TempScene);
	}
	
	/// <summary>
	/// 同じサブクエストを繰り返し実行
	/// </summary>
	/// <param name="spQuestID">クエストのID</param>
	public void RepeatCurrentSpacialQuest(long spQuestID)
	{
		// The lookup returns null for a quest that is not available right now or already cleared
		// today, so such quests cannot be repeated.
		DRData.DRDataQuest repeatSubQuest = ChangeSpecialQuest(spQuestID.ToString());
		if (repeatSubQuest == null) 
		{
			CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_cannotRepeat"), Localization.Get("Common_Close"), OnCloseSPQuestPopup);
		}
		else
		{
			DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("SpecialQuestGroupScene", true);
			DRTemporaryGameData.DRQuestSelectData.SelectQuestData = repeatSubQuest;
			
			
			if (DRDateChangeCheck.Inst.CheckDateChange())
			{
				return;
			}
			
			TempScene = "QuestHelperSelectScene";
			if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
			{
				return;
			}
			
			if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
			{
				DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
				TempScene = "BattleResultFriendScene";
			}
			
			JALMEVIOUploadVideoPopup.Reset();
			DRCommonUIUtility.ChangeScene(TempScene);
		}
	}
	
	/// <summary>
	/// 進行中のサブクエストの次のクエストを表示する
	/// </summary>
	/// <param name="spQuestID">クエストのID</param>
	public void NextSpecialQuest(long spQuestID)
	{

		// Special quests only try the ID plus one, for example 300001 to 300002, with no fallback
		// to another group.
		DRData.DRDataQuest nextSubQuest = ChangeSpecialQuest((spQuestID + 1).ToString());
        if (nextSubQuest == null)
        {
            CreateConfirmPopUp(string.Empty, Localization.Get("jalmevio_message_popup_questNotAvailable"), Localization.Get("Common_Close"), OnCloseSPQuestPopup);
        }
        else
        {
            DRTemporaryGameData.DRHelperSelectData.UpdatePrevSceneName("SpecialQuestGroupScene", true);
			DRTemporaryGameData.DRQuestSelectData.SelectQuestData = nextSubQuest;

			if (DRDateChangeCheck.Inst.CheckDateChange())
			{
				return;
			}

			TempScene = "QuestHelperSelectScene";
			if (DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
			{
				return;
			}

			if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
			{
				DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "QuestHelperSelectScene";
				TempScene = "BattleResultFriendScene";
			}

			JALMEVIOUploadVideoPopup.Reset();
			DRCommonUIUtility.ChangeScene(TempScene);
		}
	}

	/// <summary>
	/// メインクエスト検査
	/// </summary>
	/// <returns>クエスト代わり検査</returns>
	/// <param name="catalogID">クエストカタログのID</param>
	/// <param name="questID">クエストのID</param>
	private DRData.DRDataQuest ChangeMainQuest(string catalogID, string questID)
	{
		// Each ID must be numeric, and the quest ID must have at least four characters, or the
		// parsing here throws.
		long catalogIDParam = long.Parse(catalogID);
		// For example, "101002" gives group 1010 and quest 101002; a quest is found only if the
		// category, group and quest ID all match.
		long serialIDParam = long.Parse(questID.Substring(0, 4));
		long questIDParam = long.Parse(questID);
		
		// Only active main categories are searched, so a quest outside them gives null even when
		// the ID exists.
		List<DRData.DRDataQuestCategory> categorys = new List<DRDataQuestCategory>(DRData.DRDataManager.Instance.QuestManager.GetActiveMainQuestCategoryList());
		
		foreach (DRData.DRDataQuestCategory catogory in categorys)
		{
			if (catalogIDParam == catogory.ID)
			{
				foreach (DRData.DRDataQuestGroup group in catogory.QuestGroupList)
				{
					if (serialIDParam == group.ID)
					{
						foreach (DRData.DRDataQuest quest in group.QuestList)
						{
							if (questIDParam == quest.ID)
							{
								return quest;
							}
						}
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// サブクエスト検査
	/// </summary>
	/// <param name="spQuestIDparams">クエストのID</param>
	private DRData.DRDataQuest ChangeSpecialQuest(string spQuestIDparams)
	{
		long groupID = long.Parse(spQuestIDparams.Substring(0, 4));
		// Every active special group is searched by the full quest ID; the first four digits play
		// no part in the match.
		long subQuestId = long.Parse(spQuestIDparams);
		List<DRData.DRDataQuestGroup> groups = DRData.DRDataManager.Instance.QuestManager.GetActiveSpecialQuestGroupList();
		
		foreach (DRData.DRDataQuestGroup group in groups)
		{
			foreach (DRData.DRDataQuest subQuest in group.QuestList)
			{
				if (subQuest.ID == subQuestId)
				{
					// A matching quest that is unavailable at server time or cleared for today is
					// skipped, and if nothing else matches the result is null.
					if (subQuest.IsAvailable(DRServerTime.Time) && subQuest.DailyStatus != DRData.EQuestDailyStatus.Cleared)
					{
						return subQuest;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// メインクエストとサブクエスト遷移のPOPUP表示
	/// </summary>
	/// <param name="title">POPUPタイトル</param>
	/// <param name="Message">POPUPメッセージ</param>
	/// <param name="Button1Text">ボタンのタイトル</param>
	/// <param name="callback">POPUP閉じる時のデリゲート</param>
	private void CreateResultQuestPopUp(string title, string Message, string Button1Text, DRCommonPopUpUIBase.OnCloseDelegateType callback)
	{
		SuccessPopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
		SuccessPopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
		SuccessPopUpSetting.Title = title;
		SuccessPopUpSetting.Message = Message;
		SuccessPopUpSetting.Button1Text = Button1Text;
		SuccessPopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
		SuccessPopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
		SuccessPopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
		SuccessPopUpSetting.OnCloseDelegate = callback;
		DRPopUpUtility.Add(SuccessPopUpSetting);
	}

	/// <summary>
	/// Builds a one-button message popup. The back key acts as button 1, so the callback runs on
	/// either way of closing, and the popup is queued at Communication priority.
	/// </summary>
	private void CreateConfirmPopUp(string title, string Message, string Button1Text, DRCommonPopUpUIBase.OnCloseDelegateType callback)
	{
		SuccessPopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
		SuccessPopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.One;
		SuccessPopUpSetting.Title = title;
		SuccessPopUpSetting.Message = Message;
		SuccessPopUpSetting.Button1Text = Button1Text;
		SuccessPopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
		SuccessPopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
		SuccessPopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
		SuccessPopUpSetting.OnCloseDelegate = callback;
		DRPopUpUtility.Add(SuccessPopUpSetting);
	}
	
	/// <summary>
	/// サブクエストPOPUP選択した時の処理
	/// </summary>
	public void OnCloseSPQuestPopup()
	{
		// Clearing the quest fields makes QuestDataHasValue false until new quest data is
		// assigned.
		ResetQuestData();
		string nextScene = "SpecialQuestGroupScene";
		if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
		{
			DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "SpecialQuestGroupScene";
			nextScene = "BattleResultFriendScene";
		}
		
		JALMEVIOUploadVideoPopup.Reset();
		
		DRCommonUIUtility.ChangeScene(nextScene);
	}
	
	/// <summary>
	/// メインクエストPOPUP選択した時の処理
	/// </summary>
	private void OnCloseMainQuestPopup()
	{
		ResetQuestData();
		// Main quest failures return to the category list, or reach it through the friend result
		// scene.
		string nextScene = "MainQuestCategoryScene";
		if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
		{
			DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "MainQuestCategoryScene";
			nextScene = "BattleResultFriendScene";
		}
		
		JALMEVIOUploadVideoPopup.Reset();
		DRCommonUIUtility.ChangeScene(nextScene);
	}

	/// <summary>
	/// クエスト情報が取得できない場合
	/// </summary>
	private void OnUnexpectedError()
	{
		ResetQuestData();
        // With no quest information, the fallback target is the home scene.
        string nextScene = "HomeScene";
		if (DRBattleResultManager.JALMEVIOIsAvailableRequest && DRBattleResultManager.JALMEVIOTempQuest != DRData.EQuestType.Gate)
		{
            DRTemporaryGameData.DRQuestSelectData.QuestFinishBackSceneName = "HomeScene";
			nextScene = "BattleResultFriendScene";
		}

		JALMEVIOUploadVideoPopup.Reset();
		DRCommonUIUtility.ChangeScene(nextScene);
	}
	
	/// <summary>
	/// クエスト変数有無知らせるメソッド
	/// </summary>
	/// <returns><c>true</c>, if quest data is set, <c>false</c> otherwise.</returns>
	public bool QuestDataHasValue()
	{
		// The main quest counts as set only when both of its fields are set, while the special
		// quest needs only its one field.
		if (mainQuestData != null && mainQuestCatagory != null)
		{
			return true;
		}
		
		if (spQuestData != null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// クエスト関連の変数をリセットする
	/// </summary>
	private void ResetQuestData()
	{
		mainQuestCatagory = null;
		mainQuestData = null;
		spQuestData = null;
	}
}
