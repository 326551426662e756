using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Holds the game's data, loaded on first use from Assets/Data/text/&lt;postfix&gt;/packs.txt and the
/// level files its packs name (&lt;levels&gt;.txt beside it).
/// </summary>
public class DataContainer<T> where T : class
{
	static string postfix = "MASTER";
	static T data;

	public static T Data
	{
		get
		{
			if (data == null)
				Reload();
			return data;
		}
	}

	public static void SetPostfix(string _postfix) { postfix = _postfix; }

	public static string GetPostfix() { return postfix; }

	/// <summary>Loads the data again and the saved records with it.</summary>
	public static void Reload()
	{
		data = Load();
		if (typeof(T) == typeof(Data.Root))
			ContextPool.LoadAllContext();
	}

	public static T Load()
	{
		string dir = Folder();
		JsonArray packs = JsonNode.Parse(File.ReadAllText(dir + "packs.txt")).AsArray();
		foreach (JsonNode pack in packs)
			pack["levels"] = JsonNode.Parse(File.ReadAllText(dir + (string)pack["levels"] + ".txt"));
		return JsonReader.Deserialize<T>(new JsonObject { ["packs"] = packs }.ToJsonString());
	}

	/// <summary>Json2Binary: writes the loaded data, levels included, to packs.bytes beside packs.txt.</summary>
	public static void SaveBinary(T _data)
	{
		File.WriteAllBytes(Folder() + "packs.bytes", Encoding.UTF8.GetBytes(JsonWriter.Serialize(_data)));
	}

	static string Folder()
	{
		string dir = "Assets/Data/text/" + postfix + "/";
		if (File.Exists(dir + "packs.txt"))
			return dir;
		// A data set (A/B) without its own folder uses MASTER.
		Debug.LogWarning("No data in " + dir + ", MASTER is used");
		return "Assets/Data/text/MASTER/";
	}
}
