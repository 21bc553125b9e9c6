/*
 * Tests shop pieces outside the magic stone list: the unit slot expansion button, the return stone
 * exchange row, the gacha details link and the trade depot tabs. The constructor sets 25 magic
 * stones, 100 own unit slots and a server cap of 300. Each test builds its component on fresh
 * objects and triggers it by a click or message. It then answers the resulting message box and
 * checks stones, slots and the shown text.
 */
using DRData;
using DRTemporaryGameData;
using UnityEngine;
using Xunit;

public class ShopExtrasTests
{
	private readonly DRDataEconomyManager economy;
	private readonly DRDataUnitManager units;

	public ShopExtrasTests()
	{
		Game.Reset();
		economy = DRDataManager.Instance.EconomyManager;
		units = DRDataManager.Instance.UnitManager;
		units.UnitCountMyMax = 100;
		units.UnitCountServerMax = 300;
		economy.MagicStones = 25;
	}

	/// <summary>
	/// Creates a named child of parent and adds T to it, giving components the labelled parts they
	/// reference.
	/// </summary>
	private static T Labelled<T>(GameObject parent, string name) where T : Component, new()
	{
		return Game.Child(parent, name).AddComponent<T>();
	}

	private DRBootPurchaseUnitButton UnitButton()
	{
		GameObject obj = new GameObject("UnitButton");
		DRBootPurchaseUnitButton button = obj.AddComponent<DRBootPurchaseUnitButton>();
		button.RefButton = obj.AddComponent<UIButton>();
		button.RefIconSprite = Labelled<UISprite>(obj, "Icon");
		button.RefLabel = Labelled<UILabel>(obj, "Label");
		// OnStartScene is sent straight away, so the button reads the expansion product as it
		// stands at creation. The first test therefore builds a second button after adding the
		// product.
		obj.SendMessage("OnStartScene");
		return button;
	}

	[Fact]
	public void UnitButtonIsEnabledOnlyWithAnExpansionProduct()
	{
		DRBootPurchaseUnitButton button = UnitButton();
		Assert.False(button.RefButton.isEnabled);
		// Without an Android expansion product, the button is disabled and grayed to half.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), button.RefLabel.color);

		economy.ProductExpansionUnitsDict[EPlatformType.Android] = new DRDataShopProduct { ID = 40, Item = new DRDataShopItem { Amount = 5 } };
		button = UnitButton();
		Assert.True(button.RefButton.isEnabled);
		Assert.Equal(Color.white, button.RefIconSprite.color);
	}

	[Fact]
	public void UnitExpansionExchangesStonesForSlots()
	{
		economy.ProductExpansionUnitsDict[EPlatformType.Android] = new DRDataShopProduct { ID = 40, Item = new DRDataShopItem { Amount = 5 } };
		DRBootPurchaseUnitButton button = UnitButton();

		button.OnClickPurchaseButton();
		Assert.Equal("Add 5 unit slots? (now 100)", Game.Message());
		// Neither declining nor the back key spends anything. After the frame no popup remains,
		// and the stones are still 25.
		Game.MessageBox().OnButton2Click();
		Host.PressBack();
		button.OnClickPurchaseButton();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
		Assert.Equal(25, economy.MagicStones);

		button.OnClickPurchaseButton();
		Game.MessageBox().OnButton1Click();
		Game.Frames(1);
		// Five slots cost 10 stones here: stones go from 25 to 15 and slots from 100 to 105.
		Assert.Equal(15, economy.MagicStones);
		Assert.Equal(105, units.UnitCountMyMax);
		Assert.Equal("Unit slots are now 105.", Game.Message());

		economy.MagicStones = 5;
		// Each Button1 click before a new purchase dismisses the previous result message.
		Game.MessageBox().OnButton1Click();
		button.OnClickPurchaseButton();
		Game.MessageBox().OnButton1Click();
		Game.Frames(1);
		// With 5 stones the confirmation still shows, but the request then fails with code 21001
		// and slots stay at 105.
		Assert.Equal("The request failed. (code 21001)", Game.Message());
		Assert.Equal(105, units.UnitCountMyMax);

		economy.MagicStones = 0;
		Game.MessageBox().OnButton1Click();
		button.OnClickPurchaseButton();
		Game.MessageBox().OnButton1Click();
		// With 0 stones the refusal comes without waiting a frame.
		Assert.Equal("Not enough magic stones.", Game.Message());

		units.UnitCountMyMax = 300;
		Game.MessageBox().OnButton1Click();
		button.OnClickPurchaseButton();
		// At the server cap of 300, the button refuses before asking.
		Assert.Equal("Unit slots are at the maximum.", Game.Message());
	}

