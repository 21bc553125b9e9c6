/*
 * Popup for the payment-law notice. The Android back key closes it, each activation clears the
 * support-link flag, and the support-link button sets the flag, records the purchase scene as the
 * previous scene, and closes the popup.
 */
using UnityEngine;

/// <summary>
/// 資金決済法説明ポップアップ
/// </summary>
public class DRFundSettlementLawPopUp : DRPopUpWindowBase
{
    /// <summary>
    /// 資金決済法説明ポップアップからサポートページへリンクされたかどうか
    /// </summary>
    public bool IsSupportButtonClick { get; protected set; }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        if (IsPushingAndroidBackButton())
        {
            ClosePopUpWindow();
        }
    }

    /// <summary>
    /// アクティブ化時の処理
    /// </summary>
    void OnEnable()
    {
        //サポートページへリンクが無効な状態で初期化
        IsSupportButtonClick = false;
    }

    /// <summary>
    /// サポートページへのリンクボタンが押された時の処理
    /// </summary>
    public void OnSupportLinkButtonClick()
    {
        IsSupportButtonClick = true;

        DRTemporaryGameData.SupportData.PreviousSceneName = "PurchaseMagicStoneScene";

        DRPopUpUtility.Close(Settings);
    }
}
