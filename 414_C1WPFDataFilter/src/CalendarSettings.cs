namespace C1.WPF.DataFilter
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Provides calendar settings used in C1DateRangeFilter.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Culture-derived defaults are read once when the object is created. Later changes to the
        /// thread culture do not update them.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        private Calendar _calendar = CultureInfo.CurrentCulture.Calendar;
        private CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Left at zero, which is CalendarWeekRule.FirstDay and matches the DefaultValue attribute.
        /// </summary>
        private CalendarWeekRule _calendarWeekRule;
        private bool _showToday = true;
        private bool _showArrowButtons = true;
        private bool _showWeekNumbers;
        private bool _verticalOrientationLayout;

        /// <summary>
        /// Gets or sets the date that marks beginning of a week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get => _firstDayOfWeek;

            set => SetField(ref _firstDayOfWeek, value);
        }

        /// <summary>
        /// Uses the ShouldSerialize/Reset naming pattern that component-model serialization looks
        /// up by name. The check uses the culture current at save time, so a value captured under a
        /// different culture is still written out.
        /// </summary>
        internal bool ShouldSerializeFirstDayOfWeek()
        {
            return !FirstDayOfWeek.Equals(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
        }

        internal void ResetFirstDayOfWeek()
        {
            FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// Gets or sets the calendar that is displayed by a DateRangeFilter control.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Calendar Calendar
        {
            get => _calendar;

            set => SetField(ref _calendar, value);
        }

        /// <summary>
        /// Gets or sets the current CultureInfo instance.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get => _currentCulture;

            set => SetField(ref _currentCulture, value);
        }

        /// <summary>
        /// The culture counts as the default when it equals the thread culture at save time.
        /// </summary>
        internal bool ShouldSerializeCurrentCulture()
        {
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }

        internal void ResetCurrentCulture()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Specifies the value that controls what days are displayed at the beginning and end of the month.
        /// </summary>
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get => _calendarWeekRule;

            set => SetField(ref _calendarWeekRule, value);
        }

        /// <summary>
        /// Gets or sets whether a Today button should be displayed on a Calendar control.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToday
        {
            get => _showToday;

            set => SetField(ref _showToday, value);
        }

        /// <summary>
        /// Gets or sets whether arrow buttons should be displayed.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get => _showArrowButtons;

            set => SetField(ref _showArrowButtons, value);
        }

        /// <summary>
        /// Gets or sets whether week numbers should be displayed.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get => _showWeekNumbers;

            set => SetField(ref _showWeekNumbers, value);
        }

        /// <summary>
        /// Gets or sets whether the content displayed in Calendar control 
        /// should be placed vertically or horizontally.
        /// </summary>
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get => _verticalOrientationLayout;

            set => SetField(ref _verticalOrientationLayout, value);
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the value is unchanged under default equality,
        /// which is the type's Equals override for classes such as CultureInfo. Setters use the
        /// result so that side effects run only on a real change.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
