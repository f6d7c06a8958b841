/*
 * Holds the display state of a month calendar and derives from it the range of visible days, the
 * week grids, the day and month names, and the date selection that follows navigation. Most
 * settings are plain fields that raise PropertyChanged only when the value really changes. Date
 * lookups, eras and selection storage are handed to the ICalendarProperties object passed to the
 * constructor and to its DateHelper. CurrentMonth, CurrentMonthDisplayOffset,
 * RealCalendarDimensions and Recalc call SetFirstLastDays when their value changes, which sets
 * FirstDay and LastDay. GetWeeks, CheckMonth, AnnuallyBoldedDates and the selection logic read
 * those two values, so one of those paths must run before them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.CalendarView
{
    using C1.Win.Calendar;
    using static C1.Win.Calendar.Localization.Strings;

    /// <summary>
    /// Implements ICalendarViewModel: view code reads its properties and calls its navigation
    /// methods, while the selected dates themselves are stored in the ICalendarProperties model.
    /// </summary>
    internal class CalendarViewModel : ICalendarViewModel
    {
        #region fields
        /// <summary>
        /// Default text for the today label is the localized word followed by an empty {}
        /// placeholder, which TodayText fills with the culture's short date pattern.
        /// </summary>
        private string _todayFormat = CalendarUIStrings.Today + ": {}";
        /// <summary>
        /// Number of characters kept from each day-of-week name by GetDayOfWeekNames.
        /// </summary>
        private int _dayNameLength = 2;
        private string _captionFormat;

        private bool _autoSize;
        private bool _showWeekNumbers = true;
        private bool _showArrowButtons = true;
        private bool _showToday = true;
        /// <summary>
        /// First day of the month treated as current; every setter path that changes it also calls
        /// SetFirstLastDays, but the constructor does not.
        /// </summary>
        private DateTime _currMonth;
        private ICalendarProperties _propModel;

        private bool _rightToLeft;

        private bool _rightToLeftLayout;
        private bool _verticalOrientationLayout;
        /// <summary>
        /// Number of months shown before the current month in a multi-month layout; its setter
        /// clamps it to 0..11.
        /// </summary>
        private int _currentMonthDisplayOffset;

        private Position _dayTitlePosition = Position.Top;
        private Position _monthTitlePosition = Position.Top;

        private SelectionType _periodSelectionType;

        /// <summary>
        /// Visible range bounds set by SetFirstLastDays: the first day of the first shown month and
        /// the last day of the last shown month. Both stay null until that method first runs.
        /// </summary>
        private IDay _lastDay; 
        private IDay _firstDay;

        /// <summary>
        /// _calendarDimensions holds the requested month count, clamped by its setter, while
        /// _realCalendarDimensions is the count SetFirstLastDays uses to size the visible range.
        /// </summary>
        private int _calendarDimensions;
        private int _realCalendarDimensions;

        #endregion fields

        #region ctor
        public CalendarViewModel(ICalendarProperties model)
        {
            _propModel = model;

            _dayNameLength = 2;
            _calendarDimensions = _realCalendarDimensions = 1;

            // Assigned directly, without SetFirstLastDays, so FirstDay and LastDay remain null
            // until CurrentMonth, Recalc, RealCalendarDimensions or CurrentMonthDisplayOffset
            // recompute them.
            _currMonth = _propModel.Calendar.MinSupportedDateTime;
            var sd = _propModel.SelectedDates;
            // CurrentDay starts at the first selected date, or at CurrentMonth when the selection
            // is null or empty.
            CurrentDay = (sd != null && sd.Length > 0) ? sd[0] : CurrentMonth;
        }
        #endregion ctor

        #region events

        public event EventHandler<DayFormattingEventArgs> DayFormatting;

        /// <summary>
        /// Raises DayFormatting with this view model as sender; nothing happens when there are no
        /// subscribers.
        /// </summary>
        public void OnDayFormatting(DayFormattingEventArgs e)
        {
            if (DayFormatting != null)
                DayFormatting(this, e);
        }

        public event EventHandler<C1.Win.Calendar.BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;
        public void OnBeforeDayTooltipShow(C1.Win.Calendar.BeforeDayTooltipShowEventArgs e)
        {
            if (BeforeDayTooltipShow != null)
                BeforeDayTooltipShow(this, e);
        }

        #endregion events
        #region event_handlers
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter below calls this only after an actual change, so assigning the same value
        /// sends no notification.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion event_handlers

        public DateHelper DateHelper { get { return _propModel.DateHelper; } }

        #region properties

        public DateTime MaxDate { get { return _propModel.MaxDate; } }

        public DateTime MinDate { get { return _propModel.MinDate; } }

        public DateTime CurrentDay { get; set; }

        public SelectionRule SelectionRule { get; set; }

        /// <summary>
        /// Splits TodayFormat around the first {...} pair and formats today's date with the text
        /// inside the braces as the format string, using the model's culture. For example, "Today:
        /// {d}" gives "Today: " plus DateTime.Today formatted with "d", while "Today: {}" uses the
        /// culture's ShortDatePattern. Without an opening brace, or without a closing brace after
        /// it, the format is returned unchanged.
        /// </summary>
        public String TodayText
        {
            get
            {
                int l = _todayFormat.IndexOf("{");
                if (l >= 0)
                {
                    // The search starts at the opening brace, so a closing brace that appears
                    // before it is ignored.
                    int r = _todayFormat.IndexOf("}", l);
                    if (r > 0)
                    {
                        string pref = _todayFormat.Substring(0, l);
                        string frm = _todayFormat.Substring(l + 1, r - l - 1);
                        string suf = _todayFormat.Substring(r + 1);
                        if (frm != "")
                            return pref + System.DateTime.Today.ToString(frm, Model.CurrentCulture.DateTimeFormat) + suf;
                        else
                            return pref + System.DateTime.Today.ToString(Model.CurrentCulture.DateTimeFormat.ShortDatePattern) + suf;
                    }
                }

                return _todayFormat;
            }
        }

        public String TodayFormat
        {
            get { return _todayFormat; }
            set
            {
                if (_todayFormat != value)
                {
                    _todayFormat = value;
                    OnPropertyChanged("TodayFormat");
                }
            }
        }

        public int DayNameLength
        {
            get { return _dayNameLength; }
            set
            {
                if (_dayNameLength != value)
                {
                    // Negative lengths are stored as 0, which makes GetDayOfWeekNames return empty
                    // short names.
                    _dayNameLength = value >= 0 ? value : 0;
                    OnPropertyChanged("DayNameLength");
                }
            }
        }

        public string CaptionFormat
        {
            get { return _captionFormat; }
            set
            {
                if (_captionFormat != value)
                {
                    _captionFormat = value;
                    OnPropertyChanged("CaptionFormat");
                }
            }
        }

        /// <summary>
        /// Asks the model for the annually bolded dates between FirstDay and LastDay, so the
        /// visible range must already have been computed.
        /// </summary>
        public DateTime[] AnnuallyBoldedDates
        {
            get
            {
                return Model.GetAnnuallyBoldedDatesInRange(FirstDay.Date,LastDay.Date);
            }
        }

        public int RealCalendarDimensions
        {
            get { return _realCalendarDimensions; }
            set
            {
                // Changing the month count used for the visible range recomputes FirstDay and
                // LastDay before notifying, so listeners already see the new bounds.
                if (_realCalendarDimensions != value)
                {
                    _realCalendarDimensions = value;
                    SetFirstLastDays();
                    OnPropertyChanged("RealCalendarDimensions");
                }
            }
        }

        public Dictionary<int, AltName> Eras
        {
            // Computed anew from DateHelper on every read.
            get { return DateHelper.GetEraNames(null); }
        }

        public IDay LastDay
        {
            get
            {
                return _lastDay;
            }
        }

        public IDay FirstDay
        {
            get
            {
                return _firstDay;
            }
        }

        public int CalendarDimensions
        {
            get { return _calendarDimensions; }
            set
            {
                // Values below zero become 1 and values above 12 become 12. This setter does not
                // touch FirstDay or LastDay, which follow RealCalendarDimensions only.
                var v = value < 0 ? 1 : value > 12 ? 12 : value;
                if (_calendarDimensions != v)
                {
                    _calendarDimensions = v;
                    OnPropertyChanged("CalendarDimensions");
                }
            }
        }

        public SelectionType PeriodSelectionType
        {
            get { return _periodSelectionType; }
            set
            {
                if (_periodSelectionType != value)
                {
                    _periodSelectionType = value;
                    OnPropertyChanged("PeriodSelectionType");
                }
            }
        }

        public bool AutoSize
        {
            get { return _autoSize; }
            set
            {
                if (_autoSize != value)
                {
                    _autoSize = value;
                    OnPropertyChanged("AutoSize");
                }
            }

        }

        public ICalendarProperties CalendarInfo
        {
            get { return _propModel; }
        }

        public bool ShowToday
        {
            get { return _showToday; }
            set 
            {
                if (_showToday != value)
                {
                    _showToday = value;
                    OnPropertyChanged("ShowToday");                            
                }
            }
        }

        public bool RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                    OnPropertyChanged("RightToLeft");
                }
            }
        }

        public bool RightToLeftLayout
        {
            get
            {
                return _rightToLeftLayout;
            }
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    OnPropertyChanged("RightToLeftLayout");
                }
            }
        }

        public bool ShowArrowButtons
        {
            get { return _showArrowButtons; }
            set 
            {
                if (_showArrowButtons != value)
                {
                    _showArrowButtons = value;
                    OnPropertyChanged("ShowArrowButtons");        
                }
            }
        }

        public bool ShowWeekNumbers
        {
            get { return _showWeekNumbers; }
            set 
            {
                if (_showWeekNumbers != value)
                {
                    _showWeekNumbers = value;
                    OnPropertyChanged("ShowWeekNumbers");                            
                }
            }
        }

        public bool VerticalOrientationLayout
        {
            get { return _verticalOrientationLayout; }
            set 
            {
                if (_verticalOrientationLayout != value)
                {
                    _verticalOrientationLayout = value;
                    OnPropertyChanged("VerticalOrientationLayout");                            
                }
            }
        }

        public int CurrentMonthDisplayOffset
        {
            get { return _currentMonthDisplayOffset; }
            set 
            {
                // For example, 15 becomes 11 and -2 becomes 0. The visible range is recomputed
                // because SetFirstLastDays moves the first shown month back by this offset.
                var v = value > 11 ? 11 : value < 0 ? 0: value;
                if (_currentMonthDisplayOffset != v)
                {
                    _currentMonthDisplayOffset = v;
                    SetFirstLastDays();
                    OnPropertyChanged("CurrentMonthDisplayOffset");                            
                }
            }
        }

        public Position MonthTitlePosition
        {
            get { return _monthTitlePosition; }
            set 
            {
                if (_monthTitlePosition != value)
                {
                    _monthTitlePosition = value;
                    OnPropertyChanged("MonthTitlePosition");                            
                }
            }
        }

        public Position DayTitlePosition
        {
            get { return _dayTitlePosition; }

            set
            {
                if (_dayTitlePosition != value)
                {
                    _dayTitlePosition = value;
                    OnPropertyChanged("DayTitlePosition");
                }
            }
        }

        public DateTime CurrentMonth
        {
            get { return _currMonth; }
            set 
            {
                // The incoming date first goes through the model's AdjustDate. Only a move into a
                // different month stores the first day of that month and recomputes the visible
                // range, so setting any date inside the current month does nothing.
                DateTime currDate = _propModel.AdjustDate(value);
                if (!DateHelper.IsInMonth(_currMonth, currDate))
                {
                    _currMonth = DateHelper.FirstDayInMonth(currDate);
                    SetFirstLastDays();
                    OnPropertyChanged("CurrentMonth");
                }
            }
        }
        #endregion

        #region ICalendarViewModel api
        internal ICalendarProperties Model { get { return _propModel; } }

        public DateTime AdjustDate(DateTime date)
        {
            return _propModel.AdjustDate(date);
        }

        public DateTime FirstDayInMonth(DateTime date) 
        {
            return DateHelper.FirstDayInMonth(date);
        }

        public DateTime LastDayInMonth(DateTime date)
        {
            return DateHelper.LastDayInMonth(date);
        }

        /// <summary>
        /// Re-derives the selection after navigation so that it keeps its length in the newly shown
        /// months, following SelectionRule. It does nothing when nothing is selected, under
        /// EnumerationNone, or when the whole selection already lies between FirstDay and LastDay.
        /// The new run starts at CurrentDay and is built by SelectDaySequence, so disabled dates
        /// and the month boundary can shorten it.
        /// </summary>
        public void DoEnumerationSameDay(NavigationType type)
        {
            int ndates = _propModel.SelectedDates.Length;
            if (ndates == 0)
                return;

            switch (this.SelectionRule)
            {
                // The first selected dates remains unchanged
                case SelectionRule.EnumerationNone:
                    break;

                case SelectionRule.EnumerationSameDay:
                    if (!IsVisibleSelection)
                    {
                        // dayOffset is the walking direction for SelectDaySequence: +1 walks
                        // forward from the start day, -1 walks backward.
                        int dayOffset = 1;
                        DateTime day = _propModel.SelectedDates[0];

                        switch (type)
                        {
                            // Next and Previous move the first selected date by one month in the
                            // direction of the navigation.
                            case NavigationType.Next:
                                day = DateHelper.AddMonths(day, 1);
                                break;
                            case NavigationType.Previous:
                                day = DateHelper.AddMonths(day, -1);
                                break;
                            // For any other navigation, the same day number is placed in
                            // CurrentMonth and capped at that month's length; for example, day 31
                            // becomes 30 in a 30-day month.
                            default:

                                int dayNum = DateHelper.GetDay(day);
                                int lastDayStep = DateHelper.GetDay(DateHelper.LastDayInMonth(CurrentMonth));
                                day = AdjustDate(DateHelper.ToDateTime(DateHelper.GetYear(CurrentMonth), DateHelper.GetMonth(CurrentMonth), 
                                                                       dayNum > lastDayStep ? lastDayStep : dayNum, DateHelper.GetEra(CurrentMonth)));
                                break;
                        }

                        // If too few days remain until the end of the month, the run starts at the
                        // last day and goes backward instead. Example: with 3 dates and day 30 of
                        // a 31-day month, 31 - 30 = 1 < 3, so the run is 31, 30, 29.
                        DateTime lastDay = DateHelper.LastDayInMonth(day);
                        if ((lastDay - day).Days < ndates)
                        {
                            day = lastDay;
                            dayOffset = -1;
                        }
                        CurrentDay=day;
                        _propModel.SelectedDates = SelectDaySequence(day, ndates, dayOffset);
                    }
                    break;
                case SelectionRule.EnumerationFirstDay:
                    if (!IsVisibleSelection)
                    {
                        // EnumerationFirstDay restarts the run at day 1 of the first shown month
                        // and walks forward.
                        DateTime day = DateHelper.FirstDayInMonth(FirstDay.Date);
                        CurrentDay=day;
                        _propModel.SelectedDates = SelectDaySequence(day, ndates, 1);
                    }
                    break;
                case SelectionRule.EnumerationLastDays:
                    if (!IsVisibleSelection)
                    {
                        // EnumerationLastDays starts at the last day of the last shown month and
                        // walks backward, so the resulting array is in descending order.
                        DateTime day = DateHelper.LastDayInMonth(LastDay.Date);
                        CurrentDay = day;
                        _propModel.SelectedDates = SelectDaySequence(day, ndates, -1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the same visibility bounds as GetWeeks to an existing grid and reports whether
        /// any day's IsVisible flag was flipped, so a false result means nothing changed. Null
        /// slots are skipped.
        /// </summary>
        public bool CheckMonth(IWeek[] weeks, DateTime month)
        {
            DateTime firstDayInMonth = DateHelper.FirstDayInMonth(month);
            DateTime lastDayInMonth = DateHelper.LastDayInMonth(month);

            // Days of neighbouring months stay visible only on the outer edges of the shown block.
            // If this month is not the first shown month, days before it are hidden; if it is not
            // the last, days after it are hidden. Example: with March to May shown, March keeps
            // its leading February days, May keeps its trailing June days, and April hides both.
            DateTime first = (firstDayInMonth > FirstDay.Date) ? firstDayInMonth : Model.Calendar.MinSupportedDateTime;
            DateTime last = (lastDayInMonth < LastDay.Date) ? lastDayInMonth : Model.Calendar.MaxSupportedDateTime;

            bool changes = false;

            foreach (var week in weeks)
            {
                for (int i = 0; i < 7; ++i)
                {
                    IDay day = week[i];
                    if (day == null)
                        continue;

                    if ((day.Date < first || day.Date > last))
                    {
                        if (day.IsVisible)
                        {
                            changes = true;
                            day.IsVisible = false;
                        }
                    }
                    else
                    {
                        if (!day.IsVisible)
                        {
                            changes = true;
                            day.IsVisible = true;
                        }
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Builds the week rows for one month, starting with the week that contains the month's
        /// first day. Each day is passed to Model.GetDay, and days outside the bounds described for
        /// CheckMonth are hidden. Building stops after six weeks or when a week's last slot is
        /// empty. Any shortfall is padded with empty Week objects numbered on from the last real
        /// week, so the result always has six entries.
        /// </summary>
        public IWeek[] GetWeeks(DateTime month)
        {
            DateTime firstDayInMonth = DateHelper.FirstDayInMonth(month);
            DateTime lastDayInMonth = DateHelper.LastDayInMonth(month);

            DateTime first = (firstDayInMonth > FirstDay.Date) ? firstDayInMonth : Model.Calendar.MinSupportedDateTime;
            DateTime last = (lastDayInMonth < LastDay.Date) ? lastDayInMonth : Model.Calendar.MaxSupportedDateTime;

            DateTime day = firstDayInMonth;
            List<Week> weeks = new List<Week>();
            // maxDay is the day before the calendar's maximum supported date; a week ending on it
            // after the month's last day ends the loop early.
            DateTime nxtDay = Model.Calendar.MaxSupportedDateTime;
            nxtDay = nxtDay.AddDays(-1);
            DateTime maxDay = nxtDay.Date;
            int n = 0;
            while (true)
            {
                var week = new Week(day, Model.CurrentCulture, Model.Calendar, Model.FirstDayOfWeek);
                for (int i = 0; i < 7; ++i)
                {
                    IDay d = week[i];
                    if (d == null)
                        continue;
                    Model.GetDay(d);
                    if (d.Date < first || d.Date > last)
                        d.IsVisible = false;
                }
                weeks.Add(week);
                n++;
                IDay lday = week[6];
                // A null last slot means the week ran into the calendar's maximum supported date,
                // so no further week can be built.
                if (lday == null || n == 6)
                    break;
                nxtDay = lday.Date;

                if (nxtDay.Date >= lastDayInMonth)
                {
                    nxtDay = lday.Date;
                    if (nxtDay.Date == maxDay)
                        break;
                }
                nxtDay = lday.Date;
                // The next week starts on the day after this week's last slot.
                day = nxtDay.AddDays( 1);
            }

            // if is not full fill up it
            int number = weeks[n - 1].Number;
            for (int i = n; i < 6; ++i)
                weeks.Add(new Week(++number));

            IWeek[] wks = weeks.ToArray();
            return wks;
        }

        /// <summary>
        /// Returns seven names starting at the model's FirstDayOfWeek, each holding the full day
        /// name and a short form of DayNameLength characters. The culture's shortest name is cut to
        /// that length; when it is shorter, the full name is cut instead. Example: with length 3
        /// and shortest name "Mo", the full name "Monday" gives "Mon".
        /// </summary>
        public AltName[] GetDayOfWeekNames()
        {
            AltName[] result = new AltName[7];
            DayOfWeek dow = Model.FirstDayOfWeek;

            for (int i = 0; i < 7; ++i)
            {
                string shortDayName = Model.CurrentCulture.DateTimeFormat.GetShortestDayName(dow);
				if (shortDayName.Length > DayNameLength)
					shortDayName = shortDayName.Substring(0, DayNameLength);
				else if (shortDayName.Length < DayNameLength)
				{
                    shortDayName=Model.CurrentCulture.DateTimeFormat.GetDayName(dow);
                    shortDayName= (shortDayName.Length > DayNameLength) ? shortDayName.Substring(0, DayNameLength) : shortDayName;
				}
                result[i] = new AltName(Model.CurrentCulture.DateTimeFormat.GetDayName(dow), shortDayName, "");
                // Wraps from Saturday back to Sunday, since DayOfWeek runs from Sunday = 0 to
                // Saturday = 6.
                dow = (dow == DayOfWeek.Saturday) ? DayOfWeek.Sunday : (dow + 1);
            }
            return result;
        }

        /// <summary>
        /// The month moves first, so SetFirstLastDays has already updated FirstDay and LastDay
        /// before DoEnumerationSameDay tests whether the selection is still visible. The return
        /// value is the month number in the model's calendar, and PrevMonth follows the same order.
        /// </summary>
        public int NextMonth()
        {
            CurrentMonth = DateHelper.AddMonths(CurrentMonth, 1);
            DoEnumerationSameDay(NavigationType.Next);

            return _propModel.Calendar.GetMonth(CurrentMonth);
        }

        public int PrevMonth()
        {
            CurrentMonth = DateHelper.AddMonths(CurrentMonth, -1);
            DoEnumerationSameDay(NavigationType.Previous);

            return _propModel.Calendar.GetMonth(CurrentMonth);
        }

        #endregion

        /// <summary>
        /// Re-anchors the current month on the first selected date, or on the current month when
        /// nothing is selected, without going through AdjustDate. A month after MaxDate is replaced
        /// by the first day of MaxDate's month. A month before MinDate becomes MinDate itself,
        /// which need not be a first day. The range is recomputed and a notification sent only on a
        /// real change.
        /// </summary>
        internal void Recalc()
        {

            DateTime intCurrentMonth = FirstDayInMonth(((_propModel.SelectedDates.Count() > 0) ? _propModel.SelectedDates[0] : _currMonth));

            if (intCurrentMonth > MaxDate)
            {
                var dt=MaxDate;
                intCurrentMonth = new DateTime(dt.Year, dt.Month, 1);
            }
            if (intCurrentMonth < MinDate) intCurrentMonth = MinDate;

            if (intCurrentMonth != _currMonth)
            {
                _currMonth = intCurrentMonth;
                SetFirstLastDays();
                OnPropertyChanged("CurrentMonth");
            }
        }

        /// <summary>
        /// The arrow is enabled only if the date one month away, after AdjustDate, falls in a
        /// different month from the current one. If adjustment keeps it in the current month, the
        /// arrow is reported as disabled.
        /// </summary>
        public bool IsArrowEnabled(bool isNext)
        {
            var date = DateHelper.AddMonths(_currMonth, isNext ? 1: -1);
            date = _propModel.AdjustDate(date);

            return !DateHelper.IsInMonth(_currMonth, date);
        }

        /// <summary>
        /// Does nothing when nothing is selected; otherwise the CurrentMonth setter moves to the
        /// month of the first selected date.
        /// </summary>
        internal void UpdateCurrentMonth()
        {
            var sd = _propModel.SelectedDates;
            if (sd.Length != 0)
                CurrentMonth = sd[0];
        }

        /// <summary>
        /// Gives the lowest year selectable in the month's era: MinDate's year when both share an
        /// era, otherwise 1. GetMaxYearOfEra mirrors this with MaxDate and 9999.
        /// </summary>
        public int GetMinYearOfEra(DateTime month)
        {
            return GetEra(Model.MinDate) == GetEra(month)? GetYear(Model.MinDate) : 1;
        }

        public int GetMaxYearOfEra(DateTime month)
        {
            return GetEra(Model.MaxDate) == GetEra(month) ? GetYear(Model.MaxDate) : 9999;
        }

        public AltName[] GetMonthNames()
        {
            return DateHelper.GetMonthNames(null);
        }

        /// <summary>
        /// Falls back to DateHelper.GetUnknownYear when the calendar year is zero or negative.
        /// </summary>
        public int GetYear(DateTime year)
        {
            int y = DateHelper.GetYear(year);
            return y > 0 ? y : DateHelper.GetUnknownYear(year);
        }

        public DateTime ChangeYear(DateTime date, int year)
        {
            return DateHelper.ChangeYear(date, year);
        }
        
        /// <summary>
        /// Moves the date into the given era and returns the first day of its month. If that first
        /// day falls in another era, the era's first month from FirstMonthInEra is returned
        /// instead.
        /// </summary>
        public DateTime ChangeEra(DateTime date, int era)
        {
            DateTime res = DateHelper.ChangeEra(date, era);
            DateTime first = FirstDayInMonth(res);
            return (era == GetEra(first)) ? first : FirstMonthInEra(era);
        }

        public DateTime FirstMonthInEra(int era)
        {
            return DateHelper.FirstMonthInEra(era);
        }

        public int GetEra(System.DateTime date)
        {
            return DateHelper.GetEra(date);
        }

        public C1.Globalization.EraInfo GetEraInfo(int era)
        {
            return DateHelper.GetEraInfo(era);
        }

        public System.DateTime AddMonths(DateTime date, int months)
        {
            return DateHelper.AddMonths(date, months);
        }

        public bool IsEraSupported
        {
            get { return C1.CalendarView.DateHelper.IsEraSupportedCalendar(_propModel.Calendar); }
        }

        public AltName UnknownEraName
        {
            get { return DateHelper.UnknownEraName; }
        }

        #region private utils
        /// <summary>
        /// True when the selection is non-empty and its first and last entries both lie within
        /// FirstDay..LastDay. Only the two ends of the array are tested.
        /// </summary>
        private bool IsVisibleSelection
        {
            get
            {
                return (_propModel.SelectedDates.Length > 0) &&
                        (_propModel.SelectedDates[0] >= FirstDay.Date) &&
                        (_propModel.SelectedDates[_propModel.SelectedDates.Length - 1] <= LastDay.Date);
            }
        }

        /// <summary>
        /// Walks count steps of dayOffset days from day, collecting the dates not found in the
        /// model's DisabledDates. A disabled date still uses up a step, and leaving the start month
        /// ends the walk. So the result can be shorter than count; for example, starting forward on
        /// the 31st with count 3 yields only the 31st.
        /// </summary>
        private DateTime[] SelectDaySequence(DateTime day, int count, int dayOffset)
        {
            int month = DateHelper.GetMonth(day);
            List<DateTime> lstDays = new List<DateTime>();
            for (int i = 0; i < count; ++i)
            {
                if (!_propModel.DisabledDates.Contains(day))
                    lstDays.Add(day);

                day = day.AddDays(dayOffset);
                if (month != DateHelper.GetMonth(day))
                {
                    break;
                }
            }

            return lstDays.ToArray();
        }

        /// <summary>
        /// FirstDay is day 1 of CurrentMonth moved back by CurrentMonthDisplayOffset months.
        /// LastDay is the last day of the month that lies _realCalendarDimensions - 1 months after
        /// that. Example: June with offset 1 and three months gives 1 May to 31 July. Both days are
        /// obtained through the model's GetDay.
        /// </summary>
        private void SetFirstLastDays()
        {
            DateTime firstDay = DateHelper.FirstDayInMonth(CurrentMonth);
            if (CurrentMonthDisplayOffset > 0)
                firstDay = DateHelper.AddMonths(firstDay, -CurrentMonthDisplayOffset);
            _firstDay = _propModel.GetDay(firstDay);
            DateTime lastDay = firstDay;
            if (_realCalendarDimensions > 1)
                lastDay = DateHelper.AddMonths(firstDay, _realCalendarDimensions - 1);             
            _lastDay = _propModel.GetDay(DateHelper.LastDayInMonth(lastDay));
        }
        #endregion
    }
}
