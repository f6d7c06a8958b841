/*
 * Holds one day cell's state: its date, whether it is today or outside the displayed month, and
 * its selection, bolding and enabled flags, plus a data source taken from the calendar's bolded
 * dates.
 */
using System;
using System.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Calendar
{
    public class DaySlot : DependencyObject
    {
        /// <summary>
        /// Dependency properties so that bindings on the presenter see changes to them.
        /// </summary>
        public static readonly DependencyProperty TagProperty =
            DependencyProperty.Register("Tag", typeof(object), typeof(DaySlot), new PropertyMetadata(null));

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(IList), typeof(DaySlot), new PropertyMetadata(null));

        public IList DataSource
        {
            get { return (IList)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal DaySlot(DateTime date, C1Calendar owner, C1CalendarViewModel view)
        {
            IsEnabled = true;
            Date = date;
            DayOfWeek = date.DayOfWeek;
            Calendar = owner;
            // Compared with today's date at midnight, so a date carrying a time of day is never
            // today.
            IsToday = date == DateTime.Today;
            // Compares only month numbers with the view's display date.
            IsAdjacent = date.Month != view.DisplayDate.Month;
        }

        public DateTime Date { get; private set; }

        public DayOfWeek DayOfWeek
        {
            get;
            private set;
        }
        
        public bool IsWeekend
        {
            get
            {
                // Depends on the calendar's working-day rule for the specific date, not only on
                // the weekday.
                return !Calendar.IsWorkingDay(Date);
            }
        }

        public bool IsAdjacent { get; private set; }

        public bool IsToday { get; private set; }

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

        /// <summary>
        /// Plain properties, unlike IsSelected, so their changes raise no property notification.
        /// </summary>
        public bool IsBolded { get; internal set; }

        public bool IsEnabled { get; internal set; }

        public C1Calendar Calendar { get; private set; }

        /// <summary>
        /// DataSource is looked up again only when the bolded state flips; a bolded date absent
        /// from the calendar's dictionary gets null.
        /// </summary>
        internal void Update(bool isSelected, bool isBolded, bool isEnabled)
        {
            IsSelected = isSelected;
            if (IsBolded != isBolded)
            {
                IsBolded = isBolded;
                DataSource = isBolded && Calendar._boldedDates.ContainsKey(Date)
                    ? Calendar._boldedDates[Date]
                    : null;
            }
            IsEnabled = isEnabled;
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DaySlot), new PropertyMetadata(false));

        /// <summary>
        /// Returns a <see cref="String"/> that represents the DayOfMonth property. 
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents this DayOfMonth.
        /// </returns>
        public override string ToString()
        {
            // The % makes "d" a custom specifier for the day of month without a leading zero, e.g.
            // "5", not the short date pattern.
            return Date.ToString("%d");
        }              
    }
}
