using UnityEngine;

namespace PriveLio.Diagnostics
{
	/// <summary>Assertions and logging through the engine's Debug; a failed assertion is logged as an error.</summary>
	public static class Debugger
	{
		public static void Assert(bool condition)
		{
			Assert(condition, "Assertion failed");
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Debug.LogError(message);
		}

		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
