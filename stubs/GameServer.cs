// Stand-in for the game server and the game's communication layer: each request is answered in process from
// DRDataManager (what the server would hold), and the answer is applied to it before the event's delegates run.
using System.Collections.Generic;
using System.Linq;
using DRConstant;
using DRData;
using UnityEngine;

public abstract class DRNetworkCtrlBase
{
	/// <summary>The server refused the request: the common error popup with the code, and no OnSuccess.</summary>
	protected static void Refuse(int code)
	{
		DRCommunicationPopUpUtility.Inst.CreateCommonErrorPopUp(string.Format(Localization.Get("Common_ServerError_Message"), code));
	}

	protected static void Succeed(DRNetworkEventDefault networkEvent)
	{
		if (networkEvent.OnSuccess != null) networkEvent.OnSuccess();
	}
}

public static class DRCommunicationManager
{
	public static DRNetworkCtrlBase StartCommunication(ECommunicationType type)
	{
		return StartCommunication(type, false, false);
	}

	public static DRNetworkCtrlBase StartCommunication(ECommunicationType type, bool a, bool b)
	{
		switch (type)
		{
			case ECommunicationType.PostShopExchange: return new DRPostShopExchangeNetworkCtrl();
			case ECommunicationType.PostMagicStonePurchase: return new DRPostMagicStonePurchaseNetworkCtrl();
			case ECommunicationType.PutUserReviewVersion: return new DRPutUserReviewVersionNetworkCtrl();
			case ECommunicationType.GetServerState: return new DRGetServerStateNetworkCtrl();
			default: return new DRPutQuestPrepareNetworkCtrl();
		}
	}
}

/// <summary>Buys a product with magic stones.</summary>
public class DRPostShopExchangeNetworkCtrl : DRNetworkCtrlBase
{
	public const int ShortageCode = 21001;

	public void Init(int productId, int magicStones, DRNetworkEventDefault networkEvent)
	{
		DRDataEconomyManager economy = DRDataManager.Instance.EconomyManager;
		if (economy.MagicStones < magicStones)
		{
			Refuse(ShortageCode);
			return;
		}
		DRDataShopProduct expansion = economy.ProductExpansionUnitsDict.Values.FirstOrDefault(p => p.ID == productId);
		DRDataShopProduct product = expansion ?? economy.ExchangeProductList.First(p => p.ID == productId);
		economy.MagicStones -= magicStones;
		if (expansion != null)
		{
			DRDataManager.Instance.UnitManager.UnitCountMyMax += product.Item.Amount;
		}
		else
		{
			long held;
			economy.ItemCounts.TryGetValue(product.Item.ID, out held);
			economy.ItemCounts[product.Item.ID] = held + product.Item.Amount;
		}
		Succeed(networkEvent);
	}
}

/// <summary>Buys magic stones in the store, then grants them.</summary>
public class DRPostMagicStonePurchaseNetworkCtrl : DRNetworkCtrlBase
{
	/// <summary>The store holds a paid purchase not yet granted.</summary>
	public static bool ShouldInitRetry()
	{
		return GoogleStore.PendingProductId != null;
	}

	public void Init(DRDataShopProduct product, DRNetworkEventPurchase networkEvent)
	{
		if (!GoogleStore.Purchase(product.ProductID))
		{
			Payment().SendPaymentLogCancel();
			if (networkEvent.OnCancel != null) networkEvent.OnCancel();
			return;
		}
		Grant(product, networkEvent);
	}

	public void InitRetry(DRNetworkEventPurchase networkEvent)
	{
		string productId = GoogleStore.PendingProductId;
		DRDataShopProduct product = DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict.Values
			.SelectMany(list => list).First(p => p.ProductID == productId);
		Payment().TempProductID = productId;
		Grant(product, networkEvent);
	}

	private static void Grant(DRDataShopProduct product, DRNetworkEventPurchase networkEvent)
	{
		DRDataEconomyManager economy = DRDataManager.Instance.EconomyManager;
		economy.MagicStones += product.Item.Amount;
		if (product.Bonus != null && product.Bonus.IsActive(DRServerTime.Time) && product.Bonus.PurchaseCount > 0)
		{
			economy.MagicStones += product.Bonus.AddAmount;
			product.Bonus.PurchaseCount--;
		}
		GoogleStore.Consume(product.ProductID);
		Payment().SendPaymentLogFinish();
		Succeed(networkEvent);
	}

	private static JALMEVIOPaymentController Payment()
	{
		return GameObject.Find("DRBGCommunicationManager").GetComponent<JALMEVIOPaymentController>();
	}
}

/// <summary>Saves that the player reviewed this version of the app.</summary>
public class DRPutUserReviewVersionNetworkCtrl : DRNetworkCtrlBase
{
	public void Init(DRNetworkEventFailed networkEvent)
	{
		DRDataManager.Instance.UserManager.Player.ReviewVersion = Application.version;
		Succeed(networkEvent);
	}
}

public class DRGetServerStateNetworkCtrl : DRNetworkCtrlBase
{
	public void Init(DRNetworkEventFailed networkEvent)
	{
		Succeed(networkEvent);
	}
}

/// <summary>Prepares the quest route and spends its stamina: refused with code 22330 when the stamina is short.</summary>
public class DRPutQuestPrepareNetworkCtrl : DRNetworkCtrlBase
{
	public const int StaminaShortCode = 22330;

	public void Init(DRNetworkEventQuestResume networkEvent, long playerID, long playerUnitID, long unitID, long routeID, long partyID, bool isResume, long resumeRouteID)
	{
		DRDataQuestManager quests = DRDataManager.Instance.QuestManager;
		DRDataQuest quest = quests.MainQuestCategoryList.SelectMany(c => c.QuestGroupList).Concat(quests.SpecialQuestGroupList)
			.SelectMany(g => g.QuestList).First(q => q.ID == routeID);
		// The cost as the sortie menu spends it: none for a Gate quest, else reduced by the group's active stamina event, rounded down.
		int need = quest.QuestGroup.Type == EQuestType.Gate ? 0 : quest.StaminaRequired;
		DRDataQuestEvent questEvent = quest.QuestGroup.GetActiveEvent(DRServerTime.Time);
		if (questEvent != null && questEvent.Type == EQuestEventType.Stamina) need = Mathf.FloorToInt(need * (1.0f - questEvent.Factor));
		DRDataPlayer player = DRDataManager.Instance.UserManager.Player;
		if (player.Stamina < need)
		{
			Refuse(StaminaShortCode);
			return;
		}
		player.Stamina -= need;
		quests.PlayerCurrentQuest = new DRDataPlayerQuest { Route = new DRDataQuestRoute { ID = routeID } };
		Succeed(networkEvent);
	}
}
