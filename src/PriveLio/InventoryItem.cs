namespace PriveLio
{
	/// <summary>An item of the Wallet and how many the player holds.</summary>
	public class InventoryItem
	{
		public string id;
		public int count;

		public InventoryItem(string id, int count)
		{
			this.id = id;
			this.count = count;
		}
	}
}