	[Fact]
	public void ReturnStoneRowExchangesStonesForTheItem()
	{
		DRDataShopProduct product = new DRDataShopProduct { ID = 61, Name = "Return Stone", Cost = 20, Item = new DRDataShopItem { ID = 77, Amount = 3, Name = "Return Stone" } };
		economy.ExchangeProductList.Add(product);
		GameObject obj = new GameObject("ReturnStoneRow");
		DRPurchaseReturnStoneData row = obj.AddComponent<DRPurchaseReturnStoneData>();
		row.ReturnStoneLabel = Labelled<UILabel>(obj, "Name");
		row.ReturnStoneNumLabel = Labelled<UILabel>(obj, "Num");
		row.ValueLabel = Labelled<UILabel>(obj, "Value");
		row.ItemTexture = Labelled<UITexture>(obj, "Texture");
		row.SettingReturnStoneData(product, new GameObject("ReturnStonePopUp").AddComponent<DRPurchaseReturnStonePopUp>());
		// The texture path pads item ID 77 to four digits.
		Assert.Equal(new[] { "Return Stone", "x3", "20 stones", "texture/item/tex_item_0077.bin" },
			new[] { row.ReturnStoneLabel.text, row.ReturnStoneNumLabel.text, row.ValueLabel.text, row.ItemTexture.mainTexture.name });

		row.OnClickPurchaseButton();
		Assert.Equal("Exchange 20 magic stones for 3 x Return Stone?", Game.Message());
		Host.PressBack();
		Game.Frames(1);
		Assert.Empty(Game.Popups());
		Assert.Equal(25, economy.MagicStones);

		row.OnClickPurchaseButton();
		Game.MessageBox().OnButton1Click();
		// Accepting spends the 20 stones, from 25 down to 5, and adds the 3 items under ID 77. The
		// result shows at once, with no frame needed.
		Assert.Equal(5, economy.MagicStones);
		Assert.Equal(3, economy.ItemCounts[77]);
		Assert.Equal("The exchange is complete.", Game.Message());
	}

	[Fact]
	public void GachaDetailsOpenTheNodesPage()
	{
		GameObject node = new GameObject("GachaNode");
		node.AddComponent<DRGachaTopTicketGachaListNodeController>().jalmevioURL = "https://game.example/gacha/12";
		GameObject button = new GameObject("Info");
		button.transform.parent = Labelled<UIWidget>(node, "Buttons").transform;
		// The button sits under the node's Buttons child, and the page opened is the URL set on
		// the GachaNode above it.
		button.AddComponent<JALMEVIOGachaMoreinfo>().OnShowMoreinfo();
		Assert.Equal("WebViewScene", DRSceneNameHistory.NowSceneName);
		Assert.Equal(new[] { "https://game.example/gacha/12", "Gacha details" }, new[] { DRWebViewSceneController.Url, DRWebViewSceneController.Title });
	}

	[Fact]
	public void TradeDepotOpensTheTabItWasSentTo()
	{
		GameObject depot = new GameObject("TradeDepot");
		DRGachaTopExchangeTabButtonMessageReceiver tabs = Labelled<DRGachaTopExchangeTabButtonMessageReceiver>(depot, "Buttons");
		foreach (string name in new[] { "HeroButton", "MaterialButton", "TicketButton" }) Labelled<UIWidget>(tabs.gameObject, name);
		tabs.HeroList = new GameObject("HeroList");
		tabs.MaterialList = new GameObject("MaterialList");
		tabs.TicketList = new GameObject("TicketList");
		JALMEVIOTradeDepot trade = depot.AddComponent<JALMEVIOTradeDepot>();

		// Type 0 leaves every list active.
		JALMEVIOTradeDepot.JALMEVIODepotTapType = 0;
		trade.TransitionCompleted();
		Assert.True(tabs.HeroList.activeSelf && tabs.MaterialList.activeSelf && tabs.TicketList.activeSelf);
		foreach (int type in new[] { 1, 2, 3 })
		{
			JALMEVIOTradeDepot.JALMEVIODepotTapType = type;
			trade.TransitionCompleted();
			Assert.Equal(new[] { type == 1, type == 2, type == 3 }, new[] { tabs.HeroList.activeSelf, tabs.MaterialList.activeSelf, tabs.TicketList.activeSelf });
			// Each transition shows only the matching list and resets the tap type to 0 afterward.
			Assert.Equal(0, JALMEVIOTradeDepot.JALMEVIODepotTapType);
		}
	}
}
