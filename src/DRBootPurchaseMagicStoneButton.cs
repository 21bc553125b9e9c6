/*
 * Drives one row of the magic stone shop list. SetUpPurchaseMagicStoneData is called by the list
 * with a product and the list itself; it fills the labels, reads the store price from the payment
 * controller's Android SKU list, lays out the row for normal or bonus state, and starts an async
 * icon load. A live bonus adds a countdown that refreshes every five seconds until the row is
 * disabled. A tap opens a two-button confirmation, and its close handler starts either a fresh
 * purchase or a retry through the purchase network controller. Success, cancel and an expired
 * bonus each end by rebuilding the owning list when one was given, except that a special pack may
 * send the player to the home scene instead.
 */
using UnityEngine;
using DRData;
using DRConstant;
using System;
using System.Collections.Generic;
using GARVONO;

/// <summary>
/// マジックストーンボタン
/// </summary>
public class DRBootPurchaseMagicStoneButton : MonoBehaviour
{
    /// <summary>
    /// マジックストーン文言と数量
    /// </summary>
    public UILabel MagicStoneLabel;
    /// <summary>
    /// マジックストーン数量
    /// </summary>
    public UILabel MagicStoneNumLabel;
    /// <summary>
    /// マジックストーンの価値
    /// </summary>
    public UILabel ValueLabel;
    /// <summary>
    /// アイテム画像
    /// </summary>
    public UITexture ItemTexture;
    /// <summary>
    /// アイテムデータ
    /// </summary>
    public Transform ItemDataTransform;
    /// <summary>
    /// 価格データ
    /// </summary>
    public Transform PriceDataTransform;
    /// <summary>
    /// ボタン
    /// </summary>
    public Transform ButtonTransform;
    /// <summary>
    /// ボーナスデータ
    /// </summary>
    public Transform BonusDataTransform;
    /// <summary>
    /// ボーナス期限時間ラベル
    /// </summary>
    public UILabel BonusLimitLabel;
    /// <summary>
    /// ボーナステキストラベル
    /// </summary>
    public UILabel BonusTextLabel;
    /// <summary>
    /// ボーナスマジックストーン量
    /// </summary>
    public UILabel BonusMagicStoneValueLabel;
    /// <summary>
    /// ボーナスマジックストーンアイコン
    /// </summary>
    public UISprite BonusIconSprite;

    #region レイアウト座標
    /// <summary>
    /// トゥイーンする親
    /// </summary>
    public Transform RefTweenParentTransform;

    /// <summary>
    /// 通常状態のアイテム座標
    /// </summary>
    private Vector3 NormalItemDataPosition = new Vector3(0f, 26f, 0f);
    /// <summary>
    /// 通常状態の価格座標
    /// </summary>
    private Vector3 NormalPriceDataPosition = new Vector3(0f, -14f, 0f);
    /// <summary>
    /// 通常状態のボタン座標
    /// </summary>
    private Vector3 NormalButtonPosition = new Vector3(206f, -4f, 0f);

    /// <summary>
    /// ボーナス状態のアイテム座標
    /// </summary>
    private Vector3 BonusItemDataPosition = new Vector3(0f, 33f, 0f);
    /// <summary>
    /// ボーナス状態の価格座標
    /// </summary>
    private Vector3 BonusPriceDataPosition = new Vector3(0f, -37f, 0f);
    /// <summary>
    /// ボーナス状態のボタン座標
    /// </summary>
    private Vector3 BonusButtonPosition = new Vector3(206f, -13f, 0f);
    #endregion

    /// <summary>
    /// 購入成功ポップアップ戻りダイアログメッセージ
    /// </summary>
    private DRCommonPopUpMessageBox.Settings SuccessPopUpSetting = null;

    /// <summary>
    /// マジックストーンの商品データ
    /// </summary>
    private DRDataShopProduct ShopProductData = null;

    /// <summary>
    /// ポップアップ上でYESが選ばれたかどうか
    /// </summary>
    private bool ConfirmOk = false;

