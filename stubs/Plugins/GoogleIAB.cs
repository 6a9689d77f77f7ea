// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager). Billing is supported but
// UNPAID: a purchase fails (purchaseFailedEvent) unless a test approved it with GoogleIAB.approveForTest (never
// called by the game or host). A bought product is owned until consumed; owned products are kept in
// iab_owned.json under Application.persistentDataPath (the device's store account) and listed by queryInventory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class GooglePurchase
{
	public string productId, orderId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;

	internal static void billingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void queryInventoryFailed(string e) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(e); }
	internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void purchaseFailed(string e) { if (purchaseFailedEvent != null) purchaseFailedEvent(e); }
	internal static void purchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void consumePurchaseFailed(string e) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(e); }
	internal static void consumePurchaseSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
}

public static class GoogleIAB
{
	static readonly HashSet<string> Approved = new HashSet<string>();
	static bool _ready;

	static string OwnedFile { get { return Path.Combine(Application.persistentDataPath, "iab_owned.json"); } }
	static List<GooglePurchase> Owned()
	{
		return File.Exists(OwnedFile) ? JsonSerializer.Deserialize<List<GooglePurchase>>(File.ReadAllText(OwnedFile), Fields) : new List<GooglePurchase>();
	}
	static void Keep(List<GooglePurchase> owned) { File.WriteAllText(OwnedFile, JsonSerializer.Serialize(owned, Fields)); }
	static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>Tests only: the next purchase of this sku is paid and succeeds.</summary>
	public static void approveForTest(string sku) { Approved.Add(sku); }

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		// The public key is ignored, so no signature is checked, and billing is always reported as
		// supported on the next frame.
		Engine.Later(() => { _ready = true; GoogleIABManager.billingSupported(); });
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory: " + string.Join(",", skus));
		Engine.Later(() =>
		{
			if (!_ready) { GoogleIABManager.queryInventoryFailed("Billing not initialized"); return; }
			// The sku details are always an empty list, whatever skus are asked for, while the
			// real plug-in returns details for them.
			GoogleIABManager.queryInventorySucceeded(Owned(), new List<GoogleSkuInfo>());
		});
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct: " + sku);
		Engine.Later(() =>
		{
			List<GooglePurchase> owned = Owned();
			// No Google Play purchase screen opens. The checks run in order, so an owned sku fails
			// as already owned without using up its test approval.
			string error = !_ready ? "Billing not initialized" : owned.Any(p => p.productId == sku) ? "Item already owned"
				: !Approved.Remove(sku) ? "Payment declined: no payment method (unpaid)" : null;
			Debug.Log("GoogleIAB purchase " + sku + ": " + (error ?? "paid"));
			if (error != null) { GoogleIABManager.purchaseFailed(error); return; }
			GooglePurchase bought = new GooglePurchase { productId = sku, orderId = "GPA.standin." + Guid.NewGuid().ToString("N").Substring(0, 12) };
			owned.Add(bought);
			Keep(owned);
			GoogleIABManager.purchaseSucceeded(bought);
		});
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct: " + sku);
		Engine.Later(() =>
		{
			List<GooglePurchase> owned = Owned();
			GooglePurchase p = owned.FirstOrDefault(o => o.productId == sku);
			if (p == null) { GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku); return; }
			owned.Remove(p);
			Keep(owned);
			GoogleIABManager.consumePurchaseSucceeded(p);
		});
	}
}
