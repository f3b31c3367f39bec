// Stand-in for the Prime31 Google IAB plugin: no store here, every purchase answers unpaid unless a test sells.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GoogleIAB
{
	private static bool selling;
	private static List<GooglePurchase> owned = new List<GooglePurchase>();

	// Like a store, owned purchases not yet consumed outlive the app: kept in the data folder.
	private static string OwnedPath { get { return Path.Combine(Application.persistentDataPath, "BillingOwned.json"); } }

	private static void SaveOwned()
	{
		File.WriteAllText(OwnedPath, JsonSerializer.Serialize(owned));
	}

	// Tests only: makes purchaseProduct sell instead of answering unpaid.
	public static void SellForTest(bool sell)
	{
		selling = sell;
	}

	public static void init(string publicKey)
	{
		// Where the plugin binds to Play billing and answers later, this loads saved purchases and
		// raises billingSupportedEvent at once.
		if (File.Exists(OwnedPath)) owned = JsonSerializer.Deserialize<List<GooglePurchase>>(File.ReadAllText(OwnedPath));
		if (GoogleIABManager.supported != null) GoogleIABManager.supported();
	}

	public static void setAutoVerifySignatures(bool shouldVerify) { }

	public static void unbindService() { }

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> rows = new List<GoogleSkuInfo>();
		// Every requested sku gets a row holding only its id; Google Play returns only products it
		// knows, with prices.
		foreach (string sku in skus ?? new string[0]) rows.Add(new GoogleSkuInfo { productId = sku });
		if (GoogleIABManager.inventory != null) GoogleIABManager.inventory(new List<GooglePurchase>(owned), rows);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!selling)
		{
			if (GoogleIABManager.failed != null) GoogleIABManager.failed("Purchase failed: not paid", 1);
			return;
		}
		string order = Guid.NewGuid().ToString("N");
		GooglePurchase purchase = new GooglePurchase { productId = sku, developerPayload = developerPayload };
		purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "orderId", order }, { "productId", sku }, { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
			{ "purchaseState", 0 }, { "developerPayload", developerPayload }, { "purchaseToken", order } });
		purchase.signature = "billing-stand-in-test-sale";
		owned.Add(purchase);
		SaveOwned();
		if (GoogleIABManager.awaiting != null) GoogleIABManager.awaiting(purchase.originalJson, purchase.signature);
		if (GoogleIABManager.succeeded != null) GoogleIABManager.succeeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			if (GoogleIABManager.consumeFailed != null) GoogleIABManager.consumeFailed("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		SaveOwned();
		if (GoogleIABManager.consumed != null) GoogleIABManager.consumed(purchase);
	}
}
