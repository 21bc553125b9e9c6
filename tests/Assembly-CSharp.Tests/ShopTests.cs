/*
 * Drives the magic stone shop from listing to payment against PlatformServer and GoogleStore. The
 * constructor registers an account that matches the SDK data object's user ID and session key. It
 * lists three Android products whose prices come from GoogleStore, and wires
 * DRPurchaseMagicStoneListManager with four rows, one more than there are products. Open replays
 * scene entry, and Buy answers the confirmation and waits a frame for the purchase to settle.
 * PaymentLogs records each step as user, product and start, cancel or finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRData;
using DRTemporaryGameData;
using GARVONO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	private readonly PlatformServer server;
	private readonly List<DRDataShopProduct> products;
	private readonly DRPurchaseMagicStoneListManager list;
	private readonly List<DRBootPurchaseMagicStoneButton> rows = new List<DRBootPurchaseMagicStoneButton>();
	private readonly GameObject terms;

	public ShopTests()
	{
		Game.Reset();
		server = PlatformServer.Serve();
		// The account matches the user ID and session key the data object below carries, so
		// payments are logged for user 7.
		server.Accounts.Add(new PlatformServer.Account { UserId = "7", UserName = "player", SessionKey = "key" });
		GameObject garvono = new GameObject("GARVONO");
		JALMEVIODataObject data = garvono.AddComponent<JALMEVIODataObject>();
		data.JALMEVIOUserID = "7";
		data.JALMEVIOSessionKey = "key";
		garvono.AddComponent<JALMEVIOCoreSDK>();
		new GameObject("DRBGCommunicationManager").AddComponent<JALMEVIOPaymentController>();

		products = new List<DRDataShopProduct>
		{
			Product(1, "stone_100", "100 Magic Stones", 100),
			Product(2, "stone_300", "300 Magic Stones", 300),
			Product(3, "stone_500", "500 Magic Stones", 500),
		};
		// Only the Android entry is filled, and ShopListsTheAndroidProducts shows that an iPhone
		// platform lists nothing.
		DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict[EPlatformType.Android] = products;
		// Row prices come from these store strings, not from the product data.
		GoogleStore.AddProduct("stone_100", "฿35.00");
		GoogleStore.AddProduct("stone_300", "฿99.00");
		GoogleStore.AddProduct("stone_500", "฿159.00");

		GameObject shop = new GameObject("PurchaseMagicStoneList");
		// The object is kept inactive while wiring, so the manager's Awake and OnEnable see only
		// complete references.
		shop.SetActive(false);
		list = shop.AddComponent<DRPurchaseMagicStoneListManager>();
		list.RefSlideFadeUIData = shop.AddComponent<DRUIMoveSceneStart>();
		list.RefScrollListData = Game.Child(shop, "ScrollList").AddComponent<DRScrollListData>();
		list.RefScrollListData.WrapContent = Game.Child(list.RefScrollListData.gameObject, "WrapContent").AddComponent<UIWrapContent>();
		list.RefScrollListData.WrapContent.itemSize = 150;
		list.RefScrollListData.ListScrollView = Game.Child(shop, "ScrollView").AddComponent<UIScrollView>();
		list.RefScrollListData.ListScrollView.verticalScrollBar = Game.Child(shop, "ScrollBar").AddComponent<UIScrollBar>();
		list.RefScrollListData.DammyElementWidget = Game.Child(shop, "Dammy").AddComponent<UIWidget>();
		terms = Game.Child(shop, "Terms");
		list.RefPurchaseTermsDataObj = terms;
		// There are four rows for three products, so the last row stays hidden.
		for (int i = 0; i < 4; i++)
		{
			DRBootPurchaseMagicStoneButton row = Row(list.RefScrollListData.WrapContent.gameObject, i);
			rows.Add(row);
			list.RefPurchaseMagicStoneList.Add(row);
		}
		shop.SetActive(true);
		DRSceneNameHistory.NowSceneName = "PurchaseMagicStoneScene";
	}

	private static DRDataShopProduct Product(long id, string productId, string name, int amount)
	{
		return new DRDataShopProduct { ID = id, ProductID = productId, Name = name, Item = new DRDataShopItem { ID = 3, Amount = amount, Name = "Magic Stone" } };
	}

	private static DRBootPurchaseMagicStoneButton Row(GameObject parent, int index)
	{
		GameObject obj = Game.Child(parent, "Row" + index);
		obj.SetActive(false);
		DRBootPurchaseMagicStoneButton row = obj.AddComponent<DRBootPurchaseMagicStoneButton>();
		GameObject tween = Game.Child(obj, "Base");
		// Rows start 150 apart, matching the wrap content item size.
		tween.transform.localPosition = new Vector3(0f, -150f * index, 0f);
		row.RefTweenParentTransform = tween.transform;
		Game.Child(tween, "Background").AddComponent<UISprite>();
		// The special pack info button starts hidden, and only a pack with a url shows it.
		Game.Child(tween, "JALMEVIOSpecialInoButton").SetActive(false);
		row.MagicStoneLabel = Game.Child(obj, "Name").AddComponent<UILabel>();
		row.MagicStoneNumLabel = Game.Child(obj, "Num").AddComponent<UILabel>();
		row.ValueLabel = Game.Child(obj, "Value").AddComponent<UILabel>();
		row.ItemTexture = Game.Child(obj, "Texture").AddComponent<UITexture>();
		row.ItemDataTransform = Game.Child(obj, "ItemData").transform;
		row.PriceDataTransform = Game.Child(obj, "PriceData").transform;
		row.ButtonTransform = Game.Child(obj, "Button").transform;
		GameObject bonus = Game.Child(obj, "BonusData");
		row.BonusDataTransform = bonus.transform;
		row.BonusLimitLabel = Game.Child(bonus, "Limit").AddComponent<UILabel>();
		row.BonusTextLabel = Game.Child(bonus, "Text").AddComponent<UILabel>();
		row.BonusMagicStoneValueLabel = Game.Child(bonus, "Amount").AddComponent<UILabel>();
		row.BonusIconSprite = Game.Child(bonus, "Icon").AddComponent<UISprite>();
		return row;
	}

	/// <summary>
	/// Waits a frame, then replays scene entry, which fills the rows from the products, store
	/// prices and special packs present at that moment.
	/// </summary>
	private void Open()
	{
		Game.Frames(1);
		list.SendMessage("OnStartScene");
	}

	[Fact]
	public void ShopListsTheAndroidProducts()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Open();
		// On iPhone, no row is filled.
		Assert.All(rows, r => Assert.False(r.gameObject.activeSelf));

		Application.platform = RuntimePlatform.Android;
		list.ReCreateList();
		Assert.Equal(new[] { true, true, true, false }, rows.Select(r => r.gameObject.activeSelf));
		Assert.Equal(new[] { "100 Magic Stones", "฿35.00", "texture/item/tex_item_0003.bin" },
			new[] { rows[0].MagicStoneLabel.text, rows[0].ValueLabel.text, rows[0].ItemTexture.mainTexture.name });
		Assert.Equal("฿159.00", rows[2].ValueLabel.text);
		// Layout resets each tween parent to x 0.
		Assert.Equal(0f, rows[2].RefTweenParentTransform.localPosition.x);
		// The terms sit below the three used rows: -3 × 150 + 180 = -270.
		Assert.Equal(new Vector3(0f, -3 * 150f + 180f, 0f), terms.transform.localPosition);
		// The dummy widget spans the three rows: 3 × 150 = 450.
		Assert.Equal(450, list.RefScrollListData.DammyElementWidget.height);
	}

	[Fact]
	public void BonusRowCountsDownThenRefusesOnceEnded()
	{
		// With 2.1 hours left, the label rounds up to 3 hours.
		products[0].Bonus = new DRDataShopBonus { DateEnd = DRServerTime.Time.AddHours(2.1), PurchaseCount = 2, AddAmount = 20, BonusText = "Launch bonus", ImagePath = "texture/bonus/launch" };
		Open();
		Assert.True(rows[0].BonusDataTransform.gameObject.activeSelf);
		Assert.Equal(new[] { "Launch bonus", "3 hours left, 2 more purchases", "+20 bonus stones", "texture/bonus/launch" },
			new[] { rows[0].BonusTextLabel.text, rows[0].BonusLimitLabel.text, rows[0].BonusMagicStoneValueLabel.text, rows[0].ItemTexture.mainTexture.name });
		Assert.False(rows[1].BonusDataTransform.gameObject.activeSelf);

		// Moving server time three hours ahead puts the end in the past. The 5.5-second run lets
		// the row refresh its label, which shows 0 rather than a negative count.
		DRServerTime.SetServerTime(DateTime.Now.AddHours(3));
		Host.Run(5.5f);
		Assert.Equal("0 hours left, 2 more purchases", rows[0].BonusLimitLabel.text);
		rows[0].OnClickPurchaseButton();
		// Buying after the end is refused. Dismissing the message hides the bonus and restores the
		// stone texture.
		Assert.Equal("This bonus has ended.", Game.Message());
		Game.MessageBox().OnButton1Click();
		Assert.False(rows[0].BonusDataTransform.gameObject.activeSelf);
		Assert.Equal("texture/item/tex_item_0003.bin", rows[0].ItemTexture.mainTexture.name);
	}

	[Fact]
	public void SpecialPackRowShowsItsIconAndInfoPage()
	{
		JALMEVIOSpecialPack.SpecialPackList["stone_100"] = new JALMEVIOSpecialPack { icon_number = 12, background = 1, url = "https://pack.example/100", product_id = "stone_100" };
		JALMEVIOSpecialPack.SpecialPackList["stone_300"] = new JALMEVIOSpecialPack { icon_number = 0, product_id = "stone_300" };
		Open();
		Transform info = rows[0].transform.FindChild("Base/JALMEVIOSpecialInoButton");
		// Icon number 12 picks item texture 0012, and background 1 picks the second paper sprite.
		// The pack's url shows the info button and moves the buy button to y -11.
		Assert.Equal("texture/item/tex_item_0012.bin", rows[0].ItemTexture.mainTexture.name);
		Assert.Equal("Cmn_ButtonPaper2", rows[0].transform.FindChild("Base/Background").GetComponent<UISprite>().spriteName);
		Assert.True(info.gameObject.activeSelf);
		Assert.Equal(-11f, rows[0].ButtonTransform.localPosition.y);

		Assert.Equal("texture/item/tex_item_0003.bin", rows[1].ItemTexture.mainTexture.name);
		Assert.Equal("Cmn_ButtonPaper", rows[1].transform.FindChild("Base/Background").GetComponent<UISprite>().spriteName);
		Assert.False(rows[1].transform.FindChild("Base/JALMEVIOSpecialInoButton").gameObject.activeSelf);
		// A pack without a url opens nothing, so the scene stays.
		rows[1].JALMEVIOOpenSpecialPackInfo();
		Assert.Equal("PurchaseMagicStoneScene", DRSceneNameHistory.NowSceneName);

		rows[0].JALMEVIOOpenSpecialPackInfo();
		Assert.Equal("WebViewScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal("https://pack.example/100", DRWebViewSceneController.Url);
	}

	private void Buy(int row, bool yes)
	{
		rows[row].OnClickPurchaseButton();
		// Button1 accepts and Button2 declines, and the frame lets the purchase finish before the
		// caller checks.
		if (yes) Game.MessageBox().OnButton1Click(); else Game.MessageBox().OnButton2Click();
		Game.Frames(1);
	}

	[Fact]
	public void UnpaidPurchaseIsCancelled()
	{
		Open();
		rows[0].OnClickPurchaseButton();
		Assert.Equal("Buy 100 Magic Stones for ฿35.00?", Game.Message());
		Game.MessageBox().OnButton2Click();
		Game.Frames(1);
		// Declining at the prompt reaches no payment at all.
		Assert.Empty(server.PaymentLogs);
		Assert.Empty(Game.Popups());

		// The product is renamed before buying to show that the rows are rebuilt after the
		// cancellation.
		products[0].Name = "100 Magic Stones (new)";
		Buy(0, true);
		// Without MakeNextPurchasePaid the store does not charge, so the server logs a start and
		// then a cancel, and no stones are added.
		Assert.Equal(new[] { "7 stone_100 start", "7 stone_100 cancel" }, server.PaymentLogs);
		Assert.Equal("The purchase was cancelled.", Game.Message());
		Assert.Equal(0, DRDataManager.Instance.EconomyManager.MagicStones);
		Assert.Equal("100 Magic Stones (new)", rows[0].MagicStoneLabel.text);
	}

	[Fact]
	public void PaidPurchaseAddsStonesAndRedirectsByPack()
	{
		JALMEVIOSpecialPack.SpecialPackList["stone_100"] = new JALMEVIOSpecialPack { product_id = "stone_100", redirect = (int)JALMEVIOSpecialPack.ERedirect.Home };
		JALMEVIOSpecialPack.SpecialPackList["stone_300"] = new JALMEVIOSpecialPack { product_id = "stone_300", redirect = (int)JALMEVIOSpecialPack.ERedirect.Present };
		products[2].Bonus = new DRDataShopBonus { DateEnd = DRServerTime.Time.AddDays(1), PurchaseCount = 1, AddAmount = 50 };
		Open();

		GoogleStore.MakeNextPurchasePaid();
		Buy(0, true);
		Assert.Equal("The magic stones were added.", Game.Message());
		Assert.Equal(100, DRDataManager.Instance.EconomyManager.MagicStones);
		Assert.Equal(new[] { "7 stone_100 start", "7 stone_100 finish" }, server.PaymentLogs);
		Game.MessageBox().OnButton1Click();
		// Dismissing the result follows the pack's Home redirect.
		Assert.Equal("HomeScene", DRSceneNameHistory.NowSceneName);

		GoogleStore.MakeNextPurchasePaid();
		Buy(1, true);
		Game.MessageBox().OnButton1Click();
		// The Present redirect flags the gift box to open, and stones reach 100 + 300 = 400.
		Assert.True(DRPresentListManager.IsForceOpenGiftBox);
		Assert.Equal(400, DRDataManager.Instance.EconomyManager.MagicStones);

		// The Present redirect left the scene, so it is set back to the shop.
		DRSceneNameHistory.NowSceneName = "PurchaseMagicStoneScene";
		GoogleStore.MakeNextPurchasePaid();
		// The bonus adds on top, 400 + 500 + 50 = 950, and its remaining purchase count drops from
		// 1 to 0.
		Buy(2, true);
		Assert.Equal(950, DRDataManager.Instance.EconomyManager.MagicStones);
		Assert.Equal(0, products[2].Bonus.PurchaseCount);
		products[2].Name = "500 Magic Stones (new)";
		Game.MessageBox().OnButton1Click();
		// With no pack for stone_500 there is no redirect, so the shop stays and rebuilds its rows
		// with the new name.
		Assert.Equal("PurchaseMagicStoneScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal("500 Magic Stones (new)", rows[2].MagicStoneLabel.text);
	}

	[Fact]
	public void PendingPaidPurchaseIsRetriedFirst()
	{
		Open();
		GoogleStore.LeavePaidPurchasePending("stone_300");
		// Buying row 0 first completes the pending stone_300 purchase instead, and nothing reaches
		// the server until the message is dismissed.
		Buy(0, true);
		Assert.Equal("A previous purchase was not finished. It will be completed now.", Game.Message());
		Assert.Empty(server.PaymentLogs);
		Game.MessageBox().OnButton1Click();
		Assert.Equal(300, DRDataManager.Instance.EconomyManager.MagicStones);
		// The pending purchase logs only a finish, with no start.
		Assert.Equal(new[] { "7 stone_300 finish" }, server.PaymentLogs);
		Assert.Null(GoogleStore.PendingProductId);
		Assert.Equal("The magic stones were added.", Game.Message());
	}

	/// <summary>
	/// Adds a panel and a popup window component to a named child of holder, which the caller keeps
	/// inactive as a template.
	/// </summary>
	private static GameObject Prefab<T>(GameObject holder, string name) where T : DRPopUpWindowBase, new()
	{
		GameObject prefab = Game.Child(holder, name);
		prefab.AddComponent<UIPanel>();
		prefab.AddComponent<T>();
		return prefab;
	}

	[Fact]
	public void LegalPopupsLeadToSupport()
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		DRPurchaseMagicStoneTerms legal = new GameObject("Terms").AddComponent<DRPurchaseMagicStoneTerms>();
		legal.RefIOSRestartLabelObj = Game.Child(legal.gameObject, "IOSRestart");
		legal.RefAndroidRestartLabelObj = Game.Child(legal.gameObject, "AndroidRestart");
		legal.RefAndroidRestartLabelObj.SetActive(false);
		legal.RefFundSettlementLawPopUpObj = Prefab<DRFundSettlementLawPopUp>(holder, "FundSettlementLaw");
		legal.RefSpecifiedCommercialTransactionsPopUpObj = Prefab<DRPopUpWindowBase>(holder, "CommercialTransactions");
		legal.RefSupportPopUpObj = Prefab<DRPopUpWindowBase>(holder, "Support");
		Game.Frames(1);
		// After a frame, the Android restart notice is shown and the iOS one hidden.
		Assert.Equal(new[] { false, true }, new[] { legal.RefIOSRestartLabelObj.activeSelf, legal.RefAndroidRestartLabelObj.activeSelf });

		// The back key closes the fund settlement popup without changing scene.
		legal.OnFundSettlementLawButtonClick();
		Host.PressBack();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
		Assert.Equal("PurchaseMagicStoneScene", DRSceneNameHistory.NowSceneName);

		legal.OnSpecifiedCommercialTransactionsButtonClick();
		Assert.Single(Game.Popups("CommercialTransactions(Clone)"));
		// A popup also closes when ClosePopUpWindow is sent to its Settings.Popup.
		GameObject.Find("CommercialTransactions(Clone)").GetComponent<DRPopUpWindowBase>().Settings.Popup.SendMessage("ClosePopUpWindow");
		Game.Frames(1);
		Assert.Empty(Game.Popups());

		legal.OnFundSettlementLawButtonClick();
		// With IsSupportPopUpCreate false, the support link closes the popup and changes to
		// SupportScene, recording the shop as the scene to return to.
		GameObject.Find("FundSettlementLaw(Clone)").GetComponent<DRFundSettlementLawPopUp>().OnSupportLinkButtonClick();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
		Assert.Equal("PurchaseMagicStoneScene", SupportData.PreviousSceneName);
		Assert.Equal("SupportScene", DRSceneNameHistory.NowSceneName);

		// With it set to true, the same link opens the support popup instead.
		legal.IsSupportPopUpCreate = true;
		legal.OnFundSettlementLawButtonClick();
		GameObject.Find("FundSettlementLaw(Clone)").GetComponent<DRFundSettlementLawPopUp>().OnSupportLinkButtonClick();
		Game.Frames(1);
		Assert.Single(Game.Popups("Support(Clone)"));
	}

	[Fact]
	public void BackButtonReturnsByThePreviousScene()
	{
		// Each pair is the previous scene and where back leads: WebViewScene returns home,
		// SupportScene goes to OtherTopScene, and the others return to themselves.
		string[][] cases =
		{
			new[] { "WebViewScene", "HomeScene" }, new[] { "SupportScene", "OtherTopScene" },
			new[] { "OtherTopScene", "OtherTopScene" }, new[] { "GachaTopScene", "GachaTopScene" }, new[] { "MissionScene", "MissionScene" },
		};
		foreach (string[] c in cases)
		{
			DRSceneNameHistory.PrevSceneName = c[0];
			DRSceneNameHistory.NowSceneName = "PurchaseMagicStoneScene";
			list.OnClickBackButton();
			Assert.Equal(c[1], DRSceneNameHistory.NowSceneName);
		}
		// In continue mode, back does not leave the shop.
		list.IsContinueMode = true;
		DRSceneNameHistory.NowSceneName = "PurchaseMagicStoneScene";
		list.OnClickBackButton();
		Assert.Equal("PurchaseMagicStoneScene", DRSceneNameHistory.NowSceneName);
	}
}
