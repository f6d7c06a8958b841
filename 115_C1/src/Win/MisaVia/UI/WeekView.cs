/*
 * Hosts the week view, with one WeekGrid per visible schedule group over the calendar range
 * widened to whole weeks. RefreshData rebuilds the grids and the scroll size. Layout splits the
 * client width among the grids and sizes rows so that one week, three rows, fills the visible
 * height. The other overrides clamp dates to the calendar, cut appointment elements to what fits
 * in one row of the two-column week layout and move appointments between rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class WeekView : WeekMonthView
    {
        internal WeekView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate)
            : base(owner, days)
        {
            if (firstVisibleDate > _calendarInfo.LastDate)
                firstVisibleDate = _calendarInfo.LastDate;
            SetFirstDate(firstVisibleDate.Date, false);

            RefreshData(false);
        }

        protected override System.DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
        {
            // day7 is the start's position in the week counted from WeekStart. Positions 0 and 2
            // start a row whose right neighbour is a single day, so the element may cover two
            // days, and every other start is cut to its own day.
            int day7 = ((int)start.DayOfWeek - (int)_calendarInfo.WeekStart + 7) % 7;

            // An end with a time part is rounded up to the next midnight; e.g. start at position
            // 0, 10:00, end three days later at 09:00 rounds to four days later, which is at least
            // 2, so the end becomes start date + 2.
            if (proposedEnd.TimeOfDay != TimeSpan.Zero)
            {
                proposedEnd = proposedEnd.Date.AddDays(1);
            }

            if (day7 == 0 || day7 == 2)
            {
                if (proposedEnd.Date.Subtract(start.Date).TotalDays >= 2)
                {
                    proposedEnd = start.Date.AddDays(2);
                }
                else if (proposedEnd.Date != start.Date)
                {
                    proposedEnd = start.Date.AddDays(1);
                }
            }
            else if (proposedEnd.Date != start.Date)
            {
                proposedEnd = start.Date.AddDays(1);
            }

            return base.GetAppElementEnd(appointment, start, proposedEnd);
        }

        internal override int DayCount
        {
            get { return 7; }
        }
        internal override void ShowDates(DateTime[] dates)
        {
            this.GoToDate(dates[0], true);
        }
        internal override int GetScrollStep(MouseEventArgs e)
        {
            // Three rows make one week, so each scroll step moves by a week.
            return _rowHeight * 3;
        }

        internal override void RefreshData(bool full)
        {
            this.Style.BackColor = Schedule.BackColor;
            this.RightToLeft = Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            ResetDefaultValues();

            AdjustFirstDate();

            // Calendar bounds are widened to whole weeks, the range each WeekGrid fills.
            DateTime firstDate = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
            DateTime lastDate = _scheduleDays.GetLastWeekDay(_calendarInfo.LastDate);

            foreach (ScheduleGroupItem sgi in Schedule.VisibleGroupItems)
            {
                this.Grids.Add(new WeekGrid(this, _scheduleDays, firstDate, lastDate, sgi));
            }

            // Scroll height is one client height per week.
            Owner.ScrollSize = new Size(Owner.ScrollableRectangle.Width, Owner.ClientSize.Height * ((lastDate - firstDate).Days + 1) / 7);

            this.GoToDate(this.FirstDate, false);
        }
        protected override void SetFirstDate(DateTime date, bool monthStart)
        {
            // Clamps the date into the calendar range, then snaps it to the first day of its week.
            if (date > _calendarInfo.LastDate)
            {
                date = _calendarInfo.LastDate;
            }
            if (date < _calendarInfo.FirstDate)
            {
                date = _calendarInfo.FirstDate;
            }

            this.FirstDate = _scheduleDays.GetFirstWeekDay(date);
        }

        protected override void MoveUp(Appointment app)
        {
            DateTime start = app.Start;
            // The last day of the week shares its cell with the previous day, so up moves it one
            // day back; any other day moves two days back, e.g. position 3 to 1, the cell above. A
            // target outside _days leaves the appointment unchanged.
            if (start.AddDays(1).DayOfWeek == _calendarInfo.WeekStart)
            {
                start = start.AddDays(-1);
            }
            else
            {
                start = start.AddDays(-2);
            }

            if (_days.Contains(start.Date))
            {
                app.Start = start;
            }
        }
        protected override void MoveDown(Appointment app)
        {
            DateTime start = app.Start;
            // Mirror of MoveUp: position 5 moves one day forward into the shared cell, others two
            // days forward.
            if (start.AddDays(2).DayOfWeek == _calendarInfo.WeekStart)
            {
                start = start.AddDays(1);
            }
            else
            {
                start = start.AddDays(2);
            }

            if (_days.Contains(start.Date))
            {
                app.Start = start;
            }
        }

        #region Layout
        public override void Layout(Graphics g)
        {
            if (Grids.Count == 0)
                return;

            LayoutCommonParts(g);

            int spacing = ChildSpacing;
            int width = this.Owner.ClientSize.Width;
            if (this.Theme.GroupTabStyle == GroupTabStyle.Office2016)
            {
                width -= 4;
            }
            // The width is shared with spacing between grids, e.g. 1000 px, spacing 10 and three
            // grids give 1010/3 - 10 = 326.
            int gridWidth = (width + spacing) / this.Grids.Count - spacing;

            Size sz = new TextElement(Theme.WeekDayHeader).Measure(g, "12D");
            this._dayHeaderHeight = sz.Height + Theme.WeekDayHeader.Padding.Height + 2;

            // Each row gets a third of the visible height, rounded up, so one week fills the view.
            this._rowHeight = (int)Math.Ceiling(Owner.ScrollableRectangle.Height / 3d);

            int gridHeight = ((WeekMonthGrid)this.Grids[0]).RowCount * this._rowHeight;
            if (gridWidth > 0 && this._rowHeight > 0)
            {
                foreach (BaseGrid grid in this.Grids)
                {
                    // When the remaining width exceeds a grid by less than one grid width, this
                    // grid takes all of it to absorb rounding; in the example the third grid gets
                    // 1000 - 2*336 = 328.
                    if (width > gridWidth && width - gridWidth < gridWidth)
                    {
                        gridWidth = width;
                    }
                    if (grid.Width != gridWidth)
                    {
                        grid.SetColumnsWidth(gridWidth, -1, 0);
                    }
                    width -= gridWidth + spacing;

                    // Row 1 holds all the week rows of the grid.
                    grid.Rows[1].Height = gridHeight;
                    grid.Layout(g);
                }
            }
            LayoutExtras();

            base.Layout(g);
        }
        #endregion
    }
}
