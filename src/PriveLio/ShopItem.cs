namespace PriveLio
{
	/// <summary>A product of the store.</summary>
	public class ShopItem
	{
		public string id;
		public string name;
		public string description;
		public string price;
		public Reward[] rewards;
		/// <summary>Bought again and again (hints) rather than once (ad-free, packs).</summary>
		public bool consumable;
	}
}
