using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
    /// <summary>
    /// Class that implements a sorted list of dates without taking into account time information (only counts the date part of DateTime).
    /// </summary>
    public class DateList
    {
        #region private data
        /// <summary>
        /// Kept in ascending order with no duplicates and no time parts. Every BinarySearch in this
        /// class depends on that.
        /// </summary>
        private List<DateTime> _days;
        private EventHandler _listChanged;
        #endregion private data

        #region events
        internal event EventHandler ListChanged
        {
            add
            {
                _listChanged = (EventHandler)System.Delegate.Combine(_listChanged, value);
            }
            remove
            {
                _listChanged = (EventHandler)System.Delegate.Remove(_listChanged, value);
            }
        }
        private void OnListChanged()
        {
            // The sender is this list and the event args are null, so handlers must not read them.
            if (_listChanged != null)
                _listChanged(this, null);
        }
        #endregion events

        #region ctors
        /// <summary>
        /// Initializes a new instance of the DateList class that is empty and has the default initial capacity.
        /// </summary>
        public DateList()
        {
            _days = new List<DateTime>();
        }
        #endregion ctors

        #region public members
        /// <summary>
        /// Adds the specified day to the sorted list.
        /// </summary>
        /// <param name="item">The DateTime value to add to the list. It should not be an empty DateTime.</param>
        public void Add(DateTime item)
        {
            // The time part is dropped, so 10:30 and 18:00 on the same day map to one entry.
            item = item.Date; //remove time part from item

            // A negative result means the day is absent, and its complement is the insertion point
            // that keeps the order. For example, -3 gives index 2, just before the current third
            // entry.
            int index = _days.BinarySearch(item);
            if (index < 0)
            {
                index = ~index;
                _days.Insert(index, item);
                // Raised only when a day is actually inserted. Adding a day that is already
                // present raises nothing.
                OnListChanged();
            }
        }
        /// <summary>
        /// Removes all elements from the sorted list.
        /// </summary>
        public void Clear()
        {
            _days.Clear();
            // Raised even when the list was already empty.
            OnListChanged();
        }
        /// <summary>
        /// Removes the specified day from the sorted list.
        /// </summary>
        /// <param name="item">The specified day</param>
        public void Remove(DateTime item)
        {
            // Only the date part is matched, so any time on that day removes the entry.
            _days.Remove(item.Date);
            OnListChanged();
        }
        /// <summary>
        /// Removes the day that had the specified position in the sorted list.
        /// </summary>
        /// <param name="index">The specified position</param>
        public void RemoveAt(int index)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException before the event is
            // raised.
            _days.RemoveAt(index);
            OnListChanged();
        }
        /// <summary>
        /// Gets the number of days in the list.
        /// </summary>
        public int Count
        {
            get 
            {
                return _days.Count;
            }
        }
        /// <summary>
        /// Gets the read only reference to the internal array which stores days that belong to this collection.
        /// </summary>
        public List<DateTime> Items
        {
            // This is the live list. Code that changes it directly must keep it sorted, date-only
            // and without duplicates, and no ListChanged is raised for such changes.
            get
            {
                return _days;
            }
        }
        /// <summary>
        /// Determines whether an element is in the DateList.
        /// </summary>
        /// <param name="item">The object to locate in the DateList.</param>
        /// <returns>true if item is found in the DateList; otherwise, false.</returns>
        public bool Contains(DateTime item)
        {
            return _days.BinarySearch(item.Date) >= 0;
        }
        /// <summary>
        /// Determines whether any date from an array is in this collection.
        /// </summary>
        /// <param name="days">Array of DateTime objects</param>
        /// <returns>true if at least one date in the array is found in the DateList; otherwise, false</returns>
        public bool Contains(DateTime[] days)
        {
            // An empty array gives false.
            for (int i = 0; i < days.Length; i++)
            {
                if (_days.BinarySearch(days[i].Date) >= 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether any date from an enumerable is in this collection.
        /// </summary>
        /// <param name="days">Enumerable of DateTime objects</param>
        /// <returns>true if at least one date in the enumerable is found in the DateList; otherwise, false</returns>
        public bool Contains(IList<DateTime> days)
        {
            foreach (DateTime d in days)
            {
                if (_days.BinarySearch(d.Date) >= 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the date immediately preceding the specified one, or DateTime.MinValue if none exists.
        /// </summary>
        /// <param name="item">The specified date</param>
        /// <returns>The date immediately preceding the specified one, or DateTime.MinValue if none exists</returns>
        public DateTime GetPreviousDate(DateTime item)
        {
            // With {1, 5, 9}: item 5 is found at index 1 and gives 1, while item 6 has insertion
            // point 2 and gives 5.
            int index = _days.BinarySearch(item.Date);
            if (index < 0)
            {
                //the item is not in the list
                index = ~index; //since _days.BinarySearch returned a bitwise complement of an item before which the given one should be inserted 
            }

            if (index == 0)
            {
                //the item is not found and should be inserted as the 1st element in the list (or the item is the 1st and preceding does not exist)
                return DateTime.MinValue;
            }

            return _days[index - 1];
        }
        /// <summary>
        /// Returns the date immediately following the specified one, or DateTime.MaxValue if none exists.
        /// </summary>
        /// <param name="item">The specified date</param>
        /// <returns>The date immediately following the specified one, or DateTime.MaxValue if none exists</returns>
        public DateTime GetNextDate(DateTime item)
        {
            // Searching for the next day makes the match or the insertion point the first entry
            // after item. With {1, 5, 9}, item 5 searches 6 and gives 9. The last representable
            // day throws here.
            int index = _days.BinarySearch(item.Date.AddDays(1));
            if (index < 0)
            {
                //the item is not in the list
                index = ~index; //since _days.BinarySearch returned a bitwise complement of an item before which the given one should be inserted 
            }

            if (index == _days.Count)
            {
                //the item is not found and should be inserted as the last element in the list (or the item is the last and following does not exist)
                return DateTime.MaxValue;
            }

            return _days[index];
        }
        #endregion public members
    }
}
