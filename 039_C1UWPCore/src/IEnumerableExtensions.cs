/*
 * Runs an action on each item of a sequence in enumeration order; an exception from the action
 * stops the walk.
 */
using System;
using System.Collections.Generic;

namespace C1.UWP.Core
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
