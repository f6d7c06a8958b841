/*
 * Runs an action on each item in order. A null sequence throws at the foreach, while a null action
 * throws only once there is an item.
 */
using System;
using System.Collections.Generic;

namespace C1.iOS.Core
{
	public static class IEnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
		{
			foreach (T item in enumeration)
			{
				action(item);
			}
		}
	}
}
