// Written from its callers: the LiveLinq library's list helper that the data source's files call. The library
// itself stands in no part; only what its callers use is here.
using System;
using System.Collections.Generic;

namespace C1.LiveLinq
{
	public static class ListExtensions
	{
		/// <summary>
		/// The index of the first item that matches, or -1.
		/// </summary>
		public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
		{
			for (int i = 0; i < list.Count; i++)
				if (predicate(list[i]))
					return i;
			return -1;
		}
	}
}
