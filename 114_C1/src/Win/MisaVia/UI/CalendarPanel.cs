/*
 * Hosts a set of month grids as one calendar, keeps the selected, focused and bold dates, and
 * moves the shown months so the selection stays in view. The grids live both in Children and in a
 * sorted table keyed by the first day of each month. UpdateMonths builds or trims that table to
 * the count Layout finds will fit, and UpdateCurrent renumbers the existing grids in place when
 * the first shown month changes. Mouse handlers and setters all end in UpdateSelection, which
 * sorts and trims the list, picks the months to show, refreshes each grid's day cells and raises
 * the selection-changed handler when asked. Layout measures the grids and works out rows and
 * columns, then LayoutChildren places them in a wrapping flow that is mirrored in right-to-left
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using System.Collections;
using C1.MisaVia;
using System.Windows.Forms;

namespace C1.Win.MisaVia.UI
{
    internal class CalendarPanel : BasePanel
    {
        #region fields
        /// <summary>
        /// Theme given at construction or through SetTheme; the constructor, SetTheme and
        /// RefreshStyle each take its Common style as the starting point for this panel's Style.
        /// </summary>
        CalendarTheme _style;
        /// <summary>
        /// Date limits and week start used to clamp navigation and selection; never null, because
        /// SetCalendarInfo swaps null for a new instance.
        /// </summary>
        CalendarInfo _calendarInfo;
        /// <summary>
        /// First day of the first shown month; it is always day 1, because every assignment uses a
        /// first-of-month value.
        /// </summary>
        DateTime _current;

        C1Calendar _calendar;

        /// <summary>
        /// Anchor for Extend selections and the cell GetFocusDayCell returns; UpdateSelection moves
        /// it to the first selected day whenever the selection is not empty.
        /// </summary>
        internal DateTime focusDate;
        /// <summary>
        /// Kept sorted by UpdateSelection; the code reads index 0 as the selection's first day and
        /// the last index as its last day.
        /// </summary>
        internal List<DateTime> selectedDates;

        /// <summary>
        /// Sorted and free of adjacent duplicates after SetBoldDates; the grids are told to rebuild
        /// their day items whenever it changes.
        /// </summary>
        internal List<DateTime> boldDates;

        /// <summary>
        /// One grid per shown month, keyed by the first day of that month. The sorted keys make
        /// Values[0] the earliest month and the last entry the latest, and both UpdateMonths and
        /// the selection code rely on this. Grids are only appended after the latest month, so
        /// their order in Children matches this table.
        /// </summary>
        SortedList<DateTime, CalendarGrid> _monthTables;

        /// <summary>
        /// Requested month count, clamped to 1..12 by SetMaxMonths; it is the upper limit for
        /// _visibleMonthCount.
        /// </summary>
        int _monthCount;
        /// <summary>
        /// Grids per row as found by the last Layout; UpdateMonthEdges uses it to find the last
        /// grid of the first row.
        /// </summary>
        int _columnsCount;
        /// <summary>
        /// Number of grids that actually exist; it equals _monthCount after SetMaxMonths and is
        /// then lowered by Layout to what fits the content area.
        /// </summary>
        int _visibleMonthCount;

        /// <summary>
        /// Read and written by GetShowWeekNumbers and SetShowWeekNumbers, which copy it to each
        /// grid's HeaderVisible.
        /// </summary>
        bool _showDaysOfWeekHeaders;
        /// <summary>
        /// Read and written by GetShowHeaders and SetShowHeaders; a change rebuilds all grids.
        /// </summary>
        bool _showWeekOfYearHeader;
        /// <summary>
        /// Read by GetShowOutsideDays; when set, the outer grids of the first row get their
        /// ShowPrevious and ShowNext flags.
        /// </summary>
        bool _showNavigationNextPrevButtons;
        /// <summary>
        /// Opt-in for mirroring; the panel is laid out right to left only when this is set and the
        /// owning calendar's RightToLeft is Yes.
        /// </summary>
        bool _rightToLeftInternal;

        /// <summary>
        /// Largest child width and height from the last Layout pass; LayoutChildren uses them as
        /// the size of every slot so that rows line up.
        /// </summary>
        internal int maxItemWidth;
        internal int maxItemHeight;

        /// <summary>
        /// Months to step back when the grid table is rebuilt from empty; SetMonthOffset does not
        /// rebuild, so a new value shows only on the next rebuild from an empty table.
        /// </summary>
        int _monthInterval;

        /// <summary>
        /// Spacing between neighbouring grids, both across and down, shared by Layout's fit
        /// calculation and LayoutChildren's placement.
        /// </summary>
        static int gap = 2;
        #endregion

        #region events
        /// <summary>
        /// Multicast handler list, raised only from UpdateSelection and only when its caller passes
        /// true.
        /// </summary>
        EventHandler<SelectionChangedEventArgs> SelectionChangedHandler;

        internal void AddSelectionChangedHandler(EventHandler<SelectionChangedEventArgs> value)
        {
            SelectionChangedHandler = (EventHandler<SelectionChangedEventArgs>)System.Delegate.Combine(SelectionChangedHandler, value);
        }

        /// <summary>
        /// Delegate.Combine and Delegate.Remove return new delegates, so the field is reassigned;
        /// removing a handler that was never added leaves the list as it was.
        /// </summary>
        internal void RemoveSelectionChangedHandler(EventHandler<SelectionChangedEventArgs> value)
        {
            SelectionChangedHandler = (EventHandler<SelectionChangedEventArgs>)System.Delegate.Remove(SelectionChangedHandler, value);
        }
        #endregion

        /// <summary>
        /// True from a left-button press on a day until mouse-up, focus loss or a month change in
        /// UpdateCurrent; HandleDayCellDrag extends the selection only while it is set.
        /// </summary>
        internal bool isDragging;
        /// <summary>
        /// Day pressed at the start of a drag; DateTime.MinValue means no anchor, and while it is
        /// set SelectDate's toggle mode fills the whole span from it to the current day.
        /// </summary>
        internal DateTime dragStart = DateTime.MinValue;

        #region internal

        /// <summary>
        /// Starts on the current month with today focused and nothing selected; the first
        /// UpdateMonths creates grids only if the owning calendar already reports itself
        /// initialized.
        /// </summary>
        internal CalendarPanel(CalendarTheme style, C1Calendar calendar)
        {
            _calendar = calendar;
            _monthTables = new SortedList<DateTime, CalendarGrid>();
            _monthCount = 1;
            _calendarInfo = new C1.MisaVia.CalendarInfo();
            _visibleMonthCount = 1;
            _columnsCount = 1;

            maxItemHeight = maxItemWidth = 0;

            _current = DateTime.Today;
            // Drop the day so _current is the first of the month, the same form as the table keys.
            _current = new DateTime(_current.Year, _current.Month, 1);

            focusDate = DateTime.Today;

            selectedDates = new List<DateTime>();
            boldDates = new List<DateTime>();

            _showNavigationNextPrevButtons = true;
            _showWeekOfYearHeader = true;


            if (style != null)
                _style = style;
            else
                _style = new CalendarTheme();

            // The panel uses the theme's Common style with padding 2 and stretch alignment both
            // ways; SetTheme and RefreshStyle repeat these same four steps.
            Style = _style.Common.Clone();
            Style.Padding = new Thickness(2);
            Style.VerticalAlignment = Alignment.Stretch;
            Style.HorizontalAlignment = Alignment.Stretch;


            UpdateMonths();
        }

        void UpdateMonths()
        {
            UpdateMonths(false);
        }

        /// <summary>
        /// Clears the previous/next flags on every grid. If outside days are on, it then sets them
        /// only on the two ends of the first row, with the ends swapped in right-to-left mode,
        /// where the earliest month is placed on the right.
        /// </summary>
        void UpdateMonthEdges()
        {
            foreach (CalendarGrid curt in _monthTables.Values)
            {
                curt.ShowPrevious = false;
                curt.ShowNext = false;
            }
            if (GetShowOutsideDays())
            {
                // Last grid of the first row: with 3 columns and 6 grids this is index 2, and with
                // 3 columns but 2 grids it is index 1.
                int lastIndex = _columnsCount > _monthTables.Count ? _monthTables.Count - 1 : _columnsCount - 1;
                if (this.RightToLeft)
                {
                    _monthTables.Values[lastIndex].ShowPrevious = true;
                    _monthTables.Values[0].ShowNext = true;
                }
                else
                {
                    _monthTables.Values[0].ShowPrevious = true;
                    _monthTables.Values[lastIndex].ShowNext = true;
                }
            }
        }

        /// <summary>
        /// Brings the grid set in line with _current and _visibleMonthCount. A full update, or a
        /// display month that no grid shows, discards every grid. Otherwise surplus grids are
        /// removed from the end and missing ones are appended after the latest month. It then
        /// resets the edge and leading/trailing flags, re-runs selection placement without raising
        /// the event, and marks the panel dirty.
        /// </summary>
        private void UpdateMonths(bool full)
        {
            if (_calendar.initialized)
            {
                if (full || ( this._monthTables.Count > 0 && !_monthTables.Keys.Contains(GetDisplayMonth())))
                {
                    Children.Clear();
                    _monthTables.Clear();
                }

                // Remove extra months
                for (int i = this._monthTables.Count - 1; i >= 0 && this._monthTables.Count > _visibleMonthCount; i--)
                {
                    // Removal starts at the latest month and skips the display month's grid, so
                    // the first shown month survives a shrink.
                    if (this._monthTables.Keys[i] != GetDisplayMonth())
                    {
                        CalendarGrid widget = this._monthTables.Values[i];
                        Children.Remove(widget);
                        _monthTables.RemoveAt(i);
                    }
                }

                // Add new months
                while (this._monthTables.Count < _visibleMonthCount)
                {
                    DateTime next;

                    if (this._monthTables.Count == 0)
                    {
                        // With a positive offset, _current steps back by that many months when
                        // today's month number is below the month number reached by adding the
                        // offset. E.g. display March with offset 2 gives May (5); in April (4) the
                        // panel then starts at January. Only month numbers are compared, not
                        // years.
                        if (this._monthInterval > 0 && DateTime.Today.Month < GetDisplayMonth().AddMonths(this._monthInterval).Month)
                        {
                            _current = GetDisplayMonth().AddMonths(-this._monthInterval);
                        }
                        next = GetDisplayMonth();
                    }
                    else
                    {
                        // Each new grid follows the latest existing key by one month, so keys stay
                        // unique and in order and SortedList.Add never meets a duplicate.
                        DateTime previous = this._monthTables.Keys[this._monthTables.Count - 1];
                        next = previous.AddMonths(1);
                    }
                    CalendarGrid newMonth = new CalendarGrid(this, next);
                    Children.Add(newMonth);
                    this._monthTables.Add(next, newMonth);
                    newMonth.SetDirty();
                }
                UpdateMonthEdges();

                for (int i = 0; i <= this._monthTables.Count - 1; i++)
                {
                    this._monthTables.Values[i].ShowLeadingDays = false;
                    this._monthTables.Values[i].ShowTrailingDays = false;
                }
                // At least one grid exists here, since _visibleMonthCount is never below 1 and the
                // loop above fills up to it.
                this._monthTables.Values[0].ShowLeadingDays = true;
                this._monthTables.Values[this._monthTables.Count - 1].ShowTrailingDays = true;

                UpdateSelection(false);
                SetDirty(true);
            }
        }

        internal C1Calendar GetCalendar()
        {
            return _calendar;
        }

        internal CalendarInfo GetCalendarInfo()
        {
            return _calendarInfo;
        }

        /// <summary>
        /// Replaces the limits only when a different instance is passed, and null installs a fresh
        /// CalendarInfo; the current selection and shown months are not re-clamped here.
        /// </summary>
        internal void SetCalendarInfo(CalendarInfo value)
        {
            if (_calendarInfo != value)
            {
                _calendarInfo = value ?? new C1.MisaVia.CalendarInfo();
                SetDirty();
            }
        }

        /// <summary>
        /// Both limits are inclusive, and the comparison includes the time of day.
        /// </summary>
        internal bool IsInRange(DateTime dt)
        {
            return dt >= _calendarInfo.FirstDate && dt <= _calendarInfo.LastDate;
        }

        internal int GetMaxMonths()
        {
            return _monthCount;
        }

        /// <summary>
        /// Values are clamped, so 0 becomes 1 and 20 becomes 12; the visible count is reset to the
        /// same value, and Layout may lower it again to what fits.
        /// </summary>
        internal void SetMaxMonths(int value)
        {
            if (value < 1)
                value = 1;
            if (value > 12)
                value = 12;

            if (_monthCount != value)
            {
                _visibleMonthCount = _monthCount = value;
                UpdateMonths();
            }
        }

        internal CalendarTheme GetTheme()
        {
            return _style;
        }

        internal void SetTheme(CalendarTheme value)
        {
            _style = value;
            Style = _style.Common.Clone();
            Style.Padding = new Thickness(2);
            Style.VerticalAlignment = Alignment.Stretch;
            Style.HorizontalAlignment = Alignment.Stretch;

            UpdateMonths(true);
        }

        internal bool GetShowHeaders()
        {
            return _showWeekOfYearHeader;
        }

        internal void SetShowHeaders(bool value)
        {
            if (_showWeekOfYearHeader != value)
            {
                _showWeekOfYearHeader = value;
                UpdateMonths(true);
            }
        }

        internal int GetMonthOffset()
        {
            return _monthInterval;
        }

        /// <summary>
        /// Only stores the offset and re-runs selection placement without raising the event;
        /// UpdateMonths reads the offset when it builds grids from an empty table.
        /// </summary>
        internal void SetMonthOffset(int value)
        {
            if (_monthInterval != value)
            {
                _monthInterval = value;
                UpdateSelection(false);
            }
        }

        internal bool GetAllowRightToLeft()
        {
            return _rightToLeftInternal;
        }

        internal void SetAllowRightToLeft(bool value)
        {
            if (_rightToLeftInternal != value)
            {
                _rightToLeftInternal = value;
                ApplyRightToLeft(_calendar.RightToLeft);
            }
        }

        /// <summary>
        /// Style.RightToLeft is updated on every call, but the panel's own flag and a full rebuild
        /// happen only when the effective mode changes.
        /// </summary>
        internal void ApplyRightToLeft(System.Windows.Forms.RightToLeft rightToLeft)
        {
            var calendarMode = rightToLeft == System.Windows.Forms.RightToLeft.Yes && _rightToLeftInternal;

            Style.RightToLeft = calendarMode;
            // RightToLeft has sense only in case of our properties set && RightToLeft
            if (calendarMode != RightToLeft)
            {
                RightToLeft = calendarMode;
                UpdateMonths(true);
            }
        }

        internal DateTime GetDisplayMonth()
        {
            return _current;
        }

        /// <summary>
        /// Moves the first shown month toward value and carries the selection along. Selections
        /// chosen for month shifting move by the same number of months; all other selections move
        /// by whole weeks, so their weekdays are kept. Nothing happens when the clamped month
        /// equals the current one.
        /// </summary>
        internal void NavigateTo(DateTime value)
        {
            // count is the signed number of months moved, e.g. 2 from March to May; zero means the
            // clamped target is already shown.
            int count = UpdateCurrent(value);
            if (count == 0)
                return;

            bool changed = false;
            // With no selection, focus follows the new first month and no event is raised.
            if (selectedDates.Count == 0)
            {
                focusDate = _current;
                return;
            }

            var wSchedule = GetCalendar().Schedule;
            // need picks month shifting. With a schedule it is true for a single day, or for at
            // most 14 days in day or timeline view, and false otherwise. Without a schedule it is
            // false only for whole weeks that start on the configured week start.
            bool need = selectedDates.Count == 1;

            var sStart = selectedDates[0];
            if (wSchedule != null)
            {
                if (selectedDates.Count <= 14 
                    && (wSchedule.ViewType == ScheduleViewEnum.DayView
                    || wSchedule.ViewType == ScheduleViewEnum.TimeLineView))
                {
                    need = true;
                }
            }
            else if (selectedDates.Count % 7 == 0 && sStart.DayOfWeek == _calendarInfo.WeekStart)
            {
                need = false;
            }
            else
            {
                need = true;
            }

            DateTime visStart = _monthTables.Keys[0];
            if (need)
            {
                // Only a selection that has fallen outside the shown months is moved. Its start
                // shifts by count months and is clamped to the limits, and the dates are rewritten
                // as consecutive days from there with the same count. E.g. March 10 selected and
                // one month ahead gives April 10.
                if (sStart < visStart || sStart > _monthTables.Keys[_monthTables.Count - 1].AddMonths(1).AddDays(-1))
                {
                    sStart = sStart.AddMonths(count);
                    if (sStart < _calendarInfo.FirstDate)
                        sStart = _calendarInfo.FirstDate;

                    if (sStart > _calendarInfo.LastDate)
                        sStart = _calendarInfo.LastDate;

                    focusDate = sStart;
                    for (int i = 0; i < selectedDates.Count; i++)
                    {
                        selectedDates[i] = sStart.AddDays(i);
                    }
                    changed = true;
                }
            }
            else
            {
                // The selection already starts on the first shown day, so nothing moves and no
                // event is raised.
                if (sStart == visStart) return;
                
                int days = 0;
                // If the selection starts before the shown months, the gap is rounded down to
                // whole weeks, and one more week is added if the start would still be in its old
                // month. E.g. one grid at April 1 and a start on Monday March 3: 29 becomes 28,
                // March 31 is still March, so 35 lands the start on April 7.
                if (sStart < visStart)
                {
                    if (_monthTables.Count == 1)
                        days = (visStart - sStart).Days;
                    else
                        days = (visStart - new DateTime(sStart.Year, sStart.Month, 1)).Days;
                    
                    days -= days % 7;
                    DateTime dd = sStart.AddDays(days);
                    if (dd.Month == sStart.Month)
                        days += 7;
                }
                else
                {
                    DateTime selEnd = selectedDates[selectedDates.Count - 1];
                    DateTime calEnd = _monthTables.Keys[_monthTables.Count - 1].AddMonths(1).AddDays(-1);
                    // The selection runs past the last shown day, so the shift goes backwards.
                    if (selEnd > calEnd)
                    {
                        if (_monthTables.Count == 1)
                            days = (visStart - sStart).Days;
                        else
                        {
                            DateTime y1 = selectedDates[selectedDates.Count - 1];
                            DateTime y2 = _monthTables.Keys[_monthTables.Count - 1].AddMonths(1).AddDays(-1);
                            DateTime y = new DateTime(y1.Year, y1.Month, 1);
                            days = (y2 - y.AddMonths(1)).Days;
                        }

                        // days is negative here and C# % keeps the sign, so subtracting the
                        // remainder plus 7 rounds back past a whole week. E.g. one grid at March
                        // 1, start April 7, count -1: -37 becomes -42 (February 24), which is not
                        // in March, so -35 moves the start to March 3.
                        days -= days % 7 + 7;
                        DateTime dd = sStart.AddDays(days);
                        if (dd.Month != sStart.AddMonths(count).Month)
                            days += 7;
                    }
                }
                // Every date moves by the same number of days, so a week block keeps its weekdays;
                // focus then goes to the new first day.
                for (int i = 0; i < selectedDates.Count; i++)
                {
                    selectedDates[i] = selectedDates[i].AddDays(days);
                }
                focusDate = selectedDates[0];
                changed = true;
            }

            // The handler is raised only when a shift above set changed.
            UpdateSelection(changed);
        }

        /// <summary>
        /// Clamps dt so the shown months stay within the limits, normalizes it to the first of its
        /// month, and, if that differs from _current, renumbers the existing grids in Children
        /// order instead of creating new ones. Returns the signed month difference, e.g. 1 - 3 + 12
        /// = 10 from March 2024 to January 2025, or 0 when nothing changed.
        /// </summary>
        int UpdateCurrent(DateTime dt)
        {
            // If the last grid would pass LastDate, start so that the last grid holds LastDate's
            // month; with 3 grids and LastDate in December the view starts in October.
            if (dt.AddMonths(this._monthTables.Count) > this._calendarInfo.LastDate)
            {
                dt = new DateTime(this._calendarInfo.LastDate.Year, this._calendarInfo.LastDate.Month, 1).AddMonths(-this._monthTables.Count + 1);
            }

            if (dt < this._calendarInfo.FirstDate)
            {
                dt = this._calendarInfo.FirstDate;
            }
            var date = new DateTime(dt.Year, dt.Month, 1);
            if (this._current != date)
            {
                // Cancels a drag, so HandleDayCellDrag stops extending the selection once the
                // months change.
                this.isDragging = false;

                int count = date.Month - _current.Month + (date.Year - this._current.Year) * 12;
                this._current = date;

                // The table is rebuilt from Children, so every child must be a CalendarGrid, and
                // the child count decides how many months are shown.
                this._monthTables.Clear();
                for (int j = 0; j < this.Children.Count; j++)
                {
                    CalendarGrid grid = (CalendarGrid)this.Children[j];
                    grid.DisplayMonth = this._current.AddMonths(j);
                    this._monthTables.Add(grid.DisplayMonth, grid);
                }
                return count;
            }
            return 0;
        }

        internal DateTime GetFocusDate()
        {
            return focusDate;
        }

        /// <summary>
        /// focusDate keeps the time of day passed in, while the selection holds only the date part;
        /// the selection is replaced and the event raised only when it is not already exactly that
        /// one day.
        /// </summary>
        internal void SetFocusDate(DateTime value)
        {
            focusDate = value;
            if (selectedDates.Count != 1 || selectedDates[0] != value.Date)
            {
                selectedDates.Clear();
                selectedDates.Add(value.Date);
                UpdateSelection(true);
            }
        }

        ///<summary>
        ///Selected dates.
        ///</summary>
        internal List<DateTime> GetSelectedDates()
        {
            return selectedDates;
        }

        /// <summary>
        /// Sorts the caller's list in place. When the counts differ, the list is rebuilt with
        /// adjacent duplicates dropped and times kept as given. When the counts match, each sorted
        /// entry is compared with the date part of the new one and replaced if different. The event
        /// is raised only if something changed.
        /// </summary>
        internal void SetSelectedDates(List<DateTime> value)
        {
            bool needSetDirty = false;
            if (value == null || value.Count == 0)
            {
                needSetDirty = selectedDates.Count > 0;
                selectedDates.Clear();
            }
            else
            {
                value.Sort();
                if (selectedDates.Count != value.Count)
                {
                    needSetDirty = true;
                    selectedDates.Clear();
                    selectedDates.Add(value[0]); //for duplicate protected
                    for (int i = 1; i < value.Count; i++)
                    {
                        if (selectedDates[selectedDates.Count - 1] != value[i]) 
                            selectedDates.Add(value[i]);
                    }
                }
                else
                {
                    selectedDates.Sort();
                    for (int i = selectedDates.Count - 1; i >= 0; i--)
                    {
                        if (selectedDates[i] != value[i].Date)
                        {
                            selectedDates[i] = value[i].Date;
                            needSetDirty = true;
                        }
                    }
                }
            }
            UpdateSelection(needSetDirty);
        }

        /// <summary>
        /// Gets the collection of days to display with bold.
        /// </summary>
        internal List<DateTime> GetBoldDates()
        {
            return boldDates;
        }

        /// <summary>
        /// Sorts the caller's list in place and copies it without adjacent duplicates, e.g. {5, 3,
        /// 5} becomes {3, 5}; every grid then rebuilds its day items and the panel repaints. Null
        /// or empty clears the bold set.
        /// </summary>
        internal void SetBoldDates(List<DateTime> value)
        {
            boldDates.Clear();

            if (value != null && value.Count > 0)
            {
                value.Sort();
                boldDates.Add(value[0]);
                for (int i = 1; i < value.Count; i++)
                    if (boldDates[boldDates.Count - 1] != value[i]) boldDates.Add(value[i]);
            }

            foreach (CalendarGrid tmp in _monthTables.Values)
            {
                tmp.UpdateDayItems();
            }

            Invalidate();
        }

        internal bool GetShowWeekNumbers()
        {
            return _showDaysOfWeekHeaders;
        }

        /// <summary>
        /// Applied straight to the existing grids, with no rebuild and no change check.
        /// </summary>
        internal void SetShowWeekNumbers(bool value)
        {
            _showDaysOfWeekHeaders = value;
            foreach (CalendarGrid tmp in _monthTables.Values)
            {
                tmp.HeaderVisible = value;
            }
        }

        internal bool GetShowOutsideDays()
        {
            return _showNavigationNextPrevButtons;
        }

        /// <summary>
        /// Only the edge flags change; grids are not rebuilt.
        /// </summary>
        internal void SetShowOutsideDays(bool value)
        {
            if (_showNavigationNextPrevButtons != value)
            {
                _showNavigationNextPrevButtons = value;
                UpdateMonthEdges();
            }
        }

        /// <summary>
        /// With displayed true the range runs from the first grid's GridStart to the last grid's
        /// GridEnd, which can include outside days. With false it covers whole months, e.g. March
        /// and April give March 1 to April 30. Both forms need at least one grid.
        /// </summary>
        internal SelectionRange GetSelectionRange(bool displayed)
        {
            System.DateTime selBeg = displayed ? _monthTables.Values[0].GridStart : _monthTables.Values[0].DisplayMonth;
            System.DateTime selEnd = displayed ?
                _monthTables.Values[this._monthTables.Count - 1].GridEnd
                : _monthTables.Values[this._monthTables.Count - 1].DisplayMonth.AddMonths(1).AddDays(-1);

            return new SelectionRange(selBeg, selEnd);
        }

        /// <summary>
        /// Re-reads the theme's Common style, pulls _current back inside the limits through
        /// NavigateTo if it fell outside, then rebuilds every grid.
        /// </summary>
        internal void RefreshStyle()
        {
            Style = _style.Common.Clone();
            Style.Padding = new Thickness(2);
            Style.VerticalAlignment = Alignment.Stretch;
            Style.HorizontalAlignment = Alignment.Stretch;
            if (_current > _calendarInfo.LastDate || _current < _calendarInfo.FirstDate)
            {
                NavigateTo(_current);
            }
            UpdateMonths(true);
        }

        #endregion internal

        #region private

        /// <summary>
        /// Sorts and trims the selection to MaxSelectionCount, chooses which months to show, moves
        /// focus to the first selected day, refreshes every grid's day items, and raises the
        /// handler if raiseEvent is set. With no selection, today's month is used for placement.
        /// </summary>
        internal void UpdateSelection(bool raiseEvent)
        {
            selectedDates.Sort();

            int maxSelectionCount = GetCalendar().MaxSelectionCount;
            if (selectedDates.Count > maxSelectionCount)
            {
                // Trimming keeps the first dates when the first one is the focus date and the last
                // dates otherwise; e.g. with 10 dates, a limit of 7 and focus elsewhere, the first
                // 3 are removed.
                int startIndex = selectedDates[0].Equals(focusDate) ? maxSelectionCount : 0;
                int count = selectedDates.Count - maxSelectionCount;
                selectedDates.RemoveRange(startIndex, count);
            }

            DateTime firstDay = selectedDates.Count == 0 ? DateTime.Today : selectedDates[0].Date;
            DateTime lastDay = selectedDates.Count == 0 ? DateTime.Today : selectedDates[selectedDates.Count - 1].Date;

            DateTime firstMonthDay = firstDay.AddDays(1 - firstDay.Day);
            DateTime lastMonthDay = lastDay.AddDays(1 - lastDay.Day);
            // flag marks a long selection in a single-grid view, which may start among the leading
            // days of the next month's grid.
            bool flag = _monthTables.Count == 1 && selectedDates.Count > 14;
            
            if (!_monthTables.Keys.Contains(firstMonthDay))
            {
                // If the next month is shown and its grid already has a cell for the first day,
                // the view stays; otherwise it moves to the first day's month.
                if (flag
                    && _monthTables.Keys.Contains(firstMonthDay.AddMonths(1)))
                {
                    if (_monthTables[firstMonthDay.AddMonths(1)].FindDayItem(firstDay) == null)
                        UpdateCurrent(firstMonthDay);
                }
                else
                {
                    UpdateCurrent(firstMonthDay);
                }
            }
            else
            {
                if (_monthTables.Count == 1)
                {
                    // With a single grid, a long selection whose first week reaches the next month
                    // is shown in that month; e.g. a start on March 28 plus 7 days is April 4, so
                    // April is shown.
                    if (flag && firstDay.AddDays(7).Month != firstDay.Month)
                    {
                        UpdateCurrent(firstMonthDay.AddMonths(1));
                    }
                }
                else if (!_monthTables.Keys.Contains(lastMonthDay))
                {
                    // With several grids, if the last day's month is not shown, the view shifts so
                    // that month becomes the last grid; with 3 grids and a June end the view is
                    // April to June.
                    UpdateCurrent(lastMonthDay.AddMonths(1 - _monthTables.Count));
                }
            }

            if (selectedDates.Count > 0)
                focusDate = firstDay;

            foreach (CalendarGrid item in _monthTables.Values)
            {
                item.UpdateDayItems();
            }
            
            if (raiseEvent && SelectionChangedHandler != null)
                SelectionChangedHandler(this, new SelectionChangedEventArgs(selectedDates));
        }

        /// <summary>
        /// Applies a click on one day by mode. ShiftVary toggles the day, or during a drag adds
        /// every day from dragStart to date. BlockNav makes the day the only selection. Extend
        /// selects consecutive days from the earlier of focusDate and date to the later of date and
        /// the current last day. Dates outside the limits are ignored, and a limit of one forces
        /// BlockNav.
        /// </summary>
        internal void SelectDate(DateTime date, SelectionMode rule)
        {
            if (!IsInRange(date))
                return;

            int maxSelectionCount = GetCalendar().MaxSelectionCount;
            if (maxSelectionCount == 1)
                rule = SelectionMode.BlockNav;
            if (rule == SelectionMode.ShiftVary)
            {
                if (selectedDates.Contains(date))
                {
                    selectedDates.Remove(date);
                }
                else
                {
                    // With a schedule attached the limit for added days is at most 14; a click at
                    // the limit is ignored and no event is raised.
                    if (GetCalendar().Schedule != null)
                        maxSelectionCount = Math.Min(maxSelectionCount, 14);

                    if (selectedDates.Count == maxSelectionCount)
                        return;
                    if (dragStart != DateTime.MinValue)
                    {
                        var start = dragStart < date ? dragStart : date;
                        var end = dragStart < date ? date : dragStart;
                        while (start <= end)
                        {
                            if (!selectedDates.Contains(start))
                                selectedDates.Add(start);
                            start = start.AddDays(1);
                        }
                    }
                    else
                    {
                        selectedDates.Add(date);
                    }
                }

                UpdateSelection(true);
            }
            else if (rule == SelectionMode.BlockNav)
            {
                SetFocusDate(date);
            }
            else if (rule == SelectionMode.Extend)
            {
                // Extend example: focus March 5, click March 9, nothing later selected, gives
                // March 5 through March 9. A focusDate of MinValue counts as unset, and the loop
                // stops once MaxSelectionCount days are added.
                var first = focusDate != DateTime.MinValue && focusDate < date
                    ? focusDate : date;
                var last = date;
                if (selectedDates.Count > 0 && last < selectedDates[selectedDates.Count - 1])
                    last = selectedDates[selectedDates.Count - 1];

                selectedDates.Clear();
                for (System.DateTime i = first; i <= last; i = i.AddDays(1))
                {
                    if (selectedDates.Count == maxSelectionCount)
                        break;
                    selectedDates.Add(i);
                }

                UpdateSelection(true);
            }
        }

        /// <summary>
        /// Uses the same modes as SelectDate, applied to the seven days starting at date. Toggling
        /// removes or adds that block, BlockNav replaces the selection with it and focuses date,
        /// and Extend runs from the earlier of focusDate and date to at least date + 6.
        /// </summary>
        internal void SelectWeek(DateTime date, SelectionMode rule)
        {
            if (!IsInRange(date))
                return;

            int maxSelectionCount = GetCalendar().MaxSelectionCount;
            if (maxSelectionCount == 1)
                rule = SelectionMode.BlockNav;
            if (rule == SelectionMode.ShiftVary)
            {
                if (selectedDates.Contains(date))
                {
                    // Whether date itself is selected decides removal; then all seven days from it
                    // are removed.
                    for (int dayIdx = 0; dayIdx < 7; dayIdx++)
                        selectedDates.Remove(date.AddDays(dayIdx));
                }
                else
                {
                    if (GetCalendar().Schedule != null)
                        maxSelectionCount = Math.Min(maxSelectionCount, 14);

                    // The limit is checked before adding, so a block of seven can take the count
                    // past it, and UpdateSelection then trims back to MaxSelectionCount.
                    if (selectedDates.Count >= maxSelectionCount)
                        return;
                    for (int dayIdx = 0; dayIdx < 7; dayIdx++)
                        selectedDates.Add(date.AddDays(dayIdx));
                }
                UpdateSelection(true);
            }
            else if (rule == SelectionMode.BlockNav)
            {
                focusDate = date;
                selectedDates.Clear();
                for (int dayIdx = 0; dayIdx < 7; dayIdx++)
                    selectedDates.Add(date.AddDays(dayIdx));
                UpdateSelection(true);
            }
            else if (rule == SelectionMode.Extend)
            {
                var first = focusDate != DateTime.MinValue && focusDate < date
                    ? focusDate : date;
                var last = date.AddDays(6);
                if (selectedDates.Count > 0 && last < selectedDates[selectedDates.Count - 1])
                    last = selectedDates[selectedDates.Count - 1];

                selectedDates.Clear();
                for (System.DateTime i = first; i <= last; i = i.AddDays(1))
                {
                    if (selectedDates.Count == maxSelectionCount)
                        break;
                    selectedDates.Add(i);
                }

                UpdateSelection(true);
            }
        }

        /// <summary>
        /// Looks first in the grid for d's own month. All grids are searched only if no grid shows
        /// that month, which finds days drawn as outside days of a neighbouring month. Returns null
        /// when no cell for d is found.
        /// </summary>
        internal DayItem GetDayCell(System.DateTime d)
        {
            System.DateTime key = new System.DateTime(d.Year, d.Month, 1);
            if (_monthTables.ContainsKey(key))
            {
                return _monthTables[key].FindDayItem(d);
            }
            foreach (CalendarGrid current in _monthTables.Values)
            {
                DayItem result = current.FindDayItem(d);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        internal DayItem GetFocusDayCell()
        {
            return GetDayCell(GetFocusDate());
        }

        #endregion

        #region overrides

        /// <summary>
        /// Runs only when the panel is dirty and places children in a wrapping flow of fixed slots,
        /// maxItemWidth wide and maxItemHeight plus gap tall. Left to right starts at the content's
        /// top-left and wraps when the next slot would pass the content width. Right to left starts
        /// at the right edge, right-aligns each child and wraps when a slot would pass the left
        /// edge. A zero-width child takes no slot, and a row's first child never wraps.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (IsDirty)
            {
                Rectangle r = base.ContentBounds;
                Point point = r.Location;
                int count = 0;

                ArrayList childrens = this.Children;

                if (this.RightToLeft)
                {
                    point.X += r.Width;
                    int start = point.X;

                    foreach (Element element in childrens)
                    {
                        if (count > 0 && (point.X - maxItemWidth < r.X))
                        {
                            count = 0;
                            point.Y += maxItemHeight + CalendarPanel.gap;
                            point.X = start;
                        }
                        element.Location = new Point(point.X - element.Width, point.Y);
                        count++;
                        if (element.Width > 0)
                            point.Offset( -maxItemWidth - CalendarPanel.gap, 0);
                    }
                }
                else
                {
                    foreach (Element element in childrens)
                    {
                        if (count > 0 && (point.X + maxItemWidth > r.Width))
                        {
                            count = 0;
                            point.Y += maxItemHeight + CalendarPanel.gap;
                            point.X = r.X;
                        }
                        element.Location = point;
                        count++;
                        if (element.Width > 0)
                            point.Offset(maxItemWidth + CalendarPanel.gap, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Aligns child elements.
        /// </summary>
        protected override void AlignChildren(Graphics g)
        {
            // Children with the same Top form one row, and a new row starts whenever Top
            // increases; each row's start index and length go to AlignHorizontally with Stretch.
            // LayoutChildren fills rows in order, so Top never goes back.
            if (HasChildren)
            {
                Rectangle r = ContentBounds;
                int start = 0;
                int top = Children[start].Top;
                for (int i = 0; i < this.Children.Count; i++)
                {
                    int top2 = Children[i].Top;
                    if (top2 > top)
                    {
                        AlignHorizontally(r, Alignment.Stretch, start, i - start);
                        start = i;
                        top = top2;
                    }
                }
                AlignHorizontally(r, Alignment.Stretch, start, this.Children.Count - start);
            }
        }

        /// <summary>
        /// Measures dirty grids and decides how many months fit, then repeats once if that number
        /// changed so newly created grids are measured too. E.g. content 500 by 300, grids 160 by
        /// 148 and gap 2 give 502/162 = 3 columns and 302/150 = 2 rows, so up to 6 months are
        /// shown, capped by _monthCount. Every grid then gets the widest width before the final
        /// layout pass.
        /// </summary>
        public override void Layout(System.Drawing.Graphics g)
        {
            maxItemWidth = maxItemHeight = 0;

            // Default layout for horizontally positions
            int oldColumnsCount = _columnsCount;
            int count = 2;

            for (int i = 0; i < count; i++)
            {
                foreach (Element element in this.Children)
                {
                    if (element.IsDirty)
                        element.Layout(g);
                    maxItemHeight = Math.Max(maxItemHeight, element.Height);
                    maxItemWidth = Math.Max(maxItemWidth, element.Width);
                }

                Rectangle r = ContentBounds;

                // With an empty content area or no measured child nothing is recomputed, and the
                // loop simply runs its two passes.
                if (r.Width > 0 && r.Height > 0 && maxItemHeight > 0 && maxItemWidth > 0)
                {
                    // rows below holds a month count, rows times columns, capped by _monthCount.
                    int newH = Math.Max(1, (r.Height + CalendarPanel.gap) / (maxItemHeight + CalendarPanel.gap));
                    _columnsCount = Math.Max(1, (r.Width + CalendarPanel.gap) / (maxItemWidth + CalendarPanel.gap));

                    int rows = Math.Min(newH * _columnsCount, _monthCount);
                    if (rows != _visibleMonthCount)
                    {
                        _visibleMonthCount = rows;
                        // Columns never exceed the months shown, so UpdateMonthEdges picks the
                        // real last grid of the first row.
                        _columnsCount = _columnsCount > _visibleMonthCount ? _visibleMonthCount : _columnsCount;
                        UpdateMonths();
                    }
                    else if (oldColumnsCount != _columnsCount)
                    {
                        // Only the column count changed, so the edge flags are redone and the loop
                        // ends without a rebuild.
                        UpdateMonthEdges();
                        break;
                    }
                    else
                        break;
                }
            }

            // We need correct last row
            foreach (Element e2 in this.Children)
            {
                e2.Width = maxItemWidth;
            }

            // Default layout
            foreach (Element element in this.Children)
            {
                if (element.IsDirty)
                    element.Layout(g);
            }

            base.Layout(g);
        }

        /// <summary>
        /// Runs only while a drag is active and the left button is still down. It extends from
        /// focus to the hovered day, or with Ctrl uses ShiftVary, which fills from dragStart.
        /// </summary>
        internal void HandleDayCellDrag(DayItem mouseLocationDay)
        {
            if ( 
                isDragging &&
                (Control.MouseButtons & MouseButtons.Left) != MouseButtons.None)
            {
                SelectionMode rule = SelectionMode.Extend;
                if ((Control.ModifierKeys & Keys.Control) != Keys.None)
                    rule = SelectionMode.ShiftVary;

                SelectDate(mouseLocationDay.Date, rule);
            }
        }

        /// <summary>
        /// A left-button press starts a drag and selects the day: a plain click replaces, Ctrl
        /// toggles and Shift extends. Shift is checked last, so Ctrl+Shift extends.
        /// </summary>
        internal void HandleDayCellPress(DayItem mouseLocationDay)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != MouseButtons.None)
            {
                this.isDragging = true;
                this.dragStart = mouseLocationDay.Date;

                SelectionMode rule = SelectionMode.BlockNav;
                if ((Control.ModifierKeys & Keys.Control) != Keys.None)
                    rule = SelectionMode.ShiftVary;
                if ((Control.ModifierKeys & Keys.Shift) != Keys.None)
                    rule = SelectionMode.Extend;

                SelectDate(mouseLocationDay.Date, rule);
            }
        }

        /// <summary>
        /// Clearing dragStart matters because SelectDate's toggle mode fills a whole range whenever
        /// it is set.
        /// </summary>
        internal void EndDrag()
        {
            isDragging = false;
            dragStart = DateTime.MinValue;
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            EndDrag();
            base.OnLostFocus(e);
        }
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            EndDrag();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Negative Delta moves forward and positive moves back, one year with Ctrl alone held and
        /// one month otherwise; NavigateTo then clamps to the limits and carries the selection.
        /// </summary>
        internal void HandleMouseWheel(MouseEventArgs e)
        {
            DateTime dt;
            // Equality means Ctrl with no other modifier, so Ctrl+Shift scrolls by month.
            if ((Control.ModifierKeys == Keys.Control))
            {
                dt = GetDisplayMonth().AddYears(e.Delta < 0 ? 1 : -1);
            }
            else
            {
                dt = GetDisplayMonth().AddMonths(e.Delta < 0 ? 1 : -1);
            }

            NavigateTo(dt);
        }
        #endregion
    }
}
