/*
 * Shows a day, work-week or full-week schedule: an all-day band sits above time slots that scroll
 * vertically. CheckDates or FillDays picks the visible dates. RefreshData then builds one time
 * ruler and one DayGrid per visible group, and all grids share that ruler and the date list. On
 * each Layout, LayoutInternal computes header, all-day, row and column sizes before LayoutChildren
 * places the scroll bars, grids and ruler. The all-day bar and the slots bar each push their
 * position into every grid, and the slots bar into the ruler too. Keyboard moves and drag updates
 * change an appointment's start, duration and all-day flag while keeping it on the visible days.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
    internal class DayView : SlotsView
    {
        /// <summary>
        /// Lower bound for the all-day band height: LayoutInternal starts from this value and only
        /// grows it when a grid needs more room.
        /// </summary>
        internal static int DayHeaderHeight = 50;

        internal enum ViewType
        {
            Day,
            WorkWeek,
            FullWeek
        }
        /// <summary>
        /// Chooses how CheckDates builds the date list: Day keeps the current day count, while the
        /// two week types always start from the first day of the week.
        /// </summary>
        ViewType _viewType;

        ScrollBarElement _allDayScroll;
        /// <summary>
        /// A value of -1 makes LayoutInternal use the height computed from grid content; any other
        /// value is used instead, still capped at a third of the client height.
        /// </summary>
        int _allDayHeight = -1;
        bool _showAllDayArea;

        internal DayView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate, ViewType viewType) : 
            base(owner, days)
        {
            _showAllDayArea = owner.ShowAllDayArea;

            _viewType = viewType;
            // _viewType is assigned before this call because GoToDate and CheckDates branch on it.
            GoToDate(firstVisibleDate, false);
        }

        internal DayView(ScheduleView owner, DayCollection days, DateTime[] dates) : base(owner, days)
        {
            // RefreshData(false) keeps this explicit list instead of recomputing dates through
            // CheckDates.
            FillDays(dates);
            _showAllDayArea = owner.ShowAllDayArea;
            _viewType = ViewType.Day;
            FirstDate = dates[0];
            RefreshData(false);
        }

        #region Public members
        internal ViewType WeekView
        {
            get
            {
                return _viewType;
            }
            set
            {
                if (_viewType != value)
                {
                    _viewType = value;
                    // Without this, GoToDate would return early whenever the current date already
                    // lies in the visible week, and the new view type would never be applied.
                    _days = null; // to update days always
                    GoToDate(Schedule.CurrentDate, false);
                }
            }
        }

        internal bool ShowAllDayArea
        {
            get
            {
                return _showAllDayArea;
            }
            set
            {
                if (_showAllDayArea != value)
                {
                    _showAllDayArea = value;
                    // A full refresh rebuilds the ruler and grids so the band is added or removed.
                    RefreshData(true);
                }
            }
        }
        #endregion

        protected override DateTime LastTime
        {
            get
            {
                // With work time only, the view ends at the calendar's end of day on the last
                // visible date instead of at the base end.
                if (ShowWorkTimeOnly)
                    return LastDate.Add(_calendarInfo.EndDayTime);
                return base.LastTime;
            }
        }

        protected override DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
        {
            // An appointment shorter than a day may not start inside the last ruler slot: if the
            // ruler's second-to-last slot is 23:30 and the proposed start is 23:45, the start
            // becomes 23:30 on the same date.
            if (appointment.Duration.TotalHours < 24) // day view only
            {
                // #41770 (last slot is visible but should be hidden)
                TimeSpan proposedTime = proposedStart.TimeOfDay;
                DateTime lastSlot = _ruler.Slots[_ruler.Slots.Count - 2];
                if (proposedTime > lastSlot.TimeOfDay)
                {
                    lastSlot = proposedStart.Date;
                    proposedStart = lastSlot.Add(_ruler.Slots[_ruler.Slots.Count - 2].TimeOfDay);
                }
            }

            return base.GetAppElementStart(appointment, proposedStart);
        }
        protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
        {
            // Short appointments are clipped to midnight after their start date and stretched to
            // at least one TimeScale. For example, a 10:00 start with a 10:10 end on a 30-minute
            // scale becomes 10:00 to 10:30.
            if (appointment.Duration.TotalHours < 24)
            {
                if (proposedEnd.Date != start.Date)
                    proposedEnd = start.Date.AddDays(1);

                if (proposedEnd.Subtract(start) < _calendarInfo.TimeScale)
                    proposedEnd = start.Add(_calendarInfo.TimeScale);
            }
            else
            {
                // #41785
                if (appointment.AllDayEvent && proposedEnd > LastTime)
                    return LastDate.AddDays(1);

                // Long timed appointments are cut at midnight after the last visible date. This
                // and the all-day case above return directly, without the base adjustment.
                if (!appointment.AllDayEvent) // #41784
                {
                    if (proposedEnd > LastDate.AddDays(1))
                        return LastDate.AddDays(1);
                }
            }

            return base.GetAppElementEnd(appointment, start, proposedEnd);
        }
        
        #region Display methods
        /// <summary>
        /// After the base refresh of the ruler, each grid lays out its extras again so they match
        /// the new first date.
        /// </summary>
        internal override void UpdateFirstDate()
        {
            base.UpdateFirstDate();
            foreach (BaseGrid grid in Grids)
            {
                grid.LayoutExtras();
            }
        }

        /// <summary>
        /// Switching to Day mode keeps a later GoToDate from skipping a rebuild, and makes
        /// CheckDates keep the day count instead of expanding to a week.
        /// </summary>
        internal override void ShowDates(DateTime[] dates)
        {
            // To be sure that updating is correct
            _viewType = ViewType.Day;

            base.ShowDates(dates);
        }

        internal override void GoToDate(DateTime date, bool moveSelectionToDate)
        {
            // In week modes, a date already on screen causes no refresh, and the selection is not
            // moved even when moveSelectionToDate is set.
            if (_days != null && _viewType != ViewType.Day && _days.Contains(date.Date))
                return;
            
            base.GoToDate(date, moveSelectionToDate);
        }
        #endregion

        #region Grids filling
        protected override void CheckDates(DateTime date)
        {
            date = date.Date;
            // Dates after the calendar's last time are clamped to its last date.
            if (date > _calendarInfo.LastTime)
            {
                date = _calendarInfo.LastDate;
            }

            List<DateTime> days = new List<DateTime>();
            int dayCount = DayCount;
            if (_viewType != ViewType.Day)
            {
                // Week modes always list seven days starting at the first day of the week.
                date = _scheduleDays.GetFirstWeekDay(date);
                for (int day = 0; day < 7; ++day)
                {
                    days.Add(date.AddDays(day));
                }

                // #41203
                if (!_calendarInfo.NoWorkingDays && _viewType == ViewType.WorkWeek)
                {
                    // If removing non-working days leaves nothing, the copy of the full week is
                    // filtered again, this time only by whether each weekday is in WorkDays.
                    List<DateTime> allDays = new List<DateTime>(days);
                    for (int i = 6; i >= 0; --i)
                    {
                        if (!_calendarInfo.IsWorkingDay(days[i]))
                            days.RemoveAt(i);
                    }
                    if (days.Count == 0) // range in weekend only
                    {
                        days = allDays;
                        for (int i = 6; i >= 0; --i)
                        {
                            if (!_calendarInfo.WorkDays.Contains(days[i].DayOfWeek))
                                days.RemoveAt(i);
                        }
                    }
                }
            }
            else if (ShowWorkTimeOnly && _calendarInfo.NoWorkingDays == false && dayCount > 0)
            {
                int direction;
                // The current count of working days shifts by the distance from the first visible
                // day. With Mon and Tue shown and a Friday of the week before as the target, diff
                // is -3, so the walk starts at Tue-3 (a Saturday), steps back to Friday, adds it,
                // then adds Thursday.
                TimeSpan delta = date.Subtract(_days[0]);
                int diff = (int)delta.TotalDays;
                date = (diff >= 0 ? _days[0] : _days[dayCount - 1]).AddDays(diff);
                direction = diff >= 0 ? 1 : -1;
                for (int i = 0; i < dayCount; ++i)
                {
                    while(!_calendarInfo.IsWorkingDay(date))
                    {
                        date = date.AddDays(direction);
                    }
                    days.Add(date);
                    date = date.AddDays(direction);
                }
            }
            else
            {
                // A count of zero still produces one day.
                long count = dayCount > 0 ? dayCount : 1;
                for (long day = 0; day < count; ++day)
                {
                    days.Add(date.AddDays(day));
                }
            }

            // The backward walk adds days in descending order, so sorting restores ascending
            // order.
            days.Sort();
            // To prevent extra days display
            // #41695
            if (dayCount != days.Count || _days[0] != days[0])
            {
                _days = days;
            }

            // just reset first date to update base class
            FirstDate = _days[0];
        }

        internal override void RefreshData(bool full)
        {
            // This must run while the old grids still exist: it compares their time scale with the
            // new one to decide whether to remember a scroll time.
            BeforeRefreshData();

            // Focus is read before the grids are rebuilt, because the new grids cannot hold it
            // yet.
            bool restoreFocus = !Schedule.IsDesignMode && ContainsFocus;

            if (_allDayScroll == null)
            {
                // Both scroll bars are created once and reused on later refreshes; only their
                // styles and sizes are updated.
                _allDayScroll = new ScrollBarElement(false);
                _allDayScroll.Width = SystemInformation.VerticalScrollBarWidth;
                Children.Add(_allDayScroll);
                _allDayScroll.ValueChanged += new EventHandler(allDayScroll_ValueChanged);
            }

            if (_slotsScroll == null)
            {
                _slotsScroll = new ScrollBarElement(false);
                _slotsScroll.Width = SystemInformation.VerticalScrollBarWidth;
                Children.Add(_slotsScroll);
                _slotsScroll.ValueChanged += new EventHandler(slotsScroll_ValueChanged);
            }

            ApplyScrollBarElementsStyles();

            ResetDefaultValues();

            // Only a full refresh recomputes the dates; a partial one keeps the current _days.
            if (full)
                CheckDates(FirstDate);

            // With no days, no ruler or grids are built, and LayoutInternal and Layout return
            // early.
            if (DayCount == 0)
                return;

            // The ruler is created first because each DayGrid is built with a reference to it.
            _ruler = TimeRulerBase.CreateRuler(this);
            Children.Add(_ruler);

            foreach (ScheduleGroupItem ownerGroup in Schedule.VisibleGroupItems)
            {
                DayGrid grid = new DayGrid(this, _days, _ruler, ownerGroup);
                Grids.Add(grid);
            }

            // The current-time marker is created only when today is one of the shown days.
            if (_days.Contains(DateTime.Today))
                _ruler.CreateNow();

            base.RefreshData(full);

            // Restore focus when refresh data
            if (restoreFocus)
            {
                // Focus goes to the first grid whose group is selected, and to no grid if none is.
                foreach (BaseGrid grid in Grids)
                {
                    if (grid.ScheduleGroup.IsSelected)
                    {
                        grid.Focus();
                        break;
                    }
                }
            }
        }
        #endregion

        #region Layout
        void LayoutInternal(Graphics g)
        {
            if (DayCount == 0)
                return;

            // Calculate "standard" heights
            int titleHeight = Grids[0].Rows[0].Height;

            // The day-name header height is the height of a short sample text in the theme's font,
            // plus the style padding and one pixel above and below.
            Size captionSize = new TextElement(Theme.DayViewDayName).Measure(g, "12D");
            _dayHeaderHeight = captionSize.Height +
                        Theme.DayViewDayName.Padding.Height +
                        2 /*1pt from top and 1pt from bottom*/;

            int allDayHeight = 0;
            if (_showAllDayArea)
            {
                allDayHeight = DayHeaderHeight;
                // The band takes the tallest height that any grid asks for, starting from
                // DayHeaderHeight.
                foreach (DayGrid grid in Grids)
                {
                    int proposedAllDayHeight = grid.CalculateAllDayAreaHeight(allDayHeight);
                    if (proposedAllDayHeight > allDayHeight)
                        allDayHeight = proposedAllDayHeight;
                }
            }
            else
                _dayHeaderHeight += 2;

            // Set heights
            int j = _allDayHeight == -1 ? allDayHeight : _allDayHeight;
            int clientHeight = Owner.ClientSize.Height - titleHeight - _dayHeaderHeight;
            // The band is capped at a third of the space below the headers. With 600 px left, at
            // most 200 px is used; content needing 260 px shows 200 px and gives the all-day bar a
            // maximum of 60.
            int maxAllDayHeight = (clientHeight) / 3;
            if (j > maxAllDayHeight)
                j = maxAllDayHeight;
            clientHeight -= j;

            _rowHeight = _ruler.AppointmentMinHeight;
            int rowsCount = _ruler.Slots.Count - 1;
            // Rows stretch to fill the space when the ruler minimum is smaller. With 400 px left
            // and 21 slots (20 rows), rows are at least 20 px tall.
            int minRowHeight = (clientHeight) / rowsCount;
            if (_rowHeight < minRowHeight)
                _rowHeight = minRowHeight;

            // The slot area is never shorter than the visible client area, so the scroll maximum
            // cannot be negative there.
            int height = Math.Max(_rowHeight * rowsCount, clientHeight);

            if (_showAllDayArea)
            {
                _allDayScroll.Height = titleHeight + _dayHeaderHeight + j;
                _allDayScroll.Maximum = allDayHeight - j;
                _allDayScroll.Enabled = _allDayScroll.Maximum > 0;
                _allDayScroll.SmallChange = _rowHeight;

                _slotsScroll.Height = Height - _allDayScroll.Height;
                _slotsScroll.Maximum = height - _slotsScroll.Height;
            }
            else
            {
                _allDayScroll.Height = 0;
                _slotsScroll.Height = Height;
                // Without a band, the day header scrolls together with the slots, so its height is
                // added to the scroll range.
                _slotsScroll.Maximum = height - _slotsScroll.Height + _dayHeaderHeight;
            }
            _slotsScroll.SmallChange = _rowHeight;
            _slotsScroll.Enabled = _slotsScroll.Maximum > 0;

            // Set width
            int spacing = ChildSpacing;
            int defaultRemaining = Owner.ClientSize.Width - _ruler.Width - _slotsScroll.Width;
            // Width left after the ruler and scroll bar is divided among the grids. With 703 px, 3
            // grids and spacing 1, each grid gets (704/3)-1 = 233.
            int defaultWidth = (defaultRemaining + spacing) / Grids.Count - spacing;
            if (defaultWidth > 0 && _rowHeight > 0)
            {
                foreach (DayGrid grid in Grids)
                {
                    // The last grid takes the leftover pixels: in the 703 px example, the third
                    // grid sees 235 remaining, which is less than twice 233, so it becomes 235
                    // wide.
                    if (defaultRemaining > defaultWidth && defaultRemaining - defaultWidth < defaultWidth)
                        defaultWidth = defaultRemaining;

                    if (grid.Width != defaultWidth)
                    {
                        grid.SetColumnsWidth(defaultWidth, -1, 0);
                        grid.SetSlotsWidth(defaultWidth);
                    }

                    defaultRemaining -= defaultWidth + spacing;
                    grid.Rows[1].Height = _dayHeaderHeight;
                    grid.SetAllDayHeight(j, allDayHeight);
                    grid.SetSlotsHeight(height);
                }

                // The ruler's header row matches the grids' title, day header and all-day band, so
                // time labels line up with the slots.
                _ruler.Rows[0].Height = titleHeight + _dayHeaderHeight + j;
                _ruler.SetSlotsSize(height);
            }
        }
        #endregion

        #region Moving selected appointment
        protected override void MoveLeft(Appointment app)
        {
            DateTime newStart = app.Start.AddDays(-1);
            // Visible days are scanned from last to first. A target day missing from _days snaps
            // back to the nearest earlier visible day: with Mon, Tue and Thu shown, Thu 10:00
            // moves to Tue 10:00.
            for (int i = DayCount - 1; i >= 0; --i)
            {
                if (_days[i] > newStart.Date)
                    continue;
                else if (_days[i] < newStart.Date)
                {
                    int days = (int)(_days[i] - newStart.Date).TotalDays;
                    newStart = newStart.AddDays(days);
                }
                if (ShowWorkTimeOnly == false || _days.Contains(newStart.Date))
                    break;
                else
                    newStart = newStart.AddDays(-1);
            }
            // The start changes only when the final date is visible, so an appointment already on
            // the first visible day stays put.
            if (_days.Contains(newStart.Date))
                app.Start = newStart;
        }

        protected override void MoveRight(Appointment app)
        {
            DateTime newStart = app.Start.AddDays(1);
            // This mirrors MoveLeft: a target day missing from _days snaps forward to the nearest
            // later visible day.
            for (int i = 0; i < DayCount; ++i)
            {
                if (_days[i] < newStart.Date)
                    continue;
                else if (_days[i] > newStart.Date)
                {
                    int days = (int)(_days[i] - newStart.Date).TotalDays;
                    newStart = newStart.AddDays(days);
                }
                if (ShowWorkTimeOnly == false || _days.Contains(newStart.Date))
                    break;
                else
                    newStart = newStart.AddDays(1);
            }
            if (_days.Contains(newStart.Date))
                app.Start = newStart;
        }

        protected override void MoveUp(Appointment app)
        {
            // All-day events have no time to move through, so Up moves them a day earlier and Down
            // leaves them unchanged.
            if (app.AllDayEvent)
                MoveLeft(app);
            else
            {
                MoveVert(app, _calendarInfo.TimeScale.Negate());
            }
        }

        protected override void MoveDown(Appointment app)
        {
            if (!app.AllDayEvent)
            {
                MoveVert(app, _calendarInfo.TimeScale);
            }
        }

        private void MoveVert(Appointment app, TimeSpan delta)
        {
            DateTime newStart = app.Start.Add(delta);
            DateTime newEnd = app.End.Add(delta);
            // A move is accepted when the shifted appointment overlaps some visible day between
            // the ruler's MinTime and MaxTime. A MaxTime of midnight gives a zero time of day,
            // which is read as the whole day.
            TimeSpan visibleDuration = _ruler.MaxTime.TimeOfDay;
            if (visibleDuration == TimeSpan.Zero) // #41011
                visibleDuration = TimeSpan.FromDays(1);
            foreach (DateTime date in _days)
            {
                if (newStart >= date.Add(visibleDuration))
                    continue;
                if (newEnd <= date.Add(_ruler.MinTime.TimeOfDay))
                    continue;
                
                app.Start = newStart;
                Grids[0].ScrollTimeIntoView(newStart);
                break;
            }
        }
        #endregion

        #region Update appointment
        protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
        {
            // A start at or after the view's end is pulled back one TimeScale before LastTime, so
            // at least one slot stays visible.
            if (newStart >= LastTime)
            {
                newStart = LastTime;
                newStart = newStart.Add(_calendarInfo.TimeScale.Negate());
            }
            // A start on the day after DateTime.MinValue keeps only its time of day, which is
            // placed on the date of the last accepted start.
            if (newStart.Date == DateTime.MinValue.AddDays(1))
            {
                newStart = app.Appointment._lastAcceptedStart.Date.Add(newStart.TimeOfDay);
            }

            bool updated = base.UpdateAppointment(app, point, newStart);
            Appointment appointment = app.Appointment;
            // These values are read after the base update, so the final comparison detects changes
            // made by the branches below.
            DateTime oldStart = appointment.Start;
            bool oldAllDay = appointment.AllDayEvent;
            TimeSpan oldDuration = appointment.Duration;
            TimeSpan lastDuration = appointment._lastAcceptedDuration;
            DateTime dragStart = appointment._dragStartValue;

            if (dragStart == DateTime.MinValue)
                dragStart = app.Start;

            // #41624
            if (point.Y > GetScrollOrigin().Y)
            {
                // A pointer below the header area drops into the time slots and makes the
                // appointment timed. A former multi-day or all-day item shrinks to one TimeScale
                // at the pointer. Otherwise the item shifts by the drag offset: a start last
                // accepted at 9:00, dragged from 9:15 to 10:45, becomes 10:30.
                appointment.AllDayEvent = false;
                if (lastDuration.TotalDays >= 1)
                {
                    appointment.Duration = _calendarInfo.TimeScale;
                    appointment.Start = newStart;
                }
                else
                    appointment.Start = appointment._lastAcceptedStart.Add(newStart.Subtract(dragStart));
            }
            else if (app.First)
            {
                // Dropping a vertical element into a shown all-day band turns the appointment into
                // an all-day event at the pointer's start.
                if (!app.Horizontal && _showAllDayArea)
                {
                    appointment.Start = newStart; // #41786
                    appointment.AllDayEvent = true;
                }
                else if (appointment.AllDayEvent)
                {
                    // All-day events move by whole dates, measured from the drag start's date, so
                    // their time of day is kept.
                    appointment.Start = appointment._lastAcceptedStart.Date.Add(newStart.Subtract(dragStart.Date));
                }
                else
                {
                    appointment.Start = appointment._lastAcceptedStart.Add(newStart.Subtract(dragStart));
                }
            }
            else
            {
                // While the left button is down over an element this view does not list, the drag
                // is handed off: dragging ends, the before-drop notification gets the grid under
                // the pointer, and false is returned.
                if (Control.MouseButtons == MouseButtons.Left && !_appointments.Contains(app))
                {
                    app.FinishDragging();

                    BaseObject parent = null;
                    BaseGrid grid = GetSelectedGrid(point);
                    if(grid != null)
                        parent = grid.Owner;
                    OnBeforeAppointmentDrop(app.Appointment, parent);

                    return false;
                }
                appointment.Start = appointment._lastAcceptedStart.Date.Add(newStart.Subtract(dragStart.Date));
            }
            return updated ||
                appointment.Start != oldStart ||
                oldAllDay != appointment.AllDayEvent ||
                oldDuration != appointment.Duration;
        }
        #endregion

        #region Scrolling
        internal override void ApplyScrollBarElementsStyles()
        {
            base.ApplyScrollBarElementsStyles();
            // The all-day bar exists by this point because RefreshData creates both bars before
            // applying styles.
            Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(_allDayScroll, true);
        }
        #endregion

        #region ElementPanel methods
        protected override void LayoutChildren(Graphics g)
        {
            Rectangle rect = ContentBounds;

            Point origin = rect.Location;
            int spacing = ChildSpacing;

            foreach (Element element in Children)
            {
                // Auto-sized children are laid out first so their widths are known before
                // horizontal placement.
                if (element.AutoSize)
                {
                    element.SetFlags(ElementFlags.NeedsResize, true);
                    element.Layout(g);
                }
            }

            if (RightToLeft == true)
            {
                // Right-to-left puts the scroll bars at the left edge, then the grids, with the
                // ruler last on the right. The left-to-right branch uses the reverse order, and
                // grids with zero width take no space.
                _allDayScroll.Location = origin;
                _slotsScroll.Location = new Point(origin.X, origin.Y + _allDayScroll.Height);
                origin.Offset(_allDayScroll.Width, 0);
                foreach (DayGrid grid in Grids)
                {
                    grid.Location = origin;
                    if (grid.Width > 0)
                        origin.Offset(grid.Width + spacing, 0);
                }
                origin.Offset(-spacing, 0);
                _ruler.Location = origin;
            }
            else
            {
                _ruler.Location = origin;
                if (_ruler.Width > 0)
                    origin.Offset(_ruler.Width, 0);
                foreach (DayGrid grid in Grids)
                {
                    grid.Location = origin;
                    if (grid.Width > 0)
                        origin.Offset(grid.Width + spacing, 0);
                }
                origin.Offset(-spacing, 0);
                _allDayScroll.Location = origin;
                _slotsScroll.Location = new Point(origin.X, origin.Y + _allDayScroll.Height);
            }

            ((VerticalRuler)_ruler).SetNowPosition(_ruler.Left);

            foreach (DayGrid grid in Grids)
            {
                // The steps follow a fixed order: extras, ruler refresh, appointment positions,
                // then layout of dirty elements. Initial scrolling comes last because it needs the
                // first grid to have a real height.
                grid.LayoutExtras();
            }

            //Capacity calculation...
            _ruler.Refresh();

            foreach (DayGrid grid in Grids)
            {
                grid.PositionAppointments();
            }

            if (_ruler.IsDirty)
                _ruler.Layout(g);

            foreach (DayGrid grid in Grids)
            {
                if(grid.IsDirty)
                {
                    grid.Layout(g);

                    //SCROLLING:
                    grid.SetScrollPosition(ScrollPosition);
                }
            }

            foreach (Element child in Children)
            {
                if(child.IsDirty)
                    child.Layout(g);
            }
            
            HandleInitialScrolling();
        }

        public override void Layout(Graphics g)
        {
            // Before RefreshData has built any grids there is nothing to size.
            if (Grids.Count == 0)
                return;

            if (Size != Owner.ClientSize)
            {
                SizeToContent(g, false, Owner.ClientSize);
            }

            LayoutCommonParts(g);

            // LayoutInternal sets the row heights and grid widths that the base layout then uses
            // to place the children.
            LayoutInternal(g);

            base.Layout(g);
        }

        public override Point GetScrollOrigin()
        {
            // Everything above the ruler's header row (title, day header and all-day band) stays
            // fixed while the slots scroll.
            return new Point(0, _ruler.Rows[0].Height);
        }

        public int AllDayScrollPosition
        {
            // Positions are the negated bar value: a bar value of 40 gives -40, which moves the
            // band content up by 40 px.
            get { return -_allDayScroll.Value; }
            set { _allDayScroll.Value = -value; }
        }

        void allDayScroll_ValueChanged(object sender, EventArgs e)
        {
            Point origin = new Point(0, AllDayScrollPosition);
            foreach (DayGrid grid in Grids)
            {
                grid.SetAllDayScrollPosition(origin);
            }
        }

        void slotsScroll_ValueChanged(object sender, EventArgs e)
        {
            Point origin = new Point(0, ScrollPosition);
            foreach (DayGrid grid in Grids)
            {
                grid.SetSlotsScrollPosition(origin);
            }
            // The ruler gets the same offset as the grids so its time labels stay aligned with the
            // slot rows.
            _ruler.SetSlotsScrollPosition(origin);
        }
        #endregion

        #region BaseView methods
        internal override bool UpdateScrollPosition(MouseEventArgs e)
        {
            Rectangle scrollableRect = Owner.ScrollableRectangle;
            Rectangle oldRect = scrollableRect;
            int height = _appHeight;
            // Autoscroll during a drag. With a top of 100, a bottom of 500 and an item height of
            // 20, a pointer at 490 moves the rectangle down 20, so the content scrolls down one
            // item. A pointer at 110 scrolls up 20, and a pointer at 50 scrolls up to the pointer.
            if (e.Y >= oldRect.Bottom - height)
                oldRect.Y += height;

            if (e.Y < oldRect.Y)
                oldRect.Y = e.Y;
            else if (e.Y <= oldRect.Y + height)
                oldRect.Y -= height;

            if (oldRect != scrollableRect)
            {
                int delta = scrollableRect.Y - oldRect.Y;
                if (delta != 0)
                {
                    ScrollPosition = ScrollPosition + delta;
                    UpdateFirstDate();
                    // True is returned only when the position actually changed; UpdateFirstDate
                    // then refreshes the ruler and the grid extras.
                    return true;
                }
            }

            return false;
        }

        internal override void ScrollAppointmentIntoView(Appointment app)
        {
            // Timed appointments are scrolled to by their start time in the first grid. All-day
            // and multi-day ones are handled only while the all-day bar is visible, through the
            // grid that hosts their first element.
            if (!app.IsAllDayOrMultiDay)
            {
                Grids[0].ScrollTimeIntoView(app.Start);
                return;
            }

            if (_allDayScroll.Visible)
            {
                List<AppElement> apps = this[app];
                if (apps.Count > 0)
                {
                    DayGrid grid = apps[0].GetParentOfType(typeof(DayGrid)) as DayGrid;
                    if (grid != null)
                        grid.ScrollAppointmentIntoView(apps[0]);
                }
            }
        }
        #endregion
	}
}
