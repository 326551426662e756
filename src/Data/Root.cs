using System.Text.Json.Serialization;

namespace Data
{
	/// <summary>The game's data: the packs of packs.txt and the save data.</summary>
	public class Root
	{
		public Package[] packs;

		[JsonIgnore]
		public GameData savedata = new GameData();
	}
}
