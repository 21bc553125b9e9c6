/*
 * Base class for the magic stone purchase list. Initialize picks the product list for the running
 * platform, shows one pre-placed button per product, registers slide-in tweens, refreshes the
 * scroll list and places the legal terms block below the last row. The scroll list calls
 * OnMagicStoneElementVisible for each visible element, which hands the matching product and this
 * list to the button. Buttons call back into ReCreateList after purchases to rebuild everything.
 */
using UnityEngine;
using DRData;
using System.Collections.Generic;
using DRConstant;

/// <summary>
/// マジックストーンリスト基底クラス
/// </summary>
public class DRPurchaseMagicStoneListBase : MonoBehaviour
{
    /// <summary>
    /// スライドインスクリプト
    /// </summary>
    public DRUIMoveSceneStart RefSlideFadeUIData;
    /// <summary>
    /// マジックストーンアイテムのデータオブジェクト
    /// </summary>
    public GameObject RefMagicStoneItemDataObj;
    /// <summary>
    /// 特商法データのオブジェクト
    /// </summary>
    public GameObject RefPurchaseTermsDataObj;
    /// <summary>
    /// リストスクロールの共通データ
    /// </summary>
    public DRScrollListData RefScrollListData;

    /// <summary>
    /// マジックストーン購入ボタンのリスト
    /// </summary>
    public List<DRBootPurchaseMagicStoneButton> RefPurchaseMagicStoneList = new List<DRBootPurchaseMagicStoneButton>();

    /// <summary>
    /// 破棄用のウィンドウリスト
    /// </summary>
    protected List<GameObject> WindowList = new List<GameObject>();
    /// <summary>
    /// 商品リスト
    /// </summary>
    protected List<DRDataShopProduct> ShopProductList = new List<DRDataShopProduct>();
    /// <summary>
    /// アクティブ化されたとき呼ばれる
    /// </summary>
    private void OnEnable()
    {
        // Drag notification is added on enable and removed on disable, which keeps the pair
        // balanced across activations.
        RefScrollListData.AddDragNotification();
    }
    /// <summary>
    /// 非アクティブ化されたとき呼ばれる
    /// </summary>
    private void OnDisable()
    {
        RefScrollListData.RemoveDragNotification();
    }


    /// <summary>
    /// 課金リストを再生成する
    /// </summary>
    public void ReCreateList()
    {
        //トゥイーンの移動する親を初期化する
        if (RefSlideFadeUIData != null)
        {
            // Tweens are reset before Initialize registers new ones and started only afterwards,
            // so rows move to their freshly computed targets.
            RefSlideFadeUIData.InitializeMoveUI();
        }

        Initialize();

        //アプローチ先の配置完了後にトゥイーンの移動の動きをさせる
        if (RefSlideFadeUIData != null)
        {
            RefSlideFadeUIData.StartTempMoveUIDataMove(string.Empty);
        }
    }

    /// <summary>
    /// マジックストーン課金リスト初期化処理
    /// </summary>
    /// <remarks>シーン開始時と、再生成時に初期化する</remarks>
	public void Initialize()
    {
        //商品リストの初期化
        ShopProductList = new List<DRDataShopProduct>();

        //プラットフォーム別に商品リストを用意する
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //iOS商品リストがなければ終了する
            if (DRData.DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict.ContainsKey(DRData.EPlatformType.iOS) == false) return;
            // Reached only when an iOS entry exists; a missing entry returns before any button,
            // scroll or terms update.
            ShopProductList = DRData.DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict[DRData.EPlatformType.iOS];
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            //android商品リストがなければ終了する
            if (DRData.DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict.ContainsKey(DRData.EPlatformType.Android) == false) return;
            ShopProductList = DRData.DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict[DRData.EPlatformType.Android];
        }
        else
        {
            //iOSまたはAndroid以外のプラットフォームでは空のリストのまま続行する
        }


        float TempPosY = 0f;

