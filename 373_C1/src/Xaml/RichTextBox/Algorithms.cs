/*
 * Provides ordered-range helpers: a binary search and a range query over lists whose items have
 * start and end keys, a split of a sequence into runs of neighbouring items, and a symmetric
 * difference of two text-range sequences. FindRange calls FindValue to find its first item and
 * then scans forward. SymmetricDifference walks two RangesEnumerator cursors, each stepping
 * alternately over a range and the gap after it. The list helpers expect items sorted by start,
 * and each range sequence must be in document order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    internal static class Algorithms
    {
        /// <summary>
        /// Yields items whose start is before end, beginning at the index FindValue returns for
        /// start; a -1 result is clamped to 0. With items [0,5),[5,10),[10,15), start 7 and end 12
        /// yield the second and third items, and the scan stops at the first item starting at or
        /// after end.
        /// </summary>
        public static IEnumerable<T> FindRange<T, T2>(IList<T> list, Func<T, T2> itemStart, Func<T, T2> itemEnd, T2 start, T2 end)
            where T2: IComparable<T2>
        {
            for (int i = Math.Max(FindValue(list, itemStart, itemEnd, start), 0); i < list.Count; i++)
            {
                T item = list[i];
                if (itemStart(item).CompareTo(end) >= 0)
                    break;
                yield return item;
            }
        }

        // Binary search to find a value between the starts of 2 items directly *after* the end of an item. 
        // Returns the index for the upper item.
        public static int FindValue<T, T2>(this IList<T> list, Func<T, T2> itemStart, Func<T, T2> itemEnd, T2 value)
            where T2 : IComparable<T2>
        {
            var last = list.LastOrDefault();
            if (list.Count == 0 || itemEnd(last).CompareTo(value) < 0)
            {
                return list.Count;
            }
            if (itemStart(list.First()).CompareTo(value) > 0)
            {
                return -1;
            }
            int min = 0;
            int max = list.Count;
            // Each probe compares value with the start of the next item, or with the item's own
            // end if it is the last one; a tie with the next start belongs to that next item. With
            // starts 0, 5 and 10 and a last end of 15, value 10 probes index 1, ties with 10 and
            // moves min to 1, then probes index 2 and returns 2.
            while (max - min > 0)
            {
                int i = (min + max) / 2;
                T item = list[i];
                T2 next;
                if (i < list.Count - 1)
                {
                    next = itemStart(list[i + 1]);
                }
                else
                {
                    next = itemEnd(item);
                }
                int c = value.CompareTo(next);
                if (c > 0 || (c == 0 && !item.Equals(last)))
                {
                    // With one candidate left and value beyond it, min jumps to max to end the
                    // loop; min = i would repeat the same probe forever.
                    if (max - min > 1)
                    {
                        min = i;
                    }
                    else
                    {
                        min = max;
                    }
                }
                else
                {
                    if (itemStart(item).CompareTo(value) > 0)
                    {
                        max = i;
                    }
                    else
                    {
                        return i;
                    }
                }
            }
            return list.Count;
        }

        /// <summary>
        /// Splits the sequence lazily, starting a new list whenever compare(previous, current) is
        /// false; an empty input yields no lists. For 1,2,3,7,8 with (a,b) =&gt; b == a + 1 the
        /// result is [1,2,3] and [7,8].
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupSequences<T>(this IEnumerable<T> enumerable, Func<T,T,bool> compare)
        {
            var enumerator = enumerable.GetEnumerator();
            bool hadSome = enumerator.MoveNext();
            while (hadSome)
            {
                var list = new List<T>();
                T item;
                do
                {
                    item = enumerator.Current;
                    list.Add(item);
                    hadSome = enumerator.MoveNext();
                } while (hadSome && compare(item, enumerator.Current));
                yield return list;
            }
        }

        /// <summary>
        /// Alternates between a range itself (Inside true) and the gap from its end to the next
        /// range's start, or to the document's ContentEnd after the last range. HasNext becomes
        /// false only once no range is left, leaving Start equal to End; for an empty input both
        /// stay null.
        /// </summary>
        private struct RangesEnumerator
        {
            private IEnumerator<C1TextRange> enumerator;
            private bool hadNext;
            public bool HasNext;
            public bool Inside;
            public C1TextPointer Start;
            public C1TextPointer End;

            public RangesEnumerator(IEnumerable<C1TextRange> ranges)
            {
                enumerator = ranges.GetEnumerator();
                Inside = false;
                HasNext = true;
                hadNext = enumerator.MoveNext();
                Start = End = null;
                MoveNext();
            }

            public void MoveNext()
            {
                if (Inside)
                {
                    Inside = false;
                    Start = End;
                    hadNext = enumerator.MoveNext();
                    End = hadNext? enumerator.Current.Start : Start.Element.Root.ContentEnd;
                }
                else if (hadNext)
                {
                    Inside = true;
                    Start = enumerator.Current.Start;
                    End = enumerator.Current.End;
                }
                else
                {
                    Inside = true;
                    HasNext = false;
                    Start = End;
                }
            }
        }

        /// <summary>
        /// Yields the spans covered by exactly one input. Each pass puts the cursor with the
        /// earlier Start in first; the span from first.Start to second.Start (or first's whole
        /// segment if it ends sooner) lies under second's previous segment, whose Inside flag is
        /// the opposite of second's, so equal flags mean only one input covers it.
        /// </summary>
        internal static IEnumerable<C1TextRange> SymmetricDifference(IEnumerable<C1TextRange> ranges1, IEnumerable<C1TextRange> ranges2)
        {
            var first = new RangesEnumerator(ranges1);
            var second = new RangesEnumerator(ranges2);
            if (!first.HasNext || !second.HasNext)
            {
                foreach (var r in ranges1)  
                {
                    yield return r;
                }
                foreach (var r in ranges2)
                {
                    yield return r;
                }
                yield break;
            }
            while (first.HasNext || second.HasNext)
            {
                if (second.HasNext && (!first.HasNext || second.Start < first.Start))
                {
                    var tmp = first; first = second; second = tmp;
                }
                if (first.End > second.End)
                {
                    // end is inside
                    if (first.Inside == second.Inside && first.Start != second.Start)
                    {
                        yield return new C1TextRange(first.Start, second.Start);
                    }
                }
                else if (first.End < second.Start)
                {
                    // ends are not intersect
                    if (first.Inside == second.Inside)
                    {
                        yield return new C1TextRange(first.Start, first.End);
                    }
                }
                else
                {
                    if (first.Inside == second.Inside && first.Start != second.Start)
                    {
                        yield return new C1TextRange(first.Start, second.Start);
                    }
                }
                first.MoveNext();
            }
        }
    }
}
