using System;
using System.Collections.Generic;

namespace C1.WPF
{
    /// <summary>
    /// A closed range of values, from LowerBound to UpperBound inclusive, as the ordered sets (C1OrderedSet) keep
    /// their members. No part holds this class; it is written from its callers.
    /// </summary>
    public class Range<T> : IComparable<Range<T>> where T : IComparable<T>
    {
        public Range(T lowerBound, T upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public T LowerBound { get; }

        public T UpperBound { get; }

        /// <summary>
        /// Gets the number of values in the range; the callers' ranges are of integers.
        /// </summary>
        public int Length => Convert.ToInt32(UpperBound) - Convert.ToInt32(LowerBound) + 1;

        /// <summary>
        /// Returns the parts of this range that lie outside another: none, one, or two when the other lies
        /// inside it. next and previous step a value by one.
        /// </summary>
        public IEnumerable<Range<T>> Substract(Range<T> other, Func<T, T> next, Func<T, T> previous)
        {
            if (other.UpperBound.CompareTo(LowerBound) < 0 || other.LowerBound.CompareTo(UpperBound) > 0)
            {
                yield return this;
                yield break;
            }
            if (other.LowerBound.CompareTo(LowerBound) > 0)
                yield return new Range<T>(LowerBound, previous(other.LowerBound));
            if (other.UpperBound.CompareTo(UpperBound) < 0)
                yield return new Range<T>(next(other.UpperBound), UpperBound);
        }

        /// <summary>
        /// Orders ranges by their lower bound, then their upper bound, as the ordered sets sort them.
        /// </summary>
        public int CompareTo(Range<T> other)
        {
            int c = LowerBound.CompareTo(other.LowerBound);
            return c != 0 ? c : UpperBound.CompareTo(other.UpperBound);
        }

        /// <summary>
        /// Gets whether the two ranges overlap or touch, so that together they make one range.
        /// </summary>
        public bool IsContiguousWith(Range<T> other)
        {
            return Convert.ToInt64(other.LowerBound) <= Convert.ToInt64(UpperBound) + 1
                && Convert.ToInt64(LowerBound) <= Convert.ToInt64(other.UpperBound) + 1;
        }

        /// <summary>
        /// The range from the lower of the two lower bounds to the higher of the two upper bounds.
        /// </summary>
        public static Range<T> operator |(Range<T> a, Range<T> b)
        {
            return new Range<T>(a.LowerBound.CompareTo(b.LowerBound) <= 0 ? a.LowerBound : b.LowerBound,
                a.UpperBound.CompareTo(b.UpperBound) >= 0 ? a.UpperBound : b.UpperBound);
        }
    }
}
