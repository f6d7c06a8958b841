/*
 * Builds and runs one day-style timeline view: a row of day-name headers, a scrollable all-day
 * strip with one header slot per day, and a scrollable grid with one column per displayed day and
 * one cell per time row. The constructor lays out these panels and creates every slot, choosing
 * its styles by whether the day is today and whether the slot ends on the hour. It registers the
 * slots in the maps inherited from the base view and then restores the schedule's selection.
 * LayoutAppointments sends each appointment element to the all-day or time panel, sizes it from
 * slot maps and repaints busy status. Mouse and key handlers change the schedule's selected
 * interval, and whether _items (the highlighted slots) is empty decides between slot selection and
 * whole-day selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// The day layout container.
    /// </summary>
    internal class DayView2 : TimelineViewBase
    {
        #region fields
        /// <summary>
        /// Number of displayed days, taken from the interval at construction; it is the column
        /// count of every per-day matrix and the loop bound for per-day work.
        /// </summary>
        private int _dayCount;
        private List<BasePanel> _headers;
        private Style _headerStyle;
        /// <summary>
        /// One-row matrix of day-name cells placed in grid cell [1,1], one column per day.
        /// </summary>
        private GridLayoutPanel _headerMtx;
        /// <summary>
        /// Scroll container for the all-day strip in grid cell [2,1]; its vertical position is
        /// pushed to the owning DayView3.
        /// </summary>
        private ScrollablePanel _daysScrollPanel;
        /// <summary>
        /// One-row matrix of per-day header slots inside the all-day panel. Its cells are filled
        /// only when the all-day area is visible, so they stay null otherwise.
        /// </summary>
        private GridLayoutPanel _slotHeaderMtx;
        /// <summary>
        /// Panel that holds the all-day appointment elements on top of the header slot matrix.
        /// </summary>
        protected AppointmentPanel2 allDayPanel;
        /// <summary>
        /// Lazily built today styles, created on first request and reused for the life of the
        /// instance.
        /// </summary>
        private Style _todaySlotHeaderStyle;
        private Style _todaySlotSelectedHeaderStyle;
        private Style _todayNameStyle;
        /// <summary>
        /// Slot styles computed once by PrepareStyles; the Today* accessors derive bordered copies
        /// from them.
        /// </summary>
        private Style _workSlotStyle;
        private Style _freeSlotStyle;
        private Style _workHourStyle;
        private Style _freeHourStyle;
        private Style _highlightStyle;
        private Style _selectionStyle;
        #endregion

        #region properties
        /// <summary>
        /// Builds the cached slot styles from the palette. Work and free slots get the light hour
        /// border at the bottom. The work-hour, free-hour, selection and highlight copies all get
        /// the selection color, and the constructor uses them as the highlighted variants of the
        /// plain styles.
        /// </summary>
        private void PrepareStyles()
        {
            // Clones keep the palette styles unchanged when the bottom border is changed here.
            SetCachedWorkSlot(palette.WorkSlot.Clone());
            CachedWorkSlot().BorderEdges.Bottom = palette.WorkHourLightBorder;

            SetCachedFreeSlot(palette.FreeSlot.Clone());
            CachedFreeSlot().BorderEdges.Bottom = palette.FreeHourLightBorder;

            SetCachedWorkHour(palette.WorkSlot.Clone());
            SetCachedFreeHour(palette.FreeSlot.Clone());
            // Selection and highlight are cloned after the light bottom border is set, so they
            // keep that border; the hour copies above come straight from the palette and do not
            // have it.
            SetCachedSelection(CachedFreeSlot().Clone());
            SetCachedHighlight(CachedWorkSlot().Clone());

            Style workHour = CachedWorkHour();
            Style highlight = CachedHighlight();
            // Falls back to the month day-header selected back color when the palette defines no
            // SelectedSlot color.
            Color selColor = palette.SelectedSlot == Color.Empty ? palette.MonthDayHeaderSelected.BackColor : palette.SelectedSlot;
            CachedFreeHour().BackColor = CachedSelection().BackColor = selColor;
            highlight.BackColor = selColor;
            workHour.BackColor = selColor;
        }

        /// <summary>
        /// Returns the header style for today's slot, built once from DayViewHeader. When the theme
        /// shows a today border, the left and right edges are replaced by today's border while top
        /// and bottom are kept.
        /// </summary>
        internal Style TodayDayHeader()
        {
            if (_todaySlotHeaderStyle == null)
            {
                _todaySlotHeaderStyle = palette.DayViewHeader.Clone();
                if (theme.ShowTodayBorder)
                {
                    Thickness today = theme.Today.Border;

                    // With the Office2007 palette each side edge is one unit thicker than the
                    // theme border; for example a 1-unit today border becomes 2.
                    if (palette.PaletteType == PaletteType.Office2007)
                    {
                        _todaySlotHeaderStyle.Border = new Thickness(today.Left + 1, _todaySlotHeaderStyle.Border.Top, today.Right + 1, _todaySlotHeaderStyle.Border.Bottom);
                    }
                    else
                    {
                        _todaySlotHeaderStyle.Border = new Thickness(today.Left, _todaySlotHeaderStyle.Border.Top, today.Right, _todaySlotHeaderStyle.Border.Bottom);
                    }
                    _todaySlotHeaderStyle.BorderColor = theme.Today.BorderColor;
                }
            }
            return _todaySlotHeaderStyle;
        }

        /// <summary>
        /// Selected counterpart of TodayDayHeader. It reuses that method's computed border so both
        /// states draw the same today outline.
        /// </summary>
        internal Style TodayDayHeaderSelected()
        {
            if (_todaySlotSelectedHeaderStyle == null)
            {
                _todaySlotSelectedHeaderStyle = palette.DayViewHeaderSelected.Clone();
                if (theme.ShowTodayBorder)
                {
                    _todaySlotSelectedHeaderStyle.Border = TodayDayHeader().Border;
                    _todaySlotSelectedHeaderStyle.BorderColor = theme.Today.BorderColor;
                }
            }
            return _todaySlotSelectedHeaderStyle;
        }

        /// <summary>
        /// Builds today's day-name style from the theme's Today style, taking text format,
        /// alignment and the left, top and right border from the palette's day-name style. The
        /// Today style's own bottom border is kept.
        /// </summary>
        internal Style TodayDayName()
        {
            if (_todayNameStyle == null)
            {
                _todayNameStyle = theme.Today.Clone();

                _todayNameStyle.Format = palette.DayViewDayName.Format;
                Thickness day = palette.DayViewDayName.Border;
                _todayNameStyle.Border = new Thickness(day.Left, day.Top, day.Right, _todayNameStyle.Border.Bottom);
                _todayNameStyle.HorizontalAlignment = palette.DayViewDayName.HorizontalAlignment;

                // The hot (hover) sub-style gets the same format and alignment so the text does
                // not shift on hover.
                if (_todayNameStyle.Hot != null)
                {
                    _todayNameStyle.Hot.Format = _todayNameStyle.Format;
                    _todayNameStyle.Hot.HorizontalAlignment = _todayNameStyle.HorizontalAlignment;
                }
            }
            return _todayNameStyle;
        }

        /// <summary>
        /// Returns a new clone of source with today's side borders and border color, widened by one
        /// unit for Office2007. It allocates a fresh style on every call and is never cached.
        /// </summary>
        private Style ApplyTodayBorder(Style source)
        {
            Style today = theme.Today;
            Style style = source.Clone();
            if (palette.PaletteType == PaletteType.Office2007)
            {
                style.Border = new Thickness(today.Border.Left + 1, style.Border.Top, today.Border.Right + 1, style.Border.Bottom);
                style.BorderColor = today.BorderColor;
            }
            else
            {
                style.Border = new Thickness(today.Border.Left, style.Border.Top, today.Border.Right, style.Border.Bottom);
                style.BorderColor = today.BorderColor;
            }
            return style;
        }

        /// <summary>
        /// Today's variant of the palette work slot: a bordered copy when the theme shows the today
        /// border, otherwise the shared palette instance itself.
        /// </summary>
        internal Style WorkSlot()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(palette.WorkSlot);
            }
            return palette.WorkSlot;
        }

        internal Style FreeSlot()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(palette.FreeSlot);
            }
            return palette.FreeSlot;
        }

        /// <summary>
        /// The Today* slot accessors below follow the same pattern on the cached styles from
        /// PrepareStyles: a bordered clone if ShowTodayBorder is set, else the cached instance.
        /// </summary>
        internal Style TodayWorkSlot()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedWorkSlot());
            }
            return CachedWorkSlot();
        }

        internal Style TodayFreeSlot()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedFreeSlot());
            }
            return CachedFreeSlot();
        }

        internal Style TodayWorkHour()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedWorkHour());
            }
            return CachedWorkHour();
        }

        internal Style TodayFreeHour()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedFreeHour());
            }
            return CachedFreeHour();
        }

        internal Style TodayHighlight()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedHighlight());
            }
            return CachedHighlight();
        }

        internal Style TodaySelection()
        {
            if (theme.ShowTodayBorder)
            {
                return ApplyTodayBorder(CachedSelection());
            }
            return CachedSelection();
        }

        /// <summary>
        /// Plain accessors for the styles PrepareStyles fills; they return null if read before it
        /// runs.
        /// </summary>
        internal Style CachedWorkSlot()
        {
            return _workSlotStyle;
        }

        internal void SetCachedWorkSlot(Style value)
        {
            _workSlotStyle = value;
        }

        internal Style CachedFreeSlot()
        {
            return _freeSlotStyle;
        }

        internal void SetCachedFreeSlot(Style value)
        {
            _freeSlotStyle = value;
        }

        internal Style CachedWorkHour()
        {
            return _workHourStyle;
        }

        internal void SetCachedWorkHour(Style value)
        {
            _workHourStyle = value;
        }

        internal Style CachedFreeHour()
        {
            return _freeHourStyle;
        }

        internal void SetCachedFreeHour(Style value)
        {
            _freeHourStyle = value;
        }

        internal Style CachedHighlight()
        {
            return _highlightStyle;
        }

        internal void SetCachedHighlight(Style value)
        {
            _highlightStyle = value;
        }

        internal Style CachedSelection()
        {
            return _selectionStyle;
        }

        internal void SetCachedSelection(Style value)
        {
            _selectionStyle = value;
        }
        #endregion
        /// <summary>
        /// All-day area state copied from the owner at construction. It decides whether
        /// dayElements, the header slots and the all-day panel routing are used.
        /// </summary>
        private bool _allDayVisible = true;
        #region ctors
        /// <summary>
        /// Initializes a new instance of the <see cref="DayView2"/> class.
        /// </summary>
        /// <param name="owner">The view container.</param>
        /// <param name="interval">The displayed interval.</param>
        /// <param name="rows">The time rows information.</param>
        /// <param name="groupItem">The displayed group item.</param>
        internal DayView2(DayView3 owner, IList<DateTime> interval, ScheduleRowBase rows, ScheduleGroupItem groupItem) : base(owner, interval, rows, groupItem, 4, 3)
        {
            // Styles must exist before the slot loop below reads them.
            PrepareStyles();

            _allDayVisible = owner.AllDayExpanded;
            _headerStyle = new Style();
            _headerStyle.Border = new Thickness(1, 0, 1, 0);
            _headerStyle.BorderColor = Color.Black;
            _headerStyle.HorizontalAlignment = C1.Framework.Alignment.Center;

            // The header back color follows the Free status brush, with white if that status is
            // missing.
            Status status = schedule.DataStorage.StatusStorage.Statuses[StatusTypeEnum.Free];
            _headerStyle.BackColor = status == null ? Color.White : status.Brush.BackColor;

            _headers = new List<BasePanel>();

            _dayCount = interval.Count;
            TimeSpan timeScale = calendarInfo.TimeScale;
            // The header matrix takes the grid's middle column of row 1; rows 2 and 3 hold the
            // all-day and time scroll panels.
            _headerMtx = new GridLayoutPanel(1, _dayCount);
            this[1, 1].Element = _headerMtx;

            _daysScrollPanel = new ScrollablePanel();
            _daysScrollPanel.ScrollPositionChanged += new EventHandler(daysScrollPanel_ScrollPositionChanged);
            this[2, 1].Element = _daysScrollPanel;

            _slotHeaderMtx = new GridLayoutPanel(1, _dayCount);
            // dayElements is created only when the all-day area is shown. Otherwise the all-day
            // panel gets whatever the base view holds.
            if (_allDayVisible)
            {
                dayElements = new SortedDictionary<DateTime, TimeRangePanel>();
            }
            allDayPanel = new AppointmentPanel2(dayElements, appointmentElements);
            allDayPanel.Children.Add(_slotHeaderMtx);
            _daysScrollPanel.ContentElement = allDayPanel;

            _slotTimeScrollPanel.ScrollPositionChanged += new EventHandler(slotTimeScrollPanel_ScrollPositionChanged);
            this[3, 1].Element = _slotTimeScrollPanel;

            // Time row boundaries include the end of the last slot, so N boundaries give N-1 rows;
            // for example 0:00 to 24:00 in 30-minute steps is 49 boundaries and 48 rows.
            gridPanel = new GridLayoutPanel(rows.GetDateTimes().Count - 1, _dayCount);
            appointmentPanel = new AppointmentPanel2(_slotTimeMap, appointmentElements);
            appointmentPanel.Children.Add(gridPanel);
            _slotTimeScrollPanel.ContentElement = appointmentPanel;

            for (int i = 0; i < _dayCount; i++)
            {
                DateTime date = interval[i].Date;
                Style workHour, freeHour, workSlot, freeSlot, workHourHighlight, freeHourHighlight, workSlotHighlight, freeSlotHighlight, dayName, dayHeader, dayHeaderSelected;
                // Today's column gets the bordered style variants; other days share the cached and
                // palette styles.
                if (date == DateTime.Today)
                {
                    workHour = WorkSlot();
                    freeHour = FreeSlot();
                    workSlot = TodayWorkSlot();
                    freeSlot = TodayFreeSlot();
                    workHourHighlight = TodayWorkHour();
                    freeHourHighlight = TodayFreeHour();
                    workSlotHighlight = TodayHighlight();
                    freeSlotHighlight = TodaySelection();
                    dayName = TodayDayName();
                    dayHeader = TodayDayHeader();
                    dayHeaderSelected = TodayDayHeaderSelected();
                }
                else
                {
                    workHour = palette.WorkSlot;
                    freeHour = palette.FreeSlot;
                    workSlot = CachedWorkSlot();
                    freeSlot = CachedFreeSlot();
                    workHourHighlight = CachedWorkHour();
                    freeHourHighlight = CachedFreeHour();
                    workSlotHighlight = CachedHighlight();
                    freeSlotHighlight = CachedSelection();
                    dayName = palette.DayViewDayName;
                    dayHeader = palette.DayViewHeader;
                    dayHeaderSelected = palette.DayViewHeaderSelected;
                }

                _headerMtx[0, i].Element = new DayCellElement(dayName, dayName, date, calendarInfo.CultureInfo);
                // The day header slot is created for every day, but it is placed in the matrix and
                // in dayElements only when the all-day area is visible.
                DateTimeSlotElement dayElement = DateTimeSlotElement.Create(host, GroupItem(), dayHeader, dayHeaderSelected, date, highlightDays, false);

                for (int j = 0; j < gridPanel.Rows.Count; j++)
                {
                    TimeSpan time = _timeRows.GetDateTimes()[j].TimeOfDay;
                    DateTime start = date.Add(time);
                    DateTime end = start.Add(timeScale);
                    // The default work-time flag requires both a working day and a working
                    // interval. The schedule's BeforeTimeFormat handlers may override the flag and
                    // the background before the slot is created.
                    BeforeTimeFormatEventArgs args = new BeforeTimeFormatEventArgs(GroupItem(), start, timeScale, calendarInfo.IsWorkingDay(start) && calendarInfo.IsWorkingInterval(start, end));
                    schedule.OnBeforeTimeFormat(args);

                    HighlightableTimeRangePanel slot;
                    if (args.WorkTime)
                    {
                        // Slots ending on the hour use the hour style (full bottom border), others
                        // the slot style with the light border. For example, with a 30-minute
                        // scale 9:00-9:30 ends at minute 30 and gets the slot style, while
                        // 9:30-10:00 ends at minute 0 and gets the hour style.
                        if (end.TimeOfDay.Minutes % 60 == 0)
                        {
                            slot = HighlightableTimeRangePanel.Create(args.Background, workHour, workHourHighlight, start, timeScale);
                        }
                        else
                        {
                            slot = HighlightableTimeRangePanel.Create(args.Background, workSlot, workSlotHighlight, start, timeScale);
                        }
                    }
                    else if (end.TimeOfDay.Minutes % 60 == 0)
                    {
                        slot = HighlightableTimeRangePanel.Create(args.Background, freeHour, freeHourHighlight, start, timeScale);
                    }
                    else
                    {
                        slot = HighlightableTimeRangePanel.Create(args.Background, freeSlot, freeSlotHighlight, start, timeScale);
                    }
                    gridPanel[j, i].Element = slot;
                    // Slots are keyed by their start time so slot maps and hit tests can find them
                    // by date and time.
                    _slotTimeMap.Add(start, slot);
                }

                if (_allDayVisible)
                {
                    _slotHeaderMtx[0, i].Element = dayElement;
                    dayElements.Add(date, dayElement);
                }
            }

            // View information.
            DateTime selStart = schedule.CurrentDate;
            DateTime selEnd = schedule.SelectionEnd;
            // When the current date is outside the displayed days, the selection moves to the same
            // weekday of the displayed week. If that day is not shown, it moves to the first
            // displayed day, keeping the times of day.
            if (selStart.Date < _interval[0] || selStart.Date > _interval[_interval.Count - 1])
            {
                // Days from the week start to the current date, truncated to whole days; for
                // example a Wednesday with weeks starting Monday gives 2.
                int days = (int)selStart.Subtract(host.weekStartCalculator.GetWeekStart(selStart)).TotalDays;
                DateTime startDate = host.weekStartCalculator.GetWeekStart(_interval[0]).AddDays(days);
                if (startDate < _interval[0] || startDate > _interval[_interval.Count - 1])
                {
                    startDate = _interval[0];
                }
                selStart = startDate.Add(selStart.TimeOfDay);
                // An end at midnight means the selection covered whole days, so it becomes the day
                // after startDate; otherwise the end keeps its time of day on startDate.
                selEnd = (selEnd.TimeOfDay.Ticks == 0) ? startDate.AddDays(1) : startDate.Add(selEnd.TimeOfDay);
            }

            schedule.SelectDates(selStart, selEnd);
            // If no group item is selected yet, this view's group becomes the selected one.
            if (schedule.SelectedGroupItem == null)
            {
                GroupItem().IsSelected = true;
            }
            if (GroupItem().IsSelected)
            {
                // A selection whose start and end both fall at midnight is shown on the day
                // headers; any other selection is shown as highlighted time slots.
                if (selStart.Date == selStart && selEnd.Date == selEnd)
                {
                    SelectDayHeaders(true);
                }
                else
                {
                    SelectSlots();
                }
            }
            // Add myself to the main layout.
            host.Children.Add(this);
            // Navigation panels are created after the view is added to the host.
            CreateNavigationPanels();
        }

        #endregion

        #region methods
        /// <summary>
        /// Marks the time slots of column i with the busy status of appointments on that day. It
        /// reads the appointment items from the day's header slot, so it does nothing when the
        /// header cell is empty (all-day area hidden), has no status, or has the Free status.
        /// </summary>
        private void UpdateSlotStatus(int i)
        {
            if (!highlightDays)
            {
                return;
            }
            // Earlier status is cleared first, so a slot no longer covered by any appointment
            // returns to normal.
            ClearSlotStatus(i);
            DateTimeSlotElement dayHeader = (DateTimeSlotElement)_slotHeaderMtx[0, i].Element;
            if (dayHeader == null || dayHeader.Status() == null || dayHeader.Status().StatusType == StatusTypeEnum.Free)
            {
                return;
            }
            List<DateTime> dateTimes = _timeRows.GetDateTimes();
            // Boundaries are compared as offsets from the date of the first boundary, so they can
            // be lined up with times on the displayed day.
            DateTime unit = dateTimes[0].Date;
            TimeSpan ts = dateTimes[0].TimeOfDay;
            TimeSpan te = ts;
            TimeSpan max = dateTimes[dateTimes.Count - 1] - unit;
            // A last boundary of exactly 24:00 is pulled back 1 ms so the cap stays inside the day
            // and compares with TimeOfDay values.
            if (max == TimeSpan.FromDays(1))
            {
                max = max.Add(TimeSpan.FromMilliseconds(-1));
            }
            // Row cursor that only moves forward over the whole walk, so rows passed for one
            // appointment are not revisited for later ones.
            int k = 0;
            foreach (AppointmentElement item in dayHeader.AppointmentItems())
            {
                Appointment app = item.GetAppointment();
                Status status = app.BusyStatus;
                if (status != null && status.StatusType != StatusTypeEnum.Free)
                {
                    // te is where marking starts. An appointment starting at or after the previous
                    // covered end starts a new run; one starting earlier continues from the
                    // previous end.
                    if (app.Start >= _interval[i].Add(te))
                    {
                        te = app.Start.TimeOfDay;
                    }
                    if (app.End >= _interval[i].Add(ts))
                    {
                        // ts is the covered end, capped at max. Rows whose start is before ts get
                        // the status, so a slot only partly covered is marked too. Example with
                        // 30-minute rows: a busy 9:00-10:15 appointment marks the 9:00, 9:30 and
                        // 10:00 rows.
                        ts = app.End >= _interval[i].Add(max) ? max : app.End.TimeOfDay;
                        while (dateTimes[k] - unit < te) k++;
                        while (dateTimes[k] - unit < ts)
                        {
                            ((HighlightableTimeRangePanel)gridPanel[k, i].Element).ApplyStatus(status);
                            k++;
                        }
                    }
                    // The next appointment continues from the end just covered. Once the cap is
                    // reached, no later row can be marked.
                    te = ts;
                    if (ts == max)
                    {
                        // break if max time reached
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the status of every slot in column i; it does nothing when day highlighting is
        /// off.
        /// </summary>
        private void ClearSlotStatus(int i)
        {
            if (highlightDays)
            {
                for (int j = 0; j < gridPanel.Rows.Count; j++)
                {
                    HighlightableTimeRangePanel element = (HighlightableTimeRangePanel)gridPanel[j, i].Element;
                    if (element != null)
                    {
                        element.ApplyStatus(null);
                    }
                }
            }
        }

        /// <summary>
        /// Positions all-day elements across the header slots they span and grows the all-day strip
        /// to fit the deepest stack. It is skipped while the view has no height, because the slot
        /// bounds are not laid out yet.
        /// </summary>
        private void ArrangeAllDayAppointments(Dictionary<Appointment, AppointmentSlotList> minMaxApps)
        {
            if (this.Bounds.Height == 0)
            {
                return;
            }

            bool isRightToLeft = RightToLeft;
            for (int i = 0; i < appointmentElements.Count; i++)
            {
                AppointmentElement header = appointmentElements[i];
                Appointment app = header.GetAppointment();
                if (minMaxApps.ContainsKey(app))
                {
                    TimeRangePanel minPanel = null;
                    TimeRangePanel maxPanel = null;
                    AppointmentSlotList slots = minMaxApps[app];
                    // Finds the first contiguous run of slots holding this element: minPanel is
                    // its first slot and maxPanel the last before a slot without it.
                    foreach (TimeRangePanel panel in slots)
                    {
                        if (panel.ContainsAppointment(header))
                        {
                            if (minPanel == null)
                            {
                                minPanel = panel;
                            }
                            maxPanel = panel;
                        }
                        else if (minPanel != null)
                        {
                            break;
                        }
                    }
                    if (minPanel != null)
                    {
                        // In right-to-left layout the first day is on the right, so the ends are
                        // swapped to keep left on the visually leftmost slot.
                        if (isRightToLeft)
                        {
                            TimeRangePanel tmp = minPanel;
                            minPanel = maxPanel;
                            maxPanel = tmp;
                        }
                        int left = minPanel.Left;
                        int right = maxPanel.Left + maxPanel.Width;
                        header.Left = left;
                        header.Width = right - left;
                        int rowHeight = host.allDayRowHeight;
                        // Stack level picks the row inside the strip; each level is one all-day
                        // row tall.
                        header.Top = rowHeight * header.GetLevel();
                        header.Height = rowHeight;
                        header.SetDirty(true);
                        // The needed height is stack depth times row height plus a 10-pixel
                        // margin; for example 3 levels of 20 pixels need 70. Only growth is
                        // applied: the header row keeps its height.
                        int apoHeight = slots.GetMaxSlot() * rowHeight + 10;
                        if (apoHeight > allDayPanel.Height)
                        {
                            SetRowHeights(Rows[2].Height, apoHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Positions timed elements inside the time grid. The vertical position is interpolated
        /// from the start and end times within the first and last slots of the element's run; the
        /// width is split among the overlapping columns.
        /// </summary>
        private void ArrangeTimeAppointments(Dictionary<Appointment, AppointmentSlotList> minMaxApps)
        {
            if (this.Bounds.Height == 0)
            {
                return;
            }
            int slotWidth = 0;
            // The width is taken from the first slot in the map; all slots are assumed to share
            // it.
            foreach (HighlightableTimeRangePanel slot in _slotTimeMap.Values)
            {
                if (slotWidth == 0)
                {
                    slotWidth = slot.Width;
                }
            }
            // Leaves a right margin for clicking the empty slot, wider for wider slots: more than
            // 40 pixels keeps 10, more than 25 keeps 6, more than 10 keeps 2, else none.
            int offsetX = 0;
            if (slotWidth > 40)
            {
                offsetX = 10;
            }
            else if (slotWidth > 25)
            {
                offsetX = 6;
            }
            else if (slotWidth > 10)
            {
                offsetX = 2;
            }
            slotWidth -= offsetX;

            double scale = calendarInfo.TimeScale.TotalMinutes;
            bool isRightToLeft = RightToLeft;

            foreach (AppointmentElement reso in appointmentElements)
            {
                Appointment app = reso.GetAppointment();
                if (minMaxApps.ContainsKey(app))
                {
                    HighlightableTimeRangePanel minSlot = null;
                    HighlightableTimeRangePanel maxSlot = null;
                    AppointmentSlotList slots = minMaxApps[app];
                    foreach (HighlightableTimeRangePanel slot in slots)
                    {
                        if (slot.ContainsAppointment(reso))
                        {
                            if (minSlot == null)
                            {
                                minSlot = slot;
                            }
                            maxSlot = slot;
                        }
                        else if (minSlot != null)
                        {
                            break;
                        }
                    }
                    if (minSlot != null)
                    {
                        // Top and bottom come from the parents of the first and last slots in the
                        // run.
                        int top = minSlot.Parent.Top;
                        int unit = maxSlot.Parent.Top + maxSlot.Parent.Height;
                        reso.Top = top;
                        // A start inside the first slot moves the top down proportionally; for
                        // example with 20-pixel slots and a 30-minute scale, a 9:10 start in the
                        // 9:00 slot adds 20*10/30, truncated to 6 pixels.
                        if (app.Start > minSlot.Start())
                        {
                            reso.Top += (int)(minSlot.Height * (app.Start.TimeOfDay.TotalMinutes - minSlot.Start().TimeOfDay.TotalMinutes) / scale);
                        }
                        // Ending at or after the last slot's end fills to that slot's bottom;
                        // otherwise the height reaches the same proportional point inside the last
                        // slot.
                        if (app.End >= maxSlot.End())
                        {
                            reso.Height = unit - reso.Top;
                        }
                        else
                        {
                            reso.Height = maxSlot.Parent.Top - reso.Top + (int)(maxSlot.Height * (app.End.TimeOfDay.TotalMinutes - maxSlot.Start().TimeOfDay.TotalMinutes) / scale);
                        }
                        // Very short appointments are given the base row height. If that runs past
                        // the panel's bottom, they are moved up so they stay fully visible.
                        if (reso.Height < _timeRows.GetBaseHeight())
                        {
                            reso.Height = _timeRows.GetBaseHeight();
                            if (reso.Top + reso.Height > appointmentPanel.Bounds.Height)
                            {
                                reso.Top = appointmentPanel.Bounds.Height - reso.Height;
                            }
                        }

                        // GetMaxSlot is the number of side-by-side columns in this overlap group,
                        // and the level picks the column; for example 90 pixels over 3 columns
                        // gives 30 each, and level 2 starts 60 pixels in.
                        int widthlocal = slotWidth / slots.GetMaxSlot();
                        reso.Left = minSlot.Left + widthlocal * reso.GetLevel();
                        if (isRightToLeft)
                        {
                            // In right-to-left layout the element shifts by the margin so the free
                            // space is on the other side.
                            reso.Left += offsetX;
                        }
                        reso.Width = widthlocal;
                        reso.SetDirty(true);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the view and the busy status of the time slots.
        /// </summary>
        internal override void RefreshView(bool refresh)
        {
            // After the base refresh, every day's busy status is redrawn, since appointments may
            // have changed.
            base.RefreshView(refresh);
            for (int i = 0; i < _dayCount; i++)
            {
                UpdateSlotStatus(i);
            }
        }

        /// <summary>
        /// Removes both kinds of selection highlight: day headers and time slots.
        /// </summary>
        internal override void UpdateBusySlots()
        {
            SelectDayHeaders(false);
            ClearSelection();
        }

        /// <summary>
        /// With the all-day area shown, the element is taken out of the all-day panel before the
        /// base class adds it.
        /// </summary>
        protected override void OnAppointmentAdded(AppointmentElement element)
        {
            if (_allDayVisible)
            {
                allDayPanel.RemoveAppointment(element);
            }
            base.OnAppointmentAdded(element);
        }

        /// <summary>
        /// With the all-day area collapsed, all-day events and appointments lasting 24 hours or
        /// more are hidden, because the time grid cannot show them. Other cases defer to the base
        /// rules.
        /// </summary>
        protected override bool CanShowAppointment(Appointment app, DateTime date)
        {
            if (!_allDayVisible)
            {
                if (app.AllDayEvent || app.Duration >= TimeSpan.FromDays(1))
                {
                    return false;
                }
            }
            return base.CanShowAppointment(app, date);
        }

        /// <summary>
        /// Creates an apointment element to display.
        /// </summary>
        /// <param name="app">An appointment creates element for.</param>
        /// <param name="selStart">A start of selection.</param>
        /// <param name="selEnd">An end of selection.</param>
        /// <returns>Returns an appointment element that was actually added to panel.</returns>
        internal override AppointmentElement CreateAppointmentView(Appointment app, DateTime selStart, DateTime selEnd)
        {
            // An appointment starting on a day not displayed gets no element, but the navigation
            // panels are refreshed so they can point to it.
            if (!_interval.Contains(selStart.Date))
            {
                UpdateNavigationPanels();
                return null;
            }
            if (!CanShowAppointment(app, selStart.Date))
            {
                return null;
            }

            // Appointments of 24 hours or more span several columns and get a single element, so a
            // second request for one already shown is ignored.
            bool isMultyDayEvent = app.Duration >= TimeSpan.FromHours(24);
            if (isMultyDayEvent && base.ContainsAppointment(app))
            {
                return null;
            }
            AppointmentElement element = new AppointmentElement(host, app, isMultyDayEvent, isMultyDayEvent, isMultyDayEvent, selStart, selEnd);
            appointmentElements.Add(element);
            // Every added element triggers a full layout pass.
            LayoutAppointments();

            return element;
        }

        /// <summary>
        /// Routes every appointment element to its panel, rebuilds slot maps for the all-day strip
        /// and the time grid, positions elements in both, then repaints busy status and navigation
        /// panels. It is skipped while the host is in an update batch.
        /// </summary>
        internal override void LayoutAppointments()
        {
            if (host.IsUpdating())
            {
                return;
            }

            UpdateDayElements(false);

            foreach (AppointmentElement app in appointmentElements)
            {
                DateTime date = app.GetStart().Date;
                /* the appointment displayed on other day */
                if (_interval.IndexOf(date) < 0)
                {
                    app.Visible = false;
                }
                else
                {
                    app.Visible = true;
                    if (app.IsAllDay())
                    {
                        if (_allDayVisible)
                        {
                            // Removing the element from both panels before adding it back avoids
                            // duplicates and moves it out of the time grid if its all-day flag
                            // changed.
                            appointmentPanel.RemoveAppointment(app);
                            allDayPanel.RemoveAppointment(app);
                            allDayPanel.AddAppointment(app);
                        }
                    }
                    else
                    {
                        if (_allDayVisible)
                        {
                            allDayPanel.RemoveAppointment(app);
                        }
                        appointmentPanel.AddAppointment(app);
                    }
                }
            }

            if (_allDayVisible)
            {
                // With the all-day area shown but no day map, the pass stops here, before the time
                // grid is arranged and statuses or navigation panels are refreshed.
                if (dayElements == null)
                {
                    return;
                }
                Dictionary<Appointment, AppointmentSlotList> tmp = new Dictionary<Appointment, AppointmentSlotList>();
                AppointmentSlotList.BuildSlotMap(this, AppointmentScope.Header, ref dayElements, ref tmp);

                ArrangeAllDayAppointments(tmp);
            }
            Dictionary<Appointment, AppointmentSlotList> tmp2 = new Dictionary<Appointment, AppointmentSlotList>();
            // The time slot map is built and arranged in every case, whether or not the all-day
            // area is visible.
            AppointmentSlotList.BuildSlotMap(this, AppointmentScope.TimeSlots, ref _slotTimeMap, ref tmp2);

            ArrangeTimeAppointments(tmp2);
            for (int i = 0; i < _dayCount; i++)
            {
                UpdateSlotStatus(i);
            }
            UpdateNavigationPanels();
            SetDirty(true);
        }

        /// <summary>
        /// Places an appointment element or removes it if it can't be shown.
        /// </summary>
        /// <param name="element">The appointment element.</param>
        internal override void PlaceAppointment(AppointmentElement element)
        {
            // Elements that can no longer be shown are removed through the base class. The rest
            // get their all-day flag updated, since LayoutAppointments uses it to choose a panel.
            Appointment app = element.GetAppointment();
            if (!CanShowAppointment(app, element.GetStart().Date))
            {
                base.RemoveAppointment(element);
                return;
            }
            element.SetAllDay(app.IsAllDayOrMultiDay);
            base.PlaceAppointment(element);
        }

        /// <summary>
        /// Selects the time slots within the selected interval.
        /// </summary>
        private void SelectSlots()
        {
            // Steps through the selected interval one time scale at a time and highlights each
            // matching cell. Times on days not displayed, or not on a row boundary, are skipped.
            DateTime start = schedule.SelectedInterval.Start;
            DateTime end = schedule.SelectedInterval.End;
            // The last boundary is only the end of the final slot and has no cell, so it is
            // excluded.
            int maxRows = _timeRows.GetDateTimes().Count - 1;
            while (start < end)
            {
                int col = _interval.IndexOf(start.Date);
                if (col >= 0)
                {
                    // The time of day is placed on the date of the first boundary so it matches
                    // the stored boundary values exactly.
                    int row = _timeRows.GetDateTimes().IndexOf(_timeRows.GetDateTimes()[0].Date.Add(start.TimeOfDay));
                    if (row >= 0 && row < maxRows)
                    {
                        HighlightableTimeRangePanel el = (HighlightableTimeRangePanel)gridPanel[row, col].Element;
                        if (el != null)
                        {
                            el.SetHighlighted(true);
                            // Highlighted slots are tracked in _items; a non-empty list means slot
                            // selection mode for the key and mouse handlers.
                            _items.Add(el);
                        }
                    }
                }
                start = start.Add(calendarInfo.TimeScale);
            }
        }

        /// <summary>
        /// Selects or deselects day headers using dates of selection.
        /// </summary>
        /// <param name="value">A flag indicates whether headers are selected or not.</param>
        private void SelectDayHeaders(bool value)
        {
            // Header cells exist only with the all-day area shown, so nothing happens otherwise.
            if (_allDayVisible)
            {
                DateTime start = schedule.SelectedInterval.Start;
                DateTime end = schedule.SelectedInterval.End;
                for (int i = 0; i < _dayCount; i++)
                {
                    DateTimeSlotElement header = (DateTimeSlotElement)_slotHeaderMtx[0, i].Element;
                    // A header is highlighted when value is true and its start lies in the
                    // half-open selected interval; passing false clears all headers.
                    header.SetHighlighted(value && header.Start() >= start && header.Start() < end);
                }
            }
        }

        /// <summary>
        /// Offsets an updating date to wrap displayed interval.
        /// </summary>
        /// <param name="date">A varifying date/time.</param>
        /// <param name="isRight">Direction.</param>
        /// <returns></returns>
        private DateTime OffsetDateTimeByRange(DateTime date, bool isRight)
        {
            // Moves a date that falls between or outside displayed days to the nearest displayed
            // day in the given direction, keeping the time of day. For example, with Mon, Wed and
            // Fri shown, Tuesday moves to Wednesday going right and to Monday going left. With no
            // displayed day in that direction, the date comes back unchanged.
            if (!_interval.Contains(date.Date))
            {
                if (isRight)
                {
                    for (int i = 0; i < _interval.Count; i++)
                    {
                        if (date.Date < _interval[i])
                        {
                            return _interval[i].Add(date.TimeOfDay);
                        }
                    }
                }
                else
                {
                    for (int i = _interval.Count - 1; i >= 0; i--)
                    {
                        if (date.Date > _interval[i])
                        {
                            return _interval[i].Add(date.TimeOfDay);
                        }
                    }
                }
            }
            return date;
        }

        /// <summary>
        /// Varifies whether SelectionEnd value has a date out of displayed interval or not.
        /// </summary>
        /// <param name="selEnd">The SelectionEnd value.</param>
        /// <returns></returns>
        private bool StepToWeekOrDay(DateTime selEnd)
        {
            // varify change.
            DateTime today = selEnd.Date;
            // Returns true when the date lies within the first and last displayed days. Otherwise
            // it selects from selEnd (a whole day when no slots are highlighted, one time scale
            // otherwise), moves the view by one page, and returns false so callers stop.
            int step = 0;
            if (today < _interval[0])
            {
                step = -1;
            }
            else if (today > _interval[_interval.Count - 1])
            {
                step = 1;
            }
            else
            {
                return true;
            }
            // Change selection.
            if (_items.Count == 0)
            {
                schedule.SelectDates(selEnd, selEnd.AddDays(1));
            }
            else
            {
                schedule.SelectDates(selEnd, selEnd.Add(calendarInfo.TimeScale));
            }

            switch (host.GetViewInfo().GetViewType())
            {
                case ScheduleViewEnum.DayView:
                    // Day view moves by the number of displayed days, for example 3 days ahead
                    // when 3 are shown; week views move by 7 days. Other view types do not
                    // navigate here.
                    host.NavigateToDate(_interval[0].AddDays(step * _interval.Count), false);
                    break;
                case ScheduleViewEnum.WorkWeekView:
                case ScheduleViewEnum.WeekView:
                    host.NavigateToDate(_interval[0].AddDays(step * 7), false);
                    break;
            }

            return false;
        }

        /// <summary>
        /// Updates selection to has the parameter value as begin.
        /// </summary>
        /// <param name="value">The updating date/time value.</param>
        /// <param name="isSelectionRight">Define whether select resulted interval after the updated selection or before.</param>
        internal override void SelectDateTime(DateTime value, bool isSelectionRight)
        {
            // When StepToWeekOrDay navigates away, the new view handles the selection and nothing
            // more is done here.
            if (StepToWeekOrDay(value))
            {
                value = OffsetDateTimeByRange(value, isSelectionRight);
                // In whole-day mode a midnight value selects that full day on the headers; any
                // other case selects one time slot starting at value.
                if (0 == _items.Count && value == value.Date)
                {
                    schedule.SelectDates(value, value.AddDays(1));
                    SelectDayHeaders(true);

                    return;
                }
                SelectDayHeaders(false);
                schedule.SelectDates(value, value.Add(calendarInfo.TimeScale));
                ClearSelection();
                SelectSlots();
            }
        }

        /// <summary>
        /// Gets an instance of an element by the mouse location and changes selection.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            // A DateTimeSlotElement hit is a day header, meaning whole-day selection; any other
            // TimeRangePanel is a time slot.
            Point p = e.Location;
            TimeRangePanel element = HitTest(p) as TimeRangePanel;
            if (element != null)
            {
                bool isSelectAll = element is DateTimeSlotElement;
                // Whether slots were highlighted is read before ClearSelection empties _items.
                bool isPanelItemSelected = _items.Count > 0;
                DateTime time = element.Start();
                ClearSelection();

                // Shift extends the selection only when exactly one of two things holds: slots
                // were highlighted, or a header was clicked. For a click at or after the current
                // date the end becomes the element's end so it is included; otherwise the end
                // becomes its start.
                if (Control.ModifierKeys == Keys.Shift && (isPanelItemSelected ^ isSelectAll))
                {
                    if (time >= schedule.CurrentDate)
                    {
                        schedule.SelectionEnd = element.End();
                    }
                    else
                    {
                        schedule.SelectionEnd = time;
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    schedule.SelectDates(time, element.End());
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right click inside the existing selection keeps it, for example for a
                    // context menu. It reselects when outside it or when a slot is clicked while
                    // no slots were highlighted.
                    if (!schedule.SelectedInterval.Contains(time) || (!isPanelItemSelected && !isSelectAll))
                    {
                        schedule.SelectDates(time, element.End());
                    }
                }

                // Highlights are redrawn from the schedule's new interval: headers for a header
                // click, slots otherwise.
                SelectDayHeaders(isSelectAll);
                if (!isSelectAll)
                {
                    SelectSlots();
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Gets an instance of the element by the mouse location and performs action to change selection.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // A left button release over this view stretches the selection end to the element
            // under the pointer, the same way a shift-click does in OnMouseDown.
            if (e.Button == MouseButtons.Left && GroupItem().IsSelected)
            {
                Point p = e.Location;
                ScheduleViewBase2 root = host.FindView(p);
                if (root != null && root == this)
                {
                    TimeRangePanel element = HitTest(p) as TimeRangePanel;
                    if (element != null)
                    {
                        bool isHeaderElement = element is DateTimeSlotElement;
                        DateTime time = element.Start();
                        ClearSelection();

                        if (time >= schedule.CurrentDate)
                        {
                            schedule.SelectionEnd = element.End();
                        }
                        else
                        {
                            schedule.SelectionEnd = time;
                        }

                        SelectDayHeaders(isHeaderElement);
                        if (!isHeaderElement)
                        {
                            SelectSlots();
                        }
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Performs key action on displayed items.
        /// </summary>
        /// <param name="e">KeyEventArgs.</param>
        public override void OnKeyDown(KeyEventArgs e)
        {
            // A zero offset means the key only changed the selection mode or did nothing;
            // selection is moved only for non-zero offsets.
            TimeSpan selectionOffset = TimeSpan.FromTicks(0);
            DateTime date = schedule.CurrentDate;
            TimeSpan selectionEnd = date.TimeOfDay;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    // Left and Right move by one day, mirrored in right-to-left layout.
                    selectionOffset = this.RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
                    break;
                case Keys.Right:
                    selectionOffset = this.RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
                    break;
                case Keys.Up:
                    if (_items.Count > 0)
                    {
                        // Up from the first time row switches to whole-day selection of the
                        // current date; in whole-day mode Up does nothing.
                        if (selectionEnd == _timeRows.GetBeginTime().TimeOfDay)
                        {
                            ClearSelection();
                            DateTime today = date.Date;
                            schedule.SelectDates(today, today.AddDays(1));
                            SelectDayHeaders(true);
                        }
                        else
                        {
                            selectionOffset = calendarInfo.TimeScale.Negate();
                        }
                    }
                    break;
                case Keys.Down:
                    // Down from whole-day mode selects the first time slot of the day; in slot
                    // mode it moves one time scale.
                    if (_items.Count == 0)
                    {
                        SelectDayHeaders(false);
                        DateTime today = date.Date;
                        DateTime beg = today.Add(_timeRows.GetBeginTime().TimeOfDay);
                        schedule.SelectDates(beg, beg.Add(calendarInfo.TimeScale));
                        SelectSlots();
                    }
                    else
                    {
                        selectionOffset = calendarInfo.TimeScale;
                    }
                    break;
                case Keys.Next:
                    if (selectionEnd < _timeRows.GetEndTime().TimeOfDay)
                    {
                        // Page Down moves by the number of rows visible in the time panel, capped
                        // at the start of the last slot. Example: 400 pixels over 20-pixel rows
                        // with a 30-minute scale is 600 minutes; from 8:00 with the last slot at
                        // 23:30 the cap is 930, so it moves to 18:00.
                        int rows = _slotTimeScrollPanel.Bounds.Height / host.rowHeight;
                        double scale = calendarInfo.TimeScale.TotalMinutes * rows;
                        List<DateTime> dateTimes = _timeRows.GetDateTimes();
                        selectionOffset = TimeSpan.FromMinutes(Math.Min(scale, dateTimes[dateTimes.Count - 2].TimeOfDay.TotalMinutes - selectionEnd.TotalMinutes));
                    }
                    break;
                case Keys.Prior:
                    if (_items.Count > 0)
                    {
                        // Page Up in slot mode moves back by a visible page, capped so it stops at
                        // the begin time.
                        if (selectionEnd >= _timeRows.GetBeginTime().TimeOfDay)
                        {
                            int rows = _slotTimeScrollPanel.Bounds.Height / host.rowHeight;
                            double scale = calendarInfo.TimeScale.TotalMinutes * rows;
                            double minutes = selectionEnd.TotalMinutes - _timeRows.GetBeginTime().TimeOfDay.TotalMinutes;
                            selectionOffset = TimeSpan.FromMinutes(Math.Min(scale, minutes)).Negate();
                        }
                    }
                    break;
                case Keys.Home:
                case Keys.End:
                default:
                    // Home, End and unlisted keys return early and are not marked handled.
                    return;
            }

            if (selectionOffset.Ticks != 0)
            {
                bool isSelectionRight = selectionOffset.Ticks > 0;
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    DateTime toCheck = schedule.SelectionEnd.Add(selectionOffset);
                    // Moving right by whole days onto midnight means the end is the exclusive end
                    // of the previous day, so that day is used for the range check.
                    DateTime end = (isSelectionRight && selectionOffset.TotalDays >= 1 && toCheck.TimeOfDay.Ticks == 0) ? toCheck.AddDays(-1) : toCheck;
                    if (StepToWeekOrDay(end))
                    {
                        toCheck = OffsetDateTimeByRange(toCheck, isSelectionRight);
                        bool isMultiSelect = _items.Count > 0;
                        TimeSpan ts = isMultiSelect ? calendarInfo.TimeScale : TimeSpan.FromDays(1);
                        ClearSelection();
                        // If the new end would equal the current date (an empty selection), it is
                        // pushed one unit further in the direction of travel: a time scale in slot
                        // mode, a day in whole-day mode.
                        if (toCheck != date)
                        {
                            schedule.SelectionEnd = toCheck;
                        }
                        else
                        {
                            if (isSelectionRight)
                            {
                                schedule.SelectionEnd = toCheck.Add(ts);
                            }
                            else
                            {
                                schedule.SelectionEnd = toCheck.Add(ts.Negate());
                            }
                        }
                        if (isMultiSelect)
                        {
                            SelectSlots();
                        }
                        else
                        {
                            SelectDayHeaders(true);
                        }
                    }
                }
                else
                {
                    // Without Shift, the whole selection moves to the shifted date.
                    DateTime value = date.Add(selectionOffset);
                    SelectDateTime(value, isSelectionRight);
                }
            }
            e.Handled = true;
            host.SetActiveDate(null);
        }

        /// <summary>
        /// Time grid scrolling is passed to the host, cast to AppointmentResizePanel, so it can
        /// scroll appointment elements along.
        /// </summary>
        private void slotTimeScrollPanel_ScrollPositionChanged(object sender, EventArgs e)
        {
            ((AppointmentResizePanel)host).ScrollAppointments(_slotTimeScrollPanel.ScrollPosition.Y);
        }
        /// <summary>
        /// All-day strip scrolling is stored on the host, cast to DayView3, as its ScrollOffset.
        /// </summary>
        private void daysScrollPanel_ScrollPositionChanged(object sender, EventArgs e)
        {
            ((DayView3)host).ScrollOffset = _daysScrollPanel.ScrollPosition.Y;
        }

        /// <summary>
        /// Resets the view to a time of the specified date.
        /// </summary>
        /// <param name="date">A date which time is used.</param>
        internal override void GoToTime(DateTime date)
        {
            // Only the time of day is used, placed on the first displayed day, because every
            // column has the same rows.
            base.GoToTime(_interval[0].Add(date.TimeOfDay));
        }

        /// <summary>
        /// Sets a scroll position of the all-day area.
        /// </summary>
        /// <param name="p">A new scroll position.</param>
        internal void SetScrollPosition(Point p)
        {
            _daysScrollPanel.ScrollPosition = p;
        }
        internal void ScrollAppointmentIntoView(AppointmentElement el)
        {
            _daysScrollPanel.ScrollIntoView(el);
        }

        /// <summary>
        /// The time row takes whatever height the parent has left after the first three rows. The
        /// grid is at least that tall, so it fills the visible area, and taller content scrolls.
        /// Example: parent 600 with rows 30, 25 and 60 leaves 485; content of 960 gives a 960-pixel
        /// grid.
        /// </summary>
        internal void SetContentHeight(int height)
        {
            int headerHeight = this.Parent.Height - this.Rows[0].Height - this.Rows[1].Height - this.Rows[2].Height;
            this.Rows[3].Height = headerHeight;
            gridPanel.Height = Math.Max(height, headerHeight);
            // When a relayout is pending, it runs now and the time scroll position is restored
            // from the parent so the visible hours do not jump.
            if (IsDirty)
            {
                Layout();
                _slotTimeScrollPanel.ScrollPosition = new Point(0, ((DayView3)this.Parent).TimeScrollOffset());
            }
        }

        internal void SetContentWidth(int width)
        {
            // Both panels get the same width, the total minus the side columns, so all-day
            // elements line up with the time columns below.
            allDayPanel.Width = appointmentPanel.Width = width - this.Columns[0].Width - this.Columns[2].Width;
        }

        /// <summary>
        /// Sets the all-day row height and the content height of the strip and its header matrix
        /// together, so the strip can scroll when its content is taller than the row.
        /// </summary>
        internal void SetRowHeights(int headerHeight, int contentHeight)
        {
            this.Rows[2].Height = headerHeight;
            allDayPanel.Height = _slotHeaderMtx.Height = contentHeight;
        }

        internal override Element HitTestElement(Point location)
        {
            // The point is first translated into the all-day scroll content by removing this
            // view's left, the panel's left, its parent's top and the scroll offset. The hit
            // element's ancestors are then searched for a TimeRangePanel.
            Point childPoint = new Point(location.X - Left - _daysScrollPanel.Left, location.Y - _daysScrollPanel.Parent.Top - _daysScrollPanel.ScrollPosition.Y);
            Element element = _slotHeaderMtx.HitTest(childPoint);
            while (element != null)
            {
                if (element is TimeRangePanel)
                {
                    return element;
                }
                element = element.Parent;
            }

            // Points outside the header slots are translated the same way for the time scroll
            // panel and resolved by the base hit test.
            childPoint = new Point(location.X - Left - _slotTimeScrollPanel.Left, location.Y - _slotTimeScrollPanel.Parent.Top - _slotTimeScrollPanel.ScrollPosition.Y);
            return base.HitTestElement(childPoint);
        }
        #endregion
    }
}
