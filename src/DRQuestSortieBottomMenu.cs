/*
 * Sets up the sortie buttons when the scene starts and then runs the sortie chain after the button
 * is pressed. A saved setting picks either the single sortie button or the recording button group,
 * and the buttons are resized when the hints button is shown. Record and mic choices are kept in
 * player prefs as strings that are read back with bool.Parse. The chosen capture mode stays in
 * SelectVideoCapturingType until the prepare request succeeds and copies it into the battle
 * status. The popup click handlers only set IsEntryTimeAttackRanking or IsStoreReview, and the
 * matching close handlers read those flags to decide whether the chain goes on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DRConstant;
using DRData;
using DRTemporaryGameData;

/// <summary>
/// Bottom menu of the quest sortie screen. The sortie flow runs in order: party cost check, sortie
/// condition check, time-attack ranking popup, store review popup, server state request, prepare
/// request, stamina spend, talk, then the battle scene. Each popup step hands off to the next only
/// from its close callback; the ranking popup only when Yes was chosen.
/// </summary>
public class DRQuestSortieBottomMenu : MonoBehaviour
{
    // 通常ボタン
    public GameObject RefNormalSortieButtonObj;
    // Lobi録りボタン
    public GameObject RefActiveLobiRecSortieButtonsObj;
    // Lobi録りしないボタン
    public GameObject RefNoVideoCapturingSortieButtonObj;

    // 通常UIのSprite
    public UISprite RefNormalSortieButtonSprite;
    // 録りしないボタンのSprite
    public UISprite RefNoVideoCapturingSortieButtonSprite;

    // 通常UIのCollider
    public BoxCollider2D RefNormalSortieButtonCollider;
    // 録りしないボタンのCollider
    public BoxCollider2D RefNoVideoCapturingSortieButtonCollider;
    // 攻略情報ボタンのCollider
    public BoxCollider2D RefHintsAndTipsButtonCollider;

    // バトル移行時のFadeUIDataの指定
    public DRUIMoveSceneStart SlideFadeUIData;
    // 攻略情報ボタンのオブジェクト
    [SerializeField]
    private GameObject RefHintsAndTipsButtonObj;
    // 攻略情報ボタンのSprite
    [SerializeField]
    private UISprite RefHintsAndTipsButtonSprite;
    // 録画ボタンのSprite
    [SerializeField]
    private UISprite RefRecButtonSprite;
    // 音声ボタンのSprite
    [SerializeField]
    private UISprite RefUseMicButtonSprite;
    // 録画ボタンのCollider
    [SerializeField]
    private BoxCollider2D RefRecButtonCollider;
    // 音声ボタンのCollider
    [SerializeField]
    private BoxCollider2D RefUseMicButtonCollider;
    // 録画不可のオブジェクト
    [SerializeField]
    private GameObject RefImpossibleRecObj;

    /// <summary>
    /// Enabled in OnStartScene and disabled as soon as ChangeBattleScene starts, so the back key
    /// stays off for the whole hand-off to battle.
    /// </summary>
    public DRAndroidBackButtonInput RefAndroidBackButtonInput;

    // レビュー状態をチェック
    private bool IsStoreReview = false;

    // タイムアタックランキングに参加するか
    private bool IsEntryTimeAttackRanking = false;

    // 録画ボタンが適用されているか
    private bool IsRecButtonEnable = false;
    // 音声ボタンが適用されているか
    private bool IsUseMicButtonEnable = false;
    // 音声エラー
    private bool IsMicEnableError = false;
    // 録画情報
    private DRTemporaryGameData.BattleStatusData.CapturingType SelectVideoCapturingType;

    // 攻略ページのOrca
    private string HintsAndTipsPageHash = string.Empty;

    // 通常出撃での横幅（攻略情報ボタンなし）
    private int NormalSortieButtonWithoutHintsAndTipsWidth = 484;
    // 通常出撃での横幅（攻略情報ボタンあり）
    private int NormalSortieButtonWithHintsAndTipsWidth = 284;
    // 通常出撃での攻略情報ボタンの横幅
    private int NormalSortieHintsAndTipsButtonWidth = 284;

    // 録りしない通常出撃での横幅（攻略情報ボタンなし）
    private int RecSortieButtonWithoutHintsAndTipsWidth = 515;
    // 録りしない通常出撃での横幅（攻略情報ボタンあり）
    private int RecSortieButtonWithHintsAndTipsWidth = 200;
    // 録りしない通常出撃での攻略情報ボタンの横幅
    private int RecSortieHintsAndTipsButtonWidth = 200;

    // 通常出撃ボタンのローカル座標（攻略情報ボタンなし）
    private Vector3 NormalSortieButtonWithoutHintsAndTipsPosition = new Vector3(0f, -307f, 0f);
    // 通常出撃ボタンのローカル座標（攻略情報ボタンあり）
    private Vector3 NormalSortieButtonWithHintsAndTipsPosition = new Vector3(150f, -307f, 0f);
    // 通常出撃での攻略情報ボタンのローカル座標
    private Vector3 NormalSortieHintsAndTipsButtonPosition = new Vector3(-150f, -307f, 0f);

    // 録りしない通常出撃ボタンのローカルで座標（攻略情報ボタンなし）
    private Vector3 RecSortieButtonWithoutHintsAndTipsPosition = new Vector3(-114f, -307f, 0f);
    // 録りしない通常出撃ボタンのローカル座標（攻略情報ボタンあり）
    private Vector3 RecSortieButtonWithHintsAndTipsPosition = new Vector3(- 15f, -307f, 0f);
    // 録りしない通常出撃での攻略情報ボタンのローカル座標
    private Vector3 RecSortieHintsAndTipsButtonPosition = new Vector3(- 215f, -307f, 0f);

    // シーン開始時処理
    private void OnStartScene()
    {
        // Android端末の戻るボタンの有効化
        RefAndroidBackButtonInput.enabled = true;

        // 出撃ボタンを有効化
        RefNormalSortieButtonObj.collider2D.enabled = true;

        // 攻略情報
        HintsAndTipsPageHash = DRCommonUIUtility.SettingOrca(DRQuestSelectData.SelectQuestData.QuestGroup
                                                           , DRData.DRDataManager.Instance.UserManager.Player
                                                           , RefHintsAndTipsButtonObj);

        // 音声ボタンのチェック
        IsUseMicButtonEnable = DRPlayerPrefs.HasKey(DRCommonUIUtility.LobiSortieMicEnableSaveKey) ? bool.Parse(DRPlayerPrefs.GetString(DRCommonUIUtility.LobiSortieMicEnableSaveKey)) : false;
        // 録画ボタンのチェック
        IsRecButtonEnable = DRPlayerPrefs.HasKey(DRCommonUIUtility.LobiSortieRecEnableSaveKey) ? bool.Parse(DRPlayerPrefs.GetString(DRCommonUIUtility.LobiSortieRecEnableSaveKey)) : false;

        // 録画ボタンが設定で有効にされているかのチェック
        var videoCapturingSettingFlag = DRPlayerPrefs.HasKey(DRCommonUIUtility.VideoCapturingSettingSaveKey)
                                   && DRPlayerPrefs.GetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey) == 1;

        // 録画ボタンが有効なら
        if (videoCapturingSettingFlag == true)
        {
            // 通常出撃ボタンの無効化
            RefNormalSortieButtonObj.SetActive(false);
            // 録りしない出撃ボタンの有効化
            RefActiveLobiRecSortieButtonsObj.SetActive(true);

            // ボタンのオブジェクトを適用する
            // 録画
            SwitchRecButton(IsRecButtonEnable);
            // 音声
            SwitchUseMicButton(IsUseMicButtonEnable);

            // 録画不可メッセージをクエストの状態に合わせて表示する
            if (DRQuestSelectData.SelectQuestData.QuestGroup.IsImpossibleRec == true)
            {
                // メッセージを有効化
                RefImpossibleRecObj.SetActive(true);
                // ボタンのColliderを無効
                RefRecButtonCollider.enabled = false;
            }
            else
            {
                // メッセージを無効化
                RefImpossibleRecObj.SetActive(false);
                // ボタンのColliderを有効
                RefRecButtonCollider.enabled = true;
            }

            // 攻略情報の有無に合わせて出撃ボタンを変化させる
            if (RefHintsAndTipsButtonObj.activeSelf == true)
            {
                // 出撃ボタンの横幅
                RefNoVideoCapturingSortieButtonSprite.width = RecSortieButtonWithHintsAndTipsWidth;
                // 出撃ボタンの座標
                RefNoVideoCapturingSortieButtonObj.transform.localPosition = RecSortieButtonWithHintsAndTipsPosition;
                // 出撃ボタンのColliderのサイズ
                RefNoVideoCapturingSortieButtonCollider.size = new Vector2(RecSortieButtonWithHintsAndTipsWidth, RefNoVideoCapturingSortieButtonCollider.size.y);

                // 攻略情報ボタンの横幅
                RefHintsAndTipsButtonSprite.width = RecSortieHintsAndTipsButtonWidth;
                // 攻略情報ボタンの座標
                RefHintsAndTipsButtonObj.transform.localPosition = RecSortieHintsAndTipsButtonPosition;
                // 攻略情報ボタンのColliderのサイズ
                RefHintsAndTipsButtonCollider.size = new Vector2(RecSortieHintsAndTipsButtonWidth, RefHintsAndTipsButtonCollider.size.y);
            }
            else
            {
                // 出撃ボタンの横幅
                RefNoVideoCapturingSortieButtonSprite.width = RecSortieButtonWithoutHintsAndTipsWidth;
                // 出撃ボタンの座標
                RefNoVideoCapturingSortieButtonObj.transform.localPosition = RecSortieButtonWithoutHintsAndTipsPosition;
                // 出撃ボタンのColliderのサイズ
                RefNoVideoCapturingSortieButtonCollider.size = new Vector2(RecSortieButtonWithoutHintsAndTipsWidth, RefNoVideoCapturingSortieButtonCollider.size.y);
            }
        }
        else
        {
            // 通常出撃ボタンの有効化
            RefNormalSortieButtonObj.SetActive(true);
            // 録りしない出撃ボタンの無効化
            RefActiveLobiRecSortieButtonsObj.SetActive(false);
            // This branch calls neither SwitchRecButton nor SwitchUseMicButton, so the capture
            // type is fixed to NoCapturing here for OnSuccess to copy.
            SelectVideoCapturingType = DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;

            // 攻略情報の有無に合わせて出撃ボタンを変化させる
            if (RefHintsAndTipsButtonObj.activeSelf == true)
            {
                // 出撃ボタンの横幅
                RefNormalSortieButtonSprite.width = NormalSortieButtonWithHintsAndTipsWidth;
                // 出撃ボタンの座標
                RefNormalSortieButtonObj.transform.localPosition = NormalSortieButtonWithHintsAndTipsPosition;
                // 出撃ボタンのColliderのサイズ
                RefNormalSortieButtonCollider.size = new Vector2(NormalSortieButtonWithHintsAndTipsWidth, RefNormalSortieButtonCollider.size.y);

                // 攻略情報ボタンの横幅
                RefHintsAndTipsButtonSprite.width = NormalSortieHintsAndTipsButtonWidth;
                // 攻略情報ボタンの座標
                RefHintsAndTipsButtonObj.transform.localPosition = NormalSortieHintsAndTipsButtonPosition;
                // 攻略情報ボタンのColliderのサイズ
                RefHintsAndTipsButtonCollider.size = new Vector2(NormalSortieHintsAndTipsButtonWidth, RefHintsAndTipsButtonCollider.size.y);
            }
            else
            {
                // 出撃ボタンの横幅
                RefNormalSortieButtonSprite.width = NormalSortieButtonWithoutHintsAndTipsWidth;
                // 出撃ボタンの座標
                RefNormalSortieButtonObj.transform.localPosition = NormalSortieButtonWithoutHintsAndTipsPosition;
                // 出撃ボタンのColliderのサイズ
                RefNormalSortieButtonCollider.size = new Vector2(NormalSortieButtonWithoutHintsAndTipsWidth, RefNormalSortieButtonCollider.size.y);
            }
        }

        // CanRecord is set on every path below, so it never keeps a value from a previous scene.
        // It is true only when the setting is 1, the record flag is 1, and the quest allows
        // recording.
        if (videoCapturingSettingFlag == true)
        {
            // SwitchRecButton has already run above and rewritten this flag from the saved rec
            // choice, so a saved false always arrives here as 0 and gives CanRecord false.
            if (DRPlayerPrefs.HasKey(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == true
                && DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == 1)
            {
                // A quest that forbids recording forces CanRecord false even when both the setting
                // and the record flag are 1.
                if(DRQuestSelectData.SelectQuestData.QuestGroup.IsImpossibleRec == true)
                {
                    // メッセージを有効化
                    RefImpossibleRecObj.SetActive(true);
					JALMEVIOEveryPlay.CanRecord = false;
                    // ボタンのColliderを無効
                    RefRecButtonCollider.enabled = false;
                }
                else
                {
                    // メッセージを無効化
                    RefImpossibleRecObj.SetActive(false);
                    // ボタンのColliderを有効
                    RefRecButtonCollider.enabled = true;

                    if (DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == 1)
                    {
                        JALMEVIOEveryPlay.CanRecord = true;
                    }
                    else
                    {
                        JALMEVIOEveryPlay.CanRecord = false;
                    }
                }
            }
            else{
                JALMEVIOEveryPlay.CanRecord = false;
            }
        }
        else
        {
            JALMEVIOEveryPlay.CanRecord = false;
        }
		
		// Cleared after the recording branch started the mic coroutine but before that coroutine
		// resumes at end of frame. As a result, only an error reported during this frame makes it
		// drop the mic choice.
		IsMicEnableError = false;
    }

    // 無効化時処理
    private void OnDisable()
    {
        // Restores the upside update flag that OnQuestSortieButtonClick turns off, so leaving the
        // screen in the middle of the flow does not leave it off.
        DRSharedUIUtility.SetIsUpdateUpsideData(true);
    }

    // クエスト出撃ボタンが押された時の処理
    public void OnQuestSortieButtonClick()
    {
        // Both answers are cleared on each press, so a Yes from an earlier attempt cannot carry
        // into this one when its popup is skipped or declined.
        IsStoreReview = false;
        IsEntryTimeAttackRanking = false;

        // Before the tutorial is finished, every check, both popups and the server state request
        // are skipped, and the prepare request is sent at once.
        if (DRData.DRDataManager.Instance.MiscManager.Tutorial.IsFinishedTutorial == true)
        {
            // A true result ends the press here. This and the other early returns below also skip
            // the SetIsUpdateUpsideData(false) call at the end of the method.
            if (true == DRCommonUIUtility.ChangeSceneWithUnitOverCheck("QuestHelperSelectScene"))
            {
                return;
            }
            JALMEVIOBattleShotcut.TempScene = string.Empty;

            // プレイヤーの編成コストチェック
            if ( DRTemporaryGameData.SelectPartyUnitData.FocusPartyData != null )
            {
                // Adds each party unit's TotalCost plus the Cost of every released support slot
                // that holds a unit. SupportSlots is indexed by party position, so it needs at
                // least as many entries as PlayerUnitList. Example: units costing 10 and 12, one
                // released support costing 5 and one unreleased slot costing 8 give 27.
                var PartyCost = 0;
                for ( var unitListCount = 0; unitListCount < DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.PlayerUnitList.Count; unitListCount ++ )
                {
                    PartyCost += DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.PlayerUnitList[ unitListCount ].TotalCost;
                    for ( var supportListCount = 0; supportListCount < DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.SupportSlots[ unitListCount ].Count; supportListCount ++ )
                    {
                        PartyCost += DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.SupportSlots[ unitListCount ][supportListCount].IsReleased && DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.SupportSlots[ unitListCount ][ supportListCount ].DBData.PlayerUnit != null
                                   ? DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.SupportSlots[ unitListCount ][ supportListCount ].DBData.PlayerUnit.Cost
                                  : 0;
                    }
                }

                // The test is strictly greater, so a cost equal to PartyCostMax may sort: with a
                // max of 27 the example above passes, and a cost of 28 would not.
                if ( PartyCost > DRData.DRDataManager.Instance.UserManager.Player.PartyCostMax )
                {
                    var popUpMessageBoxSettings = new DRCommonPopUpMessageBox.Settings();
                    popUpMessageBoxSettings.Title             = Localization.Get("Formation_Reinforced_ContainRare_PopUpTitle");
                    popUpMessageBoxSettings.Message           = Localization.Get("Quest_PartyCostOver_Message");
                    popUpMessageBoxSettings.MessageSize       = 23f;
                    popUpMessageBoxSettings.NumberOfButtons   = DRCommonPopUpUIBase.EButtonNumber.One;
                    popUpMessageBoxSettings.Button1Text       = Localization.Get("Common_Close");
                    popUpMessageBoxSettings.Button1Style      = DRCommonPopUpFrameBase.EButtonStyle.Blue;
                    popUpMessageBoxSettings.PriorityLevel     = DRCommonPopUpUIBase.EPriorityLevel.Game;
                    popUpMessageBoxSettings.BackButtonType    = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
                    // No close callback is set, so closing this popup ends the flow and the player
                    // has to press sortie again.
                    popUpMessageBoxSettings.OnCloseDelegate   = null;
                    DRPopUpUtility.Add(popUpMessageBoxSettings);
                    return;
                }
            }

            // 出撃条件を満たすかをチェックし満たしてないなら弾く
            if (DRTemporaryGameData.DRQuestSelectData.SelectQuestData.SortieConditionSet != null)
            {
                // Copying the party list keeps the helper unit appended below out of the party's
                // own list, while the condition is checked on party and helper together.
                List<DRData.DRDataPlayerUnitInstance> sortieUnitList = new List<DRData.DRDataPlayerUnitInstance>(DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.PlayerUnitList);
                sortieUnitList.Add(DRTemporaryGameData.DRHelperSelectData.SelectPlayerUnitData);

                if (!DRTemporaryGameData.DRQuestSelectData.SelectQuestData.SortieConditionSet.IsMetCondition(sortieUnitList))
                {
                    // 編成を見直してポップアップ
                    DRPopUpUtility.CreateAlertPopup(string.Empty
                                                  , Localization.Get("Quest_SortieCondition_Failed")
                                                  , Localization.Get("Common_Close")
                                                  , DRCommonPopUpFrameBase.EButtonStyle.Blue
                                                  , DRCommonPopUpUIBase.EPriorityLevel.Game
                                                  , null
                                                  );

                    return;
                }
            }

            // タイムアタック受注＆ランキング参加希望確認
            if (DRQuestSelectData.SelectQuestData.QuestGroup.IsTimeAttackQuest() == true && DRQuestSelectData.SelectQuestData.IsEntriedRanking == false)
            {
                // The NotAdd variant returns settings that are shown only by the Add call below,
                // so sizes and priority can be changed first. The back key maps to Button2, which
                // the click handler does not count as Yes.
                DRCommonPopUpMessageBox.Settings popUpMessageBoxSetting = DRPopUpUtility.CreateYesNoPopupNotAdd(Localization.Get("Quest_Sortie_TimeAttack_Title")
                                                                                                         , Localization.Get("Quest_Sortie_TimeAttack_Description")
                                                                                                         , OnEntryTimeAttackRankingCheckPopUpClick
                                                                                                         , OnEntryTimeAttackRankingCheckPopUpClose
                                                                                                         , DRCommonPopUpUIBase.EBackKeyButtonType.Button2
                                                                                                          );
                popUpMessageBoxSetting.TitleSize             = 26f;
                popUpMessageBoxSetting.MessageSize           = 21f;
                popUpMessageBoxSetting.PriorityLevel         = DRCommonPopUpUIBase.EPriorityLevel.Game;
                DRPopUpUtility.Add(popUpMessageBoxSetting);
            }
            else
            {
                CheckSortieReview();
            }
        }
        else
        {
            OnSuccessGetServerState();
        }
        // Runs as soon as the first popup is queued or the first request is started, not when the
        // sortie completes. OnSuccess and OnDisable set it back to true.
        DRSharedUIUtility.SetIsUpdateUpsideData(false);
    }

    // 録画ボタンが押された時の処理
    public void OnActivateRecButtonClick()
    {
        // The saved record flag follows the toggle, so SwitchRecButton below always finds it
        // matching isEnable and picks the Rec01 sprite when turning on.
        IsRecButtonEnable = !IsRecButtonEnable;

        if (IsRecButtonEnable)
        {
            DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 1);
        }
        else
        {
            DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 0);
        }

        SwitchRecButton(IsRecButtonEnable);
    }

    // 音声ボタンが押された時の処理
    public void OnActivateUseMicButtonClick()
    {
        // Cleared before the toggle so the coroutine judges only an error raised during this
        // frame.
        IsMicEnableError = false;

        // 音声ボタンの値を反転する
        var checkButtonFlag = IsUseMicButtonEnable == false;

        SwitchUseMicButton(checkButtonFlag);
    }

    // 攻略情報ボタンがクリックされた時の処理
    public void OnHintsAndTipsButtonClick()
    {
        // The page hash is set in OnStartScene and is empty until then. The page opens only when
        // IsRecommendPage accepts the hash.
        if (Orca.IsRecommendPage(HintsAndTipsPageHash) == false)
        {
            return;
        }

        Orca.ShowRecommendPage(HintsAndTipsPageHash);
    }

    // 出撃ボタンの切り替え
    public void SwitchSortieButton(bool isEnable)
    {
        // 通常出撃ボタン
        DRCommonUIUtility.ChangeButtonGrayOut(!isEnable, isEnable, RefNormalSortieButtonObj);

        // 録画出撃ボタン
        DRCommonUIUtility.ChangeButtonGrayOut(!isEnable, isEnable, RefNoVideoCapturingSortieButtonObj);
    }

    // サーバーとの通信が正常終了した場合
    private void OnSuccessGetServerState()
    {
        // スタミナの消費用に減る前のスタミナをセット
        DRSharedUIUtility.SetOldUserStamina(DRSharedUIUtility.GetNowUserStamina());

        // 作戦決定
        DRPutQuestPrepareNetworkCtrl putQuestPrepareComm = (DRPutQuestPrepareNetworkCtrl)DRCommunicationManager.StartCommunication(DRConstant.ECommunicationType.PutQuestPrepare, false, false);
        DRNetworkEventQuestResume OnSuccessEvent = new DRNetworkEventQuestResume();
        OnSuccessEvent.OnSuccess = OnSuccess;
        // The ids come from the chosen helper, its unit, the selected quest and the focused party.
        // The party must still be set at this point, because OnSuccess resets it only after this
        // request succeeds.
        long playerID      = DRTemporaryGameData.DRHelperSelectData.SelectPlayerData.ID;
        long playerUnitID  = DRTemporaryGameData.DRHelperSelectData.SelectPlayerUnitData.ID;
        long unitID        = DRTemporaryGameData.DRHelperSelectData.SelectPlayerUnitData.UnitBase.ID;
        long routeID       = DRTemporaryGameData.DRQuestSelectData.SelectQuestData.ID;
        long partyID       = DRTemporaryGameData.SelectPartyUnitData.FocusPartyData.ID;
        long resumeRouteID = 0;
        putQuestPrepareComm.Init(OnSuccessEvent, playerID, playerUnitID, unitID, routeID, partyID, false, resumeRouteID);
    }

    // 攻略開始通信成功時の処理
    private void OnSuccess()
    {
        // フェード中は押せなくする
        DRFadeUtility.SetEnableFadeCollision(true);

        // パーティと出撃準備、選抜メンバー情報をリセット
        DRTemporaryGameData.PreviousScrollData.ResetPreviousScrollData(DRTemporaryGameData.PreviousScrollData.ScrollType.UnitDetail );
        DRTemporaryGameData.PreviousScrollData.ResetPreviousScrollData(DRTemporaryGameData.PreviousScrollData.ScrollType.QuestSelect);
        DRTemporaryGameData.PreviousScrollData.ResetPreviousScrollData(DRTemporaryGameData.PreviousScrollData.ScrollType.Mission    );
        // ResetPartyUnitData clears the party that OnSuccessGetServerState read partyID from, so
        // this reset must stay after that request has succeeded.
        DRTemporaryGameData.SelectPartyUnitData.ResetPartyUnitData();
        // 録画情報をセットする
        DRTemporaryGameData.BattleStatusData.VideoCapturingType = !DRTemporaryGameData.DRQuestSelectData.SelectQuestData.QuestGroup.IsImpossibleRec
                                                                ? this.SelectVideoCapturingType
                                                                : DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;

        // Undoes the SetIsUpdateUpsideData(false) from the sortie press now that the prepare
        // request has succeeded.
        DRSharedUIUtility.SetIsUpdateUpsideData(true);

        // スタミナ計算と通知
        if ( DRTemporaryGameData.DRQuestSelectData.SelectQuestData.QuestGroup.Type != DRData.EQuestType.Gate )
        {
            // Gate quests skip both the local notification and the stamina spend, so for them this
            // method starts nothing for the stamina wait in ChangeBattleScene.
            DRCommonUIUtility.RegisterLocalNotification();
            StaminaConsumption();
        }
        // Needs a scene object named "GARVONO" that has this component. Otherwise this line throws.
        JALMEVIOBattleShotcut battleShortcut = GameObject.Find("GARVONO").GetComponent<JALMEVIOBattleShotcut>();

        // Main quests pass category and quest data, and Special quests pass only the quest data.
        // Any other type clears all three fields so values from an earlier sortie do not stay on
        // the component.
        switch (DRQuestSelectData.SelectQuestData.QuestGroup.Type)
        {
            case EQuestType.Main:
                battleShortcut.mainQuestCatagory = DRQuestSelectData.SelectQuestCategoryData;
                battleShortcut.mainQuestData = DRQuestSelectData.SelectQuestData;
                battleShortcut.spQuestData = null;
                break;

            case EQuestType.Special:
                battleShortcut.mainQuestCatagory = null;
                battleShortcut.mainQuestData = null;
                battleShortcut.spQuestData = DRQuestSelectData.SelectQuestData;
                break;

            default:
                battleShortcut.mainQuestData = null;
                battleShortcut.mainQuestCatagory = null;
                battleShortcut.spQuestData = null;
                break;
        }

        JALMEVIOEveryPlay.QuestID = DRQuestSelectData.SelectQuestData.ID.ToString();
        JALMEVIOEveryPlay.QuestName = DRQuestSelectData.SelectQuestData.Name;

        // StartCoroutine runs the coroutine up to its first yield at once, so the back button is
        // turned off and the return-data check is set before the review page below opens.
        StartCoroutine(ChangeBattleScene());

        // 通信が成功したらレビューのURLを開く
        if (IsStoreReview)
        {
            // Set only when Yes was chosen on the review popup. The page opens here, after the
            // prepare request has succeeded, rather than when Yes was pressed.
            DRCommonUIUtility.OpenStoreReviewPage();
        }
    }

    /// <summary>
    /// Spends the quest's StaminaRequired, reduced by the active Stamina event's Factor and rounded
    /// down. For example, 20 with factor 0.25 gives 15, and 15 with factor 0.5 gives 7.5 and then
    /// 7. Without such an event the full amount is spent.
    /// </summary>
    private void StaminaConsumption()
    {
        DRData.DRDataQuestEvent questEvent = DRTemporaryGameData.DRQuestSelectData.SelectQuestData.QuestGroup.GetActiveEvent( DRServerTime.Time );
        int need = DRTemporaryGameData.DRQuestSelectData.SelectQuestData.StaminaRequired;

        if ( ( questEvent != null ) && ( questEvent.Type == EQuestEventType.Stamina ) )
        {
            float decIn = need * ( 1.0f - questEvent.Factor );
            // FloorToInt drops any fraction of the reduced cost, and a factor of 1 makes the cost
            // 0.
            need = Mathf.FloorToInt( decIn );
        }

        DRSharedUIUtility.StartConsumptionStamina(need);
    }

    // 戦闘シーンへの移行コルーチン
    private IEnumerator ChangeBattleScene()
    {
        // クエスト出撃時のAndroid端末の戻るボタンの無効化
        RefAndroidBackButtonInput.enabled = false;
        DRSystemUIUtility.IgnoreApplicationReturnDataChangeCheck( true );
        // Polls once per frame until GetNowConsumptionStaminaDirection returns false. The order is
        // stamina spend, UI slide-out, talk, then the scene push.
        while ( DRSharedUIUtility.GetNowConsumptionStaminaDirection() )
        {
            yield return new WaitForEndOfFrame();
        }
        // FinishScene starts the slide-out. The next loop waits until MoveFinishedUICount reaches
        // the size of the move list, for example 3 of 3.
        SlideFadeUIData.FinishScene();
        // フェード中の画面を安定させる
        while (SlideFadeUIData.MoveFinishedUICount < SlideFadeUIData.GetMoveUIListNum())
        {
            yield return new WaitForEndOfFrame();
        }

        // IsEndTalk is true when no talk system was created, so when the route has no talk this
        // loop ends at once.
        StartTalk();
        while ( ! refTalkController.IsEndTalk )
        {
            yield return new WaitForEndOfFrame();
        }
        EndTalk();

        // Reached only after the talk has ended and been torn down by EndTalk.
        DRSceneTransCtrl.Inst.PushScene("BattleScene", DRFadeManager.FadeType.CircleFade, true, false);
    }

    /// <summary>
    /// StartTalk creates this controller's talk, and ChangeBattleScene polls its IsEndTalk.
    /// </summary>
    [SerializeField]
    private DRQuestSortieTalkController refTalkController;

    /// <summary>
    /// SetColliderCut must run after CreateTalkSystem, because CanStart is false until a talk
    /// system exists.
    /// </summary>
    private void StartTalk()
    {
        refTalkController.CreateTalkSystem();
        SetColliderCut();
    }

    /// <summary>
    /// Skips End when no talk was created, since End destroys the current talk object. Otherwise it
    /// also re-enables the upside tap range and the bottom buttons that SetColliderCut turned off.
    /// </summary>
    private void EndTalk()
    {
        if ( ! refTalkController.CanStart )
        {
            return;
        }

        refTalkController.End();

        DRSharedUIUtility.SetIsEnableUpsideTapRange( true );
        DRSharedUIUtility.SetSharedBottomButtonEnable(true);
    }

    /// <summary>
    /// When a talk runs, the fade collision is turned off and the upside tap range and bottom
    /// buttons are disabled instead. Without a talk, the fade keeps blocking taps as set in
    /// OnSuccess.
    /// </summary>
    private void SetColliderCut()
    {
        if ( refTalkController.CanStart )
        {
            DRFadeUtility.SetEnableFadeCollision(false);
            DRSharedUIUtility.SetIsEnableUpsideTapRange( false );
            DRSharedUIUtility.SetSharedBottomButtonEnable(false);
        }
        else
        {
            DRFadeUtility.SetEnableFadeCollision(true);
        }
    }

    // タイムアタックランキング参加確認ポップアップがクリックした時の挙動
    private void OnEntryTimeAttackRankingCheckPopUpClick( DRCommonPopUpFrameBase popup, DRCommonPopUpUIBase.EButtonType buttonType )
    {
        // Button1 is the Yes button. The flag is only set here, and
        // OnEntryTimeAttackRankingCheckPopUpClose decides after the popup closes.
        if ( buttonType == DRCommonPopUpUIBase.EButtonType.Button1 )
        {
            IsEntryTimeAttackRanking = true;
        }
        popup.Close();
    }

    // タイムアタックランキング参加確認ポップアップが閉じた時の挙動
    private void OnEntryTimeAttackRankingCheckPopUpClose()
    {
        // Yes以外のボタンか閉じるボタンを選択したら何も起きない
        if ( IsEntryTimeAttackRanking == false )
        {
            return;
        }

        CheckSortieReview();
     }

    // 攻略前レビューの確認をする
    private void CheckSortieReview()
    {
        // The review popup appears only for quests whose ReviewType is BeforeBattle, and only
        // while IsAlreadyStoreReview is false. Otherwise the chain goes straight to the server
        // state request.
        if ( DRCommonUIUtility.IsAlreadyStoreReview() == false
             && DRQuestSelectData.SelectQuestData.ReviewType == EReviewType.BeforeBattle )
        {
            // ユーザーがレビュー済みでない場合はレビュー用のポップアップを表示する
            DRCommonPopUpMessageBox.Settings popUpMessageBoxSetting = DRPopUpUtility.CreateYesNoPopupNotAdd(string.Empty
                                                                                                     , Localization.Get("Quest_ReviewIncentive_Message")
                                                                                                     , OnStoreReviewCheckPopUpClick
                                                                                                     , OnStoreReviewCheckPopUpClose
                                                                                                     , DRCommonPopUpUIBase.EBackKeyButtonType.Button2
                                                                                                      );
            popUpMessageBoxSetting.MessageSize     = 23f;
            popUpMessageBoxSetting.PriorityLevel   = DRCommonPopUpUIBase.EPriorityLevel.Game;
            DRPopUpUtility.Add(popUpMessageBoxSetting);
        }
        else 
        {
            // ユーザーがレビュー済みなら戦闘移行時の通信を開始する
            StartBeforeBattleCommunication();
        }
    }

    // 攻略前のレビュー確認ポップアップをクリックした時の挙動
    private void OnStoreReviewCheckPopUpClick( DRCommonPopUpFrameBase popup, DRCommonPopUpUIBase.EButtonType buttonType )
    {
        // Button1 is Yes. Choosing it only sets IsStoreReview, and the close handler then saves
        // the review version first.
        if ( buttonType == DRCommonPopUpUIBase.EButtonType.Button1 )
        {
            IsStoreReview = true;
        }
        popup.Close();
    }

    // 攻略前のレビュー確認ポップアップが閉じた時の挙動
    private void OnStoreReviewCheckPopUpClose()
    {
        // Yes以外のボタンか閉じるボタンを選択したらレビューせずに出撃する
        if ( IsStoreReview == false )
        {
            // Declining the review saves no review version and goes on to the sortie.
            StartBeforeBattleCommunication();
            return;
        }
        // On Yes the review version is saved first, and only its success continues to the server
        // state request. No failure callback is set here.
        DRNetworkEventFailed eventFailed = new DRNetworkEventFailed();
        eventFailed.OnSuccess = StartBeforeBattleCommunication;
        DRPutUserReviewVersionNetworkCtrl request  = (DRPutUserReviewVersionNetworkCtrl)DRCommunicationManager.StartCommunication(DRConstant.ECommunicationType.PutUserReviewVersion, false, true);
        request.Init(eventFailed);
    }

    // 戦闘シーン移行時に通信を行うために必要な開始処理を通信部に呼び出す
    private void StartBeforeBattleCommunication()
    {
        // Success moves on to OnSuccessGetServerState, which records the old stamina and sends the
        // prepare request.
        DRNetworkEventFailed eventFailed = new DRNetworkEventFailed();
        eventFailed.OnSuccess = OnSuccessGetServerState;
        eventFailed.OnFailed = null;
        DRGetServerStateNetworkCtrl request = (DRGetServerStateNetworkCtrl)DRCommunicationManager.StartCommunication(DRConstant.ECommunicationType.GetServerState, false, true);
        request.Init(eventFailed);
    }

    // 録画ボタンの切り替え
    private void SwitchRecButton(bool isEnable)
    {
        // 録画に関するボタンのスプライトを適用する
        if (isEnable)
        {
            // When turning on, the sprites follow the saved record flag rather than isEnable. A
            // flag of 1 gives Rec01 with Voice02, anything else gives Rec02 with Voice03, and the
            // flag is written back as 1 or 0.
            if (DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == 1)
            {
                // 録画ONボタン
                RefRecButtonSprite.spriteName = "Quest_Lobi_Rec01";

                // 音声ボタン
                RefUseMicButtonSprite.spriteName = "Quest_Lobi_Voice02";

                DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 1);
            }
            else
            {
                // 録画OFFボタン
                RefRecButtonSprite.spriteName = "Quest_Lobi_Rec02";

                RefUseMicButtonSprite.spriteName = "Quest_Lobi_Voice03";

                DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 0);
            }
			
			// 録画有りの状態を保存する
			SelectVideoCapturingType = DRTemporaryGameData.BattleStatusData.CapturingType.VideoCapturing;
        }
        else
        {
            // 録画OFFボタン
            RefRecButtonSprite.spriteName = "Quest_Lobi_Rec02";
            RefUseMicButtonSprite.spriteName = "Quest_Lobi_Voice03";

            DRPlayerPrefs.SetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord, 0);
			
			// Turning recording off forces NoCapturing and, on the next line, clears the in-memory
			// mic choice. The saved mic string is not rewritten here.
			SelectVideoCapturingType = DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;
			
			IsUseMicButtonEnable = false;
        }

        // 録画ボタンが設定で有効にされているかのチェック
        if (DRPlayerPrefs.HasKey(DRCommonUIUtility.VideoCapturingSettingSaveKey))
        {
            // CanRecord becomes true only when the recording setting is saved as 1 and the record
            // flag is 1. This check does not consult the quest, and in OnStartScene the later
            // block overwrites its result.
            if (DRPlayerPrefs.GetInt(DRCommonUIUtility.VideoCapturingSettingSaveKey) == 1)
            {
                if (DRPlayerPrefs.GetInt(DRCommonUIUtility.JALMEVIOEveryPlayEnableRecord) == 1)
                {
                    JALMEVIOEveryPlay.CanRecord = true;
                }
                else
                {
                    JALMEVIOEveryPlay.CanRecord = false;
                }
            }
            else
            {
                JALMEVIOEveryPlay.CanRecord = false;
            }
        }
        else
        {
            JALMEVIOEveryPlay.CanRecord = false;
        }
		
        // Saved as "True" or "False" by bool.ToString, which is the form OnStartScene reads back
        // with bool.Parse.
        DRPlayerPrefs.SetString(DRCommonUIUtility.LobiSortieRecEnableSaveKey, isEnable.ToString());
    }

    // 音声ボタンの切り替え
    private void SwitchUseMicButton(bool isEnable)
    {
        // The change is applied one frame later in WaitMicEnableErrorCallback, so an error
        // reported through MicEnableErrorCallback during this frame can cancel it.
        StartCoroutine(WaitMicEnableErrorCallback(isEnable));
    }

    #region コールバック

    // 音声エラー時のコールバック処理
    private void MicEnableErrorCallback(string message)
    {
        // Marks the error for the pending coroutine and sets the capture type as if the mic were
        // off: VideoCapturing when recording is on, and NoCapturing otherwise.
        IsMicEnableError = true;
        SelectVideoCapturingType = IsRecButtonEnable
                                 ? DRTemporaryGameData.BattleStatusData.CapturingType.VideoCapturing
                                 : DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;
        // With recording off the sprite is Voice03. With recording on it is Voice01 when the mic
        // is on and Voice02 when it is off. The coroutine later forces the mic off and redraws.
        RefUseMicButtonSprite.spriteName = IsRecButtonEnable ? IsUseMicButtonEnable ? "Quest_Lobi_Voice01" : "Quest_Lobi_Voice02" : "Quest_Lobi_Voice03";
    }

    // 音声対応エラー判定用コールバック処理
    private IEnumerator WaitMicEnableErrorCallback(bool isChecked)
    {
        // Waiting until end of frame lets MicEnableErrorCallback set IsMicEnableError before the
        // choice is applied.
        yield return new WaitForEndOfFrame();

        if (IsMicEnableError == false)
        {
            if (isChecked == true)
            {
                // A checked mic with no error selects VideoCapturingUseMic. An unchecked mic falls
                // back to VideoCapturing or NoCapturing, depending on the record toggle.
                SelectVideoCapturingType = DRTemporaryGameData.BattleStatusData.CapturingType.VideoCapturingUseMic;
            }
            else
            {
                SelectVideoCapturingType = IsRecButtonEnable ? DRTemporaryGameData.BattleStatusData.CapturingType.VideoCapturing : DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;
            }

            IsUseMicButtonEnable = isChecked;
        }
        else
        {
            // On error the mic is forced off, whatever was requested.
            IsUseMicButtonEnable = false;
            SelectVideoCapturingType = IsRecButtonEnable ? DRTemporaryGameData.BattleStatusData.CapturingType.VideoCapturing : DRTemporaryGameData.BattleStatusData.CapturingType.NoCapturing;
        }

        // Saved as "True" or "False" for OnStartScene to parse next time, and the sprite is then
        // redrawn from the final state.
        DRPlayerPrefs.SetString(DRCommonUIUtility.LobiSortieMicEnableSaveKey, IsUseMicButtonEnable.ToString());
        RefUseMicButtonSprite.spriteName = IsRecButtonEnable ? IsUseMicButtonEnable ? "Quest_Lobi_Voice01" : "Quest_Lobi_Voice02" : "Quest_Lobi_Voice03";
    }

    #endregion
}
