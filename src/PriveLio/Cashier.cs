using System;
using UnityEngine;
using PriveLio.Store;

namespace PriveLio
{
	/// <summary>
	/// Buys ShopItems through the store's IBillingMethod; only a paid purchase puts the rewards in the Wallet.
	/// </summary>
	public static class Cashier
	{
		static IBillingMethod billing;

		static IBillingMethod Billing
		{
			get
			{
				if (billing == null)
				{
					billing = new StoreBilling();
					billing.Initialize(result => Debug.Log("Cashier] billing: " + result));
				}
				return billing;
			}
		}

		/// <summary>The billing answers the product id when paid, null when not: callback runs only when paid.</summary>
		public static void BuyItem(ShopItem item, Action callback)
		{
			if (item == null)
			{
				Debug.LogWarning("Cashier] no such item");
				return;
			}
			Billing.Purchase(item.id, item.consumable, receipt =>
			{
				if (receipt != item.id)
				{
					Debug.Log("Cashier] " + item.id + ": not paid");
					return;
				}
				Grant(item, "buy");
				UncleBill.IsRich = true;
				if (callback != null) callback();
			});
		}

		/// <summary>Gives back the non-consumable items the store says were bought, then calls back.</summary>
		public static void Restore(Action callback)
		{
			Billing.RestoreAllTransactions(ids =>
			{
				foreach (string id in ids == null ? new string[0] : ids)
				{
					ShopItem item = Context.UncleBill.GetShopItemByID(id);
					if (item == null || item.consumable) continue;
					if (Wallet.GetItemCount(item.rewards[0].id) == 0) Grant(item, "restore");
					UncleBill.IsRich = true;
				}
				if (callback != null) callback();
			});
		}

		static void Grant(ShopItem item, string reason)
		{
			foreach (Reward reward in item.rewards)
				Wallet.Gain(reward.id, reward.count, reason);
		}
	}
}
