/*
 * Shows a header and navigation buttons above a MisaViar scheduler and lets the user move its
 * visible date range. OnApplyTemplate wires the template buttons and attaches to the scheduler
 * (found up the visual tree) and, when the DataContext is a MisaViarViewModel, to that view model.
 * Each change to the visible dates re-runs Update, which rebuilds the header text from culture
 * date patterns and enables or disables the back and next buttons. The toggle button opens a
 * flyout calendar on first use; picking a date or month there closes the flyout and sets the
 * scheduler's VisualStartTime through Navigate.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

using CB = C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the navigation control for the <see cref="MisaViarControl"/> which allows changing the visual start time.
    /// </summary>
    [TemplatePart(Name = HeaderName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ButtonToggleName, Type = typeof(Button))]
    [TemplatePart(Name = ButtonBackName, Type = typeof(Button))]
    [TemplatePart(Name = ButtonNextName, Type = typeof(Button))]
    public partial class MisaViarNavigator : Control
    {
        FrameworkElement _header;
        private const string HeaderName = "Header";

        Button _btnToggle;
        private const string ButtonToggleName = "ButtonToggle";

        Button _btnBack;
        private const string ButtonBackName = "ButtonBack";

        Button _btnNext;
        private const string ButtonNextName = "ButtonNext";

        private MisaViar _scheduler;
        private MisaViarViewModel _schedulerView;

        private Flyout _flyout;
        private CB.C1Calendar _calendar;
        /// <summary>
        /// Set while the Loaded handler refills the calendar selection, so the selection and
        /// display-mode handlers return early and don't treat the refill as a user pick.
        /// </summary>
        private bool _initializeCalendar;

        #region Ctor

        /// <summary>
        /// Builds the flyout and, only when a parent scheduler exists, the calendar inside it; with
        /// no scheduler _calendar stays null, so callers must check Scheduler first, as the toggle
        /// click does.
        /// </summary>
        private void InitializeCalendar()
        {
            _flyout = new Flyout();
            _flyout.Opened += _flyout_Opened;
            Style style = new Style() { TargetType = typeof(FlyoutPresenter) };
            // Zero padding on the flyout presenter lets the calendar fill the flyout.
            style.Setters.Add(new Setter(PaddingProperty, 0));

            if (Scheduler != null)
            {
                _calendar = new CB.C1Calendar();
                _calendar.ShowTodayButton = true;
                // Capped at 360 and at the space left below the navigator: a 500-high scheduler
                // under a 40-high navigator gives 360, a 300-high one gives 260.
                _calendar.Height = Math.Min(360d, Scheduler.ActualHeight - ActualHeight);
                _calendar.Width = Math.Min(360d, Scheduler.ActualWidth);
                _calendar.MaxSelectionCount = 7;
                // Runs when the calendar loads in the flyout; outside month style it shows month
                // view and selects every visible date, so the user sees the current range
                // highlighted.
                _calendar.Loaded += (a, d) =>
                {
                    if (_scheduler.Style != _scheduler.MonthStyle)
                    {
                        _initializeCalendar = true;
                        _calendar.DisplayMode = CB.CalendarMode.Month;
                        // BeginUpdate/EndUpdate bracket the Clear and Add calls so the selection
                        // is changed as one batch.
                        _calendar.SelectedDates.BeginUpdate();
                        _calendar.SelectedDates.Clear();
                        foreach (DateTime day in _scheduler.VisibleDates) _calendar.SelectedDates.Add(day);
                        _calendar.SelectedDates.EndUpdate();
                        _initializeCalendar = false;
                    }
                };

                _flyout.Content = _calendar;
                _flyout.Placement = FlyoutPlacementMode.Bottom;
                _flyout.FlyoutPresenterStyle = style;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.FrameworkElement.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Template parts are looked up each time a template is applied; missing parts give
            // null and their features are skipped.
            base.OnApplyTemplate();

            // Reset the state
            _header = GetTemplateChild(HeaderName) as FrameworkElement;
            _btnToggle = GetTemplateChild(ButtonToggleName) as Button;
            if (_btnToggle != null)
            {
                _btnToggle.Click += (s, a) =>
                    {
                        if (Scheduler != null)
                        {
                            ShowPopup();
                        }
                    };
            }

            _btnBack = GetTemplateChild(ButtonBackName) as Button;
            _btnNext = GetTemplateChild(ButtonNextName) as Button;

            if (_btnBack != null)
            {
                _btnBack.Click += _btnBack_Click;
            }
            if (_btnNext != null)
            {
                _btnNext.Click += _btnNext_Click;
            }

            // ensure the state
            DetachFromScheduler();
            // DetachFromScheduler clears the cached scheduler and view model first, so
            // AttachToScheduler looks both up again and never holds two subscriptions to the same
            // collection.
            AttachToScheduler();
        }

        #endregion Ctor

        #region Public Properties

        /// <summary>
        /// Gets the Header object.
        /// </summary>
        public object Header
        {
            // Read-only for callers; only Update writes the backing HeaderProperty.
            get { return GetValue(HeaderProperty); }
        }

        /// <summary>
        /// Gets the parent <see cref="MisaViar"/> element, if any.
        /// </summary>
        public MisaViar Scheduler
        {
            get
            {
                // The lookup walks parents once and the result is cached until DetachFromScheduler
                // resets it to null.
                if (_scheduler == null)
                {
                    _scheduler = Schedule.VTreeHelper.GetParentOfType(this, typeof(MisaViar)) as MisaViar;
                }

                return _scheduler;
            }
        }

        private MisaViarViewModel View
        {
            get
            {
                if (_schedulerView == null)
                {
                    // Cached like Scheduler; a DataContext that is not a MisaViarViewModel leaves
                    // this null and the scheduler's own VisibleDates are watched instead.
                    _schedulerView = DataContext as MisaViarViewModel;
                }
                return _schedulerView;
            }
        }

        #endregion Public Properties

        #region Private Methods

        private void ShowPopup()
        {
            // Reading the Calendar property first builds the calendar and flyout on first use, so
            // the later direct uses of _calendar and _flyout are set.
            Calendar.RequestedTheme = _scheduler.GetThemeForFlyout();
            if (Calendar.RequestedTheme == ElementTheme.Dark)
            {
                Calendar.Background = new SolidColorBrush(Color.FromArgb(220, 0, 0, 0));
            }
            else
            {
                Calendar.Background = new SolidColorBrush(Color.FromArgb(41, 255, 255, 255));
            }
            // Limits picking to the scheduler's Start to End range.
            _calendar.MinDate = _scheduler.Start;
            _calendar.MaxDate = _scheduler.End;

            if (_scheduler.Style == _scheduler.MonthStyle)
            {
                // e.g. select day two week after current month
                var date = _scheduler.VisualStartTime.AddDays(14);
                // VisualStartTime in month style can fall in the previous month; adding 14 days
                // lands inside the month shown, e.g. a start of the 28th of one month gives the
                // 12th of the next, reduced to the 1st.
                _calendar.DisplayDate = _calendar.SelectedDate = new DateTime(date.Year, date.Month, 1);

                // Year mode shows months, so picking one changes the display mode back to Month
                // and _calendar_DisplayModeChanged navigates to it.
                _calendar.DisplayMode = CB.CalendarMode.Year;
            }
            else
            {
                _calendar.FirstDayOfWeek = _scheduler.CalendarHelper.WeekStart;
                _calendar.DisplayMode = CB.CalendarMode.Month;
            }

            // Anchored to the header part when the template has one, else to the navigator itself.
            _flyout.ShowAt(_header == null ? this : _header);

            // After ShowAt the calendar's parent is the FlyoutPresenter inside a Popup; this makes
            // the presenter visible and opens the popup if it is still closed.
            if (_calendar.Parent != null)
            {
                (_calendar.Parent as FlyoutPresenter).Visibility = Visibility.Visible;
                var pop = (_calendar.Parent as FlyoutPresenter).Parent as Popup;
                if (pop != null && !pop.IsOpen)
                {
                    pop.IsOpen = true;
                }
            }

            // The display-mode handler is needed only in month style, where a month is chosen in
            // year view; selection changes navigate in every style.
            if (_scheduler.Style == _scheduler.MonthStyle)
            {
                _calendar.DisplayModeChanged += _calendar_DisplayModeChanged;
            }
            _calendar.SelectedDateChanged += _calendar_SelectedDateChanged;
        }

        /// <summary>
        /// Clears any fixed Height on the hosting popup so it sizes to the calendar, hooks the
        /// popup's Closed event and moves focus into the calendar.
        /// </summary>
        private void _flyout_Opened(object sender, object e)
        {
            if (_calendar.Parent != null)
            {
                var pop = (_calendar.Parent as FlyoutPresenter).Parent as Popup;
                if (pop != null)
                {
                    pop.ClearValue(HeightProperty);
                    pop.Closed += Popup_Closed;
                }
                Calendar.Focus();
            }
        }

        private void ClosePopup()
        {
            _flyout.Hide();
        }

        private CB.C1Calendar Calendar
        {
            get
            {
                if (_calendar == null)
                {
                    InitializeCalendar();
                }

                return _calendar;
            }
        }

        private Flyout Flyout
        {
            get
            {
                if (_flyout == null)
                {
                    InitializeCalendar();
                }
                return _flyout;
            }
        }

        /// <summary>
        /// A user pick closes the flyout before moving the scheduler to the chosen date.
        /// </summary>
        private void _calendar_SelectedDateChanged(object sender, CB.DateChangedEventArgs e)
        {
            // _calendar.SelectedDates.Clear() call invokes SelectedDateChanged event
            if (_initializeCalendar)
            {
                return;
            }
            ClosePopup();

            Navigate(e.NewValue);
        }

        private void _calendar_DisplayModeChanged(object sender, CB.CalendarModeChangedEventArgs e)
        {
            // Switches caused by the Loaded handler are ignored like selection changes.
            if (_initializeCalendar)
            {
                return;
            }
            // Only a change into Month mode means a month was chosen from year view; other mode
            // changes are just the user drilling through the calendar.
            if (_calendar.DisplayMode == CB.CalendarMode.Month)
            {
                ClosePopup();
                Navigate(_calendar.DisplayDate);
            }
        }

        /// <summary>
        /// Turns a picked date into the scheduler's new VisualStartTime according to the current
        /// view.
        /// </summary>
        private void Navigate(DateTime newValue)
        {
            if (_scheduler.Style == _scheduler.MonthStyle)
            {
                // update start visible date
                _scheduler.VisualStartTime = _scheduler.CalendarHelper.Info.GetFirstWeekDay(new DateTime(newValue.Year, newValue.Month, 1));
            }
            else
            {
                // Views showing a whole week starting on WeekStart jump to the week that holds the
                // picked date; shorter day views start exactly on it.
                if (_scheduler.VisibleDates.IsFullWeek(_scheduler.CalendarHelper.WeekStart))
                {
                    // navigate to another week
                    _scheduler.VisualStartTime = _scheduler.CalendarHelper.Info.GetFirstWeekDay(newValue);
                }
                else
                {
                    // navigate to another day
                    _scheduler.VisualStartTime = newValue;
                }
            }
        }

        /// <summary>
        /// Reading View caches _schedulerView, so the check below knows whether the view model was
        /// found.
        /// </summary>
        private void AttachToScheduler()
        {
            if (View != null)
            {
                _schedulerView.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
            }
            // Update runs only with a scheduler, since the header and button states are read from
            // it.
            if (Scheduler != null)
            {
                if (_schedulerView == null)
                {
                    // if VisibleDates is set in binding it is not worth to subscribe also to Scheduler.VisibleDates
                    _scheduler.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
                }
                Update();
            }
        }

        /// <summary>
        /// Handles changing of visible dates.
        /// </summary>
        private void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A null Parent is taken to mean the navigator has left the tree, so it stops
            // listening rather than updating.
            if (Parent == null)
            {
                DetachFromScheduler();
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Unsubscribes from both collections and drops both caches, so the next Scheduler or View
        /// access finds them again.
        /// </summary>
        private void DetachFromScheduler()
        {
            if (_schedulerView != null)
            {
                _schedulerView.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
                _schedulerView = null;
            }
            if (_scheduler != null)
            {
                _scheduler.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
                _scheduler = null;
            }
        }

        /// <summary>
        /// Writes the header text into HeaderProperty and sets each button's IsEnabled from the
        /// first and last visible dates against the scheduler's Start and End.
        /// </summary>
        private void Update()
        {
            if (_scheduler != null)
            {
                CultureInfo culture = _scheduler.CalendarHelper.Culture;

                string headerFormat = this.GetHeaderFormat(culture.DateTimeFormat);

                // With no visible dates the header becomes empty and the button states stay as
                // they were.
                string header = "";
                var dates = _scheduler.VisibleDates;
                if (dates.Count > 0)
                {
                    DateTime start = dates[0];
                    DateTime end = dates[dates.Count - 1];

                    // When the view model has dates, its visual start and end times replace the
                    // scheduler's first and last dates.
                    if (_schedulerView != null && _schedulerView.VisibleDates.Count > 0)
                    {
                        start = _schedulerView.VisualStartTime.Date;
                        end = _schedulerView.VisualEndTime.Date;
                        // An end time falling exactly at midnight marks the start of the following
                        // day, so the range is taken to end on the day before; an end with a time
                        // of day keeps its own date.
                        if (end == _schedulerView.VisualEndTime)
                        {
                            end = end.AddDays(-1);
                        }
                    }

                    if (_scheduler.Style == _scheduler.MonthStyle)
                    {
                        // The middle of the month grid is formatted as month and year, so leading
                        // or trailing days from neighbouring months don't set the title.
                        header = start.AddDays(dates.Count / 2).ToString(culture.DateTimeFormat.YearMonthPattern, culture);
                    }
                    else if (dates.Count == 1)
                    {
                        header = start.ToString(headerFormat, culture);
                    }
                    else
                    {
                        // Here full is true, since the month-style case was taken earlier.
                        header = GetDateRangeString(start, end, headerFormat, _scheduler.Style != _scheduler.MonthStyle, culture);
                    }
                }

                SetValue(HeaderProperty, header);

                if (dates.Count > 0)
                {
                    if (_btnBack != null)
                    {
                        // Under right-to-left the two buttons trade roles, matching the swapped
                        // increment and decrement in the click handlers; back then tests the last
                        // date against End.
                        if (FlowDirection == FlowDirection.RightToLeft)
                        {
                            _btnBack.IsEnabled = dates[dates.Count - 1] < _scheduler.End;
                        }
                        else
                        {
                            _btnBack.IsEnabled = dates[0] > _scheduler.Start;
                        }
                    }

                    if (_btnNext != null)
                    {
                        if (FlowDirection == FlowDirection.RightToLeft)
                        {
                            _btnNext.IsEnabled = dates[0] > _scheduler.Start;
                        }
                        else
                        {
                            _btnNext.IsEnabled = dates[dates.Count - 1] < _scheduler.End;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a day header pattern from the culture's long date pattern with only the day
        /// letters of the month-day part kept, which drops a weekday name.
        /// </summary>
        private string GetHeaderFormat(DateTimeFormatInfo dtfi)
        {
            var monthDayPattern = dtfi.MonthDayPattern;
            var headerPattern = dtfi.LongDatePattern;
            // For a pattern like "dddd, MMMM d, yyyy" with month-day "MMMM d", the month-day part
            // is hidden behind "*", the weekday letters are removed to give ", *, yyyy", and
            // restoring it gives ", MMMM d, yyyy".
            if (headerPattern.IndexOf(monthDayPattern) >= 0)
            {
                headerPattern = headerPattern.Replace(monthDayPattern, "*");
                headerPattern = RemoveUnquotedDayLetters(headerPattern);
                headerPattern = headerPattern.Replace("*", monthDayPattern);
            }

            // Formatting now with "%/" yields the culture's date separator; NormalizeFormat then
            // trims the leading comma, giving "MMMM d, yyyy".
            return NormalizeFormat(headerPattern, DateTime.Now.ToString("%/", dtfi));
        }

        /// <summary>
        /// Removes 'd' and 'D' characters that are outside quoted literals and escapes.
        /// </summary>
        private static string RemoveUnquotedDayLetters(string format)
        {
            // Scans once, keeping which quote character is open; inside a quoted literal every
            // character is copied until the same quote closes it, and an unclosed quote copies the
            // rest of the string.
            var sb = new System.Text.StringBuilder();
            char quote = '\0';
            for (int i = 0; i < format.Length; i++)
            {
                var c = format[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    sb.Append(c);
                }
                else if (c == '\\' && i + 1 < format.Length)
                {
                    // A backslash and the character after it are copied as a pair, so an escaped d
                    // survives; a trailing backslash with nothing after it is copied alone by the
                    // last branch.
                    sb.Append(c).Append(format[++i]);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    sb.Append(c);
                }
                else if (c != 'd' && c != 'D')
                {
                    // For example "dd 'de' MMMM" becomes " 'de' MMMM": both unquoted d's go and
                    // the quoted text stays.
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds a "start - end" string; shared year or month parts are removed from one side so
        /// they appear once.
        /// </summary>
        private static string GetDateRangeString(DateTime start, DateTime end, string format, bool full, CultureInfo culture)
        {
            // known issue: "简体中文" culture has DateSeparator equal to "/" and TimeSeparator equal to ":" -> finish format.Replace(DateTime.Now.ToString("%/"), ""); etc.
            string dateSeparator = DateTime.Now.ToString("%/", culture.DateTimeFormat);

            string s;
            // Full mode shows days; the year and then the month are dropped from the end format if
            // they lead the pattern, or cut from the start format if they trail it.
            if (full)
            {
                string firstDateFormat = format;
                if (start.Year == end.Year)
                {
                    int yearIndex = firstDateFormat.IndexOf('y');
                    if (yearIndex >= 0)
                    {
                        // Year before month or day: the end date loses its year and the start
                        // keeps it. Otherwise the start format is cut at the year, so "MMMM d,
                        // yyyy" becomes "MMMM d" and only the end shows the year.
                        if (yearIndex < firstDateFormat.IndexOf('M') || yearIndex < firstDateFormat.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            // Trim Kanji and Russian Yen
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = NormalizeFormat(format, dateSeparator);
                        }
                        else
                        {
                            firstDateFormat = firstDateFormat.Remove(yearIndex);
                            firstDateFormat = NormalizeFormat(firstDateFormat, dateSeparator);
                        }
                    }

                    if (start.Month == end.Month)
                    {
                        int monthIndex = firstDateFormat.IndexOf('M');
                        if (monthIndex >= 0)
                        {
                            // With the start format "MMMM d", M comes before d, so M is removed
                            // from the end format: "MMMM d, yyyy" becomes "d, yyyy" and the result
                            // reads as the month and start day, a dash, then the end day and year.
                            if (monthIndex < firstDateFormat.IndexOf('d'))
                            {
                                // #116328 M - period before month, e.g. "14 - 20 окт"
                                format = format.Replace("M", "");
                                // Trim Kanji and Russian Yen
                                format = format.Replace("月", "");
                                format = NormalizeFormat(format, dateSeparator);
                            }
                            else if (monthIndex > firstDateFormat.LastIndexOf('d'))
                            {
                                // Month after the day, as in "d MMMM": the start is cut to "d" so
                                // only the end shows the month.
                                firstDateFormat = firstDateFormat.Remove(monthIndex);
                                firstDateFormat = NormalizeFormat(firstDateFormat, dateSeparator);
                            }
                        }
                    }
                }

                // A lone "d" passed to ToString would be read as the standard short date pattern,
                // so the day number is written directly instead.
                string startString = firstDateFormat == "d" ?
                    start.Day.ToString() : start.ToString(firstDateFormat, culture);

                string endString = format == "d" ?
                    end.Day.ToString() : end.ToString(format, culture);

                s = startString + " - " + endString;
                return s;
            }
            else
            {
                // Remove day placeholder
                format = RemoveUnquotedDayLetters(format);
                // Remove day placeholder and Kanji Day
                format = format.Replace("日", "");
                format = format.Replace(',', ' ').Trim(); // [#136056] cs, sk cultures
                while (format.Contains("  "))
                {
                    format = format.Replace("  ", " ").Trim();
                }

                // String.Replace removes every occurrence of the separator, not only the leading
                // one.
                if (format.StartsWith(dateSeparator))
                {
                    format = format.Replace(dateSeparator, "");
                }
                string monthFormat = format = format.Trim();

                if (start.Year == end.Year)
                {
                    var yearIndex = monthFormat.IndexOf('y');
                    // When both ends share year and month the start part is emptied and only the
                    // end date is formatted.
                    if (start.Month == end.Month)
                    {
                        monthFormat = string.Empty;
                    }
                    else if (yearIndex >= 0)
                    {
                        if (yearIndex < monthFormat.IndexOf('M') || yearIndex < monthFormat.IndexOf('d'))
                        {
                            format = format.Replace("y", "");
                            // Trim Kanji and Russian Yen
                            format = format.Replace("年", "");
                            format = format.Replace("г.", "");
                            format = NormalizeFormat(format, dateSeparator);
                        }
                        else
                        {
                            monthFormat = monthFormat.Remove(yearIndex);
                            monthFormat = NormalizeFormat(monthFormat, dateSeparator);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(monthFormat))
                {
                    // A lone "M" is the standard month/day pattern in .NET, so the month number is
                    // written directly instead.
                    string startString = monthFormat == "M" ?
                        start.Month.ToString() : start.ToString(monthFormat, culture);

                    string endString = format == "M" ?
                        end.Month.ToString() : end.ToString(format, culture);

                    s = startString + " - " + endString;
                }
                else
                {
                    s = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
                }
            }
            return s;
        }

        /// <summary>
        /// Trims the pattern, strips commas and the date separator from both ends one character at
        /// a time, and collapses runs of spaces; "MMMM d, " becomes "MMMM d".
        /// </summary>
        private static string NormalizeFormat(string format, string separator)
        {
            format = format.Trim();
            while (format.EndsWith(",") || format.EndsWith(separator))
            {
                format = format.Remove(format.Length - 1, 1).Trim();
            }
            while (format.StartsWith(",") || format.StartsWith(separator))
            {
                format = format.Remove(0, 1).Trim();
            }
            while (format.Contains("  "))
            {
                format = format.Replace("  ", " ");
            }
            return format;
        }

        #endregion Private Methods

        #region Private Handlers

        /// <summary>
        /// Does nothing until a scheduler is attached; left to right moves forward by a large step,
        /// right to left moves back.
        /// </summary>
        private void _btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (_scheduler == null)
            {
                return;
            }

            if (FlowDirection == FlowDirection.LeftToRight)
            {
                _scheduler.IncrementStartTimeLarge();
            }
            else
            {
                _scheduler.DecrementStartTimeLarge();
            }
        }

        /// <summary>
        /// Mirror of the next button: back by a large step left to right, forward under
        /// right-to-left.
        /// </summary>
        private void _btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (_scheduler == null)
            {
                return;
            }

            if (FlowDirection == FlowDirection.LeftToRight)
            {
                _scheduler.DecrementStartTimeLarge();
            }
            else
            {
                _scheduler.IncrementStartTimeLarge();
            }
        }

        /// <summary>
        /// Private storage for the read-only Header property; it starts as an empty string until
        /// Update runs.
        /// </summary>
        private static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(MisaViarNavigator),
            new PropertyMetadata(""));

        /// <summary>
        /// Leaving the tree drops both event subscriptions and both caches.
        /// </summary>
        private void MisaViarNavigator_Unloaded(object sender, RoutedEventArgs e)
        {
            DetachFromScheduler();
        }

        private void MisaViarNavigator_Loaded(object sender, RoutedEventArgs e)
        {
            // Reattaches only when both caches are empty, as after an unload, so a navigator
            // already attached by OnApplyTemplate doesn't subscribe twice.
            if (_scheduler == null && _schedulerView == null)
            {
                AttachToScheduler();
            }
        }
        #endregion Private Handlers

    }
}
