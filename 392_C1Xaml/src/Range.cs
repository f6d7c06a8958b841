// Written for the build from its caller (C1OrderedSet, which keeps a set of integers as sorted ranges): a closed range
// [LowerBound, UpperBound] of comparable values.
using System;
using System.Collections.Generic;

namespace C1.Xaml
{
    internal class Range<T> : IComparable<Range<T>> where T : IComparable<T>
    {
        public Range(T lowerBound, T upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public T LowerBound { get; private set; }

        public T UpperBound { get; private set; }

        /// <summary>
        /// The number of whole values in the range, bounds included ([3..5] holds 3).
        /// </summary>
        public int Length
        {
            get { return Convert.ToInt32(UpperBound) - Convert.ToInt32(LowerBound) + 1; }
        }

        /// <summary>
        /// Whether the two ranges overlap or share a bound, so that their union is one range.
        /// </summary>
        public bool IsContiguousWith(Range<T> other)
        {
            return LowerBound.CompareTo(other.UpperBound) <= 0 && other.LowerBound.CompareTo(UpperBound) <= 0;
        }

        /// <summary>
        /// The range that spans both.
        /// </summary>
        public static Range<T> operator |(Range<T> a, Range<T> b)
        {
            return new Range<T>(
                a.LowerBound.CompareTo(b.LowerBound) <= 0 ? a.LowerBound : b.LowerBound,
                a.UpperBound.CompareTo(b.UpperBound) >= 0 ? a.UpperBound : b.UpperBound);
        }

        /// <summary>
        /// The parts of this range that other does not cover (none, one or two ranges); next and previous step a value
        /// by one.
        /// </summary>
        public IEnumerable<Range<T>> Substract(Range<T> other, Func<T, T> next, Func<T, T> previous)
        {
            if (!IsContiguousWith(other))
            {
                yield return this;
                yield break;
            }
            if (LowerBound.CompareTo(other.LowerBound) < 0)
                yield return new Range<T>(LowerBound, previous(other.LowerBound));
            if (UpperBound.CompareTo(other.UpperBound) > 0)
                yield return new Range<T>(next(other.UpperBound), UpperBound);
        }

        /// <summary>
        /// Orders by lower bound, then by upper bound.
        /// </summary>
        public int CompareTo(Range<T> other)
        {
            int c = LowerBound.CompareTo(other.LowerBound);
            return c != 0 ? c : UpperBound.CompareTo(other.UpperBound);
        }

        public override string ToString()
        {
            return "[" + LowerBound + ".." + UpperBound + "]";
        }
    }
}
