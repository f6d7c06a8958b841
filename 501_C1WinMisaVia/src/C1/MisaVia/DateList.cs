using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of individual dates. Dates are automatically sorted.
	/// </summary>
	public class DateList
	{
		/// <summary>
		/// Invariant: the list is sorted ascending and holds unique midnight dates. BinarySearch in
		/// every member depends on it.
		/// </summary>
		private List<DateTime> _items;

		internal event EventHandler ListChanged;
		private void OnListChanged()
		{
			if (ListChanged != null)
			{
				// The handler receives null instead of EventArgs.Empty.
				ListChanged(this, null);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DateList"/> class.
		/// </summary>
		public DateList()
		{
			_items = new List<DateTime>();
		}

		/// <summary>
		/// Adds a date to the collection.
		/// </summary>
		/// <param name="item">Date to add.</param>
		public void Add(DateTime item)
		{
			item = item.Date;
			// Dates already present are ignored and raise no ListChanged. For example, with [Jan
			// 1, Jan 5], adding Jan 3 makes BinarySearch return -2, and ~(-2) = 1 is the insertion
			// point that keeps the order.
			int index = _items.BinarySearch(item);
			if (index < 0)
			{
				index = ~index;
				_items.Insert(index, item);
				OnListChanged();
			}
		}

		/// <summary>
		/// Removes all dates from the collection.
		/// </summary>
		public void Clear()
		{
			_items.Clear();
			// ListChanged is raised even when the list was already empty.
			OnListChanged();
		}

		/// <summary>
		/// Removes specified date from the collection.
		/// </summary>
		/// <param name="item">Date to remove.</param>
		public void Remove(DateTime item)
		{
			_items.Remove(item.Date);
			OnListChanged();
		}

		/// <summary>
		/// Removes the collection item at the specified index.
		/// </summary>
		/// <param name="index">Index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			_items.RemoveAt(index);
			OnListChanged();
		}

		/// <summary>
		/// Gets the number of dates actually contained in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		/// <summary>
		/// Gets the underlying list of dates.
		/// </summary>
		public List<DateTime> Items
		{
			get
			{
				// This is the live list. Adding to it directly bypasses sorting, time stripping
				// and ListChanged.
				return _items;
			}
		}

		/// <summary>
		/// Determines whether a date is in the list.
		/// </summary>
		/// <param name="item">The date to locate in the list.</param>
		/// <returns>True if the specified date is found in the list.</returns>
		public bool Contains(DateTime item)
		{
			return _items.BinarySearch(item.Date) >= 0;
		}

		/// <summary>
		/// Determines whether any one of the dates is in the list.
		/// </summary>
		/// <param name="days">Array of dates to locate in the list.</param>
		/// <returns>True if one of the specified dates is found in the list.</returns>
		public bool Contains(DateTime[] days)
		{
			foreach (DateTime day in days)
			{
				if (Contains(day)) return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether any one of the dates is in the list.
		/// </summary>
		/// <param name="days">A list of dates to locate in the list.</param>
		/// <returns>True if one of the specified dates is found in the list.</returns>
		public bool Contains(IList<DateTime> days)
		{
			foreach (DateTime day in days)
			{
				if (Contains(day)) return true;
			}
			return false;
		}

		/// <summary>
		/// Retrieves the member of the collection occurring right before the specified date.
		/// </summary>
		/// <param name="item">Date whose predecessor is required.</param>
		/// <returns>Previous date in the collection.</returns>
		public DateTime GetPreviousDate(DateTime item)
		{
			int index = _items.BinarySearch(item.Date);
			if (index < 0)
			{
				index = ~index;
			}
			// Both an exact match and a miss leave index at the first element not earlier than the
			// date, so the element before it is strictly earlier. For example, with [Jan 1, Jan
			// 5], both Jan 5 and Jan 3 give Jan 1. If no date precedes, DateTime.MinValue is
			// returned.
			if (index == 0) 
				return DateTime.MinValue;
			return _items[index - 1];
		}

		/// <summary>
		/// Retrieves the member of the collection occurring right after the specified date.
		/// </summary>
		/// <param name="item">Date whose successor is required.</param>
		/// <returns>Next date in the collection.</returns>
		public DateTime GetNextDate(DateTime item)
		{
			// Searching from the following day excludes the date itself, so only strictly later
			// dates qualify. A date on the last representable day makes AddDays throw
			// ArgumentOutOfRangeException. If nothing follows, DateTime.MaxValue is returned.
			int index = _items.BinarySearch(item.Date.AddDays(1));
			if (index < 0)
			{
				index = ~index;
			}
			if (index == _items.Count)
				return DateTime.MaxValue;
			return _items[index];
		}
	}
}
