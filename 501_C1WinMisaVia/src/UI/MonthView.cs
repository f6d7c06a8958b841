/*
 * Hosts one month grid per visible schedule group and controls which weeks they show. RefreshData
 * builds the grids over the whole calendar range and sets a scroll size in which the chosen number
 * of weeks fills the view. SetFirstDate and Navigate pick and clamp the first shown date, and
 * ScrollIntoView keeps a day in sight. Weeks and DayCount stay tied: every change to Weeks also
 * sets the day count to seven times that number. Layout splits the client width between the grids
 * and sizes their header and week rows.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	// container for month grids
	internal class MonthView : WeekMonthView
	{
		int _weeks;
		WeekTabFormat _weekTabFormat;

		#region Constructor and clean-up

		// create month view based on the specified days
		internal MonthView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate) : base(owner, days)
		{
			_showWeekends = owner.ShowWeekends;
			_weekTabFormat = owner.WeekTabFormat;
			// The default constructor shows five weeks and starts from the first day of the
			// requested date's month.
			Weeks = 5;
			AdjustWeeksNumber();
			SetFirstDate(firstVisibleDate, true);
			RefreshData(false);
		}

		// create month view based on the specified days and specified number of weeks
		internal MonthView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate, int weeks) : base(owner, days)
		{
			_showWeekends = owner.ShowWeekends;
			_weekTabFormat = owner.WeekTabFormat;
			Weeks = weeks;
			AdjustWeeksNumber();
			SetFirstDate(firstVisibleDate, false);
			RefreshData(false);
		}

		#endregion

		#region Properties

		internal WeekTabFormat WeekTabFormat
		{
			get
			{
				return _weekTabFormat;
			}
			set
			{
				if (_weekTabFormat != value)
				{
					_weekTabFormat = value;
					// The tab format only matters while week tabs are shown, so other changes skip
					// the rebuild.
					if (Theme.ShowWeekTabs)
					{
						RefreshData(true);
					}
				}
			}
		}
		bool _showWeekends = true;
		internal bool ShowWeekends
		{
			get
			{
				return _showWeekends;
			}
			set
			{
				if (_showWeekends != value)
				{
					_showWeekends = value;
					RefreshData(true);
				}
			}
		}

		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			// Items spanning more than seven days or crossing into another week are cut at the
			// start of the next week. An item from Wednesday to the following Tuesday ends at the
			// next week start, and the later part goes to the next row.
			if (proposedEnd.Subtract(start).Days > 7 || _calendarInfo.GetWeekOfYear(proposedEnd) != _calendarInfo.GetWeekOfYear(start))
			{
				proposedEnd = _calendarInfo.GetFirstWeekDay(start).AddDays(7);
			}
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		internal override int DayCount
		{
			get
			{
				return _dayCount;
			}
		}
		/// <summary>
		/// Set only through Weeks, as Weeks times seven.
		/// </summary>
		int _dayCount;
		#endregion

		#region Navigation and scrolling

		internal override void ShowDates(DateTime[] dates)
		{
			// Fourteen dates give two weeks; the first date then seeds the window.
			Weeks = dates.Length / 7;
			AdjustWeeksNumber();
			SetFirstDate(dates[0], false);
			UpdateSelection(DayCount - 1);

			// invalidate day titles by marking the grid as dirty
			foreach (WeekMonthGrid grid in this.Grids)
				if (grid.ScheduleGroup.IsSelected)
					{
						grid.CheckDays(Schedule.CurrentDate, Schedule.SelectionEnd);
						break;
					}
			SetDirty();
		}

		internal override void Navigate(int increment)
		{
			DateTime firstDate = FirstDate;
			DateTime current = Schedule.CurrentDate;
			int monthDiff = RecurrencePattern.MonthsFrom(FirstDate, current);
			// A five-week view pages by month: the window moves to day 1 found in its first week,
			// shifted by whole months. Other week counts page by the whole shown span.
			if (Weeks == 5)
			{
				// find day 1 of month
				for (int i = 0; i < 7; i++)
				{
					DateTime date = FirstDate.AddDays(i);
					if (date.Day == 1)
					{
						firstDate = date;
						break;
					}
				}
				firstDate = firstDate.AddMonths(increment);
				current = current.AddMonths(increment);
			}
			else
			{
				int days = increment * DayCount;
				firstDate = firstDate.AddDays(days);
				current = current.AddDays(days);
			}

			// make sure current date is in the month that is being displayed
			if (RecurrencePattern.MonthsFrom(firstDate, current) > monthDiff)
				current = new DateTime(current.Year, current.Month, 1).AddDays(-1);

			// When the current date falls past the window that starts at firstDate's week, the
			// window opens one week earlier so the date stays shown.
			if (current > _scheduleDays.GetFirstWeekDay(firstDate).AddDays(DayCount))
			{
				SetFirstDate(firstDate.AddDays(-7), false);
			}
			else
			{
				SetFirstDate(firstDate, false);
			}
			// create empty selection
			Schedule.UpdateSelectedInterval(current, current.AddDays(1));

			// invalidate day titles by marking the grid as dirty
            foreach (WeekMonthGrid grid in Grids)
                if (grid.ScheduleGroup.IsSelected)
                {
                    grid.CheckDays(Schedule.CurrentDate, Schedule.SelectionEnd);
                    break;
                }
            
            SetDirty();
		}

		// adjust weeks number to start and end on the beginning of the calendar display
		private void AdjustWeeksNumber()
		{
			DateTime firstCalendarWeek = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
			// Counts whole weeks from the first week start to the day after the last week end; a
			// 14-day range gives 2. Weeks is then capped at that count and raised to 1 if it would
			// be 0.
			int weeks = (int)(_scheduleDays.GetLastWeekDay(_calendarInfo.LastDate).AddDays(1) - firstCalendarWeek).TotalDays / 7;
			if (weeks < _weeks)
				Weeks = weeks;
			if (_weeks == 0)
				Weeks = 1;
		}

		// set first date of extended calendar
		protected override void SetFirstDate(DateTime date, bool monthStart)
		{
			DateTime oldDate = date;
			DateTime oldFirstDate = this.FirstDate;
			// Snapping to day 1 affects only the week start, while the loop below uses the
			// originally requested date.
			if (monthStart) date = new DateTime(date.Year, date.Month, 1);

			// start the week
			DateTime firstWeekDate = _scheduleDays.GetFirstWeekDay(date);
			
			// adjust week start so that the requested date is displayed
			while ((oldDate - firstWeekDate).TotalDays > (DayCount - 1))
			{
				firstWeekDate = firstWeekDate.AddDays(7);
			}
			date = firstWeekDate;

			// shift to previous week if last days are outside of displayed range
			int extraDays = (date.AddDays(DayCount - 1) - _scheduleDays.GetLastWeekDay(_calendarInfo.LastDate)).Days;
			if (extraDays > 0)
			{
				FirstDate = date.AddDays(-extraDays);
			}
			else if (date < _calendarInfo.FirstDate)
			{
				FirstDate = _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate);
			}
			else
			{
				FirstDate = date;
			}

			// update day titles
            foreach (MonthGrid g in Grids)
                g.UpdateDayTitles(oldFirstDate, FirstDate);
		}
		#endregion

		#region Data refresh
		// refresh visual elements and data, regenerate views
		internal override void RefreshData(bool full)
		{
			this.Style.BackColor = Schedule.BackColor;
			this.RightToLeft = Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			ResetDefaultValues();
			AdjustFirstDate();
			AdjustWeeksNumber();
			foreach (ScheduleGroupItem group in Schedule.VisibleGroupItems)
			{
				// Every grid spans the whole calendar range in full weeks; scrolling picks the
				// shown weeks.
				Grids.Add(new MonthGrid(this, _scheduleDays, _scheduleDays.GetFirstWeekDay(_calendarInfo.FirstDate), 
						_scheduleDays.GetLastWeekDay(_calendarInfo.LastDate), group));
			}
			Graphics graph = Graphics.FromHwnd(Owner.Handle);
			Size sz = new TextElement(Theme.MonthViewGridHeader).Measure(graph, " MM");
			// With no grouping no group caption is drawn, so it takes no height.
			int groupCaptionSize = String.IsNullOrEmpty(Schedule.GroupBy) ? 0 : sz.Height + Theme.MonthViewGridHeader.Padding.Height;
			sz = new TextElement(Theme.MonthDayHeader).Measure(graph, " MM");
			int dayHeaderHeight = sz.Height + Theme.MonthDayHeader.Padding.Height + 2;

			// scroll size should match number of weeks displayed + day headers
			int rowHeight = (Owner.ScrollableRectangle.Height - groupCaptionSize - dayHeaderHeight) / _weeks;
			int scrollHeight = ((MonthGrid)Grids[0]).RowCount * rowHeight;
			Owner.ScrollSize = new Size(Owner.ScrollableRectangle.Width, scrollHeight + groupCaptionSize + dayHeaderHeight);
            GoToDate(FirstDate, false);
		}
		#endregion

		#region Resize and move
		// update appointment start depending on the movement direction (vertical)
		protected override void MoveUp(Appointment app)
		{
			DateTime proposedStart = app.Start.AddDays(-7);
			// A move is applied only if the date one week away is among the view's days.
			if (_days.Contains(proposedStart.Date))
			{
				app.Start = proposedStart;
			}
		}

		protected override void MoveDown(Appointment app)
		{
			DateTime proposedStart = app.Start.AddDays(7);
			if (_days.Contains(proposedStart.Date))
			{
				app.Start = proposedStart;
			}
		}

		#endregion

		#region Scrolling logic
		internal override int GetScrollStep(MouseEventArgs e)
		{
			// Shift scrolls a full page of weeks; otherwise one week row.
			bool bigStep = (Control.ModifierKeys & Keys.Shift) != 0;
			return bigStep ? GetBigScrollStep() : _rowHeight;
		}

		internal override int GetBigScrollStep()
		{
			return _rowHeight * _weeks;
		}
		#endregion

		#region Layout

		// adjust row heights and column widths of the grids
		public override void Layout(Graphics g)
		{	
            if (Grids.Count == 0) return;

			LayoutCommonParts(g);

			// adjust row heights - get row height based on the font size
			Size sz = new TextElement(Theme.MonthViewGridHeader).Measure(g, " MM");
			int headerHeight = sz.Height;

            int titleHeight = headerHeight + Theme.MonthViewGridHeader.Padding.Height;
			if (titleHeight > 0)
			{
                foreach (MonthGrid grid in Grids)
                    grid.Rows[1].Height = titleHeight;
			}
            sz = new TextElement(Theme.MonthDayHeader).Measure(g, " MM");
            _dayHeaderHeight = sz.Height + Theme.MonthDayHeader.Padding.Height + 2;
			// Widths are split evenly with spacing between grids: 1000 px, spacing 10 and three
			// grids give 1010 / 3 - 10 = 326.
			int headerSpacing = ChildSpacing;
			int totalWidth = Owner.ClientSize.Width;
			if (Theme.GroupTabStyle == GroupTabStyle.Office2016)
				totalWidth -= 4;
			int width = totalWidth;
			int columnWidth = (int)(width + headerSpacing) / Grids.Count - headerSpacing;
			// week tab column width if week tabs are displayed
			int weekTabWidth = Theme.ShowWeekTabs ? _dayHeaderHeight + 3 : 0;
			// Rounding up lets the shown weeks fill the whole scrollable height.
			_rowHeight = (int)Math.Ceiling(Owner.ScrollableRectangle.Height / (float)_weeks);
			int gridRowHeight = ((MonthGrid)Grids[0]).RowCount * _rowHeight;

			if (columnWidth > 0 && _rowHeight > 0)
			{
				foreach (MonthGrid grid in Grids)
				{
					// The last grid takes the remainder; after two 336 px steps 328 px remain, and
					// since 328 - 326 is under 326 the last grid gets 328.
					if (width > columnWidth && width - columnWidth < columnWidth)
						columnWidth = width;
					if (grid.Width != columnWidth)
					{
						grid.SetColumnsWidth(columnWidth, 1, weekTabWidth);
					}
					width -= columnWidth + headerSpacing;

					grid.Rows[2].Height = gridRowHeight;
					grid.Layout(g);
				}
			}
			LayoutExtras();
			base.Layout(g);
		}
		#endregion

		#region Local Fields
		// number of weeks shown
		internal int Weeks
		{
			get
			{
				return _weeks;
			}
			set
			{
				_weeks = value;
				_dayCount = _weeks * 7;
			}
		}
		#endregion

		#region Scrolling logic
		internal void ScrollIntoView(Element el)
		{
			Rectangle clientArea = Owner.ClientRectangle;
			Rectangle elemRect = el.GetBounds(this);
			// Bounds move into scrolled content coordinates so they compare with the client area.
			elemRect.Y += Owner.ScrollPosition.Y;
			bool scroll = true;
			Point vertOrigin = GetScrollOrigin();
			// A non-empty scroll origin moves the visible top down and shrinks its height, so
			// covered space does not count as visible.
			if (vertOrigin != Point.Empty)
			{
				clientArea.Y = vertOrigin.Y;
				clientArea.Height -= vertOrigin.Y;
			}
			// do not scroll if element is already visible
			if (elemRect.Bottom <= clientArea.Bottom && elemRect.Top >= clientArea.Top)
				scroll = false;
			
			Point scroll_pos = Point.Empty;
			// scroll view so that the element becomes visible
			if (scroll)
			{
				if (elemRect.Bottom > clientArea.Bottom)
					scroll_pos.Y = -GetScrollOrigin().Y + clientArea.Bottom - elemRect.Bottom;
				else if (elemRect.Top < clientArea.Top)
					scroll_pos.Y = clientArea.Top - elemRect.Top;
			}
			if (scroll && scroll_pos != Point.Empty)
			{
				scroll_pos.Y += Owner.ScrollPosition.Y;
				// The target is clamped by GetValidPosition before being applied, and the first
				// shown date then follows the new scroll position.
				scroll_pos.Y = -GetValidPosition(-scroll_pos.Y);
				Owner.ScrollPosition = new Point(0, scroll_pos.Y);
				UpdateFirstDate();
			}
		}
		#endregion

	}
}
