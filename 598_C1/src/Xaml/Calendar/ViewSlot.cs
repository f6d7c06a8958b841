using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Calendar
{
  /// <summary>
  /// Slot correspond to the particular date that can be presented as day (in non-compact mode), month or year.
  /// </summary>
  public class ViewSlot : DependencyObject
  {
    /// <summary>
    /// The view model argument is not used; IsAdjacent and IsToday are set later through their
    /// internal setters.
    /// </summary>
    internal ViewSlot(DateTime date, C1Calendar owner, C1CalendarViewModel view)
    {
      IsEnabled = true;
      Date = date;
      Calendar = owner;
    }

    /// <summary>
    /// Gets the date this slot represents.
    /// </summary>
    public DateTime Date { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this slot is in the previous or next.
    /// </summary>
    public bool IsAdjacent { get; internal set; }

    /// <summary>
    /// Gets a value indicating whether this slot is today.
    /// </summary>
    public bool IsToday { get; internal set; }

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
    /// The IsSelected <see cref="DependencyProperty"/>.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
          DependencyProperty.Register("IsSelected", typeof(bool), typeof(ViewSlot), new PropertyMetadata(false));

    /// <summary>
    /// Gets a value indicating whether this slot is enabled.
    /// </summary>
    public bool IsEnabled { get; internal set; }

    /// <summary>
    /// Gets the associated <see cref="C1Calendar"/>.
    /// </summary>
    public C1Calendar Calendar { get; private set; }

    internal void Update(bool isSelected, bool isEnabled)
    {
      this.IsSelected = isSelected;
      this.IsEnabled = isEnabled;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      // Year mode lists months, so the slot shows the abbreviated month name; any other mode shows
      // the year.
      if (this.Calendar.DisplayMode == CalendarMode.Year)
      {
        return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(this.Date.Month);
      }
      else
      {
        return this.Date.Year.ToString();
      }
    }
  }
}
