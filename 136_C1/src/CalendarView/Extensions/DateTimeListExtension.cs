/*
 * List helpers for keeping sorted, duplicate-free sequences. They insert a value in order, replace
 * a list's contents with the sorted unique values of an array while reporting whether anything
 * changed, and test membership by binary search. Contains and InsertSorted expect the list to be
 * in ascending order already.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.CalendarView.Extensions
{
	internal static class DateTimeListExtension
	{
        /// <summary>
        /// Returns the index where src was inserted, or -1 when src is null or already present.
        /// Example: inserting 4 into [1, 3, 5] stops at 5 and returns 2, and a value larger than
        /// all items is appended.
        /// </summary>
        internal static int InsertSorted<T>(this List<T> dst, T src, int fromIdx = 0) where T : IComparable<T>
        {
            if (src == null)
                return -1;

            for (var i = fromIdx; i < dst.Count; i++)
            {
                var compare = dst[i].CompareTo(src);
                if (compare < 0)
                    continue;
                if (compare == 0)
                    return -1;
                dst.Insert(i, src);
                return i;
            }
            dst.Add(src);
            return dst.Count - 1;
        }

        internal static bool SetUniqueSequence<T>(this List<T> dst, T[] src, int maxLen = 0) where T : IEquatable<T>
        {
            var ret = false;
            // A null or empty source clears dst and reports a change only if dst had items.
            // Otherwise the array is copied into a new list first, so the sort does not reorder
            // the caller's array.
            if (src == null || src.Length == 0)
            {
                ret = dst.Count > 0;
                dst.Clear();
            }
            else
            {
                var tmp = new List<T>(src);
                ret = dst.UniqueCopyWithCompare(tmp, maxLen); // adds items if required
            }

            return ret;
        }

        // dst list requires at least one item at any time.
        internal static void UniqueCopy<T>(this List<T> dst, List<T> src, int maxLen = 0) where T : IEquatable<T>
        {
            // Sorts src in place and reads src[0], so src must hold at least one item. A maxLen of
            // 0 means no limit, since dst already holds one item and its count never equals 0
            // here. Example: [3, 1, 3, 2] with maxLen 2 gives [1, 2].
            src.Sort();

            dst.Clear();
            dst.Add(src[0]);

            for (var i = 1; i < src.Count; i++)
            {
                if (dst.Count == maxLen)
                    break;
                var t = src[i];
                if (dst[dst.Count - 1].Equals(t))
                    continue;
                dst.Add(t);
            }
        }

        // dst list requires at least one item at any time.
        internal static bool UniqueCopyWithCompare<T>(this List<T> dst, List<T> src, int maxLen = 0) where T : IEquatable<T>
        {
            var ret = false;
            if (dst.Count != src.Count)
            {
                ret = true;
                dst.UniqueCopy(src, maxLen);
            }
            else
            {
                // With equal counts, the sorted source is written over dst in place, skipping
                // repeats, and surplus slots are removed at the end. maxLen applies only when the
                // counts differ.
                int j = 0;
                src.Sort();

                for (var i = 0; i < dst.Count; i++)
                {
                    var t = src[i];
                    if (j == 0 || !dst[j-1].Equals(t))
                    {
                        if (!dst[j].Equals(t))
                        {
                            dst[j] = t;
                            ret = true;
                        }

                        j++;
                    }
                }

                if (j < src.Count)
                {
                    ret = true;
                    dst.RemoveRange(j, src.Count - j);
                }
            }

            return ret;
        }

        internal static bool Contains<T>(this List<T> dst, T item)
        {
            // BinarySearch uses the default comparer and gives a meaningful answer only on an
            // ascending list.
            return dst.BinarySearch(item) >= 0;
        }

    }
}