    /// <summary>
    /// Holds the special-pack info page address set in SetUpPurchaseMagicStoneData; it stays empty
    /// unless the product is a special pack with a non-empty url, and JALMEVIOOpenSpecialPackInfo
    /// does nothing while it is empty.
    /// </summary>
    private string url = string.Empty;

    /// <summary>
    /// マジックストーンリストを再生成するクラス
    /// </summary>
    private DRPurchaseMagicStoneListBase PurchaseMagicStoneManager = null;
    /// <summary>
    /// ボーナスの販売中かどうか
    /// </summary>
    private bool IsActiveBonus = false;
    /// <summary>
    /// ボーナスの販売が終了しているかどうか
    /// </summary>
    private bool IsFinishedBonusTime = false;

    /// <summary>
    /// ディセーブル処理
    /// </summary>
    private void OnDisable()
    {
        //規定時間ごとに残り時間の表示を更新する
        if (IsInvoking("CheckTime"))
        {
            // Cancels the CheckTime repeat started in SetBonusData; a later setup of a row with a
            // live bonus starts it again.
            CancelInvoke("CheckTime");
        }
    }


    /// <summary>
    /// 課金成功時の処理
    /// </summary>
    private void OnSuccessPurchase()
    {
        // Called by the purchase network event on success; the first argument becomes the popup
        // title, and this variant's close delegate leads to OnCloseConfirmcallback.
        JALMEVIOCreateConfirmPopUp(Localization.Get("Communication_Purchase_Complete"), Localization.Get("Communication_Purchase_Description"), Localization.Get("Common_Close"));
    }

    /// <summary>
    /// 成功時close後処理
    /// </summary>
    public void OnCloseConfirmcallback()
    {
        // ShopProductData is the product last passed to SetUpPurchaseMagicStoneData. A product
        // listed in SpecialPackList picks its follow-up from the pack's redirect value, and any
        // other product just rebuilds the list.
        if (JALMEVIOSpecialPack.SpecialPackList.ContainsKey(ShopProductData.ProductID))
        {
            JALMEVIOSpecialPack nowitem = JALMEVIOSpecialPack.SpecialPackList[ShopProductData.ProductID];

            switch (nowitem.redirect)
            {
                case (int)JALMEVIOSpecialPack.ERedirect.Home:

                    DRCommonUIUtility.ChangeScene("HomeScene");
                    break;

                case (int)JALMEVIOSpecialPack.ERedirect.Present:

                    // The flag is raised before the scene change, so it is already set when the
                    // home scene loads.
                    DRPresentListManager.IsForceOpenGiftBox = true;
                    DRCommonUIUtility.ChangeScene("HomeScene");
                    break;


                // Redirect values other than Home and Present fall back to the same list rebuild
                // as ordinary products.
                default:
                    if (PurchaseMagicStoneManager != null)
                    {
                        PurchaseMagicStoneManager.ReCreateList();
                    }
                    break;
            }
        }
        else
        {
            if (PurchaseMagicStoneManager != null)
            {
                PurchaseMagicStoneManager.ReCreateList();
            }
        }
    }

    /// <summary>
    /// 課金キャンセル時の処理
    /// </summary>
    private void OnCancelPurchase()
    {
        // Only Android gets a cancel notice. This popup has no close delegate, so the rebuild
        // below runs at once instead of waiting for the popup to close.
        if (Application.platform == RuntimePlatform.Android)
        {
            CreateConfirmPopUp(
                string.Empty,
                Localization.Get("Communication_Purchase_Cancel"),
                Localization.Get("Common_Close"));
        }

        //課金リストを再生成する
        if (PurchaseMagicStoneManager != null)
        {
            PurchaseMagicStoneManager.ReCreateList();
        }
    }

    /// <summary>
    ///  課金遅延時の処理
    /// </summary>
    private void OnDeferredPurchase()
    {

    }

