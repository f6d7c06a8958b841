using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Represents a sorted collection of dates. 
    /// </summary>
    public class DateList : ReentrantObservableCollection<DateTime>
    {
        /// <summary>
        /// This aliases the base Items storage, so BinarySearch runs directly on it. The cast works
        /// because Collection&lt;T&gt;'s parameterless constructor backs the collection with a
        /// List&lt;T&gt;.
        /// </summary>
        private List<DateTime> _items;

        /// <summary>
        /// Initializes a new instance of the DateList class.
        /// </summary>
        public DateList()
        {
            _items = (List<DateTime>)Items;
        }

        /// <summary>
        /// Adds an object to the end of the DateList.
        /// </summary>
        /// <param name="item">The date to add to the DateList.</param>
        public new void Add(DateTime item)
        {
            // This keeps the list sorted and free of duplicates. For a missing date, BinarySearch
            // returns the complement of the insertion point. For example, with {1,3} and adding 2
            // it returns ~1, so the date goes in at index 1. An existing date returns without
            // raising a notification.
            item = item.Date;
            int index = _items.BinarySearch(item);
            if (index < 0)
            {
                index = ~index;
            }
            else
            {
                // Item already exists
                return;
            }

            InsertItem(index, item);
        }

        /// <summary>
        /// Determines whether an element is in the DateList.
        /// </summary>
        /// <param name="item">The object to locate in the DateList.</param>
        /// <returns>true if item is found in the DateList; otherwise, false.</returns>
        public bool Contains(DateTime item)
        {
            // Only item's date part is searched for, so its time of day is ignored.
            return _items.BinarySearch(item.Date) >= 0;
        }

        internal bool IsFullWeek(DayOfWeek firstDayOfWeek)
        {
            // Must contain 7 values
            int count = Count;
            // Count must be a multiple of 7: 14 passes, 10 fails; an empty list is not a full week.
            if (count == 0 || count % 7 != 0)
            {
                return false;
            }

            // First value must be the first day of week
            if (this[0].DayOfWeek != firstDayOfWeek)
            {
                return false;
            }
            return true;
        }
    }
}
