using JsonFx.Json;
using UnityEngine;

namespace Data
{
	/// <summary>The player's save data, kept under key.</summary>
	public class GameData
	{
		public string key = "savedata";
		public GameRecord record = new GameRecord();

		/// <summary>False when nothing was saved (the record is then a new one).</summary>
		public bool LoadContext()
		{
			string json = PlayerPrefs.GetString(key, "");
			record = json == "" ? new GameRecord() : JsonReader.Deserialize<GameRecord>(json);
			return json != "";
		}

		public void SaveContext()
		{
			PlayerPrefs.SetString(key, JsonWriter.Serialize(record));
			PlayerPrefs.Save();
		}
	}
}
