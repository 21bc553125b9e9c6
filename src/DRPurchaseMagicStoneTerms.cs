/// <summary>
/// 契約同意用ポップアップ 動作制御クラス[DRPurchaseMagicStoneTerms.cs]
/// </summary>
using UnityEngine;                  //GameObject,MAtComponent

/// <summary>
/// 契約同意用ポップアップ動作クラス
/// </summary>
public class DRPurchaseMagicStoneTerms : MonoBehaviour{
    public GameObject           RefIOSRestartLabelObj;            //IOS再起動ラベル参照用オブジェクト
    public GameObject           RefAndroidRestartLabelObj;        //Android再起動ラベル参照用オブジェクト
    /// <summary>
    /// Prefab instantiated under this object each time the fund settlement law button is pressed.
    /// </summary>
    public GameObject           RefFundSettlementLawPopUpObj;    //資金決済法参照用オブジェクト
    public GameObject           RefSpecifiedCommercialTransactionsPopUpObj;    //特定商取引法参照用オブジェクト
    /// <summary>
    /// When true, a support request from the fund settlement popup opens a support popup instead of
    /// changing to the support scene.
    /// </summary>
    public bool                 IsSupportPopUpCreate;            //ポップアップでサポート画面を作るか
    public GameObject           RefSupportPopUpObj;              //ポップアップサポート画面参照用オブジェクト
    /// <summary>
    /// Optional transition data; when null, the support scene is loaded without it.
    /// </summary>
    public DRUIMoveSceneStart   SlideFadeUIData;                  //画面遷移出現タイプ

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Start (){

        // The iOS restart label is hidden and the Android one shown unconditionally, since this
        // method has no platform check.
        RefIOSRestartLabelObj.SetActive( false );
        RefAndroidRestartLabelObj.SetActive( true );
    }

    /// <summary>
    /// シーンスタート処理
    /// </summary>
    private void OnStartScene( ){

        RefIOSRestartLabelObj.SetActive( false );
        RefAndroidRestartLabelObj.SetActive( true );
    }

    /// <summary>
    /// 資金決済法押下処理
    /// </summary>
    public void OnFundSettlementLawButtonClick(){

        //資金決済法ポップアップ
        GameObject                          PopUpObj    = DRUtility.Instantiate(RefFundSettlementLawPopUpObj, gameObject.transform);
        DRPopUpOriginalBox.Settings         popUpSettings   = DRPopUpUtility.GetDefaultOriginalPopupSettings();
        // Runs when the fund settlement popup closes and reads its IsSupportButtonClick flag. The
        // support screen is chosen only after the popup is gone, and only if its support button
        // was pressed.
        DRCommonPopUpUIBase.OnCloseDelegateType onCloseDelegate = () =>     //DRCommonPopUpUIBase.OnCloseDelegateTypeのラムダ式
        {
            if (PopUpObj.GetComponent<DRFundSettlementLawPopUp>().IsSupportButtonClick)
            {
                 SelectSupportUI();
            }
        };
        // The popup's UIPanel, priority and position go into the settings before they are handed
        // to the popup component and then queued with DRPopUpUtility.Add.
        popUpSettings.Panel                 = PopUpObj.GetComponent<UIPanel>();
        popUpSettings.PriorityLevel         = DRCommonPopUpUIBase.EPriorityLevel.Communication;
        popUpSettings.CenterPanel           = false;
        // With CenterPanel false, the popup sits 5 units up from the origin instead of being
        // centred.
        popUpSettings.Location              = new Vector2(0.0f, 5.0f);
        popUpSettings.OnCloseDelegate       = onCloseDelegate;
        PopUpObj.GetComponent<DRFundSettlementLawPopUp>().Settings = popUpSettings;
        DRPopUpUtility.Add(popUpSettings);
    }

    /// <summary>
    /// 特定商取引法押下処理
    /// </summary>
    public void OnSpecifiedCommercialTransactionsButtonClick()
    {
        //特定商取引法ポップアップ
        GameObject                          PopUpObj    = DRUtility.Instantiate(RefSpecifiedCommercialTransactionsPopUpObj, gameObject.transform);
        DRPopUpOriginalBox.Settings         popUpSettings   = DRPopUpUtility.GetDefaultOriginalPopupSettings();
        // Same setup as the fund settlement popup but with no close delegate, so closing it leads
        // nowhere else.
        popUpSettings.Panel                 = PopUpObj.GetComponent<UIPanel>();
        popUpSettings.PriorityLevel         = DRCommonPopUpUIBase.EPriorityLevel.Communication;
        popUpSettings.CenterPanel           = false;
        popUpSettings.Location              = new Vector2(0.0f, 5.0f);
        PopUpObj.GetComponent<DRPopUpWindowBase>().Settings = popUpSettings;
        DRPopUpUtility.Add(popUpSettings);
    }

    /// <summary>
    /// サポート画面選択
    /// </summary>
    private void SelectSupportUI()
    {
        //ポップアップでサポート画面を作る
        if (IsSupportPopUpCreate)
        {
            // Returning here keeps the scene change below from also running.
            CreateSupportPopUp();
            return;
        }

        // Chooses between the ChangeScene overload with transition data and the one without.
        if (SlideFadeUIData != null)
        {
            DRCommonUIUtility.ChangeScene("SupportScene", SlideFadeUIData);
        }
        else
        {
            DRCommonUIUtility.ChangeScene("SupportScene");
        }
    }

    /// <summary>
    /// サポート用ポップアップ作成
    /// </summary>
    private void CreateSupportPopUp()
    {
        GameObject PopUpObj = DRUtility.Instantiate(RefSupportPopUpObj, gameObject.transform);
        DRPopUpOriginalBox.Settings popUpSettings = DRPopUpUtility.GetDefaultOriginalPopupSettings();
        popUpSettings.Panel = PopUpObj.GetComponent<UIPanel>();
        // Uses System priority, whereas both law popups use Communication.
        popUpSettings.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.System;
        popUpSettings.CenterPanel = false;
        popUpSettings.Location = new Vector2(0.0f, 5.0f);
        PopUpObj.GetComponent<DRPopUpWindowBase>().Settings = popUpSettings;
        DRPopUpUtility.Add(popUpSettings);
    }

}
