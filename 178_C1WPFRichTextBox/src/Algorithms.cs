/*
 * Search and merge helpers over ordered sequences for the rich text box. FindValue binary-searches
 * a list of non-overlapping items sorted by start for the item covering a value. FindRange uses
 * that index as a starting point and walks forward, collecting each item that starts before an end
 * bound. GroupSequences splits any sequence into runs of neighbours that pass a pairwise test.
 * SymmetricDifference merges two range sequences with a pair of RangesEnumerator cursors and emits
 * the pieces covered by exactly one side.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using System.Collections.Generic;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    internal static class Algorithms
    {
        // Note: list should be ordered by itemStart increasing without intersections
        public static IEnumerable<T> FindRange<T, T2>(IList<T> list, Func<T, T2> itemStart, Func<T, T2> itemEnd, T2 start, T2 end) where T2 : IComparable<T2>
        {
            // FindValue returns -1 when start lies before the first item; clamping it to 0 starts
            // the walk at the first item. A result of Count (start past the last end) yields
            // nothing.
            int i = Math.Max(FindValue(list, itemStart, itemEnd, start), 0);

            for (; i < list.Count; i++)
            {
                T item = list[i];

                // The end bound is exclusive on item starts: with starts 0, 10, 20 and a range of
                // 5 to 20, the items at 0 and 10 are yielded but not the one at 20.
                if (itemStart(item).CompareTo(end) >= 0)
                    break;

                yield return item;
            }

        }

        // Note: list should be ordered by itemStart increasing without intersections
        public static int FindValue<T, T2>(IList<T> list, Func<T, T2> itemStart, Func<T, T2> itemEnd, T2 value) where T2 : IComparable<T2>
        {
            // Returns Count for an empty list or a value past the last item's end, and -1 for a
            // value before the first start. Otherwise it returns the index of the item whose span,
            // from its own start up to the next item's start, holds the value. A value in a gap
            // between items therefore maps to the earlier item, and only the last item uses its
            // own end, inclusively.
            var last = list.LastOrDefault();
            if (list.Count == 0 || itemEnd(last).CompareTo(value) < 0)
                return list.Count;
            if (itemStart(list.First()).CompareTo(value) > 0)
                return -1;

            int low = 0;
            int high = list.Count;

            while (high - low > 0)
            {
                int mid = (low + high) / 2;
                T item = list[mid];
                // Example with starts 0, 10, 20 and a last end of 30: for value 15, mid is 1, next
                // is 20, and start 10 is at most 15, so 1 is returned. For value 30 the search
                // reaches mid 2, where next is the end 30.
                var next = mid < list.Count - 1 ? 
                    itemStart(list[mid + 1]) : 
                    itemEnd(item);

                var comparison = value.CompareTo(next);
                // A value equal to the next start belongs to the next item, except at the last
                // item, whose end is inclusive (value 30 above returns 2). When only one slot is
                // left, low jumps to high, which ends the loop and returns Count.
                if (comparison > 0 || comparison == 0 && !item.Equals(last))
                {
                    if (high - low > 1)
                        low = mid;
                    else
                        low = high;
                    continue;
                }

                if (itemStart(item).CompareTo(value) > 0)
                    high = mid;
                else
                    return mid;
            }

            return list.Count;
        }

        /// <summary>
        /// Each yielded group is a new list holding a maximal run in which every adjacent pair
        /// (previous, next) passes compare. For example, 1,2,3,5,6 with b == a + 1 gives [1,2,3]
        /// and [5,6]. An empty source yields no groups.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupSequences<T>(this IEnumerable<T> enumerable, Func<T, T, bool> compare)
        {
            var enumerator = enumerable.GetEnumerator();

            bool hasNext = enumerator.MoveNext();
            while (hasNext)
            {
                var result = new List<T>();

                while (hasNext)
                {
                    var first = enumerator.Current;
                    result.Add(first);

                    hasNext = enumerator.MoveNext();

                    // The element that fails the test stays as Current and becomes the first
                    // member of the next group.
                    if (!hasNext || !compare(first, enumerator.Current))
                        break;
                }

                yield return result;
            }
        }

        /// <summary>
        /// Relies on each input being sorted and non-overlapping. Each cursor steps through
        /// alternating inside and gap segments, and the loop always handles the cursor whose
        /// segment starts first.
        /// </summary>
        internal static IEnumerable<C1TextRange> SymmetricDifference(IEnumerable<C1TextRange> ranges1, IEnumerable<C1TextRange> ranges2)
        {
            RangesEnumerator state1 = new RangesEnumerator(ranges1);
            RangesEnumerator state2 = new RangesEnumerator(ranges2);

            // When one side is empty, the difference is the other side, so both inputs are passed
            // through unchanged.
            if (!state1.HasNext || !state2.HasNext)
            {
                foreach (var range in ranges1) yield return range;
                foreach (var range in ranges2) yield return range;
                yield break;
            }

            while (state1.HasNext || state2.HasNext)
            {
                // Swaps so that state1 holds the earlier segment start; an exhausted cursor is
                // always moved to state2 while the other still has segments.
                if (state2.HasNext && (!state1.HasNext || state2.Start < state1.Start))
                {
                    var swap = state1;
                    state1 = state2;
                    state2 = swap;
                }
                
                // Before state2.Start, the other sequence is still in its previous segment, whose
                // Inside flag is the opposite of state2.Inside. Equal flags therefore mean exactly
                // one side covers the stretch from state1.Start. That stretch is emitted up to
                // state2.Start, or whole when state1 ends before state2 begins.
                if (state1.End > state2.End)
                {
                    if (state1.Inside == state2.Inside && state1.Start != state2.Start)
                        yield return new C1TextRange(state1.Start, state2.Start);
                }
                else if(state1.End < state2.Start)
                {
                    if(state1.Inside == state2.Inside)
                        yield return new C1TextRange(state1.Start, state1.End);
                }
                else
                {
                    if (state1.Inside == state2.Inside && state1.Start != state2.Start)
                        yield return new C1TextRange(state1.Start, state2.Start);
                }
                // Only state1 advances. The part of its segment past state2.Start is handled later
                // from the other cursor's side, once that cursor's start is the earlier one.
                state1.MoveNext();
            }
        }

        /// <summary>
        /// Cursor that alternates between a range (Inside true) and the gap after it. The gap runs
        /// to the next range's start or, after the last range, to the root's ContentEnd; the
        /// stretch before the first range is never visited. When exhausted, HasNext is false and
        /// Start equals End.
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

                // hadNext records whether enumerator.Current holds a range not yet visited.
                hadNext = enumerator.MoveNext();

                Start = End = null;

                // For an empty sequence this call marks the cursor exhausted at once, with null
                // Start and End.
                MoveNext();
            }

            public void MoveNext()
            {
                if (Inside)
                {
                    Inside = false;
                    Start = End;

                    hadNext = enumerator.MoveNext();

                    // The gap ends at the next range's start, or at the root's ContentEnd when no
                    // range follows.
                    End = hadNext ? enumerator.Current.Start : Start.Element.Root.ContentEnd;
                }
                else
                {
                    if (hadNext)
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
        }
    }
}
