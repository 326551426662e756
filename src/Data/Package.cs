/*
 * A pack of levels read from the packs data, with its own saved state kept as JSON in PlayerPrefs
 * under key. The star and clear properties are computed on each read from the levels' records, not
 * from the pack's record. LoadContext must run before record is read; SaveContext writes it back.
 */
using System.Linq;
using System.Text.Json.Serialization;
using JsonFx.Json;
using UnityEngine;

namespace Data
{
	/// <summary>A pack of levels as packs.txt holds it; its record is kept under key.</summary>
	public class Package
	{
		public string key;
		public int num;
		public string name;
		public string title;
		public string[] levelSceneTitle;
		public string description;
		public string unlockDescription;
		public string releaseVersion;
		public string packCategory;
		public bool onSale;
		public bool onLive;
		public string color;
		public bool isOpen;
		public int unlockLevelNumber;
		public Level[] levels;
		public string author;

		[JsonIgnore]
		public PackageRecord record = new PackageRecord();

		/// <summary>Levels cleared perfectly.</summary>
		[JsonIgnore]
		public int StarCount { get { return levels.Count(l => l.record.isPerfectClear); } }

		[JsonIgnore]
		public int MaxStarCount { get { return levels.Length; } }

		/// <summary>
		/// An empty pack never counts as perfectly cleared, even though StarCount and MaxStarCount
		/// are then both 0.
		/// </summary>
		[JsonIgnore]
		public bool IsPerfectClear { get { return levels.Length > 0 && StarCount == levels.Length; } }

		/// <summary>The highest cleared level index, -1 when none.</summary>
		[JsonIgnore]
		public int LastClearedLevelIdx { get { return Enumerable.Range(0, levels.Length).LastOrDefault(i => levels[i].record.isClear, -1); } }

		[JsonIgnore]
		public string GetPackName { get { return name; } }

		public bool LoadContext()
		{
			string json = PlayerPrefs.GetString(key, "");
			// An empty string means nothing was saved under key, so a fresh record is made and
			// false is returned.
			record = json == "" ? new PackageRecord() : JsonReader.Deserialize<PackageRecord>(json);
			return json != "";
		}

		public void SaveContext()
		{
			PlayerPrefs.SetString(key, JsonWriter.Serialize(record));
			PlayerPrefs.Save();
		}
	}
}
