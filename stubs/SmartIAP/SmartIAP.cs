// Stand-in for the SmartIAP billing plugin (SmartIAP, SmartIAPAgent, SmartIAPReceipt, SmartIAPItem,
// SmartIAPStoreType). It answers unpaid: every purchase fails on a later frame with "not paid",
// nothing is owned and there is no item data. It has no way to complete a purchase.
using System;
using UnityEngine;

public enum SmartIAPStoreType { Unknown, GooglePlay }

public class SmartIAPReceipt
{
	public string sku, purchaseTime, orderId, purchaseToken, purchaseState, packageName, originalJson, developerPayload, data;
}

public class SmartIAPItem
{
	public string formattedPrice;
}

public class SmartIAP
{
	static SmartIAP instance;

	public static SmartIAP Instance()
	{
		if (instance == null) {
			instance = new SmartIAP();
			Debug.Log("SmartIAP: store has no item data");
			SdkDispatcher.Post(() => SmartIAPAgent.RaiseItemDataFailed("no item data"));
		}
		return instance;
	}

	public void Purchase(string sku)
	{
		Debug.Log("SmartIAP: purchase " + sku + " not paid");
		SdkDispatcher.Post(() => SmartIAPAgent.RaisePurchaseFailed(sku, "not paid"));
	}

	// No item data: the callers catch the failure of reading a missing item.
	public SmartIAPItem GetItemInfo(string sku) { return null; }
}

public class SmartIAPAgent
{
	public static event Action<SmartIAPReceipt> OnPurchaseCompleted;
	public static event Action<string, string> OnPurchaseFailed;
	public static event Action<string> OnPurchaseCancelled, OnItemAlreadyOwned, OnPurchaseCancelledByStore, OnOwnedItemReported, OnItemDataFailed;
	public static event Action OnItemDataReady;

	internal static void RaisePurchaseFailed(string sku, string err) { if (OnPurchaseFailed != null) OnPurchaseFailed(sku, err); }
	internal static void RaiseItemDataFailed(string err) { if (OnItemDataFailed != null) OnItemDataFailed(err); }
}