	/// <summary>
	///  マジックストーン購入データの準備
	/// </summary>
    public void SetUpPurchaseMagicStoneData(DRDataShopProduct shopProductData, DRPurchaseMagicStoneListBase purchaseMagicStoneManager)
    {
        // Stored before the setup overload runs so that later callbacks for success, cancel and an
        // expired bonus know which list to rebuild; with a null manager those rebuilds are
        // skipped.
        PurchaseMagicStoneManager = purchaseMagicStoneManager;

        SetUpPurchaseMagicStoneData(shopProductData);
    }

    /// <summary>
    ///  マジックストーン購入ボタンプッシュ時の処理
    /// </summary>
    public void OnClickPurchaseButton()
    {
        //ボーナスが終了している時に、早期購入ボーナスのマジックストーンの日付詐欺対策
        if (IsActiveBonus && IsFinishedBonusTime)
        {
            // IsFinishedBonusTime is set only by CheckTime once the countdown reaches zero, so a
            // row built while the bonus was live refuses the purchase after it ends; closing this
            // alert rebuilds the list.
            DRPopUpUtility.CreateAlertPopup(string.Empty, Localization.Get("ReturnStoneShop_FinishedBonus"), Localization.Get("Common_Close"), DRCommonPopUpFrameBase.EButtonStyle.Blue, DRCommonPopUpUIBase.EPriorityLevel.Communication, OnFinishedBonusPopUpClose);
            return;
        }
        CreatePurchaseCheckPopUp();
    }

