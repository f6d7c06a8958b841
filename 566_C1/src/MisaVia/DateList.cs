#region ** imports

using System;
using System.Collections.Generic;

#endregion

namespace C1.MisaVia
{
  /// <summary>
  /// Keeps distinct days in ascending order with the time of day stripped, so BinarySearch can find
  /// each day.
  /// </summary>
  public class DateList
  {
    #region ** fields

    private List<DateTime> _items;

    #endregion

    #region ** events

    /// <summary>
    /// Raised after every Add that inserts a day, and after every Clear, Remove and RemoveAt.
    /// </summary>
    internal event EventHandler ListChanged;
    #endregion

    #region ** event methods

    private void OnListChanged()
    {
      if (ListChanged != null)
      {
        ListChanged(this, null);
      }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="DateList"/> class.
    /// </summary>
    public DateList()
    {
      _items = new List<DateTime>();
    }

    public void Add(DateTime item)
    {
      // Storing only the date part keeps 9:00 and 17:00 on the same day as one entry.
      item = item.Date;
      int index = _items.BinarySearch(item);
      if (index < 0)
      {
        // A negative result is the bitwise complement of the insertion point, so inserting there
        // keeps the order. An existing day is ignored and raises no event.
        index = ~index;
        _items.Insert(index, item);
        OnListChanged();
      }
    }

    public void Clear()
    {
      _items.Clear();
      // The event is raised even when the list was already empty.
      OnListChanged();
    }

    public void Remove(DateTime item)
    {
      _items.Remove(item.Date);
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
    /// This is the live internal list; only Add keeps its order and distinctness.
    /// </summary>
    public List<DateTime> Items
    {
      get
      {
        return _items;
      }
    }

    /// <summary>
    /// Determines whether a given element is in the DateList.
    /// </summary>
    /// <param name="item"> <see cref="DateTime"/> day.</param>
    /// <returns>true - if element is in the DateList.</returns>
    public bool Contains(DateTime item)
    {
      return _items.BinarySearch(item.Date) >= 0;
    }

    /// <summary>
    /// Determines whether we have any given elements in the DateList.
    /// </summary>
    /// <param name="days"> <see cref="DateTime"/> array.</param>
    /// <returns>true - if we have any element in the DateList.</returns>
    public bool Contains(DateTime[] days)
    {
      foreach (var day in days)
      {
        if (Contains(day))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Determines whether we have any given elements in the DateList.
    /// </summary>
    /// <param name="days"> <see cref="DateTime"/> list.</param>
    /// <returns>true - if we have any element in the DateList.</returns>
    public bool Contains(IList<DateTime> days)
    {
      foreach (var day in days)
      {
        if (Contains(day))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets the previous day compared to the given day.
    /// </summary>
    /// <param name="item">Given day.</param>
    /// <returns>Previous day from the given.</returns>
    public DateTime GetPreviousDate(DateTime item)
    {
      // For items [Mar 1, Mar 5]: Mar 5 finds index 1 and gives Mar 1; Mar 3 gives insertion point
      // 1 and Mar 1; anything before Mar 1 gives DateTime.MinValue.
      int index = _items.BinarySearch(item.Date);
      if (index < 0)
      {
        index = ~index;
      }

      if (index == 0)
      {
        return DateTime.MinValue;
      }

      return _items[index - 1];
    }

    /// <summary>
    /// Returns the first stored day strictly after the day of item, or DateTime.MaxValue if there
    /// is none.
    /// </summary>
    public DateTime GetNextDate(DateTime item)
    {
      // Searching from the following day skips an exact match. With [Mar 1, Mar 5], Mar 1 gives
      // Mar 5. AddDays throws ArgumentOutOfRangeException on the last representable day.
      int index = _items.BinarySearch(item.Date.AddDays(1));
      if (index < 0)
      {
        index = ~index;
      }

      if (index == _items.Count)
      {
        return DateTime.MaxValue;
      }
      return _items[index];
    }
  }
}
