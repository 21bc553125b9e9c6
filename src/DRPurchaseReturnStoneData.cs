/// <summary>
/// リターンストーン購入データUI制御クラス[DRPurchaseReturnStoneData.cs]
/// </summary>
using UnityEngine;                  //GameObject,MAtComponent

/// <summary>
/// リターンストン購入ポップアップ表示クラス
/// </summary>
public class DRPurchaseReturnStoneData : MonoBehaviour{
    public UILabel              ReturnStoneLabel;
    public UILabel              ReturnStoneNumLabel;    //リターンストンラベル
    public UILabel              ValueLabel;             //価格ラベル
    public UITexture            ItemTexture;            //アイテムセルテクスチャ制御コンポーネント

    /// <summary>
    /// Popup that performs the actual purchase; it is set by SettingReturnStoneData and must be set
    /// before a confirmed purchase can start.
    /// </summary>
    private DRPurchaseReturnStonePopUp PurchaseReturnStonePopUp;
    /// <summary>
    /// True only when the confirmation popup's first button was pressed; it is read when that popup
    /// closes.
    /// </summary>
    private bool IsPurchaseReturnStone;
    private DRData.DRDataShopProduct ShopProductData;

    /// <summary>
    /// リターンストーン商品データ設定
    /// </summary>
    /// <param name="shopProductData">商品データ</param>
    /// <param name="popUp">購入ポップアップ</param>
    public void SettingReturnStoneData(DRData.DRDataShopProduct shopProductData, DRPurchaseReturnStonePopUp popUp)
    {
        ShopProductData = shopProductData;
        PurchaseReturnStonePopUp = popUp;
        // Cleared for each new product so an earlier confirmation does not carry over.
        IsPurchaseReturnStone = false;
        //説明文
        ReturnStoneLabel.text = ShopProductData.Name;
        // Item.Amount fills the first placeholder of the localized multiplier format.
        ReturnStoneNumLabel.text = string.Format(Localization.Get("Common_Multiplier_Value"), ShopProductData.Item.Amount.ToString());
        //価格
        ValueLabel.text = string.Format(Localization.Get("Starberry_Item_Value"), ShopProductData.Cost.ToString());
        //　アイテムテクスチャアセット読み込み
        DRUtility.AsyncLoadAssetBundle(DRConstant.DetailedAssetBundleType.TexItem, ShopProductData.Item, ItemTexture, null, false);


    }

    /// <summary>
    /// 購入ボタン
    /// </summary>
    public void OnClickPurchaseButton()
    {
        DRCommonPopUpMessageBox.Settings popUpSettings = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
        // The placeholders receive the cost, then the item amount, then the item name, in that
        // order.
        string message = string.Format(Localization.Get("ReturnStoneShop_Purchase_Message"), ShopProductData.Cost.ToString(), ShopProductData.Item.Amount.ToString(), ShopProductData.Item.Name);
        popUpSettings.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
        popUpSettings.Message = message;        //ポップアップに表示するメッセージ
        popUpSettings.Button1Text = Localization.Get("MagicStoneShop_PopUpMagicStone_Btn_Yes");           //ポップアップのButton1に表示するテキスト
        popUpSettings.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Green;
        popUpSettings.Button2Text = Localization.Get("MagicStoneShop_PopUpMagicStone_Btn_No");           //ポップアップのButton2に表示するテキスト
        popUpSettings.Button2Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
        // The back key acts as Button2, the No button, so it leaves IsPurchaseReturnStone false.
        popUpSettings.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button2;
        // The click handler records the choice and closes the popup; the close handler then acts
        // on it, so the purchase starts only after the dialog is gone.
        popUpSettings.OnClickDelegate = OnPurchaseCheckPopUpButtonClick;
        popUpSettings.OnCloseDelegate = OnPurchaseCheckPopUpClose;
        popUpSettings.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
        DRPopUpUtility.Add(popUpSettings);
    }

    /// <summary>
    /// 購入確認ポップアップボタン押下毎処理
    /// </summary>
    /// <param name="popupBox">対象ポップアップ</param>
    /// <param name="buttonType">押下ボタン</param>
    private void OnPurchaseCheckPopUpButtonClick(DRCommonPopUpFrameBase popupBox, DRCommonPopUpUIBase.EButtonType buttonType)
    {
        // Button1 sets the flag true; Button2 or any other button type sets it false.
        IsPurchaseReturnStone = (buttonType == DRCommonPopUpUIBase.EButtonType.Button1);
        popupBox.Close();
    }

    /// <summary>
    /// 購入確認ポップアップ閉鎖時処理
    /// </summary>
    private void OnPurchaseCheckPopUpClose()
    {
        // Closing after No, the back key or any other path that leaves the flag false starts
        // nothing.
        if (!IsPurchaseReturnStone)
        {
            return;
        }
        // Passes the stored product on; the flag is not reset here and changes again only on the
        // next button click or SettingReturnStoneData call.
        PurchaseReturnStonePopUp.StartPurchaseReturnStone(ShopProductData);
    }

}
