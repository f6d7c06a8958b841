using System.Collections;
using System.Collections.Generic;
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Slot that corressponds to a particular day in the Calnedar.
  /// </summary>
  public class DaySlot : DependencyObject
  {
    /// <summary>
    /// The Tag <see cref="DependencyProperty"/>.
    /// </summary>
    public static readonly DependencyProperty TagProperty =
          DependencyProperty.Register("Tag", typeof(object), typeof(DaySlot), new PropertyMetadata(null));

    /// <summary>
    /// The DataSource <see cref="DependencyProperty"/>.
    /// </summary>
    public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IList), typeof(DaySlot), new PropertyMetadata(null));

    /// <summary>
    /// Gets a value associated with the slot.
    /// </summary>
    public object Tag
    {
      get { return GetValue(TagProperty); }
      set { SetValue(TagProperty, value); }
    }

    /// <summary>
    /// Gets a data source that correspond to this slot.
    /// </summary>
    public IList DataSource
    {
      get { return (IList)GetValue(DataSourceProperty); }
      set
      {
        SetValue(DataSourceProperty, value);
      }
    }

    /// <summary>
    /// IsToday and IsAdjacent are fixed when the slot is built; a slot made before midnight keeps
    /// its old today flag. A slot is adjacent when its month differs from the display month.
    /// </summary>
    internal DaySlot(DateTime date, C1Calendar owner, C1CalendarViewModel view)
    {
      IsEnabled = true;
      Date = date;
      DayOfWeek = date.DayOfWeek;
      Calendar = owner;
      IsToday = date == DateTime.Today;
      IsAdjacent = date.Month != (view as C1CalendarViewModel).DisplayDate.Month;
    }
    /// <summary>
    /// Gets the date this slot represents.
    /// </summary>
    public DateTime Date { get; private set; }

    /// <summary>
    /// Gets the day of week this slot represents.
    /// </summary>
    public DayOfWeek DayOfWeek { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this slot is a weekend day.
    /// </summary>
    public bool IsWeekend
    {
      // Computed on each read from the owner's working-day rules, so it follows changes to those
      // rules without rebuilding the slot.
      get { return !Calendar.IsWorkingDay(Date); }
    }

    /// <summary>
    /// Gets a value indicating whether this slot is in the previous or next month.
    /// </summary>
    public bool IsAdjacent { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this slot is today.
    /// </summary>
    public bool IsToday { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this slot is selected.
    /// </summary>
    /// <remarks>
    /// This is a dependency property and can be used to bind nested controls.
    /// </remarks>
    public bool IsSelected
    {
      get { return (bool)GetValue(IsSelectedProperty); }
      internal set { this.SetValue(IsSelectedProperty, value); }
    }

    /// <summary>
    /// Gets a value indicating whether this slot is bolded.
    /// </summary>
    public bool IsBolded { get; internal set; }

    /// <summary>
    /// The IsSelected <see cref="DependencyProperty"/>.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
          DependencyProperty.Register("IsSelected", typeof(bool), typeof(DaySlot), new PropertyMetadata(false));

    /// <summary>
    /// Gets a value indicating whether this slot is enabled.
    /// </summary>
    public bool IsEnabled { get; internal set; }

    /// <summary>
    /// Gets the associated <see cref="C1Calendar"/> control.
    /// </summary>
    public C1Calendar Calendar { get; private set; }

    internal void Update(bool isSelected, bool isBolded, bool isEnabled)
    {
      this.IsSelected = isSelected;
      // DataSource is only refreshed when the bolded state flips; a bolded date's list is re-read
      // only after it was un-bolded in between.
      if (this.IsBolded != isBolded)
      {
        this.IsBolded = isBolded;
        // A bolded date with no entry in the owner's map gets a null DataSource.
        DataSource = (isBolded && Calendar._boldedDates.ContainsKey(Date)) ? Calendar._boldedDates[Date] : null;
      }
      this.IsEnabled = isEnabled;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      // The "%" prefix makes "d" a custom day-of-month pattern rather than the short-date standard
      // format.
      return Date.ToString("%d");
    }
  }
}
