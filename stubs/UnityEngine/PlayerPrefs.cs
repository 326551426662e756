// Stand-in for Unity's PlayerPrefs: values kept in a text file (Library/PlayerPrefs.txt unless Engine.Reset names another).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> values;

		/// <summary>Saves the values of the file in use, then takes that file (loaded if it exists).</summary>
		internal static void Open(string file)
		{
			// Values reach the file only here and in Save; Unity also writes PlayerPrefs to disk
			// when the application quits, which this stub never does.
			if (values != null) Save();
			path = file;
			values = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Unescape(p[2]);
				values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static Dictionary<string, object> Values { get { if (values == null) Open(Path.Combine("Library", "PlayerPrefs.txt")); return values; } }

		static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value ?? "";
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();

		public static void Save()
		{
			Dictionary<string, object> v = Values;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(path, v.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
				Escape(p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : p.Value.ToString())));
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) => System.Text.RegularExpressions.Regex.Unescape(s);
	}
}
