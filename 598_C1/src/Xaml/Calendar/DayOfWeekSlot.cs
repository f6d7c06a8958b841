using System.Linq;
using System.Globalization;
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Slot correspond to the day of the week.
  /// </summary>
  public class DayOfWeekSlot
  {
    internal DayOfWeekSlot(DayOfWeek dayOfWeek, C1Calendar owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");

      DayOfWeek = dayOfWeek;
      this.Calendar = owner;
    }
    /// <summary>
    /// Gets the day of week.
    /// </summary>
    public DayOfWeek DayOfWeek { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this day is weekend.
    /// </summary>
    public bool IsWeekend
    {
      // Any day missing from WorkDays counts as weekend, so an empty collection marks all seven
      // days.
      get { return !Calendar.WorkDays.Contains(DayOfWeek); }
    }

    /// <summary>
    /// Gets the associated <see cref="C1Calendar"/> control.
    /// </summary>
    public C1Calendar Calendar { get; private set; }

    /// <inheritdoc/>
    public override string ToString()
    {
      // "dddd" gives the full name and "ddd" the abbreviated one; any other format falls back to
      // the shortest names, indexed by DayOfWeek (Sunday = 0).
      if ("dddd".Equals(Calendar.DayOfWeekFormat))
      {
        return Calendar.Culture.DateTimeFormat.GetDayName(DayOfWeek);
      }
      else if ("ddd".Equals(Calendar.DayOfWeekFormat))
      {
        return Calendar.Culture.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek);
      }
      else
      {
        return Calendar.Culture.DateTimeFormat.ShortestDayNames[(int)DayOfWeek];
      }
    }
  }
}