        /* マジックストーンデータ */
        for (int i = 0; i < RefPurchaseMagicStoneList.Count; i++)
        {
            // Buttons beyond the product count are hidden. With 5 buttons and 3 products, indexes
            // 0 to 2 stay active and 3 and 4 are deactivated.
            bool SetActive = (i <= ShopProductList.Count - 1);
            RefPurchaseMagicStoneList[i].gameObject.SetActive(SetActive);

            if (SetActive)
            {
                //トゥイーンの移動先座標
                Transform TempTransform = RefPurchaseMagicStoneList[i].RefTweenParentTransform;
                // Each row slides in from x 800 to x 0, keeping its current y.
                Vector3 VecFrom = new Vector3(800f, TempTransform.localPosition.y, 0f);
                Vector3 VecTo = new Vector3(0f, TempTransform.localPosition.y, 0f);

                //ゲームオブジェクトにトゥイーンアニメーションを移動されるアニメーションとして登録する
                if (RefSlideFadeUIData != null)
                {
                    RefSlideFadeUIData.AddMoveUI(RefPurchaseMagicStoneList[i].RefTweenParentTransform.gameObject, false, VecFrom, VecTo, RefPurchaseMagicStoneList[i].gameObject, "OnFinishSlideInMove", TempPosY);
                }

                // TempPosY steps down one item size per shown row; with itemSize 150 and 3
                // products it ends at -450.
                TempPosY -= RefScrollListData.WrapContent.itemSize;
            }
        }

        // The scroll bar is hidden for an empty list and is reset to the top on every call.
        RefScrollListData.ListScrollView.verticalScrollBar.gameObject.SetActive(ShopProductList.Count > 0);
        RefScrollListData.ListScrollView.verticalScrollBar.value = 0f;
        RefScrollListData.DammyElementWidget.height = 1;

        // OnMagicStoneElementVisible fills each element the scroll list reports as visible with
        // its product.
        RefScrollListData.RefreshList(DRScrollListData.ListType.Vertical, ShopProductList.Count, OnMagicStoneElementVisible, true);

        /* 特商法データ */
        float termsPosY = TempPosY + 180f;
        // The terms block sits 180 above the running y, so with TempPosY -450 it lands at -270.
        // With a tween it starts at x 800; otherwise it is placed at x 0 directly.
        if (RefPurchaseTermsDataObj != null)
        {
            if (RefSlideFadeUIData != null)
            {
                //トゥイーンアニメーションをする前の座標をセットする
                Vector3 tweenBeforePos = new Vector3(800f, termsPosY, 0);
                RefPurchaseTermsDataObj.transform.localPosition = tweenBeforePos;

                Vector3 vecCur = new Vector3(0, termsPosY, 0);
                //ゲームオブジェクトにトゥイーンアニメーションを移動されるアニメーションとして登録する
                RefSlideFadeUIData.AddMoveUI(RefPurchaseTermsDataObj, false, tweenBeforePos, vecCur, termsPosY);
            }
            else
            {
                RefPurchaseTermsDataObj.transform.localPosition = new Vector3(0f, termsPosY, 0);
            }
        }
        //追加要素の高さが違ったらTweenの再生先を修正する
        if (RefSlideFadeUIData != null)
        {
            RefSlideFadeUIData.SortingAdditionalUIDataHeight();
        }
    }

    /// <summary>
    /// マジックストーン課金情報作成
    /// </summary>
    protected void OnMagicStoneElementVisible(GameObject elementObject, int wrapIndex, int realIndex)
    {
        // Negative indexes from the scroll list are mirrored, so -2 is treated as 2. An index past
        // the last product leaves the element unchanged.
        realIndex = Mathf.Abs(realIndex);

        DRBootPurchaseMagicStoneButton target = elementObject.GetComponent<DRBootPurchaseMagicStoneButton>();
        if (target == null) return;

        /* ボタンを返却 */
        if (realIndex > ShopProductList.Count - 1)  return;

        //購入データをセットする
        target.SetUpPurchaseMagicStoneData(ShopProductList[realIndex], this);
        if (RefSlideFadeUIData != null)
        {
            RefSlideFadeUIData.RefreshAdditionalUIDataPosition(elementObject);
        }
    }
}