    /// <summary>
    /// マジックストーン購入データの準備
    /// </summary>
    private void SetUpPurchaseMagicStoneData(DRDataShopProduct shopProductData)
    {
        ShopProductData = shopProductData;

        MagicStoneLabel.text = ShopProductData.Name;
        // The count label is cleared here and not filled anywhere in this class, so the
        // confirmation message shows the product name followed by a space.
        MagicStoneNumLabel.text = string.Empty;

        // The price text comes from the Android SKU list held by the payment controller on the
        // DRBGCommunicationManager object; that object must exist, because GetComponent is chained
        // directly on the Find result.
        List<GoogleSkuInfo> ProductList = GameObject.Find("DRBGCommunicationManager").GetComponent<JALMEVIOPaymentController>().ProductListAndroid;

        if (ProductList != null)
        {
            foreach (GoogleSkuInfo skuinfo in ProductList)
            {
                // Matches by product ID. If several SKUs match, the last one's price stays; if
                // none match or the list is null, ValueLabel keeps whatever text it had before.
                if (skuinfo.productId == shopProductData.ProductID)
                {
                    ValueLabel.text = skuinfo.price;
                }
            }
        }

        //ボーナスが販売中かどうか
        IsActiveBonus = (ShopProductData.Bonus != null) && ShopProductData.Bonus.IsActive(DRServerTime.Time) && (ShopProductData.Bonus.PurchaseCount > 0);
        //ボーナスの販売終了判定を初期化
        IsFinishedBonusTime = false;
        //ボーナスデータの初期化
        SetBonusData();

        //ボタンが被らないように座標をレイアウト調整する
        ItemDataTransform.localPosition = IsActiveBonus ? BonusItemDataPosition : NormalItemDataPosition;
        // The bonus layout spreads the row vertically to fit the bonus block: item data moves from
        // y 26 to 33, price from -14 to -37, and the button from -4 to -13.
        PriceDataTransform.localPosition = IsActiveBonus ? BonusPriceDataPosition : NormalPriceDataPosition;
        // For special packs this button position is overwritten again below, depending on whether
        // an info link exists.
        ButtonTransform.localPosition = IsActiveBonus ? BonusButtonPosition : NormalButtonPosition;

        //マジックストーンデータの表示を切り替える
        ItemTexture.transform.localPosition = (IsActiveBonus == false) ? new Vector3(-227f, 0f, -20f) : new Vector3(-227f, -3f, -20f);

        // Special packs take their icon, background and info button from their SpecialPackList
        // entry; other products use the shop item path and the plain background.
        if (JALMEVIOSpecialPack.SpecialPackList.ContainsKey(shopProductData.ProductID))
        {
            JALMEVIOSpecialPack item = JALMEVIOSpecialPack.SpecialPackList[shopProductData.ProductID];

            System.Text.StringBuilder ImagePathBuilder = new System.Text.StringBuilder();

            ImagePathBuilder.Append("texture/item/tex_item_");

            if (item.icon_number != 0)
            {
                // The icon number is zero-padded to four digits, so icon_number 12 gives
                // texture/item/tex_item_0012.bin, while zero falls back to 3 and gives
                // tex_item_0003.bin.
                ImagePathBuilder.Append(item.icon_number.ToString("D4"));
            }
            else
            {
                ImagePathBuilder.Append(3.ToString("D4"));
            }

            ImagePathBuilder.Append(".bin");

            // A non-zero background value switches to the alternate paper sprite. The
            // Base/Background child must exist, since GetComponent is called on the FindChild
            // result without a check.
            if (item.background != 0)
            {
                base.transform.FindChild("Base/Background").GetComponent<UISprite>().spriteName = "Cmn_ButtonPaper2";
            }
            else
            {
                base.transform.FindChild("Base/Background").GetComponent<UISprite>().spriteName = "Cmn_ButtonPaper";
            }

            Transform TargetSpecialInfo = this.transform.FindChild("Base/JALMEVIOSpecialInoButton");
            // The info button appears only when the child exists and the pack has a non-empty url.
            // The button then sits at y -11, replacing the normal or bonus position chosen above.
            if (TargetSpecialInfo != null && item.url != string.Empty)
            {
                url = item.url;
                TargetSpecialInfo.gameObject.SetActive(true);
                ButtonTransform.localPosition = new Vector3(206f, -11f, 0);
            }
            else
            {
                url = string.Empty;
                if (TargetSpecialInfo != null)
                {
                    TargetSpecialInfo.gameObject.SetActive(false);
                }
                // Without a link the normal button position is used even when a bonus is active,
                // overriding the bonus position.
                ButtonTransform.localPosition = NormalButtonPosition;
            }


            // With no live bonus the pack's numbered icon is loaded; with a bonus, the bonus image
            // path is loaded in its place.
            if (!IsActiveBonus)
            {
                //アセットバンドルを非同期でロードし、そのテクスチャのマテリアルをDRSpritテクスチャに設定する
                DRUtility.JALMEVIOAsyncLoadAssetBundle(DRConstant.DetailedAssetBundleType.TexItem, ImagePathBuilder.ToString(), ItemTexture, null, false);
            }
            else
            {
                //アセットバンドルを非同期でロードし、そのテクスチャのマテリアルをDRSpritテクスチャに設定する
                DRUtility.AsyncLoadAssetBundle(DRConstant.DetailedAssetBundleType.TexPathImageIcon, ShopProductData.Bonus.ImagePath.ToString(), ItemTexture, null, false);
            }
        }
        else
        {
            // Ordinary products reset the background and hide the info button, since an element
            // passed in may have been set up for a special pack before.
            base.transform.FindChild("Base/Background").GetComponent<UISprite>().spriteName = "Cmn_ButtonPaper";

            Transform TargetSpecialInfo = this.transform.FindChild("Base/JALMEVIOSpecialInoButton");
            if (TargetSpecialInfo != null)
            {
                TargetSpecialInfo.gameObject.SetActive(false);                
            }

            if (!IsActiveBonus)
            {
                //アセットバンドルを非同期でロードし、そのテクスチャのマテリアルをDRSpritテクスチャに設定する
                DRUtility.AsyncLoadAssetBundle(DRConstant.DetailedAssetBundleType.TexItem, ShopProductData.Item, ItemTexture, null, false);
            }
            else
            {
                //アセットバンドルを非同期でロードし、そのテクスチャのマテリアルをDRSpritテクスチャに設定する
                DRUtility.AsyncLoadAssetBundle(DRConstant.DetailedAssetBundleType.TexPathImageIcon, ShopProductData.Bonus.ImagePath.ToString(), ItemTexture, null, false);
            }
        }
    }

