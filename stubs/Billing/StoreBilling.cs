// Stand-in for the platform store's billing plugin: answers every purchase NOT PAID and restores nothing.
using System;
using UnityEngine;

/// <summary>
/// Purchase answers the product id when paid, null when not. Only a test's own call
/// (PayNextPurchases = true) makes it pay; nothing else sets it.
/// </summary>
public class StoreBilling : PriveLio.Store.IBillingMethod
{
	/// <summary>Set only by a test: purchases are then answered as paid.</summary>
	public static bool PayNextPurchases;

	public void Initialize(Action<string> callback)
	{
		if (callback != null) callback("ready");
	}

	public void Dispose()
	{
	}

	public void Purchase(string productIdentifier, bool consumable, Action<string> callback)
	{
		bool paid = PayNextPurchases;
		Debug.Log("Store] purchase " + productIdentifier + ": " + (paid ? "paid" : "not paid"));
		if (callback != null) callback(paid ? productIdentifier : null);
	}

	public void RestoreAllTransactions(Action<string[]> callback)
	{
		Debug.Log("Store] restore: nothing to restore");
		if (callback != null) callback(new string[0]);
	}

	public void OpenStore(string storeParam = null, bool reviewPage = false)
	{
		Debug.Log("Store] open store page " + storeParam + (reviewPage ? " (review)" : ""));
	}

	public void SearchStore(string keyword)
	{
		Debug.Log("Store] search " + keyword);
	}
}
