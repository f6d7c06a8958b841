/*
 * Lays out one to twelve MonthElement children in a grid and owns the day selection that they
 * share. The selection is a list of dates plus an anchor date. It is changed by the Select and
 * SelectWeek methods, the SelectedDate and SelectedDates setters, the CurrentMonth setter and the
 * mouse handlers, and each of those paths passes through OnSelectionChanged. OnSelectionChanged
 * trims the selection to the owner's MaxSelectionCount, scrolls the shown months so the selection
 * is visible, updates every month and can raise SelectionChanged. Refresh(bool) builds or trims
 * the month children and reports changes of the shown range to the owner. Layout works out how
 * many months fit and can shrink that count before the months are placed left to right or
 * mirrored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
    internal class CalendarElement : BasePanel
    {
        #region Private members
        /// <summary>
        /// Used as the panel padding and as the gap between months, both when placing months and
        /// when counting how many fit.
        /// </summary>
        private static int borderWidth = 2;

        private CalendarTheme theme;
        /// <summary>
        /// Supplies FirstDate, LastDate and WeekStart; dates outside FirstDate..LastDate cannot be
        /// selected, and the shown months are clamped to that range.
        /// </summary>
        private C1.MisaVia.CalendarInfo calInfo;
        /// <summary>
        /// Kept on the first day of a month, so it matches the key of the first month element in
        /// calendars.
        /// </summary>
        private DateTime currentMonth;
        private C1Calendar owner;

        /// <summary>
        /// Reference date for Extend selections; OnSelectionChanged resets it to the first selected
        /// day whenever the selection is not empty.
        /// </summary>
        internal DateTime _anchorDate;
        /// <summary>
        /// Sorted again by OnSelectionChanged after every change; the SelectionChanged event passes
        /// this same list to handlers.
        /// </summary>
        internal List<DateTime> _selection;
        /// <summary>
        /// Kept sorted, with equal neighbours removed, by the BoldedDates setter.
        /// </summary>
        internal List<DateTime> _boldedDates;
        
        /// <summary>
        /// The count asked for through Dimensions, clamped to 1..12.
        /// </summary>
        private int numberOfCalendars = 1;
        /// <summary>
        /// How many months are actually built; Layout lowers it when fewer than numberOfCalendars
        /// fit in the content area.
        /// </summary>
        private int numberOfVisibleCalendars = 1;
        /// <summary>
        /// Layout stores here how many months fit across the width, capped at the visible count;
        /// configNextPrevYearButtons uses it to find the last month of the first row.
        /// </summary>
        private int numberOfRows = 1;
        private bool showButtons = true;
        private bool showHeader = false;
        private bool showWeekNumbers = true;
        /// <summary>
        /// Set through RightToLeftLayout; the panel is mirrored only when this is true and the
        /// owner's RightToLeft is Yes.
        /// </summary>
        private bool mirrored = false; 
        /// <summary>
        /// Keyed by the first day of each shown month, so Keys[0] is the earliest month and the
        /// last key is the latest.
        /// </summary>
        private SortedList<DateTime, MonthElement> calendars;

        /// <summary>
        /// Largest width and height among the month children; Layout uses them as the grid cell
        /// size.
        /// </summary>
        internal int _maxWidth;
        internal int _maxHeight;

        /// <summary>
        /// Used by Refresh when it builds the first month, and changing it re-runs
        /// OnSelectionChanged.
        /// </summary>
        private int monthDisplayOffset; 

        /// <summary>
        /// Backing delegate for SelectionChanged; OnSelectionChanged invokes it.
        /// </summary>
        private EventHandler<SelectionChangedEventArgs> selectionChanged;

        #endregion Private members
        
        /// <summary>
        /// Fired when selection of days has changed 
        /// </summary>
        internal event EventHandler<SelectionChangedEventArgs> SelectionChanged
        {
            // Reads the current delegate, combines in the new handler, and installs the result
            // with CompareExchange only if no other thread changed the field in the meantime;
            // otherwise it retries, so a handler added at the same moment is not lost.
            add
            {
                EventHandler<SelectionChangedEventArgs> origValue = selectionChanged;
                EventHandler<SelectionChangedEventArgs> prevValue;
                do
                {
                    prevValue = origValue;
                    EventHandler<SelectionChangedEventArgs> newValue = (EventHandler<SelectionChangedEventArgs>)Delegate.Combine(prevValue, value);
                    origValue = System.Threading.Interlocked.CompareExchange(ref selectionChanged, newValue, prevValue);
                }
                while (origValue != prevValue);
            }
            // Same lock-free retry loop as add, using Delegate.Remove.
            remove
            {
                EventHandler<SelectionChangedEventArgs> origValue = selectionChanged;
                EventHandler<SelectionChangedEventArgs> prevValue;
                do
                {
                    prevValue = origValue;
                    EventHandler<SelectionChangedEventArgs> newValue = (EventHandler<SelectionChangedEventArgs>)Delegate.Remove(prevValue, value);
                    origValue = System.Threading.Interlocked.CompareExchange(ref selectionChanged, newValue, prevValue);
                }
                while (origValue != prevValue);
            }
        }

        /// <summary>
        /// Every field is set before RefreshLayout runs because Refresh reads them. Refresh returns
        /// at once while the owner is not yet initialized, so the month children may be created
        /// only by a later refresh.
        /// </summary>
        internal CalendarElement(CalendarTheme theme, C1Calendar owner)
        {
            this.owner = owner;
            calendars = new SortedList<DateTime, MonthElement>();
            calInfo = new C1.MisaVia.CalendarInfo();
            _maxHeight = _maxWidth = 0;
            currentMonth = DateTime.Today;
            // Moves the date back to day 1 so that it can serve as a month key.
            currentMonth = new DateTime(currentMonth.Year, currentMonth.Month, 1);
            _anchorDate = DateTime.Today;
            _selection = new List<DateTime>();
            _boldedDates = new List<DateTime>();
            // A null theme is replaced by a default one, so Style can always be cloned from it.
            this.theme = theme ?? new CalendarTheme();
            Style = this.theme.Common.Clone();
            Style.Padding = new Thickness(borderWidth);
            Style.VerticalAlignment = Alignment.Spread;
            Style.HorizontalAlignment = Alignment.Spread;
            RefreshLayout();
        }

        /// <summary>
        /// Gets a reference to an owner control
        /// </summary>
        internal C1Calendar Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// A null value is replaced by a default CalendarInfo. SetDirty asks for a new layout
        /// without rebuilding the months.
        /// </summary>
        internal CalendarInfo CalendarInfo
        {
            get
            {
                return calInfo;
            }
            set
            {
                if (calInfo != value)
                {
                    calInfo = value ?? new CalendarInfo();
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive; Select and SelectWeek ignore any day for which this is false.
        /// </summary>
        internal bool IsValidDate(DateTime date)
        {
            return date >= calInfo.FirstDate && date <= calInfo.LastDate;
        }

        /// <summary>
        /// Gets or sets the number of month calendars to display (from 1 to 12).
        /// </summary>
        internal int Dimensions
        {
            get { return numberOfCalendars; }
            // Values are clamped, so 0 becomes 1 and 15 becomes 12. Both the requested and the
            // visible counts are reset, and Layout can lower the visible count again after it has
            // measured.
            set
            {
                if (value < 1) value = 1;
                if (value > 12) value = 12;
                if (numberOfCalendars != value)
                {
                    numberOfVisibleCalendars = numberOfCalendars = value;
                    Refresh(false);
                }
            }
        }

        internal CalendarTheme Theme
        {
            get
            {
                return theme;
            }
            // The value is stored even when it is null, but the style is rebuilt and a full
            // refresh done only for a non-null theme.
            set
            {
                theme = value;
                if (theme != null)
                {
                    Style = theme.Common.Clone();
                    Style.Padding = new Thickness(borderWidth);
                    Style.VerticalAlignment = Alignment.Spread;
                    Style.HorizontalAlignment = Alignment.Spread;
                    Refresh(true);
                }
            }
        }

        internal bool ShowWeekNumbers
        {
            get { return showWeekNumbers; }
            // A change rebuilds all months with a full refresh.
            set
            {
                if (showWeekNumbers != value)
                {
                    showWeekNumbers = value;
                    Refresh(true);
                }
            }
        }

        internal int CurrentMonthDisplayOffset
        {
            get { return monthDisplayOffset; }
            // OnSelectionChanged(false) re-places the months without raising SelectionChanged.
            set
            {
                if (monthDisplayOffset != value)
                {
                    monthDisplayOffset = value;
                    OnSelectionChanged(false);
                }
            }
        }

        internal bool RightToLeftLayout
        {
            get
            {
                return mirrored;
            }
            // Calls UpdateRightToLeft with the owner's current RightToLeft, so the effective
            // direction is recomputed at once.
            set
            {
                if (mirrored != value)
                {
                    mirrored = value;
                    UpdateRightToLeft(owner.RightToLeft);
                }
            }
        }
        /// <summary>
        /// The layout is mirrored only when the owner uses RightToLeft.Yes and RightToLeftLayout is
        /// on. A full refresh happens only when the effective direction changes, because button
        /// placement and child positions depend on it.
        /// </summary>
        internal void UpdateRightToLeft(RightToLeft value)
        {
            var rtl = value == System.Windows.Forms.RightToLeft.Yes && mirrored;
            Style.RightToLeft = rtl;
            if (rtl != RightToLeft)
            {
                RightToLeft = rtl;
                Refresh(true);
            }
        }
        /// <summary>
        /// Gets or sets the first displayed month
        /// </summary>
        internal DateTime CurrentMonth
        {
            get { return currentMonth; }
            // SetCurrentMonth returns the month delta, and 0 means nothing moved. With no
            // selection, only the anchor follows the month. Otherwise the selection either moves
            // as a run of days by whole months (single-date mode) or moves by whole weeks (week
            // mode).
            set
            {
                DateTime oldVal = currentMonth;
                int newOffset = SetCurrentMonth(value);
                if (newOffset == 0)
                    return;
                bool valueChanged = false;
                // The return skips OnSelectionChanged, so no event is raised for an empty
                // selection.
                if (_selection.Count == 0)
                {
                    _anchorDate = currentMonth;
                    return;
                }
                var schedule = Owner.Schedule;
                bool singleDateMode = _selection.Count == 1;
                var firstDate = _selection[0];
                // With a schedule, up to 14 selected days in DayView or TimeLineView force
                // single-date mode; in other view types the mode stays single only when exactly
                // one date is selected.
                if (schedule != null)
                {
                    if (_selection.Count <= 14 && (schedule.ViewType == ScheduleViewEnum.DayView || schedule.ViewType == ScheduleViewEnum.TimeLineView))
                        singleDateMode = true;
                }
                else //Calendar editor
                {
                    // Without a schedule, week mode is used only when the count is a multiple of 7
                    // and the first date falls on the calendar's WeekStart; for example, 14 days
                    // starting on WeekStart move by weeks.
                    if (_selection.Count % 7 == 0 && firstDate.DayOfWeek == calInfo.WeekStart)
                        singleDateMode = false;
                    else
                        singleDateMode = true;
                }
                var firstDay = calendars.Keys[0];
                // When moving back while the selection starts before the old first month, the
                // shift is measured from the old first month.
                if (newOffset < 0 && firstDate < oldVal)
                    firstDate = oldVal;
                if (singleDateMode)
                {
                    // The selection moves only if its first date lies outside the shown range,
                    // from the first day of the first month to the last day of the last month.
                    // Example: one month, a single selected day Mar 10, and a move from March to
                    // April; Mar 10 is before Apr 1, so it becomes Apr 10, clamped to
                    // FirstDate..LastDate.
                    if (firstDate < firstDay || firstDate > calendars.Keys[calendars.Count - 1].AddMonths(1).AddDays(-1))
                    {
                        firstDate = firstDate.AddMonths(newOffset);
                        if (firstDate < calInfo.FirstDate)
                            firstDate = calInfo.FirstDate;
                        if (firstDate > calInfo.LastDate)
                            firstDate = calInfo.LastDate;

                        _anchorDate = firstDate;
                        // The selection is rebuilt as consecutive days from the new first date,
                        // keeping its length.
                        for (int i = 0; i < _selection.Count; ++i)
                            _selection[i] = firstDate.AddDays(i);
                        valueChanged = true;
                    }
                }
                else
                {
                    // This return also skips OnSelectionChanged, so no event is raised.
                    if (firstDate == firstDay)
                        return;
                    int daysOffset = 0;
                    if (firstDate < firstDay)
                    {
                        // Counts the days from the first of the selection's month to the new first
                        // month and rounds them down to whole weeks. If that still lands in the
                        // old month, one more week is added. Example: first date Mar 3 and first
                        // shown day Apr 1 give 31 days, rounded to 28; Mar 31 is still March, so
                        // the offset becomes 35 and the first date becomes Apr 7.
                        daysOffset = (firstDay - new DateTime(firstDate.Year, firstDate.Month, 1)).Days;
                        daysOffset -= daysOffset%7;
                        var tempDay = firstDate.AddDays(daysOffset);
                        if (tempDay.Month == firstDate.Month)
                            daysOffset += 7;
                    }
                    else
                    {
                        // This branch runs only when the last selected date lies past the last
                        // shown day, which is the case when the view moved back.
                        var tempDate = _selection[_selection.Count - 1];
                        if (tempDate > calendars.Keys[calendars.Count - 1].AddMonths(1).AddDays(-1))
                        {
                            // With a single month, the first selected date's month is used as the
                            // reference instead of the last one.
                            tempDate = calendars.Count == 1 ? _selection[0] : _selection[_selection.Count - 1];
                            // firstDay is reused here to hold the last shown day.
                            firstDay = calendars.Keys[calendars.Count - 1].AddMonths(1).AddDays(-1);
                            var lastDay = new DateTime(tempDate.Year, tempDate.Month, 1).AddMonths(1);
                            // The difference is negative when the view moved back; for example, a
                            // last shown day of Feb 28 against Apr 1 gives -32.
                            daysOffset = (firstDay - lastDay).Days;
                            // Rounds further back to whole weeks: -32 % 7 is -4, so the offset
                            // becomes -32 - (-4 + 7) = -35. If the shifted first date then falls
                            // outside the month that newOffset points to, 7 is added back.
                            daysOffset -= daysOffset%7 + 7;

                            var tempDay = firstDate.AddDays(daysOffset);
                            var tempMonth = tempDay.Month;
                            if (tempMonth != firstDate.AddMonths(newOffset).Month)
                                daysOffset += 7;
                        }
                    }
                    // Every date moves by the same number of days, so the weekdays stay the same.
                    for (int i = 0; i < _selection.Count; ++i)
                        _selection[i] = _selection[i].AddDays(daysOffset);
                    _anchorDate = _selection[0];
                    valueChanged = true;
                }
                // OnSelectionChanged may scroll the months again so that the shifted selection is
                // visible.
                OnSelectionChanged(valueChanged);
            }
        }
        /// <summary>
        /// Sets the first displayed month to the month of the specified date,<br/>
        /// keeping the displayed months within the calendar's first and last dates.
        /// </summary>
        /// <param name="date">Specified date</param>
        /// <returns>The number of months the display has moved, or 0 if it has not changed.</returns>
        private int SetCurrentMonth(DateTime date)
        {
            // Keeps the last shown month from passing LastDate. Example: with three months and
            // LastDate in December, asking for November gives Nov 1 plus 3 months, which is past
            // LastDate, so the start becomes October and October to December is shown.
            if (date.AddMonths(calendars.Count) > calInfo.LastDate)
            {
                date = new DateTime(calInfo.LastDate.Year, calInfo.LastDate.Month, 1).AddMonths(-calendars.Count + 1);
            }
            // A date before FirstDate is raised to it, and the next line moves it to day 1 of that
            // month.
            if (date < calInfo.FirstDate)
            {
                date = calInfo.FirstDate;
            }
            DateTime v = new DateTime(date.Year, date.Month, 1);
            if (currentMonth != v)
            {
                // Ends any drag selection, because the day elements under the mouse now show other
                // dates.
                _mouseDown = false;
                // Signed month delta across years; for example, moving from November to the
                // following February gives 2 - 11 + 12 = 3.
                int offset = v.Month - currentMonth.Month + (v.Year - currentMonth.Year)*12;
                currentMonth = v;
                calendars.Clear();
                // The existing month elements are re-pointed to successive months instead of being
                // rebuilt, and the keys are re-added in Children order.
                for (int i = 0; i < Children.Count; ++i)
                {
                    MonthElement c = (MonthElement)Children[i];
                    c.CurrentMonth = currentMonth.AddMonths(i);
                    calendars.Add(c.CurrentMonth, c);
                }
                // The owner is told about the new range on every move made by this method.
                var range = GetDisplayRange(false);
                if (range != null)
                    owner.OnDisplayRangeChanged(new DateRangeEventArgs(range.Start, range.End));
                return offset;
            }
            return 0;
        }

        /// <summary>
        /// Gets or sets the currently selected date
        /// </summary>
        internal DateTime SelectedDate
        {
            get
            {
                return _anchorDate;
            }
            // The anchor keeps the full value, but the selection stores only its Date part. The
            // selection is replaced and the event raised only when it is not already exactly that
            // one day.
            set
            {
                _anchorDate = value;
                if(_selection.Count != 1 || _selection[0] != value.Date)
                {
                    _selection.Clear();
                    _selection.Add(value.Date);
                    OnSelectionChanged(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of selected dates.
        /// </summary>
        internal List<DateTime> SelectedDates
        {
            get
            {
                return _selection;
            }
            // OnSelectionChanged is called in every case so that trimming and scrolling still
            // happen, but the event is raised only when something changed.
            set
            {
                bool changed = false;

                if (value == null || value.Count == 0)
                {
                    // Clearing an empty selection counts as no change.
                    changed = _selection.Count > 0;
                    _selection.Clear();
                }
                else
                {
                    // Sorts the caller's list in place.
                    value.Sort();
                    // When the counts differ, the sorted values are copied with equal neighbours
                    // skipped; here the values keep any time part.
                    if (_selection.Count != value.Count)
                    {
                        changed = true;
                        _selection.Clear();
                        _selection.Add(value[0]);
                        for (int i = 1; i < value.Count; ++i)
                        {
                            if (_selection[_selection.Count - 1] != value[i])
                                _selection.Add(value[i]);
                        }
                    }
                    else
                    {
                        // When the counts match, the lists are compared position by position
                        // against the Date part, and only differing entries are overwritten.
                        _selection.Sort();
                        for (int i = _selection.Count - 1; i >= 0; --i)
                        {
                            if (_selection[i] != value[i].Date)
                            {
                                _selection[i] = value[i].Date;
                                changed = true;
                            }
                        }
                    }
                }
                OnSelectionChanged(changed);
            }
        }

        /// <summary>
        /// Gets or sets the collection of days, which will be displayed in the Bold font
        /// </summary>
        internal List<DateTime> BoldedDates
        {
            get
            {
                return _boldedDates;
            }
            // Sorts the caller's list in place and keeps only one of each run of equal dates.
            // Every shown month is then updated and the panel redrawn, whether or not the set
            // changed.
            set
            {
                _boldedDates.Clear();
                if (value != null && value.Count > 0)
                {
                    value.Sort();
                    _boldedDates.Add(value[0]);
                    for (int i = 1; i < value.Count; ++i)
                    {
                        if (_boldedDates[_boldedDates.Count - 1] != value[i])
                            _boldedDates.Add(value[i]);
                    }
                }
                foreach (MonthElement mc in calendars.Values)
                    mc.UpdateCalendar();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether to display Header pane
        /// </summary>
        internal bool ShowHeader
        {
            get { return showHeader; }
            // Applied on each set without a change check, and only to the months that exist now.
            set
            {
                showHeader = value;
                foreach (MonthElement mc in calendars.Values)
                    mc.ShowHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to display Next/Previous buttons
        /// </summary>
        internal bool ShowButtons
        {
            get { return showButtons; }
            // configNextPrevYearButtons runs only when the value actually changes.
            set
            {
                if (showButtons != value)
                {
                    showButtons = value;
                    configNextPrevYearButtons();
                }
            }
        }

        #region Private methods

        /// <summary>
        /// A partial refresh keeps existing months where it can and adds or removes months only to
        /// match the visible count.
        /// </summary>
        private void RefreshLayout()
        {
            Refresh(false);
        }

        /// <summary>
        /// Sets the properties for next/previous buttons
        /// </summary>
        private void configNextPrevYearButtons()
        {
            // All buttons are cleared first. Then Prev goes on the first month and Next on the
            // last month of the first row, or the reverse when right-to-left. Example: six months
            // with three across gives lastIndex 2; one month gives lastIndex 0.
            foreach (MonthElement mc in calendars.Values)
            {
                mc.ShowPrev = false;
                mc.ShowNext = false;
            }
            if(showButtons)
            {
                int lastIndex = numberOfRows > calendars.Count ? calendars.Count - 1 : numberOfRows - 1;
                if (RightToLeft)
                {
                    calendars.Values[lastIndex].ShowPrev = true;
                    calendars.Values[0].ShowNext = true;
                }
                else
                {
                    calendars.Values[0].ShowPrev = true;
                    calendars.Values[lastIndex].ShowNext = true;
                }
            }
        }

        /// <summary>
        /// Re-layout calendar if settings have changed
        /// </summary>
        private void Refresh(bool fullRefresh)
        {
            // Does nothing until the owner reports that it is initialized.
            if (!owner._initialized)
                return;

            // The old range is kept so that DisplayRangeChanged is raised only when the start or
            // end actually changes.
            SelectionRange oldRange = null;
            if (calendars.Count > 0)
            {
                oldRange = GetDisplayRange(false);
            }

            // Everything is rebuilt on a full refresh or when the current month is no longer among
            // the keys.
            if (fullRefresh || (calendars.Count > 0 && !calendars.Keys.Contains(CurrentMonth)))
            {
                Children.Clear();
                calendars.Clear();
            }
            else if (calendars.Count > 0) //remove the extra members if the number of visible calendars has changed
            {
                // Removes months from the end until no more than the visible count remain, never
                // removing the current month.
                for (int i = calendars.Count - 1; i >= 0; --i)
                {
                    if (calendars.Count <= numberOfVisibleCalendars)
                        break;

                    if (calendars.Keys[i] != CurrentMonth)
                    {
                        MonthElement m = calendars.Values[i];
                        Children.Remove(m);
                        calendars.RemoveAt(i);
                    }
                }
            }
            while (calendars.Count < numberOfVisibleCalendars)
            {
                DateTime newMonth;
                if (calendars.Count == 0)
                {
                    // The first month is moved back by the offset only when today's month number
                    // is below that of the current month plus the offset. Example: with offset 1
                    // and current month March in March, 3 is less than 4, so the view starts at
                    // February. Only month numbers are compared, not years.
                    if (monthDisplayOffset > 0 && DateTime.Today.Month < CurrentMonth.AddMonths(monthDisplayOffset).Month)
                        currentMonth = CurrentMonth.AddMonths(-monthDisplayOffset);
                    newMonth = CurrentMonth;
                }
                else
                    newMonth = calendars.Keys[calendars.Count - 1].AddMonths(1);

                // Each new month follows the last key, so the months stay consecutive.
                MonthElement m = new MonthElement(this, newMonth);
                Children.Add(m);
                calendars.Add(newMonth, m);
                m.SetDirty();
            }

            configNextPrevYearButtons();
            // First and Last are reset on every month and then set on the two ends only, so
            // exactly one month of each kind is flagged.
            for (int i = 0; i <= calendars.Count - 1; ++i)
            {
                var mc = calendars.Values[i];
                mc.First = false;
                mc.Last = false;
            }
            calendars.Values[0].First = true;
            calendars.Values[calendars.Count - 1].Last = true;
            
            // Updates the day states and scrolls to the selection without raising
            // SelectionChanged.
            OnSelectionChanged(false);

            var newRange = GetDisplayRange(false);
            if (newRange != null)
            {
                if (oldRange == null || oldRange.Start != newRange.Start || oldRange.End != newRange.End)
                    owner.OnDisplayRangeChanged(new DateRangeEventArgs(newRange.Start, newRange.End));
            }
            
            // SetDirty(true) asks for a new layout after the children have changed.
            SetDirty(true);
        }

        /// <summary>
        /// Re-applies the theme style and rebuilds the calendar layout
        /// </summary>
        internal void Refresh()
        {
            // The style is rebuilt from the theme before the full refresh.
            Style = theme.Common.Clone();
            Style.Padding = new Thickness(borderWidth);
            Style.VerticalAlignment = Alignment.Spread;
            Style.HorizontalAlignment = Alignment.Spread;
            // A current month outside FirstDate..LastDate is set again through the CurrentMonth
            // setter, so SetCurrentMonth clamps it.
            if (currentMonth > calInfo.LastDate || currentMonth < calInfo.FirstDate)
                CurrentMonth = currentMonth;
            Refresh(true);
        }

        /// <summary>
        /// Common processing of dates selection
        /// </summary>
        /// <param name="needEvent">The indicator of whether to fire the event <see cref="SelectionChanged"/></param>
        internal void OnSelectionChanged(bool needEvent)
        {
            // Trims to MaxSelectionCount. If the first date equals the anchor, the tail is
            // dropped; otherwise the head is dropped. Example: max 7 and 10 dates with the anchor
            // first removes the three entries from index 7; without it, the first three are
            // removed. Equals also compares the time of day.
            this._selection.Sort();
            int max = Owner.MaxSelectionCount;
            if (this._selection.Count > max)
            {
                int index = _selection[0].Equals(_anchorDate) ? max : 0;
                int count = this._selection.Count - max;
                _selection.RemoveRange(index, count);
            }
            // An empty selection uses today's date for the month checks.
            var firstDay = _selection.Count == 0 ? DateTime.Today : _selection[0].Date;
            var lastDay = _selection.Count == 0 ? DateTime.Today : _selection[_selection.Count - 1].Date;
            // Subtracting Day - 1 days gives day 1; for example, the 17th minus 16 days.
            var firstMonth = firstDay.AddDays(1 - firstDay.Day);  //the first day of current Month
            var lastMonth = lastDay.AddDays(1 - lastDay.Day);
            // A single month with more than two weeks selected.
            bool selectionTooLarge = calendars.Count == 1 && _selection.Count > 14;
            // When the first month is not shown, the view scrolls to it, unless a long selection
            // on a single month already shows the first day in the next month's grid.
            if (!calendars.Keys.Contains(firstMonth))
            {
                if (selectionTooLarge == false || !calendars.Keys.Contains(firstMonth.AddMonths(1)) || calendars[firstMonth.AddMonths(1)].GetDayElement(firstDay) == null)
                {
                    SetCurrentMonth(firstMonth);
                }
            }
            else if (calendars.Count == 1)
            {
                // On a single month, a selection of more than 14 days that starts in the month's
                // last week moves the view to the next month.
                if (selectionTooLarge && firstDay.AddDays(7).Month != firstDay.Month)
                {
                    SetCurrentMonth(firstMonth.AddMonths(1));
                }
            }
            else if (!calendars.Keys.Contains(lastMonth))
            {
                SetCurrentMonth(lastMonth.AddMonths(1 - calendars.Count));
            }
            if (_selection.Count > 0)
            {
                // The anchor follows the first selected day, even after the trimming above.
                _anchorDate = firstDay;
            }
            // Every month redraws its day states from the new selection.
            foreach (MonthElement c in calendars.Values)
            {
                c.UpdateCalendar();
            }
            if (needEvent && selectionChanged != null)
                selectionChanged(this, new SelectionChangedEventArgs(_selection));
        }

        #endregion Private methods

        #region Navigation methods

        /// <summary>
        /// Process the Select operations by days
        /// </summary>
        /// <param name="day">Date to select</param>
        /// <param name="cmd">Operation</param>
        internal void Select(DateTime day, SelectionCommand cmd)
        {
            // Days outside FirstDate..LastDate are ignored.
            if (!IsValidDate(day))
                return;
            int max = Owner.MaxSelectionCount;
            // When only one day may be selected, Toggle and Extend behave as a plain Select.
            if (max == 1)
                cmd = SelectionCommand.Select;

            if (cmd == SelectionCommand.Toggle)
            {
                // Toggling a day that is already selected removes it, with no limit check.
                if (_selection.Contains(day))
                {
                    _selection.Remove(day);
                }
                else
                {
                    // With a schedule, at most 14 days can be added by toggling.
                    if (Owner.Schedule != null)
                        max = Math.Min(max, 14);
                    // At the limit, the toggle is ignored and no event is raised.
                    if (_selection.Count == max)
                        return;
                    // During a Ctrl-drag, the whole span between the pressed day and this day is
                    // added, skipping dates already selected; for example, pressing the 5th and
                    // moving to the 8th adds the 5th to the 8th.
                    if (_lastPressedDay != DateTime.MinValue)
                    {
                        var start = _lastPressedDay < day ? _lastPressedDay : day;
                        for (var d = _lastPressedDay < day ? day : _lastPressedDay; start <= d; start = start.AddDays(1))
                            if (!_selection.Contains(start))
                                _selection.Add(start);
                    }
                    else
                        _selection.Add(day);
                }
                OnSelectionChanged(true);
                return;
            }
            if (cmd == SelectionCommand.Select)
            {
                SelectedDate = day;
                return;
            }
            if (cmd == SelectionCommand.Extend)
            {
                // The range starts at the anchor when the anchor is set and earlier than the day,
                // and otherwise at the day. It ends at the later of the day and the last selected
                // date. Example: anchor 3rd, day 6th and a selection ending on the 10th give the
                // 3rd to the 10th. The loop stops at the maximum count.
                var from = _anchorDate != DateTime.MinValue && _anchorDate < day ? _anchorDate : day;
                var to = day;
                if (_selection.Count > 0 && to < _selection[_selection.Count - 1])
                    to = _selection[_selection.Count - 1];
                _selection.Clear();
                for (DateTime d = from; d <= to; d = d.AddDays(1))
                {
                    if (_selection.Count == max)
                        break;
                    _selection.Add(d);
                }
                OnSelectionChanged(true);
                return;
            }
        }

        /// <summary>
        /// Works like Select but on the seven days starting at the given day.
        /// </summary>
        internal void SelectWeek(DateTime day, SelectionCommand cmd)
        {
            if (!IsValidDate(day))
                return;
            int max = Owner.MaxSelectionCount;
            if (max == 1)
                cmd = SelectionCommand.Select;
            if (cmd == SelectionCommand.Toggle)
            {
                if (_selection.Contains(day))
                {
                    // If the given day is selected, the seven days from it are removed.
                    for (var i = 0; i < 7; i++)
                        _selection.Remove(day.AddDays(i));
                }
                else
                {
                    if (Owner.Schedule != null)
                        max = Math.Min(max, 14);
                    // The limit is checked before seven days are added, so the count can exceed it
                    // by up to six until OnSelectionChanged trims it.
                    if (_selection.Count >= max)
                        return;
                    for (var i = 0; i < 7; i++)
                        _selection.Add(day.AddDays(i));
                }
                OnSelectionChanged(true);
                return;
            }
            if (cmd == SelectionCommand.Select)
            {
                // Replaces the selection with the seven days starting at the given day and anchors
                // on that day.
                _anchorDate = day;
                _selection.Clear();
                for (var i = 0; i < 7; i++)
                    _selection.Add(day.AddDays(i));
                OnSelectionChanged(true);
                return;
            }
            if (cmd == SelectionCommand.Extend)
            {
                // Same range rule as Extend in Select, except that the end is at least the sixth
                // day after the given day.
                var from = _anchorDate != DateTime.MinValue && _anchorDate < day ? _anchorDate : day;
                var to = day.AddDays(6);
                if (_selection.Count > 0 && to < _selection[_selection.Count - 1])
                    to = _selection[_selection.Count - 1];
                _selection.Clear();
                for (var d = from; d <= to; d = d.AddDays(1))
                {
                    if (_selection.Count == max)
                        break;
                    _selection.Add(d);
                }
                OnSelectionChanged(true);
                return;
            }
        }

        /// <summary>
        /// Get element based on specified day
        /// </summary>
        /// <param name="day">Specified day</param>
        internal CalendarDayElement GetDayElement(DateTime day)
        {
            // The day's own month is searched first; otherwise any shown month that has an element
            // for the day is used, such as a leading or trailing cell. Returns null when no month
            // shows the day.
            DateTime month = new DateTime(day.Year, day.Month, 1);
            if (calendars.ContainsKey(month))
                return calendars[month].GetDayElement(day);
            foreach (MonthElement m in calendars.Values)
            {
                var dayEle = m.GetDayElement(day);
                if (dayEle != null)
                    return dayEle;
            }
            return null;
        }

        /// <summary>
        /// Get the element of the selected day
        /// </summary>
        internal CalendarDayElement GetDayElement()
        {
            return GetDayElement(SelectedDate);
        }

        /// <summary>
        /// Gets the range of dates shown by the calendar
        /// </summary>
        /// <param name="visible">True to include the leading and trailing days of adjacent months</param>
        /// <returns>The displayed range, or null if there are no months.</returns>
        internal SelectionRange GetDisplayRange(bool visible)
        {
            // With visible false, the range runs from the first of the first month to the last day
            // of the last month; for example, March and April give Mar 1 to Apr 30. With visible
            // true, it uses the first and last day elements of those months.
            if (calendars.Count == 0)
                return null;
            DateTime start = visible ? calendars.Values[0].FirstDay : calendars.Values[0].CurrentMonth;

            DateTime end = visible ? calendars.Values[calendars.Count - 1].LastDay :
                //last day of the current month
                calendars.Values[calendars.Count - 1].CurrentMonth.AddMonths(1).AddDays(-1);
            return new SelectionRange(start, end);
        }
        #endregion Navigation methods

        #region Public methods

       /// <summary>
       /// Losing focus ends any drag selection.
       /// </summary>
       public override void OnLostFocus(EventArgs e)
        {
            _mouseDown = false;
            _lastPressedDay = DateTime.MinValue;
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Ends the drag state before the base handling runs.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            _mouseDown = false;
            _lastPressedDay = DateTime.MinValue;
            base.OnMouseUp(e);
        }

        internal void HandleMouseWheel(MouseEventArgs e)
        {
            DateTime newval;
            // Only Ctrl alone moves by a year. A negative delta (wheel rolled toward the user)
            // moves forward. The CurrentMonth setter can also move the selection.
            if (Control.ModifierKeys == Keys.Control)
                newval = CurrentMonth.AddYears(e.Delta < 0 ? 1 : -1);
            else
                newval = CurrentMonth.AddMonths(e.Delta < 0 ? 1 : -1);
            CurrentMonth = newval;
        }
       #endregion Public methods

       #region Protected methods

       protected override void LayoutChildren(Graphics g)
       {
           // Children are placed only when a layout is pending.
           if (IsDirty)
           {
               var r = ContentBounds;
               var pt = r.Location;
               int col = 0;

               // Mirrored placement starts at the right edge, right-aligns each child to the
               // cursor and moves left, wrapping to a new row when the next cell would pass the
               // left edge.
               if (RightToLeft)
               {
                   pt.X += r.Width;
                   int origX = pt.X;
                   foreach (Element c in Children)
                   {
                       if (col > 0 && pt.X - _maxWidth < r.X)
                       {
                           col = 0;
                           pt.Y += _maxHeight + borderWidth;
                           pt.X = origX;
                       }

                       c.Location = new Point(pt.X - c.Width, pt.Y);
                       ++col;

                       // A child with zero width does not advance the cursor.
                       if (c.Width > 0)
                           pt.Offset(-_maxWidth - borderWidth, 0);
                   }
               }
               else
               {
                   foreach (Element c in Children)
                   {
                       // Wraps to a new row when a full cell would pass the content width; rows
                       // are _maxHeight plus borderWidth apart.
                       if (col > 0 && pt.X + _maxWidth > r.Width)
                       {
                           col = 0;
                           pt.Y += _maxHeight + borderWidth;
                           pt.X = r.X;
                       }

                       c.Location = pt;
                       ++col;

                       if (c.Width > 0)
                           pt.Offset(_maxWidth + borderWidth, 0);
                   }
               }
           }
       }

       /// <summary>
       /// Groups consecutive children by their Top value and spreads each row across the content
       /// width. A row ends where a child's Top is greater than that of the row's first child.
       /// </summary>
       protected override void AlignChildren(Graphics g)
       {
           if (HasChildren)
           {
               var r = ContentBounds;

               int start = 0;
               int row = Children[start].Top;

               for (int idx = 0; idx < Children.Count; idx++)
               {
                   int newrow = Children[idx].Top;

                   if (newrow > row)
                   {
                       AlignHorizontally(r, Alignment.Spread, start, idx - start);
                       start = idx;
                       row = newrow;
                   }
               }

               AlignHorizontally(r, Alignment.Spread, start, Children.Count - start);
           }
       }

       public override void Layout(Graphics g)
       {
           // Sizes are measured again from zero on each layout.
           _maxWidth = _maxHeight = 0;
           var prevRows = numberOfRows;
           // At most two passes: the second pass runs only after the visible count has changed and
           // the months were rebuilt.
           for (int tries = 0; tries < 2; ++tries)
           {
               foreach (Element mc in Children)
               {
                   if (mc.IsDirty)
                       mc.Layout(g);
                   _maxHeight = Math.Max(_maxHeight, mc.Height);
                   _maxWidth = Math.Max(_maxWidth, mc.Width);
               }

               var virtRect = ContentBounds;
               if (virtRect.Width > 0 && virtRect.Height > 0 && _maxHeight > 0 && _maxWidth > 0)
               {
                   // How many rows and columns of cells fit, counting the gap after each cell.
                   // Example: content 400 by 300, months 180 by 140 and a gap of 2 give (402 /
                   // 182) = 2 columns and (302 / 142) = 2 rows, so 6 requested months become 4
                   // visible.
                   int rows = Math.Max(1, (virtRect.Height + borderWidth) / (_maxHeight + borderWidth));
                   numberOfRows = Math.Max(1, (virtRect.Width + borderWidth) / (_maxWidth + borderWidth));
                   int numCal = Math.Min(rows * numberOfRows, numberOfCalendars);
                   if (numCal != numberOfVisibleCalendars)
                   {
                       numberOfVisibleCalendars = numCal;
                       // The column count cannot be larger than the number of visible months.
                       numberOfRows = numberOfRows > numberOfVisibleCalendars ? numberOfVisibleCalendars : numberOfRows;
                       RefreshLayout();
                       continue;
                   }

                   // The buttons move when the number of months in the first row has changed.
                   if (prevRows != numberOfRows)
                       configNextPrevYearButtons();
                   break;
               }
           }

           // All months get the widest width so that the grid columns line up.
           foreach (Element m in Children)
               m.Width = _maxWidth;

           // Children whose width change made them dirty are laid out again before base.Layout
           // places them.
           foreach (Element mc in Children)
           {
               if (mc.IsDirty)
                   mc.Layout(g);
           }
           base.Layout(g);
       }

       /// <summary>
       /// While the left button is held after a press on a day, entering another day extends the
       /// selection to it, or toggles a span when Ctrl is held.
       /// </summary>
       internal void MouseEnterHover(CalendarDayElement day)
       {
           if (_mouseDown && (Control.MouseButtons & MouseButtons.Left) != 0)
           {
               SelectionCommand cmd = SelectionCommand.Extend;
               if ((Control.ModifierKeys & Keys.Control) != 0)
                   cmd = SelectionCommand.Toggle;

               Select(day.Day, cmd);
           }
       }

       /// <summary>
       /// Records the pressed day as the drag start. Shift is checked after Ctrl, so Shift+Ctrl
       /// extends.
       /// </summary>
       internal void MouseDown(CalendarDayElement day)
       {
           if ((Control.MouseButtons & MouseButtons.Left) != 0)
           {
               _mouseDown = true;
               _lastPressedDay = day.Day;

               SelectionCommand cmd = SelectionCommand.Select;
               if ((Control.ModifierKeys & Keys.Control) != 0)
                   cmd = SelectionCommand.Toggle;

               if ((Control.ModifierKeys & Keys.Shift) != 0)
                   cmd = SelectionCommand.Extend;

               Select(day.Day, cmd);
           }
       }

       /// <summary>
       /// Set by a left-button press on a day; cleared on mouse up, on losing focus and when the
       /// shown months change.
       /// </summary>
       internal bool _mouseDown;

       /// <summary>
       /// DateTime.MinValue means no press is in progress; otherwise Toggle selects the span from
       /// this day.
       /// </summary>
       internal DateTime _lastPressedDay = DateTime.MinValue;
       /// <summary>
       /// Ends the drag state, as OnMouseUp does.
       /// </summary>
       internal void MouseUp()
       {
           _mouseDown = false;
           _lastPressedDay = DateTime.MinValue;
       }
       #endregion Protected methods
    }
}
