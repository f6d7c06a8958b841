// Written from its callers: the LiveLinq library's list helper that the data source's files call. The library
// itself stands in no part; only what its callers use is here (592's CollectionViewList among them).
using System;
using System.Collections.Generic;

namespace C1.LiveLinq
{
	public static class ListExtensions
	{
				/// <summary>
		/// The position of the first item of a list or sequence that matches, or -1 (CollectionViewList reads a
		/// view's order this way).
		/// </summary>
		public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
		{
			int i = 0;
			foreach (var item in items)
			{
				if (predicate(item))
					return i;
				i++;
			}
			return -1;
		}

		/// <summary>
		/// Copies the items into an untyped array from the given index on (ICollection.CopyTo over a typed list).
		/// </summary>
		public static void CopyToArray<T>(this ICollection<T> items, Array array, int index)
		{
			foreach (var item in items)
				array.SetValue(item, index++);
		}
	}
}
