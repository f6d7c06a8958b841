/*
 * Describes each cell the calendar panels lay out: a base holding the owning control and a grid
 * position, plus variants for a day, a weekday label, a month, a year and a view header. Every
 * state (enabled, selected, highlighted, today) and every brush or font is computed on each read
 * from the control's current properties, so the infos hold only their identifying fields. Equals
 * and GetHashCode compare those identifying fields and ignore Row, Column and the control, so
 * infos for the same content compare equal wherever they sit.
 */
namespace C1.UWP.Calendar
{
  using System;
  using System.Linq;
  using Windows.Foundation;
  using Windows.UI.Xaml;
  using Windows.UI.Xaml.Media;
  using C1.UWP.Core;

  partial class C1Calendar
  {
    #region ** panels info

    #region ** base slot info
    public abstract class CalendarSlotInfo
    {
      internal CalendarSlotInfo(C1Calendar calendar)
      {
        this.Calendar = calendar;
      }

      internal C1Calendar Calendar { get; private set; }

      /// <summary>
      /// Row and Column are set by the control's slot generators and may be negative or beyond the
      /// visible grid, which places a cell on a neighbouring page that is shown by translating the
      /// panel.
      /// </summary>
      internal int Row { get; set; }

      internal int Column { get; set; }

      /// <summary>
      /// The base default treats a slot as tappable; OnTapped ignores any slot whose IsEnabled is
      /// false.
      /// </summary>
      internal virtual bool IsEnabled { get { return true; } }
    }
    #endregion

    #region ** day of week slot info
    /// <summary>
    /// Inherits Year, Month, IsEnabled and IsHighlighted from the month slot; the generators set
    /// Year and Month to the displayed month, and only the brushes are overridden.
    /// </summary>
    public class CalendarDayOfWeekSlotInfo : CalendarMonthSlotInfo
    {
      internal CalendarDayOfWeekSlotInfo(C1Calendar calendar)
        : base(calendar)
      {
      }

      internal DayOfWeek DayOfWeek { get; set; }

      internal override Brush Background
      {
        // Falls back to a transparent brush when DayOfWeekBackground is unset, and unlike a month
        // slot never switches to the selection background.
        get { return this.Calendar.DayOfWeekBackground ?? ColorEx.Transparent; }
      }

      internal override Brush Foreground
      {
        get { return this.Calendar.DayOfWeekForeground ?? this.Calendar.Foreground; }
      }

      internal C1Font Font
      {
        get { return this.Calendar._actualDayOfWeekFont; }
      }

      public override bool Equals(object obj)
      {
        var other = obj as CalendarDayOfWeekSlotInfo;
        // base.Equals also requires the same Year and Month, so the same weekday generated for
        // another displayed month counts as a different slot.
        return base.Equals(obj) && other != null && other.DayOfWeek == this.DayOfWeek;
      }

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ this.DayOfWeek.GetHashCode();
      }
    }
    #endregion

    #region ** day slot info
    public class CalendarDaySlotInfo : CalendarSlotInfo
    {
      internal CalendarDaySlotInfo(C1Calendar calendar)
        : base(calendar)
      {
      }

      internal DateTime Date { get; set; }

      internal bool IsAdjacent { get; set; }

      /// <summary>
      /// Generators give Date at midnight and ActualSelectedDates strips times, so this compares by
      /// day; each read builds a fresh array from SelectedDates.
      /// </summary>
      internal bool IsSelected { get { return this.Calendar.ActualSelectedDates.Contains(this.Date); } }

      internal bool IsToday { get { return this.Date == DateTime.Today; } }

      internal override bool IsEnabled
      {
        // Inclusive on both ends; ActualMinDate and ActualMaxDate are already reduced to their
        // date parts.
        get { return this.Date >= this.Calendar.ActualMinDate && this.Date <= this.Calendar.ActualMaxDate; }
      }

      internal Brush Background
      {
        get
        {
          // Selection wins over today, and today is painted only when TodayBackground is set; any
          // other day is transparent.
          return this.IsSelected ? this.Calendar.SelectionBackground : ((this.IsToday && this.Calendar.TodayBackground != null) ? this.Calendar.TodayBackground : ColorEx.Transparent);
        }
      }

      internal Brush Foreground
      {
        get
        {
          // Precedence: selection (only if SelectionForeground is set), then disabled, then
          // adjacent, then today (only if TodayForeground is set), then the control's Foreground.
          // A disabled adjacent day therefore gets DisabledBrush.
          return (this.IsSelected && this.Calendar.SelectionForeground != null) ? this.Calendar.SelectionForeground : (this.IsEnabled ? (this.IsAdjacent ? this.Calendar.AdjacentDayForeground : ((this.IsToday && this.Calendar.TodayForeground != null) ? this.Calendar.TodayForeground : this.Calendar.Foreground)) : this.Calendar.DisabledBrush);
        }
      }

