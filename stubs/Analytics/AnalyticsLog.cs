// Stand-in record of the analytics and attribution SDKs: every event they receive, kept and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnalyticsLog
{
	/// <summary>Every event sent, oldest first, as "SDK: event args".</summary>
	public static readonly List<string> Events = new List<string>();

	public static void Record(string sdk, string name, IEnumerable<object> args = null)
	{
		string line = sdk + ": " + name + (args == null ? "" : " " + string.Join(" ", args.Select(Format)));
		Events.Add(line);
		Debug.Log(line);
	}

	static string Format(object arg)
	{
		if (arg is IDictionary<string, string> d) return "{" + string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value)) + "}";
		return arg == null ? "null" : arg.ToString();
	}
}
