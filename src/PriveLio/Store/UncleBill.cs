using UnityEngine;

namespace PriveLio.Store
{
	/// <summary>The store front: whether the player has paid, and the store page.</summary>
	public static class UncleBill
	{
		const string RichKey = "UncleBill.IsRich";

		/// <summary>The player has bought anything (set by Cashier on a paid purchase).</summary>
		public static bool IsRich
		{
			get { return PlayerPrefs.GetInt(RichKey, 0) == 1; }
			set { PlayerPrefs.SetInt(RichKey, value ? 1 : 0); PlayerPrefs.Save(); }
		}

		/// <summary>Opens the store page of storeParam (null: this game); reviews are written on the same page.</summary>
		public static void OpenStore(string storeParam = null, bool reviewPage = false)
		{
			NativeInterface.OpenStore(storeParam);
		}
	}
}
