/*
 * Shows a run of dates as a vertical time ruler beside one DayGrid per visible schedule group,
 * with an optional all-day strip above the time slots and a vertical scroll bar for each of the
 * two areas. CheckDates builds the sorted _days list for day, work-week or full-week mode;
 * RefreshData then rebuilds the ruler and grids from it. Layout calls Calculate to size rows,
 * grids and scroll ranges, and LayoutChildren then places them. The overrides for keyboard moves
 * and drags keep appointment starts and ends inside the shown days and move appointments between
 * the all-day area and the time slots.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Framework;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.UI
{
	class DayView : SlotsView
	{
		#region private members

		/// <summary>
		/// Calculate uses this as the floor for the all-day area's needed height, not as the day
		/// header height; the measured header height goes into the separate _dayHeaderHeight field.
		/// </summary>
		internal static int DayHeaderHeight = 50;

		/// <summary>
		/// Chooses how CheckDates builds _days: consecutive days, a filtered work week, or a full
		/// seven-day week.
		/// </summary>
		private DayView.ViewType _weekView = DayView.ViewType.Day;
		private bool _showAllDayArea;
		private ScrollBarElement _allDayScroll;
		/// <summary>
		/// -1 means Calculate uses the height the grids need; any other value replaces it, and
		/// either is still capped at a third of the time area.
		/// </summary>
		private int _allDayAreaHeight = -1;

		#endregion

		#region ctors

		/// <summary>
		/// GoToDate with moveSelectionToDate false builds the date list around firstVisibleDate
		/// without moving the selection.
		/// </summary>
		internal DayView(ScheduleView owner, DayCollection days, DateTime firstVisibleDate, DayView.ViewType viewType)
			:base(owner, days)
		{
			_showAllDayArea = owner.ShowAllDayArea;
			_weekView = viewType;
			GoToDate(firstVisibleDate, false);
		}

		/// <summary>
		/// dates must hold at least one item because dates[0] is read. RefreshData(false) skips
		/// CheckDates, so the given dates are kept as they are and not regrouped.
		/// </summary>
		internal DayView(ScheduleView owner, DayCollection days, DateTime[] dates)
			:base(owner, days)
		{
			this.FillDays(dates);
			_showAllDayArea = owner.ShowAllDayArea;
			_weekView = DayView.ViewType.Day;
			this.FirstDate = dates[0];
			RefreshData(false);
		}

		#endregion

		#region public properties

		internal DayView.ViewType WeekView
		{
			get { return _weekView; }
			set
			{
				// Clearing _days defeats GoToDate's early return for week modes, so the date list
				// is always rebuilt for the new mode around Schedule.CurrentDate.
				if (_weekView != value)
				{
					_weekView = value;
					_days = null;
					GoToDate(Schedule.CurrentDate, false);
				}
			}
		}

		internal bool ShowAllDayArea
		{
			get { return _showAllDayArea; }
			set
			{
				if (_showAllDayArea != value)
				{
					_showAllDayArea = value;
					RefreshData(true);
				}
			}
		}

		/// <summary>
		/// In work-time-only mode the view ends at EndDayTime of its last date rather than at the
		/// base end time.
		/// </summary>
		protected override DateTime LastTime
		{
			get 
			{
				if (this.ShowWorkTimeOnly)
				{
					return this.LastDate.Add(_calendarInfo.EndDayTime);
				}
				return base.LastTime;
			}
		}

		#endregion

		#region protected

		/// <summary>
		/// Only appointments shorter than 24 hours are adjusted. A start later than the
		/// second-to-last ruler slot's time of day is pulled back to that slot on the same date.
		/// For example, with 30-minute slots whose second-to-last is 23:30, a start at 23:45
		/// becomes 23:30.
		/// </summary>
		protected override DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
		{
			if (appointment.Duration.TotalHours < 24)
			{
				TimeSpan origitalStart = proposedStart.TimeOfDay;
				DateTime lastValue = _ruler.Slots[_ruler.Slots.Count - 2];
				if (origitalStart > lastValue.TimeOfDay)
				{
					proposedStart = proposedStart.Date.Add(_ruler.Slots[_ruler.Slots.Count - 2].TimeOfDay);
				}
			}
			return base.GetAppElementStart(appointment, proposedStart);
		}

		/// <summary>
		/// For short appointments the end is cut back to the midnight after the start's date, then
		/// stretched to at least one TimeScale; with a 30-minute scale, 10:00–10:10 becomes
		/// 10:00–10:30. Longer appointments are capped at the day after LastDate (all-day ones only
		/// once they pass LastTime), and a capped value is returned without calling the base
		/// method.
		/// </summary>
		protected override DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			if (appointment.Duration.TotalHours < 24)
			{
				if (proposedEnd.Date != start.Date)
				{
					proposedEnd = start.Date.AddDays(1);
				}
				if (proposedEnd.Subtract(start) < _calendarInfo.TimeScale)
				{
					proposedEnd = start.Add(_calendarInfo.TimeScale);
				}
			}
			else
			{
				if (appointment.AllDayEvent && proposedEnd > this.LastTime)
				{
					return LastDate.AddDays(1);
				}
				if (!appointment.AllDayEvent)
				{
					if (proposedEnd > LastDate.AddDays(1))
					{
						return LastDate.AddDays(1);
					}
				}
			}
			return base.GetAppElementEnd(appointment, start, proposedEnd);
		}

		#endregion

		#region internal members

		internal override void UpdateFirstDate()
		{
			base.UpdateFirstDate();
			// Grid extras depend on the first date, so they are laid out again after it changes.
			foreach (DayGrid grid in Grids)
			{
				grid.LayoutExtras();
			}
		}

		internal override void ShowDates(DateTime[] dates)
		{
			// Forcing Day mode keeps CheckDates from turning the explicit dates into a week.
			_weekView = DayView.ViewType.Day;
			base.ShowDates(dates);
		}

		internal override void GoToDate(DateTime date, bool moveSelectionToDate)
		{
			// In week modes a date already on screen changes nothing, and moveSelectionToDate is
			// ignored as well.
			if (_days != null && this.WeekView != DayView.ViewType.Day && _days.Contains(date.Date))
			{
				return;
			}
			base.GoToDate(date, moveSelectionToDate);
		}

		/// <summary>
		/// Rebuilds _days, sorted ascending, from date. Week modes take seven days from the first
		/// weekday. Day mode with work time only keeps DayCount working days, moved by the distance
		/// from the current first day. Otherwise DayCount consecutive days are used, at least one.
		/// _days is replaced only when its count or first day changes, and FirstDate always follows
		/// _days[0].
		/// </summary>
		protected override void CheckDates(DateTime date)
		{
			// day
			date = date.Date;
			if (date > _calendarInfo.LastTime)
			{
				date = _calendarInfo.LastDate;
			}
			List<DateTime> days = new List<DateTime>();
			// The count is read before _days can be replaced.
			int dayCount = DayCount;
			if (this.WeekView != DayView.ViewType.Day)
			{
				date = _scheduleDays.GetFirstWeekDay(date);
				for (int i = 0; i < 7; i++)
				{
					days.Add(date.AddDays(i));
				}
				if (!_calendarInfo.NoWorkingDays && this.WeekView == DayView.ViewType.WorkWeek)
				{
					// filter days
					List<DateTime> tmpDays = new List<DateTime>(days);
					for (int i = 6; i >= 0; i--)
					{
						if (!_calendarInfo.IsWorkingDay(days[i]))
						{
							days.RemoveAt(i);
						}
					}

					// If every day of the week is a holiday, the week falls back to the weekdays
					// listed in WorkDays, ignoring holidays.
					if (days.Count == 0) // if all days are holidays
					{
						days = tmpDays;
						for (int i = 6; i >= 0; i--)
						{
							if (!_calendarInfo.WorkDays.Contains(days[i].DayOfWeek))
							{
								days.RemoveAt(i);
							}
						}
					}
				}
			}
			else if (ShowWorkTimeOnly && !_calendarInfo.NoWorkingDays && dayCount > 0)
			{
				int increment;
				TimeSpan span = date.Subtract(_days[0]);
				increment = (int)span.TotalDays;
				// Moving backward anchors on the last shown day and walks back from it. With _days
				// Mon–Fri and a date one week earlier, the increment is -7, the walk starts at the
				// previous Friday and collects Fri, Thu, … Mon; Sort then restores the order.
				date = (increment < 0 ? _days[dayCount - 1] : _days[0]).AddDays(increment);
				int incrementSign = increment < 0 ? -1 : 1;
				for (int i = 0; i < dayCount; i++)
				{
					while (!_calendarInfo.IsWorkingDay(date))
					{
						date = date.AddDays(incrementSign);
					}
					days.Add(date);
					date = date.AddDays(incrementSign);
				}
			}
			else
			{
				int dayLength = dayCount > 0 ? dayCount : 1;
				for (int j = 0; j < dayLength; j++)
				{
					days.Add(date.AddDays(j));
				}
			}
			days.Sort();
			// When dayCount is 0 the count test is already true, so _days[0] is not read.
			if (dayCount != days.Count || _days[0] != days[0])
			{
				_days = days;
			}
			this.FirstDate = _days[0];
		}

		internal override void RefreshData(bool full)
		{
			this.BeforeRefreshData();
			bool hadFocus = !Schedule.IsDesignMode && this.ContainsFocus;
			// Both scroll bars are created and subscribed only once, so they survive repeated
			// refreshes.
			if (_allDayScroll == null)
			{
				_allDayScroll = new ScrollBarElement(false);
				_allDayScroll.Width = SystemInformation.VerticalScrollBarWidth;
				this.Children.Add(_allDayScroll);
				_allDayScroll.ValueChanged += new EventHandler(_allDayScroll_ValueChanged);
			}
			if (_slotsScroll == null)
			{
				_slotsScroll = new ScrollBarElement(false);
				_slotsScroll.Width = SystemInformation.VerticalScrollBarWidth;
				this.Children.Add(_slotsScroll);
				_slotsScroll.ValueChanged += new EventHandler(_slotsScroll_ValueChanged);
			}
			this.ApplyScrollBarElementsStyles();
			ResetDefaultValues();
			if (full)
			{
				CheckDates(FirstDate);
			}
			// With no days, no ruler or grids are built; Layout later returns early because Grids
			// is empty.
			if (DayCount == 0)
			{
				return;
			}
			_ruler = TimeRulerBase.CreateRuler(this);
			this.Children.Add(_ruler);
			foreach (ScheduleGroupItem item in Schedule.VisibleGroupItems)
			{
				Grids.Add(new DayGrid(this, _days, _ruler, item));
			}
			
			// The now marker is created only when today is among the shown days.
			if (_days.Contains(DateTime.Today))
			{
				_ruler.CreateNow();
			}
			base.RefreshData(full);
			// Focus goes back to the grid of the selected group, but only if the view held focus
			// before the rebuild.
			if (hadFocus)
			{
				foreach (DayGrid grid in Grids)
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

		#region overrides
		/// <summary>
		/// Worked example: client height 600, header row 20 and day header 24 leave 556. An all-day
		/// need of 250 is capped to 185, leaving 371 for slots. With 25 slot boundaries (24 rows)
		/// the minimum slot is 15, so the row height is the larger of 15 and AppointmentMinHeight,
		/// and the slot area is at least 371 tall.
		/// </summary>
		private void Calculate(Graphics g)
		{
			if (DayCount == 0)
			{
				return;
			}

			int headerHeight = Grids[0].Rows[0].Height;

			Size size1 = new TextElement(Theme.DayViewDayName).Measure(g, "12D");
			Thickness padding1 = Theme.DayViewDayName.Padding;
			// The day header height is measured from sample text plus padding, so it follows the
			// theme font.
			_dayHeaderHeight = size1.Height + padding1.Height + 2;

			int allDayAreaHeightNeeded = 0;
			if (_showAllDayArea)
			{
				allDayAreaHeightNeeded = DayHeaderHeight;
				foreach (DayGrid grid in Grids)
				{
					int tmp = grid.CalculateAllDayAreaHeight(allDayAreaHeightNeeded);
					if (tmp > allDayAreaHeightNeeded)
					{
						allDayAreaHeightNeeded = tmp;
					}
				}
			}
			else
			{
				// Without the all-day strip the day header gets two extra pixels.
				_dayHeaderHeight += 2;
			}

			int allDayAreaHeight = _allDayAreaHeight == -1 ? allDayAreaHeightNeeded : _allDayAreaHeight;
			int timeHeight = this.Owner.ClientSize.Height - headerHeight - _dayHeaderHeight;
			if (allDayAreaHeight > timeHeight / 3)
			{
				allDayAreaHeight = timeHeight / 3;
			}
			timeHeight = timeHeight - allDayAreaHeight;
			_rowHeight = _ruler.AppointmentMinHeight;
			int count = _ruler.Slots.Count - 1;

			int minSlotHeight = timeHeight / count;
			if (_rowHeight < minSlotHeight)
			{
				_rowHeight = minSlotHeight;
			}
			int height = Math.Max(_rowHeight * count, timeHeight);
			if (_showAllDayArea)
			{
				_allDayScroll.Height = headerHeight + _dayHeaderHeight + allDayAreaHeight;
				// The all-day scroll range is the part of the all-day content that does not fit.
				_allDayScroll.Maximum = allDayAreaHeightNeeded - allDayAreaHeight;
				_allDayScroll.Enabled = _allDayScroll.Maximum > 0;
				_allDayScroll.SmallChange = _rowHeight;
				_slotsScroll.Height = this.Height - _allDayScroll.Height;
				_slotsScroll.Maximum = height - _slotsScroll.Height;
			}
			else
			{
				_allDayScroll.Height = 0;
				_slotsScroll.Height = this.Height;
				// Without the all-day area the day header scrolls with the slots, so its height is
				// added to the range.
				_slotsScroll.Maximum = height - _slotsScroll.Height + _dayHeaderHeight;
			}
			
			_slotsScroll.SmallChange = _rowHeight;
			_slotsScroll.Enabled = _slotsScroll.Maximum > 0;

			int delta = this.ChildSpacing;
			int remain = this.Owner.ClientSize.Width - _ruler.Width - _slotsScroll.Width;
			// Width is split evenly after the ruler and the scroll bar. For remain 701, spacing 2
			// and 3 grids: (703/3)-2 = 232; after two grids remain is 233, so the last grid takes
			// 233 and absorbs the rounding remainder.
			int width = (remain + delta) / Grids.Count - delta;
			if (width >0 && _rowHeight > 0)
			{
				foreach (DayGrid grid in Grids)
				{
					if (remain > width && remain - width < width)
					{
						width = remain;
					}
					if (grid.Width != width)
					{
						grid.SetColumnsWidth(width, -1, 0);
						grid.SetSlotsWidth(width);
					}
					remain -= (width + delta);
					grid.Rows[1].Height = _dayHeaderHeight;
					grid.SetAllDayHeight(allDayAreaHeight, allDayAreaHeightNeeded);
					grid.SetSlotsHeight(height);
				}
				// The ruler's first row covers header, day header and all-day area, which also
				// makes it the scroll origin.
				_ruler.Rows[0].Height = headerHeight + _dayHeaderHeight + allDayAreaHeight;
				_ruler.SetSlotsSize(height);
			}
		}

		#endregion

		#region UI calculation

		/// <summary>
		/// Moves one day back, snapping to the nearest shown day before the target. With _days Mon,
		/// Tue, Thu, a Thursday start first becomes Wednesday and then snaps to Tuesday. In
		/// work-time-only mode it keeps stepping back until it lands on a shown day; the start
		/// changes only if the result is shown.
		/// </summary>
		protected override void MoveLeft(Appointment app)
		{
			DateTime newStart = app.Start.AddDays(-1);

			for (int i = this.DayCount - 1; i >= 0; i--)
			{
				if (_days[i] <= newStart.Date)
				{
					if (_days[i] < newStart.Date)
					{
						int increment = (int)(_days[i] - newStart.Date).TotalDays;
						newStart = newStart.AddDays(increment);
					}

					if (ShowWorkTimeOnly)
					{
						if (_days.Contains(newStart.Date))
						{
							break;
						}
						else
						{
							newStart = newStart.AddDays(-1);
						}
					}
					else
					{
						break;
					}
				}
			}
			if (_days.Contains(newStart.Date))
			{
				app.Start = newStart;
			}
		}

		/// <summary>
		/// Mirror of MoveLeft: moves one day forward and snaps to the next shown day at or after
		/// the target.
		/// </summary>
		protected override void MoveRight(Appointment app)
		{
			DateTime newStart = app.Start.AddDays(1);

			for (int i = 0; i < this.DayCount; i++)
			{
				if (_days[i] >= newStart.Date)
				{
					if (_days[i] > newStart.Date)
					{
						int increment = (int)(_days[i] - newStart.Date).TotalDays;
						newStart = newStart.AddDays(increment);
					}

					if (ShowWorkTimeOnly)
					{
						if (_days.Contains(newStart.Date))
						{
							break;
						}
						else
						{
							newStart = newStart.AddDays(1);
						}
					}
					else
					{
						break;
					}
				}
			}
			if (_days.Contains(newStart.Date))
			{
				app.Start = newStart;
			}
		}

		protected override void MoveUp(Appointment app)
		{
			// All-day events move to the previous day; timed ones move one TimeScale earlier.
			// MoveDown leaves all-day events unchanged.
			if (app.AllDayEvent)
			{
				MoveLeft(app);
			}
			else
			{
                MoveAppointment(app, _calendarInfo.TimeScale.Negate());
			}
		}

		protected override void MoveDown(Appointment app)
		{
			if (!app.AllDayEvent)
			{
				MoveAppointment(app, _calendarInfo.TimeScale);
			}
		}

		/// <summary>
		/// The start is applied only if the shifted range still overlaps the ruler's time span on
		/// some shown day; a MaxTime at midnight counts as a full 24 hours. The first grid then
		/// scrolls to the new start.
		/// </summary>
		private void MoveAppointment(Appointment app, TimeSpan increment)
		{
			DateTime newStart = app.Start.Add(increment);
			DateTime newEnd = app.End.Add(increment);
			TimeSpan maxTime = _ruler.MaxTime.TimeOfDay;
			if (maxTime == TimeSpan.Zero)
			{
				maxTime = TimeSpan.FromDays(1);
			}
			// just to filter cases, when date is changing
			foreach (DateTime day in _days)
			{
				if (newStart >= day.Add(maxTime))
				{
					continue;
				}

				if (newEnd > day.Add(_ruler.MinTime.TimeOfDay))
				{
					app.Start = newStart;
					Grids[0].ScrollTimeIntoView(newStart);
					return;
				}
			}
		}

		protected override bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
		{
			// Keeps the start at least one TimeScale before the view's end.
			if (newStart >= LastTime)
			{
				newStart = LastTime.Add(_calendarInfo.TimeScale.Negate());
			}
            // A start dated one day after DateTime.MinValue keeps its time of day but takes its
            // date from the last accepted start (startBackup).
            if (newStart.Date == DateTime.MinValue.AddDays(1))
            {
                newStart = app.Appointment.startBackup.Date.Add(newStart.TimeOfDay);
            }

            // Runs after the base update and picks a branch by where the pointer is and which
            // element is dragged; it returns true when the base method reported a change or when
            // start, all-day state or duration changed.
            bool res = base.UpdateAppointment(app, point, newStart);
            Appointment appointment = app.Appointment;
            DateTime oldStart = appointment.Start;
            bool oldAllDay = appointment.AllDayEvent;
            TimeSpan oldDuration = appointment.Duration;
            TimeSpan lastAcceptedDuration = appointment.durationBackup;
            DateTime dragStart = appointment._dragStartValue;
            // When no drag start was recorded, the element's own start serves as the drag origin.
            if (dragStart == DateTime.MinValue)
            {
                dragStart = app.Start;
            }

            // Below the scroll origin is the time slot area, so the appointment becomes timed. One
            // that was a day or longer shrinks to one TimeScale at the pointer; otherwise it
            // shifts by the drag offset.
            if (point.Y > GetScrollOrigin().Y)
            {
                appointment.AllDayEvent = false;
                if (lastAcceptedDuration.TotalDays >= 1)
                {
                    appointment.Duration = _calendarInfo.TimeScale;
                    appointment.Start = newStart;
                }
                else
                {
                    appointment.Start = appointment.startBackup.Add(newStart.Subtract(dragStart));
                }
            }
            else if (app.First)
            {
                // A vertical element dragged into the shown all-day area becomes an all-day event
                // at the pointer's start; all-day events otherwise shift by whole days.
                if (!app.Horizontal && this._showAllDayArea)
                {
                    appointment.Start = newStart;
                    appointment.AllDayEvent = true;
                }
                else if (appointment.AllDayEvent)
                {
                    appointment.Start = appointment.startBackup.Date.Add(newStart.Subtract(dragStart.Date));
                }
                else
                {
                    appointment.Start = appointment.startBackup.Add(newStart.Subtract(dragStart));
                }
            }
            else
            {
                // A continuation element not in _appointments ends the drag while the left button
                // is held, raises the before-drop event with the owner of the grid under the
                // pointer, and reports no change.
                if ((Control.MouseButtons == MouseButtons.Left) && !_appointments.Contains(app))
                {
                    app.FinishDragging();
                    BaseObject owner = null;
                    BaseGrid grid = GetSelectedGrid(point);
                    if (grid != null)
                    {
                        owner = grid.Owner;
                    }
                    OnBeforeAppointmentDrop(app.Appointment, owner);
                    return false;
                }
                appointment.Start = appointment.startBackup.Date.Add(newStart.Subtract(dragStart.Date));
            }
            return res || (appointment.Start != oldStart || oldAllDay != appointment.AllDayEvent ||
                           oldDuration != appointment.Duration);
		}

		#endregion

		#region internal properties

		internal override void ApplyScrollBarElementsStyles()
		{
			base.ApplyScrollBarElementsStyles();
			Owner.ScrollBarElementStyles.ApplyScrollBarElementStyles(_allDayScroll, true);
		}

		#endregion

		#region protected overrides

		/// <summary>
		/// Children with AutoSize are laid out first so their sizes are known. In right-to-left
		/// mode the scroll bars go on the left and the ruler on the right; otherwise the order is
		/// reversed. After placement, grid extras, the ruler and appointment positions are
		/// refreshed before the dirty elements are laid out.
		/// </summary>
		protected override void LayoutChildren(Graphics g)
		{
			Rectangle bounds = ContentBounds;
			Point location = bounds.Location;
			int childSpacing = this.ChildSpacing;
			foreach (Element element in this.Children)
			{
				if (element.AutoSize)
				{
					element.SetFlags(Element.ElementFlags.Dirty, true);
					element.Layout(g);
				}
			}
			if (this.RightToLeft)
			{
				_allDayScroll.Location = location;
				_slotsScroll.Location = new Point(location.X, location.Y + _allDayScroll.Height);
				location.Offset(_allDayScroll.Width, 0);
				foreach (DayGrid grid in Grids)
				{
					grid.Location = location;
					if (grid.Width > 0)
					{
						location.Offset(grid.Width + childSpacing, 0);
					}
				}
				// Removes the spacing added after the last grid.
				location.Offset(-childSpacing, 0);
				_ruler.Location = location;
			}
			else
			{
				_ruler.Location = location;
				if (_ruler.Width > 0)
				{
					location.Offset(_ruler.Width, 0);
				}
				foreach (DayGrid grid in Grids)
				{
					grid.Location = location;
					if (grid.Width > 0)
					{
						location.Offset(grid.Width + childSpacing, 0);
					}
				}
				location.Offset(-childSpacing, 0);
				_allDayScroll.Location = location;
				_slotsScroll.Location = new Point(location.X, location.Y + _allDayScroll.Height);
			}
		
			((VerticalRuler)_ruler).SetNowPosition(_ruler.Left);

			foreach (DayGrid grid in Grids)
			{
				grid.LayoutExtras();
			}

			_ruler.Refresh();
			foreach (DayGrid grid in Grids)
			{
				grid.PositionAppointments();
			}
			if (_ruler.IsDirty)
			{
				_ruler.Layout(g);
			}
			foreach (DayGrid grid in Grids)
			{
				if (grid.IsDirty)
				{
					grid.Layout(g);
					grid.SetScrollPosition(ScrollPosition);
				}
			}
			foreach (Element element in this.Children)
			{
				if (element.IsDirty)
				{
					element.Layout(g);
				}
			}
			HandleInitialScrolling();
		}

		public override void Layout(Graphics g)
		{
			// Grids stay empty when there are no days, so nothing is laid out.
			if (Grids.Count == 0)
			{
				return;
			}
			if (this.Size != this.Owner.ClientSize)
			{
				SizeToContent(g, false, this.Owner.ClientSize);
			}
			LayoutCommonParts(g); 
			// Calculate runs before base.Layout, so sizes and scroll ranges are set before the
			// base layout runs.
			Calculate(g);
			base.Layout(g);
		}

		#endregion

		#region public overrides

		/// <summary>
		/// The time slot area begins below the ruler's first row, whose height Calculate sets.
		/// </summary>
		public override Point GetScrollOrigin()
		{
			return new Point(0, _ruler.Rows[0].Height);
		}

		/// <summary>
		/// The scroll value is negated, so an offset of 30 scrolled down reads as -30.
		/// </summary>
		public int AllDayScrollPosition
		{
			get { return -_allDayScroll.Value; }
			set { _allDayScroll.Value = -value; }
		}

		#endregion

		#region event handlers

		/// <summary>
		/// Every grid gets the same all-day offset, keeping the columns aligned.
		/// </summary>
		private void _allDayScroll_ValueChanged(object sender, EventArgs e)
		{
			Point point = new Point(0, this.AllDayScrollPosition);
			foreach (DayGrid grid in Grids)
			{
				grid.SetAllDayScrollPosition(point);
			}
		}

		/// <summary>
		/// Grids and ruler get the same offset so times stay level with their slots.
		/// </summary>
		private void _slotsScroll_ValueChanged(object sender, EventArgs e)
		{
			Point point = new Point(0, this.ScrollPosition);
			foreach (DayGrid grid in Grids)
			{
				grid.SetSlotsScrollPosition(point);
			}
			_ruler.SetSlotsScrollPosition(point);
		}

		/// <summary>
		/// Scrolls automatically while dragging. With a rectangle at Y=100 and Bottom=500 and
		/// _appHeight 20, a pointer at 490 moves the rectangle to 120, giving an offset of -20. A
		/// pointer above the top jumps the rectangle to it, and one within 20 of the top moves it
		/// up by 20.
		/// </summary>
		internal override bool UpdateScrollPosition(MouseEventArgs e)
		{
			Rectangle oldRect = Owner.ScrollableRectangle;
			Rectangle newRect = oldRect;
			int y = _appHeight;
			if (e.Y >= newRect.Bottom - y)
			{
				newRect.Y += y;
			}
			if (e.Y < newRect.Y)
			{
				newRect.Y = e.Y;
			}
			else if (e.Y <= newRect.Y + y)
			{
				newRect.Y -= y;
			}
			if (newRect != oldRect)
			{
				int offset = oldRect.Y - newRect.Y;
				if (offset != 0)
				{
					this.ScrollPosition = this.ScrollPosition + offset;
					this.UpdateFirstDate();
					return true;
				}
			}
			return false;
		}

		#endregion //event handlers

		#region private methods

		internal override void ScrollAppointmentIntoView(Appointment app)
		{
			// An all-day or multi-day appointment is scrolled only when the all-day scroll bar is
			// visible, using the grid that holds its first element; timed appointments scroll the
			// first grid to their start.
			if (app.IsAllDayOrMultiDay)
			{
				var element = this._allDayScroll;
				if(element.Visible)
				{
					var list = this[app];
					if(list.Count > 0)
					{
						var grid = list[0].GetParentOfType(typeof(DayGrid)) as DayGrid;
						if(grid != null)
						{
							grid.ScrollAppointmentIntoView(list[0]);
						}
					}
				}
			}
			else
			{
				Grids[0].ScrollTimeIntoView(app.Start);
			}
		}

		#endregion //private methods

		#region nested types
		internal enum ViewType
		{
			Day,
			WorkWeek,
			FullWeek,
		}

		#endregion //nested types
	}
}
