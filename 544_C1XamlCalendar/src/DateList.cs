namespace C1.Xaml.Calendar
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class based on <see cref="ReentrantObservableCollection{T}"/>,
    /// contents <see cref="DateTime"/> items and handles <see cref="Add(DateTime)">Add</see>
    /// method to keep added dates sorted.
    /// </summary>
    public class DateList : ReentrantObservableCollection<DateTime>
    {
        private List<DateTime> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateList"/> class.
        /// </summary>
        public DateList()
        {
            // Collection<T> wraps a List<T> by default. The cast depends on that, and binary
            // search runs on that list directly.
            _items = (List<DateTime>)this.Items;
        }

        /// <summary>
        /// Adds an item to the collection. This method keeps collection sorted.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(DateTime item)
        {
            item = item.Date;
            var index = _items.BinarySearch(item);
            if (index < 0)
            {
                // A miss returns the complement of the insertion point. In [1, 3], searching for 2
                // gives ~1, which becomes index 1. Equal dates are never added twice.
                index = ~index;
            }
            else
            {
                return;
            }

            this.InsertItem(index, item);
        }

        public bool Contains(DateTime item)
        {
            // Searches for the midnight value of item, the form in which Add stores each date.
            return _items.BinarySearch(item.Date) >= 0;
        }

        internal bool IsFullWeek(DayOfWeek firstDayOfWeek)
        {
            // An empty list is not a full week.
            if (this.Count == 0 || this.Count % 7 != 0)
            {
                return false;
            }

            if (this[0].DayOfWeek != firstDayOfWeek)
            {
                return false;
            }

            return true;
        }
    }
}
