// Stand-in for the Android store and its billing plugin. The host gives it a catalogue of product ids and
// price texts. A purchase answers unpaid; only a test's own call makes the next purchase paid, or leaves a
// paid purchase pending (paid in the store, not yet granted by the game server).
using System.Collections.Generic;
using System.Linq;

public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string price { get; private set; }

	public GoogleSkuInfo(string productId, string price)
	{
		this.productId = productId;
		this.price = price;
	}
}

public static class GoogleStore
{
	private static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>();
	private static bool nextPurchasePaid;

	/// <summary>A paid purchase that the game has not granted yet, or null.</summary>
	public static string PendingProductId { get; private set; }

	public static void Reset()
	{
		catalogue.Clear();
		nextPurchasePaid = false;
		PendingProductId = null;
	}

	public static void AddProduct(string productId, string price) { catalogue[productId] = price; }

	/// <summary>The store's details of the products it sells.</summary>
	public static List<GoogleSkuInfo> QuerySkuDetails(IEnumerable<string> productIds)
	{
		return productIds.Where(catalogue.ContainsKey).Select(id => new GoogleSkuInfo(id, catalogue[id])).ToList();
	}

	/// <summary>A test's own call: the next purchase is paid.</summary>
	public static void MakeNextPurchasePaid() { nextPurchasePaid = true; }

	/// <summary>A test's own call: a paid purchase of the product waits to be granted.</summary>
	public static void LeavePaidPurchasePending(string productId) { PendingProductId = productId; }

	/// <summary>Buys the product: true when it was paid.</summary>
	public static bool Purchase(string productId)
	{
		bool paid = nextPurchasePaid && catalogue.ContainsKey(productId);
		nextPurchasePaid = false;
		if (paid) PendingProductId = productId;
		return paid;
	}

	/// <summary>The game granted the purchase.</summary>
	public static void Consume(string productId)
	{
		if (PendingProductId == productId) PendingProductId = null;
	}
}
