/*
 * Holds one cell of the month or year overview: the date it stands for, its adjacent, today,
 * selected and enabled flags, and text chosen by the calendar's display mode.
 */
using System;
using System.Globalization;
using Windows.UI.Xaml;

namespace C1.Xaml.Calendar
{
    public class ViewSlot : DependencyObject
    {
        internal ViewSlot(DateTime date, C1Calendar owner, C1CalendarViewModel view)
        {
            IsEnabled = true;
            Date = date;
            Calendar = owner;
        }

        public DateTime Date { get; private set; }

        public bool IsAdjacent { get; internal set; }
        /// <summary>
        /// Set from outside the constructor, so they stay false until the owner assigns them.
        /// </summary>
        public bool IsToday { get; internal set; }

        /// <summary>
        /// Backed by a dependency property so selection changes reach bindings; the other flags are
        /// plain properties.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
            internal set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        public bool IsEnabled { get; internal set; }

        public C1Calendar Calendar { get; private set; }

        /// <summary>
        /// Writes both flags on every call, unlike DaySlot.Update.
        /// </summary>
        internal void Update(bool isSelected, bool isEnabled)
        {
            IsSelected = isSelected;
            IsEnabled = isEnabled;
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(ViewSlot), new PropertyMetadata(false));

        /// <summary>
        /// Returns a <see cref="String"/> that represents the Month or Year property. 
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents this month or year.
        /// </returns>
        public override string ToString()
        {
            // In Year mode each cell is a month named with the current culture's abbreviation, not
            // the calendar's Culture; in any other mode the year number is shown.
            if (Calendar.DisplayMode == CalendarMode.Year)
            {
                DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
                return dateTimeFormatInfo.GetAbbreviatedMonthName(Date.Month);
            }
            else
            {
                return Date.Year.ToString();
            }
        }
    }
}
