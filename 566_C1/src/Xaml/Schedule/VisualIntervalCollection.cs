/*
 * Keeps visual intervals ordered by start time and finds them by position, by a single moment or
 * by a time range. Time lookups first reject moments outside the span from the first interval's
 * start to the last interval's end. They then binary-search with a comparer that matches an
 * interval when it contains the moment. The range lookup turns not-found results, which are
 * bitwise complements of insertion points, into the nearest indexes inside the range. These
 * searches need the intervals to be sorted and not to overlap.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Calendar;


namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the collection of <see cref="VisualInterval"/> objects.
    /// </summary>
    /// <remarks>
    /// The items of this collection can be changed from outside this type.
    /// In GUI scenario only the contents of the MisaViad internals can change the contents of this collection.
    /// </remarks>
    public class VisualIntervalCollection : DeferrableObservableCollection<VisualInterval>
    {
        #region Properties

        /// <summary>
        /// Getting an item with the specified index.
        /// </summary>
        public VisualInterval this[int index]
        {
            get
            {
                // An index at or beyond Count returns null instead of throwing.
                return index < Count ? base[index] : null;
            }
        }

        /// <summary>
        /// Getting an item with the specified time.
        /// </summary>
        public VisualInterval this[DateTime time]
        {
            get
            {
                if (Count > 0)
                {
                    DateTime start = this[0].StartTime;
                    DateTime end = this[Count - 1].EndTime;
                    // The end is exclusive, which matches ContainsTime on VisualInterval.
                    if (time >= start && time < end)
                    {
                        // A negative result means the moment falls in a gap between intervals, so
                        // null is returned.
                        int index = InternalBinarySearch(Items, time);
                        if (index >= 0)
                            return this[index];
                    }
                }
                return null;
            }
        }

        /// <summary>
        ///  Getting inern list of intervals with the specified constrains.
        /// </summary>
        internal List<VisualInterval> this[DateTime start, DateTime end]
        {
            get
            {
                List<VisualInterval> items = new List<VisualInterval>();
                if (Count > 0)
                {
                    // Equal bounds fall back to the single-moment lookup, which can add null to
                    // the list when no interval contains that moment.
                    if (end == start)
                    {
                        items.Add(this[start]);
                    }
                    else
                    {
                        // Reversed bounds are swapped, so callers may pass them in either order.
                        if (end < start)
                        {
                            var temp = end;
                            end = start;
                            start = temp;
                        }
                        // Subtracting a second makes end exclusive. For intervals 9:00-10:00 and
                        // 10:00-11:00, the range 9:00 to 10:00 searches up to 9:59:59 and returns
                        // only the first interval.
                        end = end.AddSeconds(-1);

                        DateTime firstStart = this[0].StartTime;
                        DateTime lastEnd = this[Count - 1].EndTime;
                        if (start < lastEnd && end >= firstStart)
                        {
                            int startIndex = InternalBinarySearch(Items, start);
                            if (startIndex < 0)
                            {
                                // The complement gives the first interval starting after start; if
                                // that is past the last interval, nothing lies in range.
                                startIndex = ~startIndex;
                                if (startIndex >= Count)
                                    return items;
                            }
                            int endIndex = InternalBinarySearch(Items, end);
                            if (endIndex < 0)
                            {
                                // When end falls in a gap, step back to the interval before it;
                                // when end lies past every interval, the last index is used.
                                endIndex = ~endIndex;
                                if (endIndex >= Count)
                                {
                                    endIndex = Count - 1;
                                }
                                else
                                {
                                    endIndex--;
                                    if (endIndex < 0)
                                        return items;
                                }
                            }

                            for (int locIndex = startIndex; locIndex <= endIndex; locIndex++)
                            {
                                items.Add(this[locIndex]);
                            }
                        }
                    }
                }
                return items;
            }
        }
        #endregion Properties

        #region Implementation

        /// <summary>
        /// Returns the index of the interval containing value, or the complement of the insertion
        /// point when none contains it.
        /// </summary>
        internal static int InternalBinarySearch(IList<VisualInterval> list, DateTime value)
        {
            int lo = 0;
            int hi = list.Count - 1;
            while (lo <= hi)
            {
                int i = lo + ((hi - lo) >> 1);
                int order = Compare(list[i], value);
                if (order == 0)
                    return i;
                if (order < 0)
                    lo = i + 1;
                else
                    hi = i - 1;
            }
            return ~lo;
        }

        /// <summary>
        /// Returns -1 when the interval lies wholly before value, 1 when it lies after, and 0 when
        /// it contains value; a null entry counts as before.
        /// </summary>
        internal static int Compare(VisualInterval x, DateTime value)
        {
            if (x == null)
                return -1;
            // "Interval is correct if it contains the time" : <x.StartTime <= value && value < x.EndTime>
            return value >= x.EndTime ? -1 : ((value < x.StartTime) ? 1 : 0);
        }

        #endregion Implementation
    }
}
