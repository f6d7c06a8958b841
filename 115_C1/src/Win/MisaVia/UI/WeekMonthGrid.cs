/*
 * Abstract base grid for the week and month views. It keeps the styles for day cells and day
 * titles, the list of selected days, and the map from dates to visible day elements. Mouse
 * handlers and ChangeSelection all end in CheckDays, which clamps the interval to the calendar,
 * marks each matching day element and title, and reports the interval to the schedule.
 * FillVisibleIntervals must fill _visibleDays before PositionAppointments can do any work, because
 * PositionAppointments returns early while that map is empty. Subclasses supply the GetDayElement
 * and GetDayTitle lookups, and every method here uses them to find cells.
 */
namespace C1.Win.MisaVia.UI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using C1.MisaVia;
	using C1.Framework;
	using System.Windows.Forms;
	using System.Collections.Generic;

	internal abstract class WeekMonthGrid : BaseGrid
	{
		#region Private Members

		private C1.Framework.Style _dayOrdinal;
		private C1.Framework.Style _daySelected;
		private C1.Framework.Style _dayToday;
		private C1.Framework.Style _dayTodaySelected;
		private C1.Framework.Style _titleOrdinal;
		private C1.Framework.Style _titleSelected;
		private C1.Framework.Style _titleToday;

		protected C1.MisaVia.DayCollection _days;
		/// <summary>
		/// Dates in the order CheckDays added them, ascending from the left edge of the interval,
		/// so GetLastSelectedInterval returns the latest selected day.
		/// </summary>
		protected List<DateTime> _selection;
		private int _fixedRowsNum;		//number of fixed rows (days titles) at start of grid.
		protected DateTime _firstDate;

		#endregion Private Members

		#region Public interface

		#region Fields

		internal C1.Framework.Style DayOrdinal
		{
			get { return _dayOrdinal; }
			set { _dayOrdinal = value; }
		}

		internal C1.Framework.Style DaySelected
		{
			get { return _daySelected; }
			set { _daySelected = value; }
		}

		internal C1.Framework.Style DayToday
		{
			get { return _dayToday; }
			set { _dayToday = value; }
		}

		internal C1.Framework.Style DayTodaySelected
		{
			get { return _dayTodaySelected; }
			set { _dayTodaySelected = value; }
		}

		internal C1.Framework.Style TitleOrdinal
		{
			get { return _titleOrdinal; }
			set { _titleOrdinal = value; }
		}

		internal C1.Framework.Style TitleSelected
		{
			get { return _titleSelected; }
			set { _titleSelected = value; }
		}

		internal C1.Framework.Style TitleToday
		{
			get
			{
				// Built once and cached. It is a clone of the palette's TodayHeader that keeps
				// TitleOrdinal's format. Its left, top and right borders take the larger value of
				// the two styles, and its bottom border comes from TitleOrdinal. For example,
				// ordinal left 1 and header left 2 give 2. Later changes to TitleOrdinal do not
				// reach the cached style.
				if (_titleToday == null)
				{
					_titleToday = _palette.TodayHeader.Clone();

					_titleToday.Format = TitleOrdinal.Format;

					Thickness border = TitleOrdinal.Border;
					_titleToday.Border = new Thickness(Math.Max(border.Left, _titleToday.Border.Left),
						Math.Max(border.Top, _titleToday.Border.Top),
						Math.Max(border.Right, _titleToday.Border.Right), border.Bottom);

					if (_titleToday.Hot != null)
					{
						// The hot style shares the same Thickness instance and the same edges, so
						// the border does not change on hover.
						_titleToday.Hot.Border = _titleToday.Border;
						_titleToday.Hot.BorderEdges = _titleToday.BorderEdges;
					}
				}
				return _titleToday;
			}
		}

		internal C1.Framework.Style TitleTodaySelected
		{
			get
			{
				// When selected and ordinal titles differ in background, each call returns a new
				// clone carrying the selected colours. Otherwise it returns the cached TitleToday
				// itself, so changes made to the result reach that shared style.
				if (this.TitleSelected.BackColor != this.TitleOrdinal.BackColor)
				{
					C1.Framework.Style style = this.TitleToday.Clone();
					style.BackColor = this.TitleSelected.BackColor;
					style.ForeColor = this.TitleSelected.ForeColor;
					return style;
				}
				else
				{
					return this.TitleToday;
				}
			}
		}
		#endregion Fields

		#endregion Public interface

		#region Constructor
		internal WeekMonthGrid(BaseView owner, C1.MisaVia.DayCollection days, DateTime firstDate, int rows, int cols, ScheduleGroupItem ownerGroup)
			: base(owner, rows + 1, cols + 2, ownerGroup)
		{
			_firstDate = firstDate;
			_days = days;
			_selection = new List<DateTime>();

			_dayOrdinal = _palette.GetDayStyle();
			_daySelected = _dayOrdinal.Clone();
			_dayToday = _dayOrdinal.Clone();
			if (_theme.ShowTodayBorder)
			{
				Thickness thickness = _theme.Today.Border;
				// Each of these sides becomes at least 1, at least the theme's today border, and
				// at least the day style's own border. For example, theme left 0 and day left 0
				// give 1. The top border is kept unchanged.
				int left = Math.Max(Math.Max(1, thickness.Left), _dayToday.Border.Left);
				int right = Math.Max(Math.Max(1, thickness.Right), _dayToday.Border.Right);
				int bottom = Math.Max(Math.Max(1, thickness.Bottom), _dayToday.Border.Bottom);
				_dayToday.Border = new Thickness(left, _dayToday.Border.Top, right, bottom);
				_dayToday.BorderColor = _palette.GetTodayColor();
			}
			// Cloned after the today border is applied, so a selected today cell keeps that
			// border. Both selected styles get the palette's selected colour only when one is set.
			_dayTodaySelected = _dayToday.Clone();
			if (_palette.SelectedDay != Color.Empty)
			{
				_daySelected.BackColor = _dayTodaySelected.BackColor = _palette.SelectedDay;
			}

			// The visible-day map is created before the AppHost because the host is constructed
			// with it.
			_visibleDays = new SortedList<DateTime, CoveredElement>();
			_appHost = new AppHost(_visibleDays, _appointments);
		}
		#endregion Constructor

		#region Properties
		internal int FixedRowsNumber
		{
			get { return _fixedRowsNum; }
			set { _fixedRowsNum = value; }
		}


		internal int RowCount
		{
			get { return _slotsGrid.Rows.Count; }
		}
		#endregion Properties

		#region Overrides from BaseGrid

		internal override DateTime? GetLastSelectedInterval()
		{
			if (_selection.Count > 0)
				return _selection[_selection.Count - 1];
			return null;
		}

		/// <summary>
		/// Given position in Grid return position of row that will be scrolled on top 
		/// (valid position, to be used in ScrollableControl.OnScroll method).
		/// </summary>
		/// <param name="position">position in grid to be validated.</param>
		/// <returns>Validated position in grid.</returns>
		internal override int GetValidPosition(int position)
		{
			// Returns 0 when there are no rows past the titles or the row height is zero, which
			// also avoids the division below.
			if ((Rows.Count <= FixedRowsNumber) || (_owner._rowHeight == 0))
				return 0;
			return _slotsGrid.Rows[this.GetPositionRowIndex(position)].Top;
		}

		private int GetPositionRowIndex(int position)
		{
			if (_slotsGrid.Rows.Count < 1 || _owner._rowHeight == 0)
				return 0;
			// Maps a pixel offset to a row index. In a WeekGrid the index is rounded up to a
			// multiple of 3. For example, position 100 with row height 20 gives 5, which becomes
			// 6. The result is then clamped to the existing rows.
			int result = position / _owner._rowHeight;
			if (this is WeekGrid)
			{
				while (result % 3 != 0)
					result++;
			}
			return Math.Max(0, Math.Min(result, _slotsGrid.Rows.Count - 1));
		}

		/// <summary>
		/// Given specific day return position in Grid (valid position, to be used in ScrollableControl.OnScroll method).
		/// </summary>
		/// <param name="date">date to be validated</param>
		/// <returns>position in grid.</returns>
		internal int GetValidPosition(DateTime date)
		{
			// Snaps the date to the first day of its week. If no title exists for that day, the
			// result is the negated top of the first non-fixed row.
			date = _owner._scheduleDays.GetFirstWeekDay(date);
			DayTitle title = this.GetDayTitle(date);
			if (title == null)
				return -this.Rows[FixedRowsNumber].Top;

			return ((GridRow)title.GetParentOfType(typeof(GridRow))).Top;
		}

		#endregion Overrides from BaseGrid

		protected abstract DayElement GetDayElement(DateTime time);
		protected abstract DayTitle GetDayTitle(DateTime time);

		/// <summary>
		/// Update first date of this view when scrolling and when new appointments is added.
		/// </summary>
		/// <returns>Refreshed first date of current dates range.</returns>
		internal DateTime UpdateFirstDate()
		{
			if (this.Height == 0)
				return DateTime.MinValue;

			this.SetDirty();
			// The negated scroll offset is mapped to a row, and the first child of that row's
			// column-0 cell is taken as its day title. If that child is not a DayTitle, the cast
			// throws.
			int position = this.GetPositionRowIndex(-_owner.Owner.ScrollPosition.Y);
			Element cell = _slotsGrid[position, 0].Element;
			if (cell != null && cell.Children.Count > 0)
			{
				DayTitle title = (DayTitle)cell.Children[0];
				if (title != null)
				{
					title.SetDirty(true);	// force invalidating title element
					return title.Date;
				}
			}
			return DateTime.MinValue;
		}

		internal void FillVisibleIntervals()
		{
			// Rebuilt from the owner's days. Days with no element in this grid are skipped, and
			// each kept element loses its old appointments. A repeated date would make
			// SortedList.Add throw.
			_visibleDays.Clear();
			foreach (DateTime day in _owner._days)
			{
				DayElement daye = this.GetDayElement(day);
				if (daye != null)
				{
					daye.ClearAppointments();
					_visibleDays.Add(day, daye);
				}
			}
		}

		#region Mouse processing
		public override void OnMouseDown(MouseEventArgs e)
		{
			Point pt = _owner.GetLocation(e.Location);
			DateTime dt = _owner.GetDateTime(pt);
			// The check matches Shift alone, so Shift combined with Ctrl or Alt does not extend. A
			// later click selects from CurrentDate through the clicked day. An earlier click
			// selects from the clicked day to the current SelectionEnd.
			if (Control.ModifierKeys == Keys.Shift && dt != DateTime.MinValue)		// shift pressed- extend selection
			{
				if (dt >= _schedule.CurrentDate)
				{
					this.CheckDays(_schedule.CurrentDate, dt.AddDays(1));
				}
				else
				{
					this.CheckDays(dt, _schedule.SelectionEnd);
				}
			}
			else if (dt != DateTime.MinValue && (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right &&
				!_schedule.SelectedInterval.Contains(dt))))
			{
				// A left click, or a right click outside the current selected interval, selects
				// the single day. A right click inside the interval leaves the selection as it is.
				this.CheckDays(dt, dt.AddDays(1));
			}
			base.OnMouseDown(e);
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Dragging with the left button ends here. The release point must fall on this grid in
			// a selected group. The range runs from CurrentDate to the released day, inclusive in
			// both directions. For example, current day 10 and release on day 7 give CheckDays(10,
			// 7), which selects days 7 to 10.
			if (e.Button == MouseButtons.Left && (Control.ModifierKeys != Keys.Shift) &&
				this.ScheduleGroup.IsSelected)
			{
				Point pt = _owner.GetLocation(e.Location);
				BaseGrid grid = _owner.GetSelectedGrid(pt);
				if (grid != null && grid == this)
				{
					DateTime dt = _owner.GetDateTime(pt);
					if (dt != DateTime.MinValue)
					{
						if (dt >= _schedule.CurrentDate)
							this.CheckDays(_schedule.CurrentDate, dt.AddDays(1));
						else
							this.CheckDays(_schedule.CurrentDate, dt);
					}
				}
			}
			base.OnMouseUp(e);
		}

		#endregion Mouse processing

		#region Selection

		internal void CheckDays(DateTime start, DateTime end)
		{
			this.ClearSelection();
			DateTime left, right;
			// A reversed or empty interval is flipped and also includes the start day. For
			// example, start 10 and end 7 give days 7 to 10.
			if (end <= start)
			{
				left = end;
				right = start.AddDays(1);
			}
			else
			{
				left = start;
				right = end;
			}

			//Normalize selection interval - within CalendarInfo.FirstDate, CalendarInfo.LastTime
			if (left < this._schedule.CalendarInfo.FirstDate)
			{
				left = this._schedule.CalendarInfo.FirstDate;
				if (right <= left)
					right = left.AddDays(1);
				start = left;
				end = right;
			}

			if (right > this._schedule.CalendarInfo.LastTime)
			{
				right = this._schedule.CalendarInfo.LastTime;

				if (left >= right)
					left = right.AddDays(-1);

				start = left;
				end = right;
			}

			// Days without an element in this grid are neither selected nor recorded. The schedule
			// is updated only if at least one day was found.
			for (DateTime dt = left; dt < right; dt = dt.AddDays(1))
			{
				DayTitle dt1 = this.GetDayTitle(dt);
				DayElement day = this.GetDayElement(dt);
				if (day != null)
				{
					_selection.Add(dt);
					day.Selected = true;
					if (dt1 != null)
						dt1.Selected = true;
				}
			}
			if (_selection.Count > 0)
				_schedule.UpdateSelectedInterval(start, end);
		}

		/// <summary>
		/// Change selection, increment start and end with given timespan keeping selected days count
		/// </summary>
		/// <param name="increment"></param>
		protected void ChangeSelection(TimeSpan increment)
		{
			// With Shift held, CurrentDate stays anchored and only the end moves. Landing on the
			// anchor pushes one more day in the increment's direction. With start 10, end 11 and
			// increment -1 day, end becomes 9, which selects days 9 to 10.
			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				DateTime start = this._schedule.CurrentDate;
				DateTime end = this._schedule.SelectionEnd.Add(increment);

				if (end == start)
					end = increment.Ticks <= 0 ? end.AddDays(-1) : end.AddDays(1);
				else if ((end < start) && (start <= this._schedule.SelectionEnd))
					end = end.AddDays(-1);

				this.CheckDays(start, end);
			}
			else
			{
				// Without Shift, the whole one-day selection moves by the increment.
				DateTime dt = _schedule.CurrentDate.Add(increment);
				this.CheckDays(dt, dt.AddDays(1));
			}
		}
		#endregion Selection

		#region Cells
		internal override void ClearSelection()
		{
			// Entries are removed from the front until the list is empty. Days whose element is
			// gone are dropped without touching any cell.
			while (_selection.Count > 0)
			{
				DateTime time = _selection[0];
				DayTitle title = this.GetDayTitle(time);
				DayElement day = this.GetDayElement(time);
				if (day != null)
				{
					day.Selected = false;
					if (title != null)
						title.Selected = false;
				}
				_selection.RemoveAt(0);
			}
		}
		#endregion Cells

		#region Processing appointments

		internal override void PositionAppointments()
		{
			// avoid repainting during intermediate calculations
			if (_owner.IsInUpdate || _visibleDays.Count == 0)
				return;

			// The host is cleared and refilled with every appointment element before the covering
			// elements are collected.
			this.ClearSlotsAndAppHost(false);

			foreach (AppElement appEle in _appointments)
				_appHost.Add(appEle);

			Dictionary<Appointment, CoveredElementsList> src_app_dict = new Dictionary<Appointment, CoveredElementsList>();
			// Maps each appointment to the covering day elements that contain it. Appointments
			// missing from this map are not repositioned.
			CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.All, ref _visibleDays, ref src_app_dict);    // fills sourceAppointmentsDictionary

			this.PositionAppElements(src_app_dict);

			this.RefreshExtras();

			this.SetDirty(true);
		}

		private void PositionAppElements(Dictionary<Appointment, CoveredElementsList> sourceAppointmentsDictionary)
		{
			if (Bounds.Height == 0) 
				return;

			int rowHeight = 0;
			foreach (CoveredElement elem in _visibleDays.Values)
			{
				if (rowHeight == 0)
					rowHeight = elem.Height;
			}
			rowHeight -= 10;

			bool IsRTL = this.RightToLeft;
			for (int i = 0; i < _appointments.Count; i++)
			{
				AppElement appElement = _appointments[i];
				Appointment appointment = appElement.Appointment;
				if (sourceAppointmentsDictionary.ContainsKey(appointment))
				{
					// Finds the first run of consecutive covering elements that contain the
					// appointment. The scan stops at the first element that does not contain it
					// after the run has started.
					CoveredElement element1 = null, element2 = null;    // first and last element that contains visible days of appointment

					foreach (CoveredElement elem in sourceAppointmentsDictionary[appointment])
					{
						if (elem.Contains(appElement))
						{
							if (element1 == null)
							{
								element1 = elem;
							}
							element2 = elem;
						}
						else if (element1 != null)	// no more days of this appointment are visible in the grid.
						{
							break;
						}
					}

					if (element1 != null)
					{
						// In right-to-left layout the run is swapped so element1 is the leftmost
						// on screen.
						if (IsRTL)
						{
							CoveredElement elemTemp = element1;
							element1 = element2;
							element2 = elemTemp;
						}

						var titlesRow = element1.GetParentOfType(typeof(GridRow)) as GridRow;

						int left = GetCoveredElementAbsoluteLeft(element1);
						// The span runs from the left of the first element to the right edge of
						// the last. For example, left 100 and a last element at 300 with width 100
						// give width 300.
						int right = GetCoveredElementAbsoluteLeft(element2) + element2.Width;

						// appointment bounds
						appElement.Left = left;
						appElement.Width = right - left;

						int height = _owner._appHeight;
						appElement.Top = height * appElement.LineNumber;
						if (titlesRow != null)
							appElement.Top += titlesRow.Top + GetCoveredElementAbsoluteTop(element1);
						appElement.Height = height;

						appElement.SetDirty(true);
					}
				}
			}
		}

		private static int GetCoveredElementAbsoluteLeft(CoveredElement elem)
		{
			int left = elem.Left;

			// Only the nearest DockPanel ancestor's offset is added.
			DockPanel panel = elem.GetParentOfType(typeof(DockPanel)) as DockPanel;
			if (panel != null)
				left += panel.Left;

			return left;
		}

		private static int GetCoveredElementAbsoluteTop(CoveredElement elem)
		{
			int top = elem.Top;

			DockPanel panel = elem.GetParentOfType(typeof(DockPanel)) as DockPanel;
			if (panel != null)
				top += panel.Top;

			return top;
		}
		#endregion Processing appointments
	}
}