    /// <summary>
    /// Button handler that opens the stored pack info page in the web view scene under a fixed
    /// title.
    /// </summary>
    public void JALMEVIOOpenSpecialPackInfo()
    {
        if (url != string.Empty)
        {
            DRWebViewSceneController.OpenWebViewScene(url, "Special Package Info", true);
        }
    }

    /// <summary>
    /// ボーナスのデータを準備する
    /// </summary>
    private void SetBonusData()
    {
        // Without a live bonus the whole bonus block is hidden and no countdown starts.
        if (IsActiveBonus == false)
        {
            BonusDataTransform.gameObject.SetActive(false);
            return;
        }

        BonusTextLabel.text = ShopProductData.Bonus.BonusText;

        //ボーナス販売中を表す時間を表示する
        CheckTime();
        // CheckTime runs once right away so the label is filled before the first repeat, then
        // every 5 seconds until OnDisable cancels it.
        InvokeRepeating("CheckTime", 5f, 5f);

        // The extra amount line is shown only for a positive AddAmount; zero or less leaves it
        // blank.
        BonusMagicStoneValueLabel.text = (ShopProductData.Bonus.AddAmount > 0) ? Localization.Format("Shop_Bonus_Amount", ShopProductData.Bonus.AddAmount.ToString()) : string.Empty;

        BonusDataTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// 規定時間ごとに残り時間の表示を更新する
    /// </summary>
    private void CheckTime()
    {
        // Stops here when the row was set up again without a bonus while a repeat from an earlier
        // setup is still scheduled.
        if (IsActiveBonus == false) return;

        //購入可能ボーナスの残り時間
        TimeSpan TimeLeft    = ShopProductData.Bonus.DateEnd - DRServerTime.Time;
        double TotalHoursLeft   = TimeLeft.TotalHours;
        // Hours are rounded up, so 2.1 hours left shows as 3 and 0.01 hours shows as 1; the value
        // drops to 0 or below only once the end time is reached or passed.
        long   RoundUpHoursLeft = (long)System.Math.Ceiling(TotalHoursLeft);

        // Negative values are clamped to 0 for display. The finished flag set here is what
        // OnClickPurchaseButton checks to refuse the purchase.
        if (RoundUpHoursLeft <= 0)
        {
            RoundUpHoursLeft = 0;
            IsFinishedBonusTime = true;
        }

        // The limit text receives the rounded hours and the bonus PurchaseCount as its two
        // arguments.
        BonusLimitLabel.text = Localization.Format("Shop_Bonus_Limit", RoundUpHoursLeft.ToString(), ShopProductData.Bonus.PurchaseCount.ToString());
    }

    /// <summary>
    /// Close handler for the expired-bonus alert; rebuilding the list replaces the row that still
    /// shows the ended bonus.
    /// </summary>
    private void OnFinishedBonusPopUpClose()
    {
        if (PurchaseMagicStoneManager != null)
        {
            PurchaseMagicStoneManager.ReCreateList();
        }
    }

    /// <summary>
    /// マジックストーン課金時に表示するポップアップ をセットする
    /// </summary>
    private void CreatePurchaseCheckPopUp()
    {
        //マジックストーン課金時に、ポップアップが返すメッセージ設定
        DRCommonPopUpMessageBox.Settings PurchasePopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();
        // Button1 is the Yes button, so only it sets ConfirmOk; No and the back key, which maps to
        // Button2, leave it false.
        DRCommonPopUpFrameBase.OnClickDelegateType ClickDelg = delegate (DRCommonPopUpFrameBase popupBox, DRCommonPopUpUIBase.EButtonType buttonType)
        {
            ConfirmOk = (buttonType == DRCommonPopUpUIBase.EButtonType.Button1) ? true : false;
            // The click only records the choice and closes the popup. The purchase itself starts
            // from StartPurchase, which is registered below as the close delegate.
            DRPopUpUtility.Close(PurchasePopUpSetting);
            return;
        };

        // The format receives the name plus the count label as its first argument and the price
        // text as its second; if no SKU matched, the price is whatever ValueLabel held.
        string MessageText = string.Format(Localization.Get("MagicStoneShop_PopUpMagicStone"), MagicStoneLabel.text + " " + MagicStoneNumLabel.text, ValueLabel.text);
        //新ポップアップシステム対応
        PurchasePopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.Two;
        PurchasePopUpSetting.Message = MessageText;
        PurchasePopUpSetting.Button1Text = Localization.Get("MagicStoneShop_PopUpMagicStone_Btn_Yes");
        PurchasePopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Green;
        PurchasePopUpSetting.Button2Text = Localization.Get("MagicStoneShop_PopUpMagicStone_Btn_No");
        PurchasePopUpSetting.Button2Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
        PurchasePopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button2;
        PurchasePopUpSetting.OnClickDelegate = ClickDelg;
        PurchasePopUpSetting.OnCloseDelegate = StartPurchase;
        PurchasePopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;

        DRPopUpUtility.Add(PurchasePopUpSetting);
    }

    /// <summary>
    /// 決済処理を行う
    /// </summary>
    private void StartPurchase()
    {
        /* YESの場合 */
        if (ConfirmOk)
        {
            // When a previous purchase needs a retry, no new purchase starts and the retry popup's
            // close leads to StartPurchaseRetry instead. ConfirmOk is cleared after either branch,
            // so each confirmation must set it anew.
            if (DRPostMagicStonePurchaseNetworkCtrl.ShouldInitRetry() == false)
            {
                DRPostMagicStonePurchaseNetworkCtrl API = DRCommunicationManager.StartCommunication(ECommunicationType.PostMagicStonePurchase) as DRPostMagicStonePurchaseNetworkCtrl;

                DRNetworkEventPurchase networkEvent = new DRNetworkEventPurchase();

                networkEvent.OnSuccess = OnSuccessPurchase;
                networkEvent.OnCancel = OnCancelPurchase;
                networkEvent.OnDeferred = OnDeferredPurchase;

                //購入に成功したときにデータを再生成する実装を追加
                DRPopUpPurchaseMagicStoneManager PopUpPurchaseMagicStoneManager = PurchaseMagicStoneManager as DRPopUpPurchaseMagicStoneManager;
                // Only an owner of type DRPopUpPurchaseMagicStoneManager supplies a fatal-error
                // close handler; other list types leave it unset.
                if (PopUpPurchaseMagicStoneManager != null)
                {
                    networkEvent.OnCloseFatalPopUp = PopUpPurchaseMagicStoneManager.OnCloseFatalErrorPopUp;
                }

                // The product ID is stored on the payment controller and the start log is sent
                // before API.Init receives the product.
                GameObject.Find("DRBGCommunicationManager").GetComponent<JALMEVIOPaymentController>().TempProductID = ShopProductData.ProductID;
                GameObject.Find("DRBGCommunicationManager").GetComponent<JALMEVIOPaymentController>().SendPaymentLogStart();

                API.Init(ShopProductData, networkEvent);
            }
            else
            {
                CreateRetryPopUp(
            string.Empty,
            Localization.Get("Communication_Purchase_Retry_Message"),
            Localization.Get("Common_Ok"),
            null,
            StartPurchaseRetry);
            }
        }

        /* NOの場合 */
        ConfirmOk = false;
    }

    /// <summary>
    /// Retry path: it wires the same success, cancel and deferred handlers as a fresh purchase, but
    /// InitRetry receives only the event and not the product.
    /// </summary>
    private void StartPurchaseRetry()
    {
            DRPostMagicStonePurchaseNetworkCtrl API = DRCommunicationManager.StartCommunication(ECommunicationType.PostMagicStonePurchase) as DRPostMagicStonePurchaseNetworkCtrl;

        DRNetworkEventPurchase networkEvent = new DRNetworkEventPurchase();

        networkEvent.OnSuccess = OnSuccessPurchase;
        networkEvent.OnCancel = OnCancelPurchase;
        networkEvent.OnDeferred = OnDeferredPurchase;

        //購入に成功したときにデータを再生成する実装を追加
        DRPopUpPurchaseMagicStoneManager PopUpPurchaseMagicStoneManager = PurchaseMagicStoneManager as DRPopUpPurchaseMagicStoneManager;
        if (PopUpPurchaseMagicStoneManager != null)
        {
            networkEvent.OnCloseFatalPopUp = PopUpPurchaseMagicStoneManager.OnCloseFatalErrorPopUp;
        }

        API.InitRetry(networkEvent);
    }

    /// <summary>
    /// ドキュメントのサクセスポップアップにあたるメッセージボックスを作成する
    /// </summary>
    private void CreateConfirmPopUp(string title, string Message, string Button1Text)
    {
        // Builds the Android cancel notice, a one-button popup with no close delegate, and keeps
        // it in the shared SuccessPopUpSetting field.
        SuccessPopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();

        SuccessPopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.One;
        SuccessPopUpSetting.Title = title;
        SuccessPopUpSetting.Message = Message;
        SuccessPopUpSetting.Button1Text = Button1Text;
        SuccessPopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
        SuccessPopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
        SuccessPopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;

        DRPopUpUtility.Add(SuccessPopUpSetting);
    }

    /// <summary>
    /// Uses the same one-button settings as CreateConfirmPopUp, plus OnCloseConfirmcallback on
    /// close, so closing the success popup decides between a redirect and a list rebuild.
    /// </summary>
    private void JALMEVIOCreateConfirmPopUp(string title, string Message, string Button1Text)
    {
        SuccessPopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();

        SuccessPopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.One;
        SuccessPopUpSetting.Title = title;
        SuccessPopUpSetting.Message = Message;
        SuccessPopUpSetting.Button1Text = Button1Text;
        SuccessPopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
        SuccessPopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
        SuccessPopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;
        SuccessPopUpSetting.OnCloseDelegate += OnCloseConfirmcallback;

        DRPopUpUtility.Add(SuccessPopUpSetting);
    }
    /// <summary>
    /// ドキュメントのリトライポップアップにあたるメッセージボックスを作成する
    /// </summary>
    private void CreateRetryPopUp(string title, string Message, string ButtonText, DRCommonPopUpFrameBase.OnClickDelegateType ClickDelg, DRCommonPopUpUIBase.OnCloseDelegateType CloseDelg)
    {
        // Builds a local settings object with the caller's click and close delegates;
        // StartPurchase passes a null click delegate and StartPurchaseRetry as the close delegate.
        DRCommonPopUpMessageBox.Settings PurchasePopUpSetting = DRPopUpUtility.GetDefaultPopupMessageBoxSettings();

        PurchasePopUpSetting.NumberOfButtons = DRCommonPopUpUIBase.EButtonNumber.One;
        PurchasePopUpSetting.Title = title;
        PurchasePopUpSetting.Message = Message;
        PurchasePopUpSetting.Button1Text = ButtonText;
        PurchasePopUpSetting.Button1Style = DRCommonPopUpFrameBase.EButtonStyle.Blue;
        PurchasePopUpSetting.BackButtonType = DRCommonPopUpUIBase.EBackKeyButtonType.Button1;
        PurchasePopUpSetting.OnClickDelegate = ClickDelg;
        PurchasePopUpSetting.OnCloseDelegate = CloseDelg;
        PurchasePopUpSetting.PriorityLevel = DRCommonPopUpUIBase.EPriorityLevel.Communication;

        DRPopUpUtility.Add(PurchasePopUpSetting);
    }


}
