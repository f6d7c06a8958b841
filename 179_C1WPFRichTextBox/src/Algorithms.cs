/*
 * Range queries over ordered lists of spans and over sequences of text ranges. FindValue
 * binary-searches a list by each item's start and end keys to find the item holding a value, and
 * FindRange starts its forward scan at that index. GroupSequences splits a sequence into runs of
 * neighbours that a predicate links. SymmetricDifference sweeps two ordered range lists together.
 * Each list is walked by a RangesEnumerator that alternates between a range and the gap after it,
 * and pieces are emitted where the two lists' inside/outside states differ.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using C1.WPF.RichTextBox.Documents;
using System.Linq;

namespace C1.WPF.RichTextBox
{
    internal static class Algorithms
    {
        /// <summary>
        /// Yields items from the one holding start up to, but not including, the first item whose
        /// start is at or after end. A -1 from FindValue (start before the first item) is clamped
        /// to 0, and a result of list.Count yields nothing. Example: spans [0,5],[5,10],[10,15]
        /// with start 7 and end 12 give the second and third items.
        /// </summary>
        public static IEnumerable<T> FindRange<T, T2>(IList<T> list, Func<T, T2> itemStart, 
            Func<T, T2> itemEnd, T2 start, T2 end) where T2 : IComparable<T2>
        {
            int startIndex = Math.Max(FindValue(list, itemStart, itemEnd, start), 0);

            for (int i = startIndex; i < list.Count; i++)
            {
                T item = list[i];
                if (itemStart(item).CompareTo(end) >= 0)
                    break;
                yield return item;
            }
        }

        /// <summary>
        /// Returns the index of the item whose [start, end] span holds value. It returns list.Count
        /// when the list is empty or value lies past the last end, and -1 when value lies before
        /// the first start. Items must be ordered by their keys for the halving to be valid.
        /// </summary>
        public static int FindValue<T, T2>(IList<T> list, Func<T, T2> itemStart, Func<T, T2> itemEnd, T2 value)
            where T2 : IComparable<T2>
        {
            T last = list.LastOrDefault();

            if ((list.Count == 0) || (itemEnd(last).CompareTo(value) < 0))
                return list.Count;

            if (itemStart(list.First()).CompareTo(value) > 0)
                return -1;

            int k1 = 0;
            int k2 = list.Count;

            do
            {
                int k = (k1 + k2) / 2;
                T item = list[k];

                // Item k is bounded on the right by the next item's start, or by its own end when
                // k is the last item. A value equal to the next start moves right, so a shared
                // boundary resolves to the later span, except at the end of the last item.
                // Example: with spans [0,5],[5,10],[10,15] and value 10, k=1 gives t=0 on a
                // non-last item, so k1 becomes 1; then k=2 compares with end 15 and returns 2.
                int t = value.CompareTo(k < list.Count - 1 ? itemStart(list[k + 1]) : itemEnd(item));

                if (t > 0 || (t == 0 && !item.Equals(last)))
                {
                    // When k1 and k2 are one apart, k equals k1, so k1 jumps to k2 and the loop
                    // condition ends the search instead of probing the same k forever.
                    k1 = ((k2 - k1) > 1) ? k : k2;
                }
                else if (itemStart(item).CompareTo(value) > 0)
                {
                    k2 = k;
                }
                else
                {
                    return k;
                }
            }
            while ((k2 - k1) > 0);

            // Reached only when the halving ends without a match, and reported the same way as a
            // value past the end.
            return list.Count;
        }

        /// <summary>
        /// Splits the sequence into consecutive runs, where each new element joins the current run
        /// while compare(previous, next) is true. Example: 1,2,3,5,6 with (a, b) =&gt; b == a + 1
        /// yields [1,2,3] and [5,6]. An empty input yields nothing.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupSequences<T>(this IEnumerable<T> enumerable, Func<T, T, bool> compare)
        {
            var enumerator = enumerable.GetEnumerator();
            bool hasNext = enumerator.MoveNext();
            while (hasNext)
            {
                var sequence = new List<T>();
                T value;
                do
                {
                    value = enumerator.Current;
                    sequence.Add(value);
                } while ((hasNext = enumerator.MoveNext()) && compare(value, enumerator.Current));
                yield return sequence;
            }
        }

        /// <summary>
        /// Walks an ordered range list as alternating segments: each range (Inside true), then the
        /// gap from its end to the next range's start. After the last range comes a gap to the
        /// document's ContentEnd. As a mutable struct, MoveNext must be called on a variable, not
        /// on a copy, for the step to stick.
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
                // This call turns the primed enumerator into the first inside segment. With an
                // empty list it lands straight in the finished state, so HasNext is false and
                // Start and End stay null.
                MoveNext();
            }

            public void MoveNext()
            {
                if (Inside)
                {
                    Inside = false;
                    Start = End;
                    hadNext = enumerator.MoveNext();
                    // The gap after the last range runs to the ContentEnd of the root reached
                    // through the previous segment's end pointer.
                    End = hadNext ? enumerator.Current.Start : Start.Element.Root.ContentEnd;
                }
                else if (hadNext)
                {
                    Inside = true;
                    Start = enumerator.Current.Start;
                    End = enumerator.Current.End;
                }
                else
                {
                    // Finished state: an empty segment at the last End, with HasNext cleared.
                    Inside = true;
                    HasNext = false;
                    Start = End;
                }
            }
        }

        /// <summary>
        /// If either list is empty, the two lists are simply concatenated, which returns the
        /// non-empty one as is. Otherwise the two walkers advance in start order, and a piece is
        /// emitted only where their inside/outside states differ.
        /// </summary>
        internal static IEnumerable<C1TextRange> SymmetricDifference(IEnumerable<C1TextRange> ranges1, 
            IEnumerable<C1TextRange> ranges2)
        {
            var enumerator1 = new RangesEnumerator(ranges1);
            var enumerator2 = new RangesEnumerator(ranges2);

            if (!enumerator1.HasNext || !enumerator2.HasNext)
            {
                foreach (var r in ranges1)
                    yield return r;
                foreach (var r in ranges2)
                    yield return r;
            }
            else while (true)
                {
                    // Keeps enumerator1 as the walker whose current segment starts first, or the
                    // only one still running. Swapping the struct values moves all of each
                    // walker's state.
                    if ((enumerator2.HasNext) && ((!enumerator1.HasNext) || (enumerator2.Start < enumerator1.Start)))
                    {
                        var tmp = enumerator1;
                        enumerator1 = enumerator2;
                        enumerator2 = tmp;
                    }

                    if (enumerator1.End > enumerator2.End)
                    {
                        // With equal Inside flags, the stretch from enumerator1.Start to
                        // enumerator2.Start lies against enumerator2's previous segment, whose
                        // flag is opposite, so exactly one list covers it. Example: ranges1 [0,10]
                        // and ranges2 [4,8] emit [0,4] on the first pass and [8,10] once both
                        // walkers sit in gaps.
                        if ((enumerator1.Inside == enumerator2.Inside) && (enumerator1.Start != enumerator2.Start))
                        {
                            yield return new C1TextRange(enumerator1.Start, enumerator2.Start);
                        }
                    }
                    else if (enumerator1.End < enumerator2.Start)
                    {
                        if (enumerator1.Inside == enumerator2.Inside)
                        {
                            yield return new C1TextRange(enumerator1.Start, enumerator1.End);
                        }
                    }
                    else
                    {
                        if ((enumerator1.Inside == enumerator2.Inside) && (enumerator1.Start != enumerator2.Start))
                        {
                            yield return new C1TextRange(enumerator1.Start, enumerator2.Start);
                        }
                    }

                    // Only the earlier walker advances; the swap at the top of the next pass picks
                    // the earlier one again.
                    enumerator1.MoveNext();

                    if ((!enumerator1.HasNext) && (!enumerator2.HasNext))
                        break;
                }

        }

    }
}
