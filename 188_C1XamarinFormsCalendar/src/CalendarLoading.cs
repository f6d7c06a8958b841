using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Calendar
{
    /// <summary>
    /// Provides information about the DayOfWeekSlot loading event.
    /// </summary>
    public class CalendarDayOfWeekSlotLoadingEventArgs : EventArgs
    {
        private Lazy<View> _lazyDayOfWeekSlot;
        private View _dayOfWeekSlot;
        internal CalendarDayOfWeekSlotLoadingEventArgs(DayOfWeek dayOfWeek, bool isWeekend, Func<View> getDayOfWeekSlot)
        {
            DayOfWeek = dayOfWeek;
            IsWeekend = isWeekend;
            // The factory is wrapped in a Lazy so the default slot view is built only when a
            // handler reads DayOfWeekSlot. If a handler assigns a view without reading first, the
            // factory never runs.
            _lazyDayOfWeekSlot = new Lazy<View>(getDayOfWeekSlot);
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="CalendarDayOfWeekSlot"/> element being loaded.
        /// Set this property to change the content of this element.
        /// </summary>
        public View DayOfWeekSlot
        {
            // An assigned view takes precedence over the factory view. Assigning null makes the
            // getter fall back to the factory view. With the default Lazy mode, the factory runs
            // at most once, so repeated reads return the same instance.
            get { return _dayOfWeekSlot ?? _lazyDayOfWeekSlot.Value; }
            set { _dayOfWeekSlot = value; }
        }

        /// <summary>
        /// Gets the name of this DayOfWeekSlot.
        /// </summary>
        public DayOfWeek DayOfWeek { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether this daily is a weekend.
        /// </summary>
        public bool IsWeekend { get; private set; }
    }

    /// <summary>
    /// Provides information about the DaySlot loading event.
    /// </summary>
    public class CalendarDaySlotLoadingEventArgs : EventArgs
    {
        private Lazy<View> _lazyDaySlot;
        private View _daySlot;

        internal CalendarDaySlotLoadingEventArgs(DateTime date, bool isAdjacentDay, Func<View> getDaySlot)
        {
            Date = date;
            IsAdjacentDay = isAdjacentDay;
            // The factory is deferred in the same way as for the day-of-week slot. The default day
            // view is created only if DaySlot is read without first being assigned.
            _lazyDaySlot = new Lazy<View>(getDaySlot);
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="CalendarDaySlot"/> element being loaded.
        /// Set this property to change the content of this element.
        /// </summary>
        public View DaySlot
        {
            // An assigned view wins. A null assignment reverts to the single cached factory view.
            get { return _daySlot ?? _lazyDaySlot.Value; }
            set { _daySlot = value; }
        }

        /// <summary>
        /// Gets the date corresponding to this day.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Indicates whether this day is adjacent to the current month.
        /// </summary>
        public bool IsAdjacentDay { get; private set; }
    }

    /// <summary>
    /// Provides information about the Header loading event.
    /// </summary>
    public class CalendarHeaderLoadingEventArgs : EventArgs
    {
        private Lazy<View> _lazyHeaderSlot;
        private View _headerSlot;
        internal CalendarHeaderLoadingEventArgs(DateTime date, CalendarViewMode viewMode, Func<View> getHeaderSlot)
        {
            Date = date;
            ViewMode = viewMode;
            // The header factory is deferred, so handlers that replace the header never pay for
            // building the default one.
            _lazyHeaderSlot = new Lazy<View>(getHeaderSlot);
        }
        /// <summary>
        /// Gets or sets the content of the <see cref="CalendarHeader"/> element being loaded.
        /// Set this property to change the content of this element.
        /// </summary>
        public View HeaderSlot
        {
            // An assigned view wins. A null assignment reverts to the single cached factory view.
            get { return _headerSlot ?? _lazyHeaderSlot.Value; }
            set { _headerSlot = value; }
        }

        /// <summary>
        /// Gets the date corresponding to this header.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets the visual mode of the Calendar when initializing.
        /// </summary>
        public CalendarViewMode ViewMode { get; private set; }
    }

    /// <summary>
    /// Provides information about the MonthSlot loading event.
    /// </summary>
    public class CalendarMonthSlotLoadingEventArgs : EventArgs
    {
        private Lazy<View> _lazyMonthSlot;
        private View _monthSlot;
        internal CalendarMonthSlotLoadingEventArgs(int year, int month, Func<View> getMonthSlot)
        {
            Year = year;
            Month = month;
            // The month factory is deferred until MonthSlot is first read without an assigned
            // view.
            _lazyMonthSlot = new Lazy<View>(getMonthSlot);
        }

        /// <summary>
        /// Gets or sets the content of the month slot being loaded.
        /// Set this property to change the content of this slot.
        /// </summary>
        public View MonthSlot
        {
            // An assigned view wins. A null assignment reverts to the single cached factory view.
            get { return _monthSlot ?? _lazyMonthSlot.Value; }
            set { _monthSlot = value; }
        }

        /// <summary>
        /// Gets the year property of this month.
        /// </summary>
        public int Year { get; private set; }

        /// <summary>
        /// Gets the month property of the corresponding month slot.
        /// </summary>
        public int Month { get; private set; }
    }

    /// <summary>
    /// Provides information about the SelectionChanged event.
    /// </summary>
    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSelectionChangedEventArgs"/>
        /// class with the specified list of selected dates.
        /// </summary>
        /// <param name="selectedDates">The list of selected dates.</param>
        public CalendarSelectionChangedEventArgs(IReadOnlyList<DateTime> selectedDates)
        {
            // The list reference is stored as given. The args reflect whatever that instance holds
            // when a handler reads it, and a null argument is stored as null.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Gets the list of selected dates.
        /// </summary>
        public IReadOnlyList<DateTime> SelectedDates { get; private set; }
    }

    /// <summary>
    /// Provides information about the SelectionChanging event.
    /// </summary>
    public class CalendarSelectionChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarSelectionChangingEventArgs"/>
        /// class with the specified list of selected dates.
        /// </summary>
        /// <param name="selectedDates">The list of selected dates.</param>
        public CalendarSelectionChangingEventArgs(List<DateTime> selectedDates)
        {
            // SelectedDates is exposed as a mutable List holding the caller's instance. Any
            // handler change to it is visible to the code that raised the event.
            SelectedDates = selectedDates;
        }

        /// <summary>
        /// Gets a list of selected dates.
        /// </summary>
        public List<DateTime> SelectedDates { get; private set; }
    }

    /// <summary>
    /// Provides information about the YearSlot loading event.
    /// </summary>
    public class CalendarYearSlotLoadingEventArgs : EventArgs
    {
        private Lazy<View> _lazyYearSlot;
        private View _yearSlot;
        internal CalendarYearSlotLoadingEventArgs(int year, bool isAdjacentYear, Func<View> getYearSlot)
        {
            Year = year;
            IsAdjacentYear = isAdjacentYear;
            // The year factory is deferred until YearSlot is first read without an assigned view.
            _lazyYearSlot = new Lazy<View>(getYearSlot);
        }
        /// <summary>
        /// Gets or sets the content of the year slot being loaded.
        /// Set this property to change the content of this slot.
        /// </summary>
        public View YearSlot
        {
            // An assigned view wins. A null assignment reverts to the single cached factory view.
            get { return _yearSlot ?? _lazyYearSlot.Value; }
            set { _yearSlot = value; }
        }

        /// <summary>
        /// Gets a year represented by this slot.
        /// </summary>
        public int Year { get; private set; }

        /// <summary>
        /// Indicates whether the year represented by this slot is adjacent to current decade.
        /// </summary>
        public bool IsAdjacentYear { get; private set; }
    }
}