      internal C1Font Font
      {
        get { return this.IsToday ? this.Calendar._actualTodayFont : this.Calendar._defaultFont; }
      }

      public override bool Equals(object obj)
      {
        var other = obj as CalendarDaySlotInfo;
        // IsAdjacent is part of identity because a date can appear in one generated month grid as
        // an in-month day and in a neighbouring grid as an adjacent day.
        return other != null && other.Date == this.Date && other.IsAdjacent == this.IsAdjacent;
      }

      public override int GetHashCode()
      {
        return this.Date.GetHashCode() ^ this.IsAdjacent.GetHashCode();
      }
    }
    #endregion

    #region ** month slot info
    public class CalendarMonthSlotInfo : CalendarSlotInfo
    {
      internal CalendarMonthSlotInfo(C1Calendar calendar)
        : base(calendar)
      {
      }

      internal int Year { get; set; }

      internal int Month { get; set; }

      internal bool IsHighlighted
      {
        // Highlights the month equal to PreviousDisplayDate, the date last recorded while in Month
        // mode.
        get { return this.Calendar.PreviousDisplayDate.Year == this.Year && this.Calendar.PreviousDisplayDate.Month == this.Month; }
      }

      internal override bool IsEnabled
      {
        get
        {
          // Compares first days of months, so a MinDate in the middle of a month still enables
          // that whole month.
          var value = new DateTime(this.Year, this.Month, 1);
          return value >= this.Calendar.ActualMinDate.GetFirstDayOfMonth() && value <= this.Calendar.ActualMaxDate.GetFirstDayOfMonth();
        }
      }

      internal virtual Brush Background
      {
        get { return this.IsHighlighted ? this.Calendar.SelectionBackground : ColorEx.Transparent; }
      }

      internal virtual Brush Foreground
      {
        // Same precedence as a day: highlight brush if set, then disabled, then the control's
        // Foreground.
        get { return (this.IsHighlighted && this.Calendar.SelectionForeground != null) ? this.Calendar.SelectionForeground : (this.IsEnabled ? this.Calendar.Foreground : this.Calendar.DisabledBrush); }
      }

      public override bool Equals(object obj)
      {
        var other = obj as CalendarMonthSlotInfo;
        return other != null && other.Year == this.Year && other.Month == this.Month;
      }

      public override int GetHashCode()
      {
        return this.Year.GetHashCode() ^ this.Month.GetHashCode();
      }
    }
    #endregion

    #region ** year slot info
    public class CalendarYearSlotInfo : CalendarSlotInfo
    {
      internal CalendarYearSlotInfo(C1Calendar calendar)
        : base(calendar)
      {
      }

      internal int Year { get; set; }

      /// <summary>
      /// Set by the year generators: false for the filler years around the ten years of a decade
      /// block, which are drawn with AdjacentDayForeground.
      /// </summary>
      internal bool IsInDecade { get; set; }

      internal bool IsHighlighted
      {
        get { return this.Calendar.PreviousDisplayDate.Year == this.Year; }
      }

      internal override bool IsEnabled
      {
        get
        {
          // Compares by year only, so a year containing MinDate or MaxDate stays enabled.
          return (this.Year >= this.Calendar.ActualMinDate.Year) && (this.Year <= this.Calendar.ActualMaxDate.Year);
        }
      }

      internal Brush Background
      {
        get { return this.IsHighlighted ? this.Calendar.SelectionBackground : ColorEx.Transparent; }
      }

      internal Brush Foreground
      {
        get
        {
          return (this.IsHighlighted && this.Calendar.SelectionForeground != null) ? this.Calendar.SelectionForeground : (this.IsEnabled ? (this.IsInDecade ? this.Calendar.Foreground : this.Calendar.AdjacentDayForeground) : this.Calendar.DisabledBrush);
        }
      }

      public override bool Equals(object obj)
      {
        var other = obj as CalendarYearSlotInfo;
        // IsInDecade is included because horizontal paging emits overlapping year blocks in which
        // the same year can be inside one decade and filler in another.
        return other != null && other.Year == this.Year && other.IsInDecade == this.IsInDecade;
      }

      public override int GetHashCode()
      {
        return this.Year.GetHashCode() ^ this.IsInDecade.GetHashCode();
      }
    }
    #endregion

    #region ** header slot info
    public class CalendarHeaderSlotInfo : CalendarSlotInfo
    {
      internal CalendarHeaderSlotInfo(C1Calendar calendar)
        : base(calendar)
      {
      }

      internal DateTime Date { get; set; }

      internal Brush Foreground
      {
        // Uses HeaderForeground when set, otherwise the control's Foreground.
        get { return this.Calendar.HeaderForeground ?? this.Calendar.Foreground; }
      }

      public override bool Equals(object obj)
      {
        var other = obj as CalendarHeaderSlotInfo;
        return other != null && other.Date == this.Date;
      }

      public override int GetHashCode()
      {
        return this.Date.GetHashCode();
      }
    }
    #endregion

    #endregion
  }
}
