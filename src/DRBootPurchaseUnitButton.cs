/*
 * Unit-expansion button on the shop screen. At scene start it enables itself only when a
 * unit-expansion product exists for the platform, and is greyed out otherwise. A tap checks the
 * unit cap and shows a yes/no popup; on Yes with stones available it sends a shop exchange
 * request, and success shows the new unit limit.
 */
using UnityEngine;
using DRData;
using DRConstant;
using GARVONO;

/// <summary>
/// 課金ユニットの画面上に配置されるボタン
/// </summary>
public class DRBootPurchaseUnitButton : DRBootPurchaseButtonBase
{
    /// <summary>
    /// 開始シーン時の処理
    /// </summary>
    private void OnStartScene()
    {
        bool enable = true;

        /* ボタンの有効/無効状態を決める */
        Initialize();

        // Only the presence of a product for TempPlatformType decides enabling. The dictionary
        // lookups in the click handlers rely on this key, and a disabled button cannot be tapped.
        enable = DRDataManager.Instance.EconomyManager.ProductExpansionUnitsDict.ContainsKey(TempPlatformType);

        /* ボタンイメージの変更 */
        RefButton.isEnabled = enable;

        // The disabled state dims the icon and label to half brightness with full alpha.
        Color refColor = enable ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(0.5f, 0.5f, 0.5f, 1.0f);

        RefIconSprite.color = refColor;
        RefLabel.color = refColor;
    }

    /// <summary>
    /// ポップアップのクローズ処理
    /// </summary>
    public void OnPurchasePopUpClose()
    {
        /* ＜はい＞以外は処理を抜ける */
        switch (PushButtonYesNo)
        {
            // Only the Yes choice leads to a request; No and any other value leave the handler
            // without action.
            case EMSPopUpPushButtonYesNo.Yes:

                /* 石が足りない場合 */
                if (DRDataManager.Instance.EconomyManager.MagicStones <= 0)
                {
                    // A balance of zero or less shows the shortage popup and skips the request.
                    CreateConfirmPopUp(Localization.Get("MagicStoneShop_Shortage"), Localization.Get("Common_Close"), DRCommonPopUpFrameBase.EButtonStyle.Blue);
                    break;
                }

                /* 送信 */
                DRPostShopExchangeNetworkCtrl API = DRCommunicationManager.StartCommunication(ECommunicationType.PostShopExchange) as DRPostShopExchangeNetworkCtrl;

                DRNetworkEventDefault NetworkEvent = new DRNetworkEventDefault();

                NetworkEvent.OnSuccess = OnSuccessPutShopExchangeComplete;
                // レートは固定値を使用する
                API.Init((int)DRDataManager.Instance.EconomyManager.ProductExpansionUnitsDict[TempPlatformType].ID, JALMEVIODataObject.fullBokkoPurchaseRate, NetworkEvent);
                
                break;

            case EMSPopUpPushButtonYesNo.No:
                break;

            default:
                break;
        }

        
    }

   /// <summary>
    /// プッシュボタンの処理
    /// </summary>
    public void OnClickPurchaseButton()
    {
        /* ユニット拡張数が最大のとき */
        if (DRDataManager.Instance.UnitManager.UnitCountMyMax >= DRDataManager.Instance.UnitManager.UnitCountServerMax)
        {
            // At or above the server maximum, the confirmation is skipped and only a notice is
            // shown.
            CreateConfirmPopUp(Localization.Get("MagicStoneShop_UnitExpansionOver"), Localization.Get("Common_Close"), DRCommonPopUpFrameBase.EButtonStyle.Blue);
            return;
        }

        /* 文字列フォーマット */
        string TextMessage = string.Format(Localization.Get("MagicStoneShop_PopUpUnit"), DRDataManager.Instance.EconomyManager.ProductExpansionUnitsDict[TempPlatformType].Item.Amount, DRDataManager.Instance.UnitManager.UnitCountMyMax);
        // The message above receives the product's item amount and the current limit as its two
        // format arguments.
        string TextOkButton = Localization.Get("MagicStoneShop_PopUpUnit_Btn_Yes");
        string TextCancelButton = Localization.Get("MagicStoneShop_PopUpUnit_Btn_No");

        /* ポップアップ作成 */
        CreateSelectPopUp(TextMessage,
                          TextOkButton,
                          TextCancelButton,
                          DRCommonPopUpUIBase.EBackKeyButtonType.Button2,
                          OnPurchasePopUpButtonClick,
                          OnPurchasePopUpClose);
    }

    /// <summary>
    /// 送信完了時の処理
    /// </summary>
    private void OnSuccessPutShopExchangeComplete()
    {
        /* メッセージ */
        string resultMessage = string.Empty;
        string ok_message = string.Empty;
        // UnitCountMyMax is read when the success callback runs, so the message shows the limit
        // held at that moment.
        resultMessage = string.Format(Localization.Get("MagicStoneShop_PopUpUnitSuccess"),DRDataManager.Instance.UnitManager.UnitCountMyMax);
        ok_message = Localization.Get("MagicStoneShop_PopUpUnitSuccess_OK");

        /* 成功ポップアップ */
        CreateConfirmPopUp(resultMessage, ok_message, DRCommonPopUpFrameBase.EButtonStyle.Green);
    }
}
