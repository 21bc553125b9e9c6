/*
 * List manager for the shop scene. IsContinueMode switches between building the list each time the
 * object is enabled and building it once at scene start with a slide-in. In continue mode the back
 * button does nothing.
 */
using UnityEngine;
using DRData;
using DRConstant;

/// <summary>
/// マジックストーン課金リストマネージャー
/// </summary>
public class DRPurchaseMagicStoneListManager : DRPurchaseMagicStoneListBase
{
    //-----------------------------------------------------
    // インスペクター設定項目
    //-----------------------------------------------------

    /// <summary>
    /// コンティニューモード判定フラグ
    /// </summary>
    public bool IsContinueMode = false;

    /// <summary>
    /// アクティブ化処理
    /// </summary>
    private void OnEnable()
    {
        // コンティニューモードであればここで初期化する
        if(!IsContinueMode) return;
        Initialize();
    }


    /// <summary>
    /// シーン開始時の処理
    /// </summary>
    private void OnStartScene()
    {
        if (IsContinueMode) return;

        //トゥイーンの移動する親を初期化する
        if (RefSlideFadeUIData != null)
        {
            RefSlideFadeUIData.InitializeMoveUI();
        }

        Initialize();

        //アプローチ先の配置完了後にトゥイーンの移動の動きをさせる
        if (RefSlideFadeUIData != null)
        {
            RefSlideFadeUIData.StartMoveUI();
        }
    }

    /// <summary>
    /// 戻るボタンをタップしたときの処理
    /// </summary>
    public void OnClickBackButton()
    {
        if (IsContinueMode) return;

        string PrevSceneName = DRTemporaryGameData.DRSceneNameHistory.PrevSceneName;

        // Coming back from the web view into this scene goes home, not back to the web view.
        if (PrevSceneName == "WebViewScene" && DRTemporaryGameData.DRSceneNameHistory.NowSceneName == "PurchaseMagicStoneScene")
        {
            DRCommonUIUtility.ChangeScene("HomeScene");
        }
        else if (PrevSceneName == "SupportScene")
        {
            // Returning from support goes to OtherTopScene and passes the slide data, as the other
            // named scenes do.
            DRCommonUIUtility.ChangeScene("OtherTopScene", RefSlideFadeUIData);
        }
        else if (PrevSceneName == "OtherTopScene" || PrevSceneName == "GachaTopScene")
        {
            DRCommonUIUtility.ChangeScene(PrevSceneName, RefSlideFadeUIData);
        }
        else
        {
            // Any other previous scene is reopened without the slide data.
            DRCommonUIUtility.ChangeScene(PrevSceneName);
        }
    }

}
