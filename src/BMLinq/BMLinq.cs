using System.Collections.Generic;

namespace BMLinq
{
	/// <summary>List helpers that return new lists and leave their arguments untouched.</summary>
	public static class BMLinq
	{
		public static List<T> Concat<T>(List<T> first, List<T> second)
		{
			List<T> result = new List<T>(first);
			result.AddRange(second);
			return result;
		}

		public static List<T> Reverse<T>(List<T> list)
		{
			List<T> result = new List<T>(list);
			result.Reverse();
			return result;
		}
	}
}
