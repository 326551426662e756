namespace PriveLio
{
	/// <summary>What a ShopItem puts into the Wallet: count of item id.</summary>
	public class Reward
	{
		public string id;
		public int count;

		public Reward(string id, int count)
		{
			this.id = id;
			this.count = count;
		}
	}
}
