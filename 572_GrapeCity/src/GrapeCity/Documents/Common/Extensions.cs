/*
 * Small extension helpers: WriteBytes writes one byte value to a stream count times, the AddRange
 * overloads copy entries from a source into a collection one Add at a time, and Clone builds a new
 * dictionary by calling AddRange on an empty one.
 */
using System.Collections.Generic;
using System.IO;

namespace GrapeCity.Documents.Common
{
    internal static class Extensions
    {
        public static void WriteBytes(this Stream stream, byte b, int count)
        {
            for (int i = 0; i < count; i++)
            {
                stream.WriteByte(b);
            }
        }

        public static void AddRange<T>(this System.Collections.ObjectModel.ObservableCollection<T> dst, IEnumerable<T> src)
        {
            foreach (var item in src)
            {
                dst.Add(item);
            }
        }

        public static void AddRange<TKey, TValue>(this SortedList<TKey, TValue> dst, SortedList<TKey, TValue> src)
        {
            foreach (var item in src)
            {
                dst.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a key already present in dst, so entries added before the
        /// duplicate stay and the rest are not added.
        /// </summary>
        public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dst, Dictionary<TKey, TValue> src)
        {
            foreach (var item in src)
            {
                dst.Add(item.Key, item.Value);
            }
        }

        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(this Dictionary<TKey, TValue> dict)
        {
            // The copy uses the default key comparer, not the comparer of the source dictionary.
            Dictionary<TKey, TValue> ret = new Dictionary<TKey, TValue>();
            ret.AddRange(dict);
            return ret;
        }
    }
}
