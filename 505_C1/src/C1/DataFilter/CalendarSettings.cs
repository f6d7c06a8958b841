/*
 * Holds the date display options for a month calendar as an object that reports property changes.
 * Each setter goes through SetField, which stores the value and raises PropertyChanged only when
 * the new value differs, so a listener sees real changes alone. Culture-dependent fields take
 * their start values from CultureInfo.CurrentCulture when the instance is created. The
 * ShouldSerialize/Reset pairs compare against, and restore, the culture that is current at the
 * time they are called.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using C1.Win.Calendar;
using C1.Win.DataFilter.Localization;

namespace C1.DataFilter
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show these settings as a nested object that
    /// can be expanded.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CalendarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Captured once per instance, so a later change of the thread culture does not update it.
        /// </summary>
        private DayOfWeek _firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        [C1Description("CalendarSettings.FirstDayOfWeek", "Gets or sets the first day of the week as displayed in the month calendar.")]
        public DayOfWeek FirstDayOfWeek
        {
            get
            {
                return _firstDayOfWeek;
            }
            set
            {
                SetField(ref _firstDayOfWeek, value);
            }
        }
        /// <summary>
        /// Reports the value as worth serializing only when it differs from the current culture's
        /// first day, which is read at call time rather than at construction.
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
        /// Hidden from both the property browser and designer serialization, so a value set here is
        /// not persisted with the rest of the settings.
        /// </summary>
        private Calendar _calendar = CultureInfo.CurrentCulture.Calendar;
        [C1Description("CalendarSettings.Calendar", "Gets or set the System.Globalization.Calendar object that represents time in divisions of calendar.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public Calendar Calendar
        {
            get
            {
                return _calendar;
            }
            set
            {
                SetField(ref _calendar, value);
            }
        }

        private CalendarType _currentType;
        [C1Description("CalendarSettings.CalendarType", "Calendar that defines the date and time scale.")]
        [DefaultValue(CalendarType.Default)]
        public CalendarType CalendarType
        {
            get
            {
                return _currentType;
            }
            set
            {
                SetField(ref _currentType, value);
            }
        }

        /// <summary>
        /// SetField compares cultures with CultureInfo.Equals, so assigning a different but equal
        /// culture object raises no change notification.
        /// </summary>
        CultureInfo _currentCulture = CultureInfo.CurrentCulture;
        [C1Description("CalendarSettings.CurrentCulture", "Get or sets current culture for the calendar.")]
        public CultureInfo CurrentCulture
        {
            get
            {
                return _currentCulture;
            }
            set
            {
                SetField(ref _currentCulture, value);
            }
        }
        /// <summary>
        /// Same pattern as for FirstDayOfWeek: the culture is serialized only when it differs from
        /// the one current when this method is called.
        /// </summary>
        internal bool ShouldSerializeCurrentCulture()
        {
            return !CurrentCulture.Equals(CultureInfo.CurrentCulture);
        }
        internal void ResetCurrentCulture()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
        }

        CalendarWeekRule _calendarWeekRule = CalendarWeekRule.FirstDay;
        [C1Description("CalendarSettings.CalendarWeekRule", "Get or sets current calendar week rule.")]
        [DefaultValue(CalendarWeekRule.FirstDay)]
        public CalendarWeekRule CalendarWeekRule
        {
            get
            {
                return _calendarWeekRule;
            }
            set
            {
                SetField(ref _calendarWeekRule, value);
            }
        }

        bool _showToday = true;
        [C1Description("CalendarSettings.ShowToday", "Gets or sets a value that indicates whether to display today date.")]
        [DefaultValue(true)]
        public bool ShowToday
        {
            get
            {
                return _showToday;
            }
            set
            {
                SetField(ref _showToday, value);
            }
        }

        bool _showArrowButtons = true;
        [C1Description("CalendarSettings.ShowArrowButtons", "Gets or sets a value indicating whether the arrow buttons are shown.")]
        [DefaultValue(true)]
        public bool ShowArrowButtons
        {
            get
            {
                return _showArrowButtons;
            }
            set
            {
                SetField(ref _showArrowButtons, value);
            }
        }

        bool _showWeekNumbers = false;
        [C1Description("CalendarSettings.ShowWeekNumbers", "Indicates whether control displays week numbers.")]
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get
            {
                return _showWeekNumbers;
            }
            set
            {
                SetField(ref _showWeekNumbers, value);
            }
        }

        bool _verticalOrientationLayout = false;
        [C1Description("CalendarSettings.VerticalOrientationLayout", "Gets or sets the value indicating whether positioned vertically of the month.")]
        [DefaultValue(false)]
        public bool VerticalOrientationLayout
        {
            get
            {
                return _verticalOrientationLayout;
            }
            set
            {
                SetField(ref _verticalOrientationLayout, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event. Part of the <see cref="INotifyPropertyChanged" /> implementation.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Shared setter helper for every property here. CallerMemberName fills propertyName with
        /// the calling property's name, so the ShowToday setter raises the event with "ShowToday".
        /// Equality uses EqualityComparer&lt;T&gt;.Default; for example, setting ShowWeekNumbers to
        /// false while it is already false returns false and raises nothing.
        /// </summary>
        internal bool SetField<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            // The field is written before the event is raised, so handlers that read the property
            // see the new value.
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

    }
}
