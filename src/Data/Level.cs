using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using JsonFx.Json;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A board: width x height cells (index = x + y * width), its flows from hole to hole, the cells
	/// with a wall on their up or right side and the blocked cells; its record is kept under key.
	/// </summary>
	public class Level
	{
		public string key;
		public int num;
		public int width;
		public int height;
		[JsonConverter(typeof(FlowsJson))]
		public byte[][] flows;
		public bool isArtLevel;
		public string author;
		public int[] upWalls;
		public int[] rightWalls;
		public int[] blocks;

		[JsonIgnore]
		public LevelRecord record = new LevelRecord();

		/// <summary>The fewest moves: one a flow.</summary>
		[JsonIgnore]
		public int MinMoveCount { get { return flows == null ? 0 : flows.Length; } }

		public bool LoadContext()
		{
			string json = PlayerPrefs.GetString(key, "");
			record = json == "" ? new LevelRecord() : JsonReader.Deserialize<LevelRecord>(json);
			return json != "";
		}

		public void SaveContext()
		{
			PlayerPrefs.SetString(key, JsonWriter.Serialize(record));
			PlayerPrefs.Save();
		}

		/// <summary>Flows as arrays of numbers (System.Text.Json would write byte[] as base64).</summary>
		public class FlowsJson : JsonConverter<byte[][]>
		{
			public override byte[][] Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
			{
				int[][] flows = JsonSerializer.Deserialize<int[][]>(ref reader);
				return flows == null ? null : Array.ConvertAll(flows, f => Array.ConvertAll(f, i => (byte)i));
			}

			public override void Write(Utf8JsonWriter writer, byte[][] value, JsonSerializerOptions options)
			{
				JsonSerializer.Serialize(writer, Array.ConvertAll(value, f => Array.ConvertAll(f, b => (int)b)));
			}
		}
	}
}
