using System.Globalization;
using System;
using Windows.Foundation;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Slot that corressponds to a particular week number.
  /// </summary>
  public class WeekNumberSlot
  {
    internal WeekNumberSlot(DateTime date, C1Calendar owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");

      Calendar = owner;
      Date = date;

      var id = owner.Culture;
      // The week rule comes from the culture, but the first day of week comes from the calendar's
      // own setting.
      WeekNumber = id.Calendar.GetWeekOfYear(date, id.DateTimeFormat.CalendarWeekRule, owner.FirstDayOfWeek);
      /*
         * Workaround for GetWeekOfYear algorithm, when CalendarWeekRule is FirstDay, 
         * and the first day of year if first day of week, this algorithm will return 53, while actually that week is week 1
         * I.e: year 2012 started at Sunday, and the first day of week is Sunday, so the first 7 days of year 2012, must be week 1,
         * but actually it's week 53.       
         */
      if (WeekNumber > 52 &&
        date < DateTime.MaxValue.AddDays(-7) &&
        id.Calendar.GetWeekOfYear(date.AddDays(7), id.DateTimeFormat.CalendarWeekRule, owner.FirstDayOfWeek) == 2)
        WeekNumber = 1;
    }

    /// <summary>
    /// Gets the date represented by this slot.
    /// </summary>
    public DateTime Date { get; private set; }

    /// <summary>
    /// Gets the week number represented by this slot.
    /// </summary>
    public int WeekNumber { get; private set; }

    /// <summary>
    /// Gets the associated <see cref="C1Calendar"/> control.
    /// </summary>
    public C1Calendar Calendar { get; private set; }

    /// <inheritdoc/>
    public override string ToString()
    {
      return WeekNumber.ToString();
    }
  }
}
