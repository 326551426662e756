/*
 * Builds the catalogue on the first read of shopItems and caches it for the instance, so a pack
 * put on sale afterwards is not added; GetShopItemByID scans it in order and returns the first
 * match or null.
 */
using System.Collections.Generic;

namespace PriveLio
{
	/// <summary>
	/// The store's catalogue: hint5, hint20, hint60, adfree and "&lt;pack name&gt;pack" for every pack on sale.
	/// </summary>
	public class UncleBillContext
	{
		ShopItem[] items;

		public ShopItem[] shopItems
		{
			get
			{
				if (items == null)
					items = Build();
				return items;
			}
		}

		public ShopItem GetShopItemByID(string id)
		{
			// On a duplicate id the earlier, fixed items win over packs.
			foreach (ShopItem item in shopItems)
				if (item.id == id) return item;
			return null;
		}

		static ShopItem[] Build()
		{
			var list = new List<ShopItem>
			{
				Item("hint5", "5 Hints", "A few hints", "0.99", true, "hint", 5),
				Item("hint20", "20 Hints", "Popular choice", "2.99", true, "hint", 20),
				Item("hint60", "60 Hints", "Best value", "6.99", true, "hint", 60),
				Item("adfree", "Remove Ads", "No more banner and interstitial ads", "2.99", false, "adfree", 1),
			};
			// Each pack on sale becomes a non-consumable item whose id and reward id are both its
			// name plus "pack", e.g. "forest" gives "forestpack".
			foreach (Data.Package pack in DataContainer<Data.Root>.Data.packs)
				if (pack.onSale)
					list.Add(Item(pack.name + "pack", pack.title + " Pack", pack.description, "1.99", false, pack.name + "pack", 1));
			return list.ToArray();
		}

		static ShopItem Item(string id, string name, string description, string price, bool consumable, string rewardId, int count)
		{
			// Every item holds exactly one reward.
			return new ShopItem { id = id, name = name, description = description, price = price, consumable = consumable, rewards = new[] { new Reward(rewardId, count) } };
		}
	}
}
