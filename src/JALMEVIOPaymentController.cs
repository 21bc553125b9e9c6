using UnityEngine;
using System.Collections.Generic;
using GARVONO;

/// <summary>
/// Forwards purchase progress logs for the product that is being bought to the SDK object.
/// </summary>
public class JALMEVIOPaymentController : MonoBehaviour 
{
	private JALMEVIOCoreSDK sdk;

	// Android.
	public List<GoogleSkuInfo> ProductListAndroid;

	// The store's details of the Android products, asked once when the controller starts.
	void Start()
	{
		List<DRData.DRDataShopProduct> products;
		DRData.DRDataManager.Instance.EconomyManager.ShopPaidCurrency.ProductListDict.TryGetValue(DRData.EPlatformType.Android, out products);
		ProductListAndroid = GoogleStore.QuerySkuDetails((products ?? new List<DRData.DRDataShopProduct>()).ConvertAll(p => p.ProductID));
	}

	private string tempProductID = null;
	public string TempProductID
	{
		get
		{
			return tempProductID;
		}
		set
		{
			tempProductID = value;
		}
	}
	
	public void SendPaymentLogStart()
	{
		// Nothing is logged until TempProductID is set, so set it before the purchase flow starts.
		if (tempProductID != null)
		{
			// Looks up the "GARVONO" object on every call, so it must exist in the scene when a log
			// is sent.
			GameObject.Find("GARVONO").GetComponent<JALMEVIOCoreSDK>().SendPaymentLogStart(tempProductID);		
		}
	}
	
	public void SendPaymentLogCancel()
	{
		if (tempProductID != null)
		{
			GameObject.Find("GARVONO").GetComponent<JALMEVIOCoreSDK>().SendPaymentlogCancel(tempProductID);		
		}
	}
	
	public void SendPaymentLogFailed()
	{
		if (tempProductID != null)
		{
			GameObject.Find("GARVONO").GetComponent<JALMEVIOCoreSDK>().SendPaymentLogFailed(tempProductID);		
		}
	}
	
	public void SendPaymentLogFinish()
	{
		if (tempProductID != null)
		{
			GameObject.Find("GARVONO").GetComponent<JALMEVIOCoreSDK>().SendPaymentLogFinish(tempProductID);
		}
	}

}
