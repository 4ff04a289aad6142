// Stand-in for the Google in-app billing plugin's calls: a billing service that answers unpaid. Set-up and inventory succeed, a purchase is declined; only a test's own call makes one purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static class GoogleIAB
{
	/// <summary>What the player owns and has not consumed, by product id.</summary>
	static readonly Dictionary<string, GooglePurchase> s_Owned = new Dictionary<string, GooglePurchase>();
	static bool s_NextPurchaseSucceeds;
	static int s_OrderCount;

	/// <summary>
	/// For tests only: the next purchaseProduct is paid and succeeds. Nothing in the game or the
	/// Player calls this, so every other purchase is declined.
	/// </summary>
	public static void TestSetNextPurchaseSucceeds()
	{
		s_NextPurchaseSucceeds = true;
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.Send(() => GoogleIABManager.RaiseBillingSupported());
	}

	public static void unbindService()
	{
	}

	/// <summary>Every product asked for is on sale; the purchases are those not yet consumed.</summary>
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = s_Owned.Values.ToList();
		List<GoogleSkuInfo> products = skus.Select(sku => new GoogleSkuInfo { productId = sku }).ToList();
		GoogleIABManager.Send(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, products));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!s_NextPurchaseSucceeds)
		{
			// The store declines the payment (billing response 6, an error during the purchase).
			GoogleIABManager.Send(() => GoogleIABManager.RaisePurchaseFailed("Payment declined.", 6));
			return;
		}
		s_NextPurchaseSucceeds = false;

		s_OrderCount++;
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = sku;
		purchase.orderId = "test-order." + s_OrderCount;
		purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "orderId", purchase.orderId },
			{ "productId", sku },
			{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
			{ "purchaseState", 0 },
			{ "developerPayload", developerPayload },
			{ "purchaseToken", Guid.NewGuid().ToString("N") },
		});
		// Signed with the billing stand-in's key, as the server stand-in checks (HMAC-SHA256, Base64).
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes("billing-stand-in")))
		{
			purchase.signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(purchase.originalJson)));
		}
		s_Owned[sku] = purchase;
		GoogleIABManager.Send(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (!s_Owned.TryGetValue(sku, out purchase))
		{
			GoogleIABManager.Send(() => GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku));
			return;
		}
		s_Owned.Remove(sku);
		GoogleIABManager.Send(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}
}
