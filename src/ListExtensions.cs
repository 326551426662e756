using System;
using System.Collections.Generic;

/// <summary>
/// The maker's list helpers: List-returning Where/Select/Skip/Take, ForEach on sequences and
/// arrays, and First/Last that give default when nothing matches.
/// </summary>
public static class ListExtensions
{
	public static List<T> Where<T>(this List<T> list, Func<T, bool> predicate)
	{
		return list.FindAll(x => predicate(x));
	}

	public static List<R> Select<T, R>(this List<T> list, Func<T, R> selector)
	{
		return list.ConvertAll(x => selector(x));
	}

	public static List<T> Skip<T>(this List<T> list, int count)
	{
		count = Math.Clamp(count, 0, list.Count);
		return list.GetRange(count, list.Count - count);
	}

	public static List<T> Take<T>(this List<T> list, int count)
	{
		return list.GetRange(0, Math.Clamp(count, 0, list.Count));
	}

	public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
	{
		foreach (T item in items)
			action(item);
	}

	public static void ForEach<T>(this T[] items, Action<T> action)
	{
		Array.ForEach(items, action);
	}

	public static List<int> ByteToInt(this List<byte> list)
	{
		return list.ConvertAll(b => (int)b);
	}

	/// <summary>True when both hold the same items in any order (a line is the same drawn from either end).</summary>
	public static bool IsSameList<T>(this List<T> list, List<T> other)
	{
		if (other == null || list.Count != other.Count)
			return false;
		List<T> rest = new List<T>(other);
		foreach (T item in list)
			if (!rest.Remove(item))
				return false;
		return true;
	}

	public static T First<T>(this List<T> list, Func<T, bool> predicate)
	{
		int i = list.FindIndex(x => predicate(x));
		return i < 0 ? default(T) : list[i];
	}

	public static T Last<T>(this List<T> list, Func<T, bool> predicate)
	{
		int i = list.FindLastIndex(x => predicate(x));
		return i < 0 ? default(T) : list[i];
	}
}
