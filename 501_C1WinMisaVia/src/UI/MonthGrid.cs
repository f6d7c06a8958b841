/*
 * Builds and serves the month layout for one schedule group. The constructor fills a two-by-two
 * arrangement of cells: a blank corner, a row of seven day names, a column of week tabs, and a
 * week-by-seven slot grid of day cells inside the appointment host. Any date is mapped to its cell
 * by its day offset from the first shown date, divided by seven for the row and taken modulo seven
 * for the column. The lookups built on that mapping drive day-title updates, keyboard navigation
 * and scroll-into-view, and new appointment elements are kept in the shared appointment list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	#region MonthGrid

	// month view grid
	internal class MonthGrid : WeekMonthGrid
	{
		/// <summary>
		/// One tab per slot-grid row, placed in the left column beside the weeks.
		/// </summary>
		internal UniformGrid _weekTabsGrid;
		internal UniformGrid		_dayNamesGrid = new UniformGrid(1, 7);

		/// <summary>
		/// Styles for day cells in months whose distance from today's month is odd, so neighbouring
		/// months alternate in colour.
		/// </summary>
		internal Style		_sDayOrdinalAlternate;	        
		internal Style		_sTitleOrdinalAlternate;
		
		bool _showWeekends = true;

		internal Style WeekTab
		{
			get 
			{
				return _palette.WeekTab; 
			}
		}

		#region Constructor

		// initalize and layout month view
		internal MonthGrid(MonthView owner, DayCollection days, DateTime firstDate, DateTime lastDate, 
                        ScheduleGroupItem ownerGroup) : base(owner, days, firstDate, 2, 2, ownerGroup)
		{
            // With no days the constructor stops here, so no cells are filled and the grid is
            // never added to its owner.
            if (_days.Count == 0) return;
			_showWeekends = owner.ShowWeekends;
			FixedRowsNumber = 2;
            Style sDayNamesGridHeader;
            // Grouped Office2007 tabs get a header style built from the palette, with the grid
            // text colour when set and a contrasting foreground on dark backgrounds.
            if (_schedule.IsGrouped && _theme.GroupTabStyle == GroupTabStyle.Office2007)
			{
                sDayNamesGridHeader = 
                    Palette.GetPaletteStyle(_palette.MonthViewGridHeader, _palette.DayHeaderBorder, Color.Empty, _palette.MonthGridBorder);
			    if (_palette.MonthGridText != Color.Empty)
                    sDayNamesGridHeader.ForeColor = _palette.MonthGridText;
                Palette.ContrastStyleForeground(sDayNamesGridHeader); //set different foreground color for dark BG colors
			}
            else
                sDayNamesGridHeader = _palette.MonthViewGridHeader;

            // top-left corner cell
            Style sTopLeft = sDayNamesGridHeader.Clone();
            sTopLeft.Border = new Thickness(0);
            this[1, 1].Element = new ValueElement(sTopLeft, "");
            string dayFormat = _theme.MonthViewGridHeader.Format;
            this[1, 2].Element = _dayNamesGrid;

            // set week day ordinal
            for (int i = 0; i < 7; i++)
                _dayNamesGrid[0, i].Element = new ValueElement(sDayNamesGridHeader, _firstDate.AddDays(i).ToString(dayFormat, _ci.CultureInfo));

			// Rows come from the inclusive day span: 35 days from first to last date give (34 + 1)
			// / 7 = 5 rows.
			_slotsGrid = new UniformGrid(((lastDate - firstDate).Days + 1) / 7, 7);
            _appHost.Children.Add(_slotsGrid);
            this[2, 2].Element = _appHost;

            // populate week tabs
			_weekTabsGrid = new UniformGrid(_slotsGrid.Rows.Count, 1);
			this[2, 1].Element = _weekTabsGrid;

            // create alternate styles for day ordinals
            _sDayOrdinalAlternate = DayOrdinal.Clone();
			if (_palette.AlternateMonth != Color.Empty) 
				_sDayOrdinalAlternate.BackColor = _palette.AlternateMonth;
            
			TitleOrdinal = _palette.MonthDayHeader.Clone();
			TitleSelected = _palette.MonthDayHeaderSelected.Clone();
			// A transparent, non-gradient title would let the cell show through, so titles take
			// the day background and alternate titles take the alternate background.
			if (TitleOrdinal.BackColor == Color.Transparent &&
				TitleOrdinal.GradientMode == GradientMode.None)
			{
				TitleOrdinal.BackColor = DayOrdinal.BackColor;
				_sTitleOrdinalAlternate = TitleOrdinal.Clone();
				_sTitleOrdinalAlternate.BackColor = _sDayOrdinalAlternate.BackColor;
				if (TitleOrdinal.Hot != null)
				{
					_sTitleOrdinalAlternate.Hot.BackColor = _sDayOrdinalAlternate.BackColor;
					TitleOrdinal.Hot.BackColor = DayOrdinal.BackColor;
				}
			}
			else
			{
				// Otherwise normal and alternate titles share one style object.
				_sTitleOrdinalAlternate = TitleOrdinal;
			}
			
			// week tab styles
			int week = 0;
            Style sWeekTab = new Style();
			sWeekTab.BackColor = sDayNamesGridHeader.BackColor;
			sWeekTab.BorderColor = _palette.MonthDayHeader.BorderColor;
			sWeekTab.Border = new Thickness(0, 0, 1, 0);
            Style wtAlt = WeekTab.Clone();
			string shortDateFormat = _theme.ShortMonthDayFormat;
			while (firstDate <= lastDate)
			{
				_weekTabsGrid[week, 0].Element = new WeekTab(sWeekTab, this, firstDate, wtAlt);
				for (int j = 0; j < 7; j++)
				{
					// Months an even distance from today's month use the normal style; if today is
					// in March, April gives -1 % 2 = -1 and takes the alternate styles.
					if ((firstDate.Month - DateTime.Today.Month) % 2 == 0)
					{
						_slotsGrid[week, j].Element = DayCell.CreateMonthCell(this, firstDate, false, null, null, _ci.CultureInfo);
					}
					else
					{
						_slotsGrid[week, j].Element = DayCell.CreateMonthCell(this, firstDate, true, _sTitleOrdinalAlternate, _sDayOrdinalAlternate,
							_ci.CultureInfo);
					}
					firstDate = firstDate.AddDays(1);
				}
				week++;
			}

			// A column is hidden in both the slot grid and the day-name row when its weekday,
			// taken from the first week, is not a work day.
			if (!_showWeekends && !_ci.NoWorkingDays)
			{
				for (int j = 0; j < 7; j++)
				{
					if (!_ci.WorkDays.Contains(_firstDate.AddDays(j).DayOfWeek))
					{
						_slotsGrid.Columns[j].Visible = _dayNamesGrid.Columns[j].Visible = false;
					}
				}
			}
			FillVisibleIntervals();
			_owner.Children.Add(this);
			
			CreateExtras();
			if (_schedule.SelectedGroupItem == null)
			{
				ScheduleGroup.IsSelected = true;
			}
			if (ScheduleGroup.IsSelected)
				this.CheckDays(_schedule.CurrentDate, _schedule.SelectionEnd);
		}
		#endregion

		#region properties
		#endregion

		#region internal methods
		/// <summary>
		/// Clears the full-date title at the old first date unless that date is day 1, then sets it
		/// at the new first date. With weekends hidden it also walks the shown weeks and marks the
		/// first found title of each later month.
		/// </summary>
		internal void UpdateDayTitles(DateTime oldDate, DateTime newDate)
		{
			DayTitle dayTitle = null;
			if (oldDate.Day > 1)
			{
				dayTitle = GetDayTitle(oldDate);
				if (dayTitle != null)
					dayTitle.FullDate = false;
			}

			dayTitle = GetDayTitle(newDate);
			if (dayTitle != null)
				dayTitle.FullDate = true;

			if (!_schedule.ShowWeekends)
			{
				DateTime lastDate = newDate.AddDays(7 * ((MonthView)_owner).Weeks);
				int lastMonth = newDate.Month;
				while (newDate < lastDate)
				{
					newDate = newDate.AddDays(1);
					if (newDate.Month != lastMonth)
					{
						dayTitle = GetDayTitle(newDate);
						if (dayTitle != null)
						{
							dayTitle.FullDate = true;
							lastMonth = newDate.Month;
						}
					}
				}
			}

		}

		protected override DayElement GetDayElement(DateTime time)
		{
			// C# division truncates toward zero, so a date three days before the first gives row 0
			// and column -3, which the column check rejects.
			int row = (time.Date - _firstDate).Days / 7;
			int col = (time.Date - _firstDate).Days % 7;
			if (row < 0 || row > _slotsGrid.Rows.Count - 1 || col < 0)
				return null;
			// Each day cell holds its title as child 0 and its day element as child 1.
			return (DayElement)_slotsGrid[row, col].Element.Children[1];
		}

		protected override DayTitle GetDayTitle(DateTime time)
		{
			// set day position in array
			int row = (time.Date - _firstDate).Days / 7;
			int col = (time.Date - _firstDate).Days % 7;

			if (row < 0 || row > _slotsGrid.Rows.Count - 1 || col < 0)
				return null;

			// find visible column
			while (!_slotsGrid.Columns[col].Visible)
			{
				if (++col > 6)
				{
					col = 0;
					if (row == _slotsGrid.Rows.Count - 1) break;	// there are no visible days
					row++;
				}
			}

            if (_slotsGrid.Columns[col].Visible && _slotsGrid[row, col].Element != null)
			    return (DayTitle)_slotsGrid[row, col].Element.Children[0];
            return null;
		}

		internal override Element GetSlotAtPoint(Point location)
		{
			// Shifts the point from this element's coordinates to the slot grid's, past the
			// week-tab column and the fixed header rows.
			location = new Point(location.X - Left - Columns[2].Left,
								 location.Y - Parent.Top - Rows[FixedRowsNumber].Top - _slotsGrid.Top);
			return GetSlot(location);
		}

		internal override bool LayoutExtras()
		{
			if (base.LayoutExtras())
			{
				if (!RightToLeft)
				{
					// Only left-to-right layout moves the extras, placing them at the day area's
					// left edge and against the right edge of the last column.
					_left.Left = Left + Columns[2].Left;
					_right.Left = this.Left + this.Width - Columns[Columns.Count - 1].Width - _right.Width;
				}
				return true;
			}
			return false;
		}
		#endregion

		#region scrolling

		// override keyboard navigation
		public override void OnKeyDown(KeyEventArgs e)
		{
			// determine direction for navigation keys
			TimeSpan step = TimeSpan.FromTicks(0);
			switch (e.KeyCode)
			{
				case Keys.Left:
					// In right-to-left layout the arrow keys reverse, so Left moves forward one
					// day.
					step = RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					step = RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Up:
					step = TimeSpan.FromDays(-7);
					break;
				case Keys.Down:
					step = TimeSpan.FromDays(7);
					break;
				case Keys.PageDown:
					// Page keys move by the whole visible span, for example 35 days for five
					// weeks.
					step = TimeSpan.FromDays(_owner.DayCount);
					break;
				case Keys.PageUp:
					step = TimeSpan.FromDays(-_owner.DayCount);
					break;
			}

			// check if any step was done
			if(step.Ticks != 0)
			{
				ChangeSelection(step);
				e.Handled = true;
				_owner.ScrollTimeIntoView(null);
			}
		}

		// provide scroll for editing through keyboard
		internal override void ScrollTimeIntoView(DateTime time)
		{
			DayElement el = GetDayElement(time);
			((MonthView)_owner).ScrollIntoView(el.Parent);
		}

		#endregion

		#region appointments
		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			// create appointment element
			AppElement el = new AppElement(_owner, app, true, _theme.ShowTimeMonthView, _theme.ShowEndTimeMonthView, start, end);
			_appointments.Add(el);
			this.SetDirty(true);
			return el;
		}
		#endregion


	}
	#endregion
}
