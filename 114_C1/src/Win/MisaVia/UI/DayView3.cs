/*
 * Lays out and drives a multi-day schedule grid. It has a time ruler (aec), one DayView2 column
 * per visible group, an all-day band with its own vertical scroll bar, and a second scroll bar
 * (aee) for the time rows. The constructors set the mode and fill the shown-day list aan, either
 * by navigating to a date or from an explicit date array. BuildDayColumns then creates the scroll
 * bars, the ruler and the columns from that list. On each render, ArrangeColumns sizes the band,
 * rows and columns, and LayoutChildren places them, mirrored in right-to-left mode. Drag, keyboard
 * moves and scroll handlers recompute appointment times against the same list and the first
 * column's day elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// The date list aan and the ruler aec are handed to every DayView2 column built here, so the
    /// columns and this panel share them.
    /// </summary>
    internal class DayView3 : AppointmentResizePanel
    {
        /// <summary>
        /// Day shows consecutive or explicitly selected dates; Week and WorkWeek both start from a
        /// seven-day run built in BuildDateList.
        /// </summary>
        internal enum DayViewMode
        {
            Day,
            WorkWeek,
            Week
        }

        /// <summary>
        /// Minimum height in pixels of the expanded all-day band before the tallest day slot is
        /// measured; it is static, so changing it affects every instance.
        /// </summary>
        internal static int DefaultAllDayHeight = 50;

        private DayView3.DayViewMode viewMode;
        /// <summary>
        /// When false the all-day scroll bar gets zero height and the header gets two extra pixels
        /// in ArrangeColumns.
        /// </summary>
        private bool allDayExpanded;
        // scroll bars
        private C1.Framework.ScrollBarElement allDayScrollBar = null;
        /// <summary>
        /// -1 means the band height follows measured content; any other value replaces it, still
        /// capped at a third of the available height.
        /// </summary>
        private int fixedAllDayHeight = -1;

        internal DayView3(C1.Win.MisaVia.ScheduleControl control, C1.MisaVia.DayCollection days, DateTime date, DayView3.DayViewMode mode)
            : base(control, days)
        {
            this.allDayExpanded = control.c();
            this.viewMode = mode;

            this.NavigateToDate(date, false);
        }

        /// <summary>
        /// Shows exactly the given dates in Day mode; dates must hold at least one element because
        /// dates[0] is read.
        /// </summary>
        internal DayView3(C1.Win.MisaVia.ScheduleControl control, C1.MisaVia.DayCollection days, DateTime[] dates)
            : base(control, days)
        {
            this.b(dates);
            this.allDayExpanded = control.c();
            this.viewMode = DayView3.DayViewMode.Day;
            this.b(dates[0]);
            // false keeps the date list set from the array instead of rebuilding it from a single
            // date.
            this.BuildDayColumns(false);
        }

        internal DayView3.DayViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            set
            {
                if (this.viewMode != value)
                {
                    this.viewMode = value;
                    // Clearing aan defeats the early return in NavigateToDate, which needs a
                    // non-null list containing the date, so the new mode always rebuilds.
                    this.aan = null;
                    this.NavigateToDate(this.q().CurrentDate, false);
                }
            }
        }

        internal bool AllDayExpanded
        {
            get
            {
                return this.allDayExpanded;
            }
            set
            {
                if (this.allDayExpanded != value)
                {
                    this.allDayExpanded = value;
                    // true rebuilds the date list and the columns so the band and scroll bars
                    // reflect the new state.
                    this.BuildDayColumns(true);
                }
            }
        }

        protected override DateTime ComputeViewEnd
        {
            get
            {
                // When l() holds, the view ends at aai.EndDayTime on the y() date instead of the
                // base end.
                if (this.l())
                {
                    return this.y().Add(this.aai.EndDayTime);
                }
                return base.ComputeViewEnd;
            }
        }

        /// <summary>
        /// Appointments shorter than a day may not start later than the time of day of the
        /// second-to-last DateTime in aec.e(); later starts are pulled back to that time on the
        /// same date. For example, if that entry is 23:30, a 23:45 start becomes 23:30.
        /// </summary>
        protected override DateTime AdjustAppointmentStart(C1.MisaVia.Appointment appointment, DateTime start)
        {
            if (appointment.Duration.TotalHours < 24.0)
            {
                TimeSpan timeOfDay = start.TimeOfDay;
                DateTime dTime = this.aec.e()[this.aec.e().Count - 2];
                if (timeOfDay > dTime.TimeOfDay)
                {
                    dTime = start.Date;
                    start = dTime.Add(this.aec.e()[this.aec.e().Count - 2].TimeOfDay);
                }
            }
            return base.AdjustAppointmentStart(appointment, start);
        }

        /// <summary>
        /// Sub-day appointments stay on their start day and last at least one TimeScale;
        /// appointments over 24 hours end no later than the day after y(). An appointment of
        /// exactly 24 hours goes straight to the base.
        /// </summary>
        protected override DateTime ClampAppointmentEnd(C1.MisaVia.Appointment appointment, DateTime start, DateTime end)
        {
            if (appointment.Duration.TotalHours < 24.0)
            {
                if (end.Date != start.Date)
                {
                    // For example, a 22:00 start with a 01:00 next-day end is cut to midnight
                    // after the start date.
                    end = start.Date.AddDays(1.0);
                }
                // With a 30-minute TimeScale, a 10:00 start with a 10:10 end is stretched to
                // 10:30.
                if (end.Subtract(start) < this.aai.TimeScale)
                {
                    end = start.Add(this.aai.TimeScale);
                }
            }
            if (appointment.Duration.TotalHours > 24.0)
            {
                if (end > this.y().AddDays(1))
                {
                    return this.y().AddDays(1);
                }
            }
            return base.ClampAppointmentEnd(appointment, start, end);
        }

        internal override void RefreshItems()
        {
            base.RefreshItems();
            // After the base refresh, each column repositions its navigation panels.
            foreach (ScheduleViewBase2 view in this.ab())
            {
                view.PositionNavigationPanels();
            }
        }

        internal override void SetSelectedDates(DateTime[] dates)
        {
            // Explicit dates force Day mode, so any later BuildDateList takes the plain date-run
            // branch rather than a week.
            this.viewMode = DayView3.DayViewMode.Day;
            base.SetSelectedDates(dates);
        }

        internal override void NavigateToDate(DateTime date, bool select)
        {
            // In Week or WorkWeek mode, navigating to a date already shown leaves the list as it
            // is; in Day mode, or when aan is null, the base always navigates.
            if (this.aan != null && this.ViewMode != DayView3.DayViewMode.Day && this.aan.Contains(date.Date))
            {
                return;
            }
            base.NavigateToDate(date, select);
        }

        /// <summary>
        /// Fills aan with the days to show. Week modes take seven days from aam.e(date), and
        /// WorkWeek drops non-working days. Day mode with l() and working days skips over
        /// non-working days. Otherwise it takes e() consecutive days, and at least one. The result
        /// is sorted, and b() receives the first shown day.
        /// </summary>
        protected override void BuildDateList(DateTime date)
        {
            date = date.Date;
            // Dates past aai.LastTime fall back to aai.LastDate.
            if (date > this.aai.LastTime)
            {
                date = this.aai.LastDate;
            }
            List<DateTime> list = new List<DateTime>();
            // Captured before aan may be replaced below.
            int dayCount = this.e();

            if (this.ViewMode != DayView3.DayViewMode.Day)
            {
                date = aam.e(date);
                for (int i = 0; i < 7; i++)
                {
                    list.Add(date.AddDays(i));
                }

                if (!this.aai.NoWorkingDays && this.ViewMode == DayView3.DayViewMode.WorkWeek)
                {
                    // Copy of all seven days, kept in case every one is filtered out.
                    List<DateTime> listWorking = new List<DateTime>(list);
                    for (int i = 6; i >= 0; i--)
                    {
                        if (!this.aai.IsWorkingDay(list[i]))
                        {
                            list.RemoveAt(i);
                        }
                    }
                    // If IsWorkingDay rejects all seven dates, the copy is filtered again using
                    // only the WorkDays day-of-week set.
                    if (list.Count == 0)
                    {
                        list = listWorking;
                        for (int i = 6; i >= 0; i--)
                        {
                            if (!this.aai.WorkDays.Contains(list[i].DayOfWeek))
                            {
                                list.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            else if (this.l() && !this.aai.NoWorkingDays && dayCount > 0)
            {
                // The cast truncates toward zero. Moving back anchors on the last shown day,
                // moving forward on the first. Example: with Mon–Wed shown, Sat and Sun
                // non-working and a date three days before Mon, dayDiff is -3 and Wed-3 is Sun.
                // Sun and Sat are skipped, giving Fri, Thu and Wed.
                double diff = (date - this.aan[0]).TotalDays;
                int dayDiff = (int)diff;
                date = (dayDiff < 0 ? this.aan[dayCount - 1] : this.aan[0]).AddDays(dayDiff);
                // dayInc also sets the direction used to step past non-working days.
                int dayInc = dayDiff < 0 ? -1 : 1;
                for (int i = 0; i < dayCount; i++)
                {
                    while (!this.aai.IsWorkingDay(date)) date = date.AddDays(dayInc);
                    list.Add(date);
                    date = date.AddDays(dayInc);
                }
            }
            else
            {
                // At least one day even when dayCount is zero.
                int dayCount1 = dayCount > 0 ? dayCount : 1;
                for (int i = 0; i < dayCount1; i++)
                {
                    list.Add(date.AddDays(i));
                }
            }

            // Backward runs are collected in descending order; sorting restores ascending order
            // for the columns.
            list.Sort();

            // A list with the same count and first day is kept rather than replaced by the new
            // one.
            if (dayCount != list.Count || this.aan[0] != list[0])
            {
                this.aan = list;
            }
            this.b(this.aan[0]);
        }

        /// <summary>
        /// Creates the two scroll bars on first use, calls z() and builds a ruler plus one DayView2
        /// per visible group over aan, then lets the base finish. If the panel had focus, focus
        /// goes to the column of the first selected group item.
        /// </summary>
        internal override void BuildDayColumns(bool rebuild)
        {
            // LayoutChildren reads this flag to decide which side gets the ruler and which side
            // gets the scroll bars.
            this.RightToLeft = base.aa().RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            // Captured before columns are rebuilt; focus is ignored in design mode.
            bool hadFocus = !this.q().IsDesignMode && this.ContainsFocus;

            // Both bars are created and hooked only once, so later rebuilds reuse them without
            // attaching their handlers again.
            if (this.allDayScrollBar == null)
            {
                this.allDayScrollBar = new C1.Framework.ScrollBarElement(false);
                this.allDayScrollBar.Width = SystemInformation.VerticalScrollBarWidth;
                this.Children.Add(this.allDayScrollBar);
                this.allDayScrollBar.ValueChanged += new EventHandler(this.OnAllDayScroll);
            }
            if (this.aee == null)
            {
                this.aee = new C1.Framework.ScrollBarElement(false);
                this.aee.Width = SystemInformation.VerticalScrollBarWidth;
                this.Children.Add(this.aee);
                this.aee.ValueChanged += new EventHandler(this.OnTimeScroll);
            }
            this.z();
            if (rebuild)
            {
                // Only a rebuild recomputes the date list from p(); otherwise the caller's list is
                // used.
                this.BuildDateList(this.p());
            }
            // With no days nothing more is built; ArrangeColumns returns early on the same check.
            if (this.e() == 0)
            {
                return;
            }
            // A new ruler is made for this panel and passed, with aan, to every column.
            this.aec = C1.Win.MisaVia.UI.ScheduleRowBase.a(this);
            this.Children.Add(this.aec);
            foreach (ScheduleGroupItem group in this.q().VisibleGroupItems)
            {
                this.ab().Add(new DayView2(this, this.aan, this.aec, group));
            }

            // The ruler's b() is called only when today is among the shown dates.
            if (this.aan.Contains(DateTime.Today))
            {
                this.aec.b();
            }

            base.BuildDayColumns(rebuild);

            if (hadFocus)
            {
                // Stops at the first column whose group item is selected.
                foreach (ScheduleViewBase2 bar in this.ab())
                {
                    if (bar.GroupItem().IsSelected)
                    {
                        bar.Focus();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the header height aap, the all-day band height, the time row height aaq and
        /// each column width, then pushes them into the scroll bars, columns and ruler. Row 0 of
        /// the first column gives the top row height.
        /// </summary>
        private void ArrangeColumns(Graphics g)
        {
            if (this.e() == 0)
            {
                return;
            }
            Element timeInterval = this.ab()[0].Rows[0];
            int rowHeight = timeInterval.Height;
            // Header height is sample text measured in the day-name style, plus that style's
            // padding and 2 pixels.
            Size tSize = new TextElement(this.n().DayViewDayName).Measure(g, "12D");
            this.aap = tSize.Height + this.n().DayViewDayName.Padding.Height + 2;
            int height = 0;
            // The expanded band is as tall as the tallest day slot after d() runs on it, but no
            // lower than DefaultAllDayHeight.
            if (this.allDayExpanded)
            {
                height = DayView3.DefaultAllDayHeight;
                foreach (ScheduleViewBase2 view in this.ab())
                {
                    foreach (DateTimeSlotElement slot in view.dayElements.Values)
                    {
                        slot.d();
                        if (slot.Height > height)
                        {
                            height = slot.Height;
                        }
                    }
                }
            }
            else
            {
                this.aap += 2;
            }
            int allDayAreaHeight = (this.fixedAllDayHeight == -1) ? height : this.fixedAllDayHeight;
            int availableHeight = base.aa().ClientSize.Height - rowHeight - this.aap;
            // Example: client height 620, row 20 and aap 30 leave 570; a 250-pixel band is cut to
            // 190, leaving 380 for the time rows.
            if (allDayAreaHeight > (availableHeight / 3))
            {
                allDayAreaHeight = availableHeight / 3;
            }
            availableHeight -= allDayAreaHeight;
            this.aaq = this.aec.h();
            // Rows number one fewer than the entries in aec.e(). If aec.h() is smaller than the
            // even share, rows grow to fill the space; for example, 380 over 19 rows gives 20
            // pixels each.
            int count = this.aec.e().Count - 1;
            int allDayRowScrollHeight = availableHeight / count;
            if (this.aaq < allDayRowScrollHeight)
            {
                this.aaq = allDayRowScrollHeight;
            }
            // Total height of the time rows, no less than the space they are shown in.
            int contentHeight = Math.Max((int)(this.aaq * count), availableHeight);

            if (this.allDayExpanded)
            {
                // This bar spans the top row, header and band. Its range is content height minus
                // visible band height, so it is disabled when the band content fits.
                this.allDayScrollBar.Height = rowHeight + this.aap + allDayAreaHeight;
                this.allDayScrollBar.Maximum = height - allDayAreaHeight;
                this.allDayScrollBar.Enabled = this.allDayScrollBar.Maximum > 0;
                this.allDayScrollBar.SmallChange = this.aaq;
                // The time scroll bar takes the rest of the panel height.
                this.aee.Height = base.Height - this.allDayScrollBar.Height;
                this.aee.Maximum = contentHeight - this.aee.Height;
            }
            else
            {
                this.allDayScrollBar.Height = 0;
                this.aee.Height = base.Height;
                // Without the band, the header height aap is added to the time bar's range.
                this.aee.Maximum = (contentHeight - this.aee.Height) + this.aap;
            }
            this.aee.SmallChange = this.aaq;
            this.aee.Enabled = this.aee.Maximum > 0;
            int width = base.aa().ClientSize.Width - this.aec.Width - this.aee.Width;
            // Splits the width evenly with the gap u() between columns. Example: 702 pixels, gap 5
            // and three columns give 707/3 = 235, minus 5, so 230 each.
            int colWidth = (int)((width + this.u()) / this.ab().Count) - this.u();

            if (colWidth > 0 && this.aaq > 0)
            {
                foreach (DayView2 column in this.ab())
                {
                    // When the remainder is more than one column width but less than two, this
                    // column takes all of it. Continuing the example, 702 becomes 472 and then 237
                    // after two columns, so the third column is 237 wide.
                    if (width > colWidth && width - colWidth < colWidth)
                    {
                        colWidth = width;
                    }
                    if (column.Width != colWidth)
                    {
                        column.DistributeColumnWidths(colWidth, -1, 0);
                        column.SetContentWidth(colWidth);
                    }
                    width -= colWidth + this.u();
                    // Row 1 of each column is the day header and gets height aap.
                    column.Rows[1].Height = this.aap;
                    column.SetRowHeights(allDayAreaHeight, height);
                    column.SetContentHeight(contentHeight);
                }
                // The ruler's first row covers top row, header and band, so its time rows line up
                // with the columns' rows.
                this.aec.Rows[0].Height = rowHeight + this.aap + allDayAreaHeight;
                this.aec.a(contentHeight);
            }

            this.h(); 
        }

        /// <summary>
        /// Moves an all-day appointment to the previous shown day. Starting from the start minus
        /// one day, it scans aan from the end for the nearest day on or before it and jumps there,
        /// keeping the time of day. While l() holds it keeps stepping back until the first column
        /// has a day element for that date. The start changes only if the final date is in that
        /// column's dayElements.
        /// </summary>
        protected override void MoveToPreviousSlot(C1.MisaVia.Appointment appointment)
        {
            DateTime time = appointment.Start.AddDays(-1.0);
            for( int j = this.e() - 1; j >= 0; j = j-1 )
            {
                if (this.aan[j] <= time.Date )
                {
                    if( this.aan[j] < time.Date )
                    {
                        // diff is negative here, moving back to that shown day.
                        int diff = (int)((this.aan[j] - time.Date).TotalDays);
                        time = time.AddDays(diff);
                    }

                    // Without l(), the first shown day found ends the scan.
                    if( !this.l() || this.ab()[0].dayElements.ContainsKey(time.Date) )
                        break;

                    time = time.AddDays(-1);
                }
            }            
            if( this.ab()[0].dayElements.ContainsKey(time.Date) )
                appointment.Start = time;
        }

        /// <summary>
        /// Mirror of MoveToPreviousSlot, scanning aan forward from the start plus one day.
        /// </summary>
        protected override void MoveToNextSlot(C1.MisaVia.Appointment appointment)
        {
            DateTime time = appointment.Start.AddDays(1.0);
            for (int j = 0; j < this.e(); j = j + 1)
            {
                if (this.aan[j] >= time.Date)
                {
                    if (this.aan[j] > time.Date)
                    {
                        // Example: from a Saturday to a shown Monday, diff is 2.
                        int diff = (int)((this.aan[j] - time.Date).TotalDays);
                        time = time.AddDays(diff);
                    }

                    if (!this.l() || this.ab()[0].dayElements.ContainsKey(time.Date))
                        break;

                    time = time.AddDays(1);
                }
            }   
            if (this.ab()[0].dayElements.ContainsKey(time.Date))
                appointment.Start = time;     
        }

        /// <summary>
        /// All-day appointments jump between shown days; timed ones move back by one TimeScale.
        /// </summary>
        protected override void MoveEarlier(C1.MisaVia.Appointment appointment)
        {
            if (appointment.AllDayEvent)
            {
                MoveToPreviousSlot(appointment);
            }
            else
            {
                ShiftAppointment(appointment, this.aai.TimeScale.Negate());
            }
        }

        /// <summary>
        /// All-day appointments are moved to the next slot, like MoveEarlier.
        /// </summary>
        protected override void MoveLater(C1.MisaVia.Appointment appointment)
        {
            if (appointment.AllDayEvent)
            {
                MoveToNextSlot(appointment);
            }
            else
            {
                ShiftAppointment(appointment, this.aai.TimeScale);
            }
        }

        /// <summary>
        /// Shifts start and end by offset. The new start is kept only if the shifted range overlaps
        /// some day in the first column: the start must be before that day's aec.i() time, and the
        /// end after its aec.f() time. If no day overlaps, the appointment is left unchanged.
        /// </summary>
        private void ShiftAppointment(C1.MisaVia.Appointment appointment, TimeSpan offset)
        {
            var startTime = appointment.Start.Add(offset);
            var endTime = appointment.End.Add(offset);   
            TimeSpan startTimeSpan = this.aec.i().TimeOfDay;
            // A zero time of day from aec.i() counts as a full day, so the limit becomes the next
            // midnight.
            if (startTimeSpan == TimeSpan.Zero)
            {
                startTimeSpan = TimeSpan.FromDays(1.0);
            }           
            foreach (DateTime key in this.ab()[0].dayElements.Keys)
            {
                if (startTime >= key.Add(startTimeSpan))
                    continue;
                if( endTime <= key.Add(this.aec.f().TimeOfDay) )
                    continue;

                appointment.Start = startTime;
                // The first column is moved to show the new start.
                this.ab()[0].SetDate(startTime);
                return;
            }
        }

        /// <summary>
        /// Adjusts the drop time, lets the base handle it, then rewrites Start, AllDayEvent and
        /// Duration by where the point lies. Below the scroll origin it becomes timed. In the
        /// header area it follows element.o() and h(). Otherwise a left-button drag of an element
        /// not in aak is passed to a() with the group under the pointer. Returns true if the base
        /// or any of the three values changed.
        /// </summary>
        protected override bool HandleDrag(AppointmentElement element, Point point, DateTime time)
        {
            // Times at or past the view end are pulled back one TimeScale, so the drop stays in
            // the last slot.
            if (time >= this.ComputeViewEnd)
            {
                time = this.ComputeViewEnd.Add(this.aai.TimeScale.Negate());
            }

            DateTime dTime = time.Date;
            // For this date only the time of day is kept; the date comes from appointment v.
            if (dTime == DateTime.MinValue.AddDays(1.0))
            {
                time = element.i().v.Date.Add(time.TimeOfDay);
            }

            bool result = base.HandleDrag(element, point, time);

            C1.MisaVia.Appointment appointment = element.i();
            DateTime start = appointment.Start;
            bool allDayEvent = appointment.AllDayEvent;
            TimeSpan duration = appointment.Duration;

            TimeSpan actualDuration = appointment.y;
            DateTime departurePoint = appointment.w;
            // When appointment w is MinValue, element.q() is used as the grab point.
            if (departurePoint == DateTime.MinValue)
            {
                departurePoint = element.q();
            }

            // GetScrollOrigin is the ruler's first-row height, so points below it lie in the time
            // grid.
            if (point.Y > this.GetScrollOrigin().Y)
            {
                appointment.AllDayEvent = false;
                // A day-long or longer appointment dropped in the grid shrinks to one TimeScale at
                // the drop time. Shorter ones keep their offset from the grab point; for example,
                // v at 10:00, grabbed at 10:30 and dropped at 14:30, starts at 14:00.
                if (actualDuration.TotalDays >= 1.0)
                {
                    appointment.Duration = this.aai.TimeScale;
                    appointment.Start = time;
                }
                else
                {
                    appointment.Start = appointment.v.Add(time.Subtract(departurePoint));
                }
            }
            else if (element.o())
            {
                // Only when the band is expanded and h() is false does the drop become an all-day
                // event at the drop time.
                if (!element.h() && this.allDayExpanded)
                {
                    appointment.Start = time;
                    appointment.AllDayEvent = true;
                }
                else if (appointment.AllDayEvent)
                {
                    // The offset is measured from the grab day's midnight and added to v's date.
                    appointment.Start = appointment.v.Date.Add(time.Subtract(departurePoint.Date));
                }
                else
                {
                    appointment.Start = appointment.v.Add(time.Subtract(departurePoint));
                }
            }
            else
            {
                if ((System.Windows.Forms.Control.MouseButtons == MouseButtons.Left) && (!this.aak.Contains(element)))
                {
                    element.a();
                    C1.MisaVia.BaseObject page = null;
                    ScheduleViewBase2 innerViewAtPoint = this.c(point);
                    if (innerViewAtPoint != null)
                    {
                        page = innerViewAtPoint.GroupObject();
                    }
                    this.a(element.i(), page);
                    // Returning false here skips the change check at the end.
                    return false;
                }
                appointment.Start = appointment.v.Date.Add(time.Subtract(departurePoint.Date));
            }
            return (result || (appointment.Start != start) || allDayEvent != appointment.AllDayEvent || duration != appointment.Duration);
        }

        /// <summary>
        /// Lays out auto-sized children, then places elements along one row. Left to right it is
        /// ruler, columns, then the two scroll bars stacked at the right edge; in right-to-left
        /// mode the bars come first and the ruler last. Zero-width columns take no space, and the
        /// trailing gap is removed before the last element.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            Rectangle rc = ContentBounds;
            Point p = rc.Location;
            int interColumnGap = this.u();
            foreach (Element elem in this.Children)
            {
                if (elem.AutoSize)
                {
                    elem.SetFlags(ElementFlags.Measured, true);
                    elem.Layout(g);
                }
            }
            if (RightToLeft)
            {
                this.allDayScrollBar.Location = p;
                // The time bar sits directly under the all-day bar, whose height is zero when the
                // band is collapsed.
                this.aee.Location = new Point(p.X, p.Y + this.allDayScrollBar.Height);
                p.Offset(this.allDayScrollBar.Width, 0);
                foreach (ScheduleViewBase2 outerElement in this.ab())
                {
                    outerElement.Location = p;
                    if (outerElement.Width > 0)
                    {
                        p.Offset(outerElement.Width + interColumnGap, 0);
                    }
                }
                p.Offset(-interColumnGap, 0);
                this.aec.Location = p;
            }
            else
            {
                this.aec.Location = p;
                if (this.aec.Width > 0)
                {
                    p.Offset(this.aec.Width, 0);
                }
                foreach (ScheduleViewBase2 outerElement in this.ab())
                {
                    outerElement.Location = p;
                    if (outerElement.Width > 0)
                    {
                        p.Offset(outerElement.Width + interColumnGap, 0);
                    }
                }
                p.Offset(-interColumnGap, 0);
                this.allDayScrollBar.Location = p;
                this.aee.Location = new Point(p.X, p.Y + this.allDayScrollBar.Height);
            }

            ((TimeRulerRow)this.aec).SetIndicatorLeft(this.aec.Left);
            // Each column's q() runs before the ruler's a() and before RefreshLayout, then only
            // dirty elements are laid out again.
            foreach (ScheduleViewBase2 outerElement in this.ab())
            {
                ((DayView2)outerElement).q();
            }
            this.aec.a();
            foreach (ScheduleViewBase2 outerElement in this.ab())
            {
                outerElement.RefreshLayout();
            }

            if (this.aec.IsDirty)
            {
                this.aec.Layout(g);
            }

            foreach(ScheduleViewBase2 outerElement in this.ab())
            {
                if (outerElement.IsDirty)
                {
                    outerElement.Layout(g);
                }
            }

            foreach (Element elem in this.Children)
            {
                if (elem.IsDirty)
                {
                    elem.Layout(g);
                }
            }
        }

        public override void RenderView(Graphics g)
        {
            // Without columns there is nothing to arrange or draw.
            if (this.ab().Count == 0)
            {
                return;
            }
            // Resizes to the host client area only when sizes differ, then e(g) and ArrangeColumns
            // run before the base paints.
            if (!base.Size.Equals(base.aa().ClientSize))
            {
                base.SizeToContent(g, false, base.aa().ClientSize);
            }
            this.e(g);
            this.ArrangeColumns(g);
            base.RenderView(g);
        }

        public override Point GetScrollOrigin()
        {
            // ArrangeColumns sets this row to top row plus header plus band height.
            return new Point(0, this.aec.Rows[0].Height);
        }

        /// <summary>
        /// Negated all-day scroll value; a bar value of 40 gives an offset of -40.
        /// </summary>
        public int ScrollOffset
        {
            get
            {
                return -this.allDayScrollBar.Value;
            }
            set
            {
                this.allDayScrollBar.Value = -value;
            }
        }

        private void OnAllDayScroll(object sender, EventArgs e)
        {
            // Every column's all-day content is shifted by the same offset.
            Point point = new Point(0, this.ScrollOffset);
            foreach (ScheduleViewBase2 view in this.ab())
            {
                ((DayView2)view).SetScrollPosition(point);
            }
        }

        private void OnTimeScroll(object sender, EventArgs e)
        {
            // The i() position is applied to every column and to the ruler, keeping time labels in
            // line with rows.
            Point point = new Point(0, this.i());
            foreach (ScheduleViewBase2 view in this.ab())
            {
                ((TimelineViewBase)(DayView2)view).c(point);
            }
            this.aec.b(point);
        }

        /// <summary>
        /// Steps by aao when the pointer is within aao pixels of the bottom or top of the host's
        /// scrollable area, or jumps up to the pointer when it is above that area. Example: Y 100,
        /// bottom 500, aao 20, pointer at 490 moves r to 120, so diff is -20 and b() gets i()-20.
        /// Returns true only when the position changed.
        /// </summary>
        internal override bool AutoScrollOnMouse(MouseEventArgs e)
        {
            var bounds = this.aa().ScrollableRectangle;
            Rectangle r = bounds;
            int scrollStep = this.aao;
            if (e.Y >= r.Bottom - scrollStep)
            {
                r.Y += scrollStep;
            }
            if (e.Y < r.Y)
            {
                r.Y = e.Y;
            }
            else if (e.Y <= r.Y + scrollStep)
            {
                r.Y -= scrollStep;
            }
            if (r != bounds)
            {
                int diff = bounds.Y - r.Y;
                if (diff != 0)
                {
                    this.b(this.i() + diff);
                    this.RefreshItems();
                    return true;
                }
            }
           return false;
        }

        internal override void ShowAppointment(C1.MisaVia.Appointment appointment)
        {
            // Timed appointments move the first column to their start date.
            if (appointment.IsAllDayOrMultiDay == false)
            {
                this.ab()[0].SetDate(appointment.Start);
            }
            else if (this.allDayScrollBar.Visible)
            {
                List<AppointmentElement> list = h(appointment);
                if (list.Count > 0)
                {
                    DayView2 parentOfType = list[0].GetParentOfType(typeof(DayView2)) as DayView2;
                    if (parentOfType != null)
                    {
                        parentOfType.ScrollAppointmentIntoView(list[0]);
                    }
                }
            }
        }
    }
}
