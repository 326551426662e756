using System;
using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// The player's items, kept in PlayerPrefs under "wallet_" + item id.
	/// </summary>
	public static class Wallet
	{
		/// <summary>Called on every change with the item as it is now and the change.</summary>
		public static Action<InventoryItem, int> itemChangedCallback;

		public static int GetItemCount(string id)
		{
			return PlayerPrefs.GetInt("wallet_" + id, 0);
		}

		public static void Gain(string id, int count, string reason)
		{
			Change(id, count, reason);
		}

		/// <summary>Never goes below zero.</summary>
		public static void Use(string id, int count, string reason)
		{
			Change(id, -Math.Min(count, GetItemCount(id)), reason);
		}

		static void Change(string id, int delta, string reason)
		{
			int now = GetItemCount(id) + delta;
			PlayerPrefs.SetInt("wallet_" + id, now);
			PlayerPrefs.Save();
			Debug.Log("Wallet] " + id + " " + (delta >= 0 ? "+" : "") + delta + " = " + now + (reason != null ? " (" + reason + ")" : ""));
			if (itemChangedCallback != null) itemChangedCallback(new InventoryItem(id, now), delta);
		}
	}
}
