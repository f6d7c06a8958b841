using C1.CalendarView.Extensions;
using C1.Win.Calendar.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace C1.CalendarView
{    
    /// <summary>
    /// Holds the calendar control's state: range, week settings, selection, disabled and bolded
    /// days. It raises PropertyChanged by name whenever a stored value really changes.
    /// </summary>
    internal class CalendarModel: ICalendarProperties
    {
        private WorkDays _WorkDays;
        private Calendar _calendar;
        private CultureInfo _culture;
        private int _maxSelectionCount;
        private DayOfWeek _weekStart;
        private CalendarWeekRule? _weekRule;
        private List<DateTime> _selectedDates;
        private List<DateTime> _disabledDates;
        private List<DateTime> _boldedDates;
        private List<DayOfYear> _annuallyBoldedDates;        
        private DateTime? _minDate, _maxDate;
        private DateHelper _dateHelper;

        public CalendarModel()
        {
            // By default only one day can be selected.
            _maxSelectionCount = 1;
            _selectedDates = new List<DateTime>();
            _disabledDates = new List<DateTime>();
            _boldedDates = new List<DateTime>();
            _annuallyBoldedDates = new List<DayOfYear>();
            // The helper starts with the current culture and calendar; the Calendar and
            // CurrentCulture setters keep it in step.
            _dateHelper = new DateHelper(CurrentCulture, Calendar);
            WorkDays = new WorkDays();
        }

        #region Notifiable
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        internal void FireWorkDaysChanged()
        {
            OnPropertyChanged("WorkDays");
        }

        public WorkDays WorkDays
        {
            get { return _WorkDays; }
            set { if (_WorkDays != value)
                {
                    _WorkDays = value;
                    // The WorkDays object gets this model as its owner; a null value is stored
                    // without an owner.
                    if (value != null) _WorkDays.Model = this;
                    OnPropertyChanged("WorkDays");
                }
            }
        }

        /// <summary>
        /// Gets DateHelper object.
        /// </summary>
        public DateHelper DateHelper => _dateHelper;

        /// <summary>
        /// Set or get the date for which to begin the calendar range.
        /// </summary>
        public DateTime MinDate
        {
            // When no minimum has been set, the calendar's own supported minimum applies.
            get { return _minDate ?? Calendar.MinSupportedDateTime; }
            set
            {
                // The value goes through DateInRange for the current calendar, then is kept no
                // later than MaxDate so the range never inverts.
                var date = value.DateInRange(Calendar);
                if (date > MaxDate)
                    date = MaxDate;
                if (_minDate != date)
                {
                    _minDate = date;
                    // The current selection is filtered again against the new range.
                    UpdateSelectedDates(_selectedDates);
                    OnPropertyChanged("MinDate");
                }
            }
        }

        /// <summary>
        /// Set or get the date for which to end the calendar range.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _maxDate ?? Calendar.MaxSupportedDateTime; }
            set
            {
                // Kept no earlier than MinDate, mirroring the MinDate setter.
                var date = value.DateInRange(Calendar);
                if (date < MinDate)
                    date = MinDate;
                if (_maxDate != date)
                {
                    _maxDate = date;
                    UpdateSelectedDates(_selectedDates);
                    OnPropertyChanged("MaxDate");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the first day of the week for displaying calendar.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            // The value 7 means "use the culture's first day". The field's default is 0 (Sunday),
            // so the culture applies only after 7 is set explicitly.
            get { return _weekStart == (DayOfWeek)7 ? CurrentCulture.DateTimeFormat.FirstDayOfWeek : _weekStart; }
            set
            {
                // Only values above 7 are rejected.
                if ((int)value > 7)
                    throw new Exception(value + Strings.Errors.IncorrectDayOfWeekValue);
                if (_weekStart != value)
                {
                    _weekStart = value;
                    OnPropertyChanged("FirstDayOfWeek");
                }
            }
        }

        /// <summary>
        /// Specifies how the calendar determines the first week of the year.
        /// </summary>
        public CalendarWeekRule CalendarWeekRule
        {
            // When no rule has been set, the culture's week rule applies.
            get { return _weekRule ?? CurrentCulture.DateTimeFormat.CalendarWeekRule; }
            set
            {
                if (_weekRule != value)
                {
                    _weekRule = value;
                    OnPropertyChanged("CalendarWeekRule");
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of dates a user can select in the CalendarView control.
        /// </summary>
        public int MaxSelectionCount
        {
            get { return _maxSelectionCount; }
            set
            {
                // Values below 1 are raised to 1.
                int count = value < 1 ? 1 : value;
                if (_maxSelectionCount != count)
                {
                    _maxSelectionCount = count;
                    OnPropertyChanged("MaxSelectionCount");
                }
            }
        }

        /// <summary>
        /// Gets or sets selected dates.
        /// </summary>
        public DateTime[] SelectedDates
        {
            // Returns a copy, so changing the array does not change the selection.
            get { return _selectedDates.ToArray(); }
            set
            {   
                UpdateSelectedDates(value);                
            }
        }

        /// <summary>
        /// Gets or sets disabled dates.
        /// </summary>
        public DateTime[] DisabledDates
        {
            get { return _disabledDates.ToArray(); }
            set
            {
                // Out-of-range dates are dropped first. The event fires only when
                // SetUniqueSequence reports a change.
                if (_disabledDates.SetUniqueSequence(AdjustDates(value)))
                {
                    OnPropertyChanged("DisabledDates");

                    if (_selectedDates != null && _selectedDates.Count > 0)
                    {
                        // Selected days that are now disabled are dropped. The match is on the
                        // exact DateTime, time included.
                        var disabled = _disabledDates.Where(day => _selectedDates.Contains(day));
                        if (disabled.Count() > 0)
                        {
                            foreach (var item in disabled)
                                _selectedDates.Remove(item);
                            OnPropertyChanged("SelectedDates");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets bolded dates.
        /// </summary>
        public DateTime[] BoldedDates
        {
            get { return _boldedDates.ToArray(); }
            set
            {
                if (_boldedDates.SetUniqueSequence(AdjustDates(value)))
                {                    
                    OnPropertyChanged("BoldedDates");
                }
            }
        }

        /// <summary>
        /// Gets or sets bolded dates which are repeated every year.
        /// </summary>
        public DateTime[] AnnuallyBoldedDates
        {
            // Each entry becomes a date in the current year; 29 February moves to the next leap
            // year.
            get { return _annuallyBoldedDates.Select(item => (DateTime)item).ToArray(); }
            set
            {
                var dates = value == null ? null :
                    Array.ConvertAll(value, item => (DayOfYear)item);
                // Capped at 366 entries, one per possible day of the year.
                if (_annuallyBoldedDates.SetUniqueSequence(dates, 366))
                {
                    OnPropertyChanged("AnnuallyBoldedDates");
                }
            }
        }

        /// <summary>
        /// Gets or sets the calendar used by the current culture.
        /// </summary>
        public Calendar Calendar
        {
            get
            {
                // The extended Japanese calendar is stored internally but exposed as a new
                // standard JapaneseCalendar on every read.
                if (_calendar is C1.Globalization.JapaneseCalendarEx)
                    return new System.Globalization.JapaneseCalendar();
                return _calendar ?? CurrentCulture.Calendar;
            }
            set
            {
                // A standard JapaneseCalendar is swapped for the shared extended instance, so
                // setting it again compares equal by reference and changes nothing.
                var newValue = GetCalendar(value);
                if (_calendar != newValue)
                {
                    // A calendar that is not among the culture's optional calendars is ignored
                    // without an error.
                    if(IsCalendarSupported(newValue))
                    {
                        // IsBusy stays true while MinDate and MaxDate are pulled into the new
                        // range, so listeners can tell those change events apart.
                        IsBusy = true;
                        _dateHelper.Calendar = _calendar = newValue;
                        var min = _calendar.MinSupportedDateTime;
                        var max = _calendar.MaxSupportedDateTime;
                        if (MinDate < min)
                            MinDate = min;
                        if (MaxDate > max)
                            MaxDate = max;
                        IsBusy = false;
                        OnPropertyChanged("Calendar");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _culture ?? CultureInfo.CurrentCulture; }
            set
            {
                if (_culture != value)
                {
                    IsBusy = true;
                    _dateHelper.Culture = _culture = value;
                    // If the current calendar is not optional for the new culture, the model
                    // switches to the culture's default calendar.
                    if (!IsCalendarSupported(Calendar))
                        Calendar = CurrentCulture.Calendar;
                    IsBusy = false;
                    OnPropertyChanged("CurrentCulture");
                }
            }
        }

        /// <summary>
        /// Only in-range dates lose their time part; clamped results are MinDate or MaxDate as
        /// stored.
        /// </summary>
        public DateTime AdjustDate(DateTime date)
            => date < MinDate ? MinDate : date > MaxDate ? MaxDate : date.Date;

        /// <summary>
        /// Retrieves the week of year for the specified date.
        /// </summary>
        /// <param name="date">A DateTime representing the date to read.</param>
        /// <returns>The week of the year, as defined by CalendarWeekRule and FirstDayOfWeek.</returns>
        public int GetWeekOfYear(DateTime date)
            => Calendar.GetWeekOfYear(date.Date, CalendarWeekRule, FirstDayOfWeek);

        /// <summary>
        /// Gets the state and selection states for the given day.
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public IDay GetDay(DateTime day) => GetDay(new Day(day.Date));

        /// <summary>
        /// Gets the state and selection states for the given day.
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public IDay GetDay(IDay day)
        {
            day.Selected = _selectedDates.Contains(day.Date);
            // Disabled wins over bolded, and days outside MinDate..MaxDate count as disabled.
            if (_disabledDates.Contains(day.Date) || day.Date < MinDate || day.Date > MaxDate)
                day.State = DayState.Disabled;
            else if (_boldedDates.Contains(day.Date) || _annuallyBoldedDates.Contains((DayOfYear)day.Date))
                day.State = DayState.Bolded;
            else
                day.State = DayState.Ordinary;
            return day;
        }

        /// <summary>
        /// Sets selection to the only day specified.
        /// </summary>
        /// <param name="day">The day to set selection.</param>
        public void SelectDay(DateTime day)
        {
            SelectedDates = new DateTime[] { day };
        }

        /// <summary>
        /// Sets selection to the only week specified.
        /// </summary>
        /// <param name="week">The week to set selection.</param>
        public void SelectWeek(IWeek week)
        {
            SelectedDates = week.Days;
        }

        /// <summary>
        /// Sets selection range.
        /// </summary>
        /// <param name="first">The first day of the range.</param>
        /// <param name="last">The last day of the range.</param>
        public void SelectRange(DateTime first, DateTime last)
        {
            // The range may run backwards, stepping one day at a time toward last.
            int step = first > last ? -1 : 1;
            DateTime currDay = AdjustDate(first), end = AdjustDate(last);
            List<DateTime> result_days = new List<DateTime>();
            // Stops after MaxSelectionCount days. Disabled days are skipped and do not count
            // toward the limit.
            while (result_days.Count != MaxSelectionCount)
            {
                if (!_disabledDates.Contains(currDay)) result_days.Add(currDay);
                if (currDay == end) { break; }
                currDay = currDay.AddDays(step);
            }
            SelectedDates = result_days.ToArray();
        }

        /// <summary>
        /// Adds a day to selection.
        /// </summary>
        /// <param name="day">A day to be added to selection.</param>
        public void AddSelection(DateTime day)
        {
            // Does nothing when the selection is full, or the day is out of range or disabled.
            if (SelectedDates.Length == MaxSelectionCount || day > MaxDate || day < MinDate || _disabledDates.Contains(day))
                return;
            // -1 means nothing was inserted, so no event is raised.
            if (_selectedDates.InsertSorted(day.Date) != -1)
                OnPropertyChanged("SelectedDates");
        }

        /// <summary>
        /// Adds a week to selection.
        /// </summary>
        /// <param name="week">A week to be added to selection.</param>
        public void AddSelection(IWeek week)
        {
            if (week == null)
                return;
            // Each insertion passes on the index just after the previous one. A nonzero value at
            // the end means at least one day was added.
            int newIndex = 0;
            var daysToAdd = week.Days.Where(day => day >= MinDate && day <= MaxDate && !_disabledDates.Contains(day));
            foreach (var day in daysToAdd)
            {
                // Stops once the selection limit is reached; the remaining days of the week are
                // not added.
                if (_maxSelectionCount == _selectedDates.Count)
                {
                    break;
                }
                int index = _selectedDates.InsertSorted(day, newIndex);
                if (index != -1)
                    newIndex = index + 1;
            }
            if (newIndex > 0)
                OnPropertyChanged("SelectedDates");
        }

        /// <summary>
        /// Switches currently selection state of the specified day.
        /// </summary>
        /// <param name="date">The continuous even not empty array of days to be added to selection.</param>
        public void SwitchDaySelection(DateTime date)
        {
            var day = date.Date;
            // Removing skips the limit and range checks; adding goes through AddSelection with all
            // of them.
            if (_selectedDates.Contains(day))
            {
                _selectedDates.Remove(day);
                OnPropertyChanged("SelectedDates");
            }
            else
                AddSelection(day);
        }

        /// <summary>
        /// Entries are filtered by month, and a day that the month lacks in that year (29 February)
        /// is left out. When the years differ, months from start onward get start's
        /// year and months up to end get end's year.
        /// </summary>
        public DateTime[] GetAnnuallyBoldedDatesInRange(DateTime start, DateTime end)
        {
            var annuallyBolded = _annuallyBoldedDates;
            if (start.Year == end.Year)
            {
                return annuallyBolded
                    .Where(item => item.Month >= start.Month && item.Month <= end.Month)
                    .Where(item => item.Day <= DateTime.DaysInMonth(start.Year, item.Month))
                    .Select(item => new DateTime(start.Year, item.Month, item.Day)).ToArray();
            }
            else
            {
                var temp_1 = annuallyBolded.Where(item => item.Month >= start.Month)
                    .Where(item => item.Day <= DateTime.DaysInMonth(start.Year, item.Month))
                    .Select(item => new DateTime(start.Year, item.Month, item.Day));

                var temp_2 = annuallyBolded.Where(item => item.Month <= end.Month)
                    .Where(item => item.Day <= DateTime.DaysInMonth(end.Year, item.Month))
                    .Select(item => new DateTime(end.Year, item.Month, item.Day));

                return temp_1.Concat(temp_2).ToArray();
            }
        }

        /// <summary>
        /// Indicates if model properties are changing at the moment.
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Drops dates outside the range and disabled dates, then caps the result at
        /// MaxSelectionCount. A null value leaves the selection unchanged.
        /// </summary>
        private void UpdateSelectedDates(IEnumerable<DateTime> value)
        {
            IEnumerable<DateTime> newDates = null;
            if (value != null)
                newDates = value.Select(date => new
                {
                    day = date,
                    date = date.Date
                }).Where(c => c.day >= MinDate && c.day <= MaxDate && !DisabledDates.Contains(c.day)).Select(c => c.day);

            if (newDates != null && _selectedDates.SetUniqueSequence(newDates.ToArray(), _maxSelectionCount))
            {
                OnPropertyChanged("SelectedDates");          
            }
        }

        /// <summary>
        /// Converts all the values of the specified <see cref="System.DateTime"/> array to its equivalent days.
        /// </summary>
        /// <param name="dates">An array of <see cref="System.DateTime"/> to convert.</param>
        /// <returns>An array of <see cref="System.DateTime"/> which represents days.</returns>
        private DateTime[] CutTime(DateTime[] dates)
        {
            if (dates != null)
            {
                for (int i = 0; i < dates.Length; i++)
                    dates[i] = dates[i].Date;
            }
            return dates;
        }

        /// <summary>
        /// Keeps only dates within MinDate..MaxDate, time included. Returns null for null input.
        /// </summary>
        private DateTime[] AdjustDates(DateTime[] value)
        {
            IEnumerable<DateTime> newDates = null;
            if (value != null)
                newDates = value.Select(date => new
                {
                    day = date,
                    date = date.Date
                }).Where(c => c.day >= MinDate && c.day <= MaxDate).Select(c => c.day);

            if (newDates != null)
                return newDates.ToArray();
            return null;
        }

        private bool IsCalendarSupported(Calendar c)
        {
            // The extended Japanese calendar is matched as the standard JapaneseCalendar type.
            // Types must match exactly, so subclasses of a listed calendar are not accepted.
            var temp = c is C1.Globalization.JapaneseCalendarEx ? typeof(JapaneseCalendar) : c.GetType();
            foreach (var item in CurrentCulture.OptionalCalendars)
                if (item.GetType() == temp)
                    return true;
            return false;
        }

        private Calendar GetCalendar(Calendar c)
        {
            if (c is JapaneseCalendar)
                return C1.Globalization.JapaneseCalendarEx.DefaultInstance;
            return c;
        }
    }
}
