// Stand-in for the Google Play (IABAndroid) and Amazon (AmazonIAP) billing plugin wrappers (not the real plugins): nothing is ever paid; purchases and restores fail.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class IABAndroid
{
	/// <summary>
	/// Only logs: the real plugin connects to the store and then reports billing support, but here
	/// billingSupportedEvent never fires by itself.
	/// </summary>
	public static void init(string publicKey)
	{
		Debug.Log("IABAndroid.init: billing set up");
	}

	/// <summary>
	/// Fails for every product id instead of opening the store's purchase screen, so
	/// purchaseSucceededEvent and purchaseCancelledEvent never come from here.
	/// </summary>
	public static void purchaseProduct(string productId)
	{
		Debug.Log("IABAndroid.purchaseProduct " + productId + ": failed, nothing can be paid here");
		PluginMessages.Post(() => IABAndroidManager.purchaseFailed("Billing is not available"));
	}

	public static void restoreTransactions()
	{
		Debug.Log("IABAndroid.restoreTransactions: failed, nothing was bought here");
		PluginMessages.Post(() => IABAndroidManager.transactionRestoreFailed("Billing is not available"));
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	// The receivers below are called only by tests (and by the stand-in's own failures): the native plugin is not here.
	public static void billingSupported(string supported)
	{
		if (billingSupportedEvent != null) billingSupportedEvent(supported == "1" || string.Equals(supported, "true", StringComparison.OrdinalIgnoreCase));
	}

	public static void purchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId);
	}

	public static void purchaseCancelled(string productId)
	{
		if (purchaseCancelledEvent != null) purchaseCancelledEvent(productId);
	}

	public static void purchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	public static void transactionsRestored(string empty)
	{
		if (transactionsRestoredEvent != null) transactionsRestoredEvent();
	}

	public static void transactionRestoreFailed(string error)
	{
		if (transactionRestoreFailedEvent != null) transactionRestoreFailedEvent(error);
	}
}

public class AmazonIAP
{
	/// <summary>
	/// The real plugin answers with the items' store data; this one only logs, and no event here
	/// ever reports items.
	/// </summary>
	public static void initiateItemDataRequest(string[] items)
	{
		Debug.Log("AmazonIAP.initiateItemDataRequest: " + string.Join(",", items) + " (no store, no answer)");
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP.initiatePurchaseRequest " + sku + ": failed, nothing can be paid here");
		PluginMessages.Post(() => AmazonIAPManager.purchaseFailed("FAILED"));
	}
}

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	// The receivers below are called only by tests (and by the stand-in's own failures): the native plugin is not here.
	// A receipt is JSON {"sku":…,"token":…,"type":…} or a bare sku.
	public static void purchaseSuccessful(string json)
	{
		if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(AmazonReceipt.From(json));
	}

	public static void purchaseFailed(string reason)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(reason);
	}

	// JSON {"revokedSkus":[…],"receipts":[{…},…]}, or bare skus separated by commas (receipts, none revoked).
	public static void purchaseUpdatesRequestSuccessful(string json)
	{
		List<string> revoked = new List<string>();
		List<AmazonReceipt> receipts = new List<AmazonReceipt>();
		string text = (json ?? "").Trim();
		if (text.StartsWith("{"))
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				JsonElement list;
				if (doc.RootElement.TryGetProperty("revokedSkus", out list))
					foreach (JsonElement sku in list.EnumerateArray()) revoked.Add(sku.GetString());
				if (doc.RootElement.TryGetProperty("receipts", out list))
					foreach (JsonElement receipt in list.EnumerateArray()) receipts.Add(AmazonReceipt.From(receipt.GetRawText()));
			}
		}
		else
		{
			foreach (string sku in text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) receipts.Add(AmazonReceipt.From(sku));
		}
		if (purchaseUpdatesRequestSuccessfulEvent != null) purchaseUpdatesRequestSuccessfulEvent(revoked, receipts);
	}
}

public class AmazonReceipt
{
	public string type;
	public string token;
	public string sku;

	internal static AmazonReceipt From(string json)
	{
		AmazonReceipt receipt = new AmazonReceipt();
		string text = (json ?? "").Trim();
		if (!text.StartsWith("{"))
		{
			receipt.sku = text;
			return receipt;
		}
		using (JsonDocument doc = JsonDocument.Parse(text))
		{
			JsonElement value;
			if (doc.RootElement.TryGetProperty("sku", out value)) receipt.sku = value.GetString();
			if (doc.RootElement.TryGetProperty("token", out value)) receipt.token = value.GetString();
			if (doc.RootElement.TryGetProperty("type", out value) || doc.RootElement.TryGetProperty("itemType", out value)) receipt.type = value.GetString();
		}
		return receipt;
	}
}
