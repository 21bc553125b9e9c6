using DRConstant;

/// <summary>
/// The return-stone shop popup; its rows are DRPurchaseReturnStoneData.
/// </summary>
public class DRPurchaseReturnStonePopUp : DRPopUpWindowBase
{
	/// <summary>Exchanges the product's cost in magic stones for it, then shows the completion popup.</summary>
	public void StartPurchaseReturnStone(DRData.DRDataShopProduct product)
	{
		DRPostShopExchangeNetworkCtrl api = DRCommunicationManager.StartCommunication(ECommunicationType.PostShopExchange) as DRPostShopExchangeNetworkCtrl;
		DRNetworkEventDefault networkEvent = new DRNetworkEventDefault();
		networkEvent.OnSuccess = OnSuccessPurchase;
		api.Init((int)product.ID, product.Cost, networkEvent);
	}

	private void OnSuccessPurchase()
	{
		DRPopUpUtility.CreateAlertPopup(string.Empty, Localization.Get("ReturnStoneShop_Purchase_Complete"), Localization.Get("Common_Close"),
			DRCommonPopUpFrameBase.EButtonStyle.Blue, DRCommonPopUpUIBase.EPriorityLevel.Communication, null);
	}
}
