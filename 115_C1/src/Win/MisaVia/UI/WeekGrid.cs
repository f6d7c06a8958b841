/*
 * Lays out the days of one schedule group as a two-column grid with three rows per week. The first
 * four days of a week fill its first two rows row by row, the fifth sits at the left of the third
 * row, and the last cell carries both remaining days. The constructor builds these cells from
 * firstDate to lastDate, adds the grid to its owner and updates selection. GetDayElement and
 * GetDayTitle invert the same date-to-cell mapping, and key handling moves the selection by days
 * or weeks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
    internal class WeekGrid : WeekMonthGrid
    {
        internal WeekGrid(BaseView owner, DayCollection days, DateTime firstDate, DateTime lastDate, ScheduleGroupItem ownerGroup)
            : base(owner, days, firstDate, 1, 1, ownerGroup)
        {
            // With no days nothing is built and the grid is never added to its owner.
            if (this._days.Count == 0)
                return;

            this.FixedRowsNumber = 1;

            this.TitleOrdinal = this._palette.WeekDayHeader.Clone();
            this.TitleSelected = this._palette.WeekDayHeaderSelected.Clone();

            // Three rows per week, so the range is expected to span whole weeks; e.g. 14 days give
            // 6 rows of 2 columns.
            this._slotsGrid = new UniformGrid(((lastDate - firstDate).Days + 1) / 7 * 3, 2);
            this._appHost.Children.Add(this._slotsGrid);
            this[1, 1].Element = this._appHost;

            int i = 0;
            while (firstDate <= lastDate)
            {
                DockPanel day = DayCell.CreateWeekCell(this, firstDate, false, this._ci.CultureInfo);
                this._slotsGrid[i, 0].Element = day;
                firstDate = firstDate.AddDays(1);
                day = DayCell.CreateWeekCell(this, firstDate, false, this._ci.CultureInfo);
                this._slotsGrid[i, 1].Element = day;

                firstDate = firstDate.AddDays(1);
                i++;
                day = DayCell.CreateWeekCell(this, firstDate, false, this._ci.CultureInfo);
                this._slotsGrid[i, 0].Element = day;
                firstDate = firstDate.AddDays(1);
                day = DayCell.CreateWeekCell(this, firstDate, false, this._ci.CultureInfo);
                this._slotsGrid[i, 1].Element = day;

                firstDate = firstDate.AddDays(1);
                i++;
                day = DayCell.CreateWeekCell(this, firstDate, false, this._ci.CultureInfo);
                this._slotsGrid[i, 0].Element = day;
                firstDate = firstDate.AddDays(1);
                // The sixth cell is created with true and also holds the seventh day, which
                // GetDayElement and GetDayTitle read as its children 3 and 2, so the date then
                // advances by two.
                day = DayCell.CreateWeekCell(this, firstDate, true, this._ci.CultureInfo);
                this._slotsGrid[i, 1].Element = day;

                firstDate = firstDate.AddDays(2);
                i++;
            }

            this.FillVisibleIntervals();

            this._owner.Children.Add(this);

            this.CreateExtras();
            // With no group item selected this group becomes selected, and a selected group marks
            // the schedule's current range as checked days.
            if (this._schedule.SelectedGroupItem == null)
            {
                this.ScheduleGroup.IsSelected = true;
            }
            if (this.ScheduleGroup.IsSelected)
            {
                this.CheckDays(this._schedule.CurrentDate, this._schedule.SelectionEnd);
            }
        }

        protected override DayElement GetDayElement(DateTime time)
        {
            if (time.Date < this._firstDate)
            {
                return null;
            }
            // w is the week index counted from _firstDate; dates past the last built week give
            // null.
            int w = (time.Date - this._firstDate).Days / 7;

            if (w < 0 || w * 3 + 3 > this._slotsGrid.Rows.Count)
            {
                return null;
            }
            // cweek is the position in the week counted from WeekStart, 0 to 6. Positions 0-5 map
            // to row w*3 + cweek/2 and column cweek%2, e.g. 3 goes to the right cell of the week's
            // second row; position 6 is the second day in the shared last cell.
            int cweek = (((int)time.DayOfWeek) - (int)this._ci.WeekStart + 7) % 7;
            if (cweek < 6)
            {
                return (DayElement)this._slotsGrid[w * 3 + (cweek / 2) % 3, cweek % 2].Element.Children[1];
            }
            else
            {
                return (DayElement)this._slotsGrid[w * 3 + 2, 1].Element.Children[3];
            }
        }
        protected override DayTitle GetDayTitle(DateTime time)
        {
            if (time.Date < this._firstDate)
            {
                return null;
            }
            int w = (time.Date - this._firstDate).Days / 7;

            if (w < 0 || w * 3 + 3 > this._slotsGrid.Rows.Count)
            {
                return null;
            }
            int cweek = (((int)time.DayOfWeek) - (int)this._ci.WeekStart + 7) % 7;
            if (cweek < 6)
            {
                // Children[0] of a cell is its title and Children[1] its day element, matching
                // GetDayElement.
                return (DayTitle)this._slotsGrid[w * 3 + (cweek / 2) % 3, cweek % 2].Element.Children[0];
            }
            else
            {
                return (DayTitle)this._slotsGrid[w * 3 + 2, 1].Element.Children[2];
            }
        }

        #region Appointment Constructor
        internal override C1.Framework.Element GetSlotAtPoint(Point location)
        {
            // Converts owner coordinates to the slots grid: horizontally by this grid's and the
            // slots grid's left, vertically by the parent's top, the first non-fixed row and the
            // slots grid's top.
            location = new Point(location.X - this.Left - this._slotsGrid.Left, location.Y - base.Parent.Top - this.Rows[this.FixedRowsNumber].Top - this._slotsGrid.Top);
            return GetSlot(location);
        }
        #endregion
        #region Override
        public override void OnKeyDown(KeyEventArgs e)
        {
            TimeSpan move = TimeSpan.FromTicks(0);

            // Left and right step one day and swap under right-to-left; Up and Down step one day
            // back or forward in cell order; Page Down and Page Up (Keys.Next, Keys.Prior) step a
            // week. Other keys leave move at zero and are not handled.
            switch (e.KeyCode)
            {
                case Keys.Left:
                    move = this.RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
                    break;
                case Keys.Up:
                    move = TimeSpan.FromDays(-1);
                    break;
                case Keys.Right:
                    move = this.RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
                    break;
                case Keys.Down:
                    move = TimeSpan.FromDays(1);
                    break;

                case Keys.Next:
                    move = TimeSpan.FromDays(7);
                    break;
                case Keys.Prior:
                    move = TimeSpan.FromDays(-7);
                    break;
            }
            if (move.Ticks != 0)
            {
                this.ChangeSelection(move);
                e.Handled = true;
                this._owner.ScrollTimeIntoView();
            }
        }
        internal override void ScrollTimeIntoView(DateTime time)
        {
            // The owner scrolls to the negated position of the time, then recomputes its first
            // visible date.
            int value = this.GetValidPosition(time);
            this._owner.Owner.ScrollPosition = new Point(0, -value);
            this._owner.UpdateFirstDate();
        }
        #endregion

        #region Everything Related To Appointments
        #region Constructor
        internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
        {
            // Each element follows the theme's ShowEndTimeWeekView setting, and the grid is marked
            // dirty so the new element is laid out.
            AppElement el = new AppElement(this._owner, app, true, true, this._theme.ShowEndTimeWeekView, start, end);
            this._appointments.Add(el);
            this.SetDirty(true);
            return el;
        }
        #endregion
        #endregion
    }
}
