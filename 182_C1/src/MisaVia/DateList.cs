/*
 * Keeps a sorted list of calendar dates without duplicates, with the time of day stripped on the
 * way in, so every lookup can use List.BinarySearch. Each mutating method raises the internal
 * ListChanged event. GetPreviousDate and GetNextDate find the nearest stored date strictly before
 * or after a given day, and return DateTime.MinValue or DateTime.MaxValue when there is none.
 */
using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
    public class DateList
    {
        internal event EventHandler ListChanged;
        List<DateTime> _items;

        void OnListChanged()
        {
            if (ListChanged != null)
                ListChanged(this, null);
        }
        public DateList()
        {
            _items = new List<DateTime>();
        }
        public void Add(DateTime item)
        {
            // Dropping the time means two times on the same day collapse into one entry.
            item = item.Date;
            int i = _items.BinarySearch(item);
            // A negative result is the bitwise complement of the insertion point, so ~i is the
            // slot that keeps the list sorted. A date already present raises no event.
            if (i < 0)
            {
                i = ~i;
                _items.Insert(i, item);
                OnListChanged();
            }
        }
        public void Clear()
        {
            _items.Clear();
            // Raises ListChanged even when the list was already empty.
            OnListChanged();
        }
        public void Remove(DateTime item)
        {
            _items.Remove(item.Date);
            // Raises the event whether or not the date was found.
            OnListChanged();
        }
        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            OnListChanged();
        }
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }
        /// <summary>
        /// Returns the backing list itself, not a copy. Add and the lookups depend on it staying
        /// sorted.
        /// </summary>
        public List<DateTime> Items
        {
            get
            {
                return _items;
            }
        }
        public bool Contains(DateTime item)
        {
            return _items.BinarySearch(item.Date) >= 0;
        }
        /// <summary>
        /// True if any of the days is present, and false for an empty array.
        /// </summary>
        public bool Contains(DateTime[] days)
        {
            foreach (DateTime day in days)
                if (Contains(day)) return true;
            return false;
        }
        public bool Contains(IList<DateTime> days)
        {
            foreach (DateTime day in days)
                if (Contains(day)) return true;
            return false;
        }
        public DateTime GetPreviousDate(DateTime item)
        {
            // After complementing, i is the first stored date on or after the given day. For
            // example, with days 3 and 7 stored, asking for day 7 gives i=1 and returns day 3,
            // while asking for day 3 gives i=0 and returns MinValue.
            int i = _items.BinarySearch(item.Date);
            if (i < 0) i = ~i;
            if (i == 0) return DateTime.MinValue;
            return _items[i - 1];
        }
        public DateTime GetNextDate(DateTime item)
        {
            // Searching from the following day excludes the day itself. With days 3 and 7 stored,
            // asking for day 3 searches for day 4, gets i=1 and returns day 7, while asking for
            // day 7 reaches Count and returns MaxValue.
            int i = _items.BinarySearch(item.Date.AddDays(1));
            if (i < 0) i = ~i;
            if (i == _items.Count) return DateTime.MaxValue;
            return _items[i];
        }
    }
}
