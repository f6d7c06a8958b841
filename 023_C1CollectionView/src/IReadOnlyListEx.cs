using System;
using System.Collections.Generic;

namespace C1.CollectionView
{    
    /// <summary>
    /// This helper exists because IReadOnlyList&lt;T&gt; has no IndexOf of its own.
    /// </summary>
    public static class IReadOnlyListEx
    {
        /// <summary>
        /// Returns the index of first occurrence of item inside given list.
        /// </summary>
        /// <typeparam name="T">Type of elements of the list.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="item">The item.</param>
        /// <returns>Index of item in collection, or -1 if item not found.</returns>
        public static int IndexOf<T>(this IReadOnlyList<T> list, T item) where T : class
        {
            // Equality uses EqualityComparer<T>.Default, so an Equals override on T is honoured
            // and a null item matches the first null entry.
            for (int i = 0; i < list.Count; i++)
                if (EqualityComparer<T>.Default.Equals(list[i], item))
                    return i;
            return -1;
        }
    }
}
