/*
 * Builds and drives a multi-day time grid: a header row of day names, an all-day strip of per-day
 * elements that hold horizontal appointments, and a scrolling grid of time slots with one row per
 * ruler slot and one column per day that holds vertical appointments. The constructor creates the
 * styled slots, registers them by start time in the visible-slot and visible-day lists, and
 * restores the schedule's selection onto them. PositionAppointments moves each appointment element
 * into the top or main host, lays it out from the elements it covers, then marks slot status from
 * busy all-day items. Keyboard and mouse handlers change the schedule's selected interval and then
 * re-apply it to slots or day elements. Moves past the shown days go through EnsureScrollWeek,
 * which may navigate the owner to another range.
 */
using C1.Framework;
using C1.MisaVia;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.MisaVia.UI
{
	// allows to display the day
	internal class DayGrid : SlotsGrid
	{
		// it is 4 rows:
		// - day names
		// - all day apps
		// - app panel
		// - time slots + apps (in virtual mode app and time slots are handled separately)

		// it is 3 columns * number of days:
		// - time ruler
		// - time slots on the left
		// - time slots and apps
		// - time slots on the right

		// fields and properties

		#region Styles
		private void EnsureStyles()
		{
			// Top slot styles are copies of the palette slot styles whose bottom edge becomes the
			// light hour border when one is set; they are used for slots that do not end on a full
			// hour. The selected variants are clones whose back color is the palette's
			// selected-slot color, or the selected month day header color when that is empty.
			TopWorkSlot = _palette.WorkSlot.Clone();
			var border = _palette.WorkHourLightBorder;
			if (!_palette.WorkHourLightBorder.IsEmpty)
				TopWorkSlot.BorderEdges.Bottom = _palette.WorkHourLightBorder;
			TopFreeSlot = _palette.FreeSlot.Clone();
			border = _palette.FreeHourLightBorder;
			if (!_palette.FreeHourLightBorder.IsEmpty)
				TopFreeSlot.BorderEdges.Bottom = _palette.FreeHourLightBorder;
			WorkSlotSelected = _palette.WorkSlot.Clone();
			FreeSlotSelected = _palette.FreeSlot.Clone();
			// Cloned after the bottom edge is changed, so selected top slots keep the light hour
			// divider.
			TopFreeSlotSelected = TopFreeSlot.Clone();
			TopWorkSlotSelected = TopWorkSlot.Clone();
			Color selectedColor = TopFreeSlotSelected.BackColor = FreeSlotSelected.BackColor = 
				(TopWorkSlotSelected.BackColor = WorkSlotSelected.BackColor = 
				 _palette.SelectedSlot == Color.Empty ? _palette.MonthDayHeaderSelected.BackColor : _palette.SelectedSlot);
		}

		private Style _dayViewHeaderToday;
		/// <summary>
		/// Built on first read and cached, so ShowTodayBorder is read only once. The left and right
		/// edges come from today's border, while the header keeps its own top and bottom.
		/// </summary>
		internal Style DayViewHeaderToday
		{
			get
			{
				if (_dayViewHeaderToday == null)
				{
					_dayViewHeaderToday = _palette.DayViewHeader.Clone();
					if (_theme.ShowTodayBorder)
					{
						Thickness todayBorder = _theme.Today.Border;
						_dayViewHeaderToday.Border = new Thickness(todayBorder.Left, _dayViewHeaderToday.Border.Top, todayBorder.Right,
							_dayViewHeaderToday.Border.Bottom);
						_dayViewHeaderToday.BorderColor = _theme.Today.BorderColor;
					}
				}
				return _dayViewHeaderToday;
			}
		}

		private Style _dayViewHeaderTodaySelected;
		/// <summary>
		/// Takes its border from DayViewHeaderToday, so the selected and unselected today headers
		/// have the same edges.
		/// </summary>
		internal Style DayViewHeaderTodaySelected
		{
			get
			{
				if (_dayViewHeaderTodaySelected == null)
				{
					_dayViewHeaderTodaySelected = _palette.DayViewHeaderSelected.Clone();
					if (_theme.ShowTodayBorder)
					{
						_dayViewHeaderTodaySelected.Border = DayViewHeaderToday.Border;
						_dayViewHeaderTodaySelected.BorderColor = _theme.Today.BorderColor;
					}
				}
				return _dayViewHeaderTodaySelected;
			}
		}

		private Style _dayViewDayNameToday;
		/// <summary>
		/// Starts from the today header style but takes format, alignment and the top and bottom
		/// border and padding from the day name style. Left and right stay as they were. The hot
		/// state gets the same values, so hovering does not change the layout.
		/// </summary>
		internal Style DayViewDayNameToday
		{
			get
			{
				if (_dayViewDayNameToday == null)
				{
					_dayViewDayNameToday = _palette.TodayHeader.Clone();
					_dayViewDayNameToday.Format = _palette.DayViewDayName.Format;
					Thickness dayNamePadding = _theme.DayViewDayName.Padding;
					Thickness dayNameBorder = _theme.DayViewDayName.Border;
					_dayViewDayNameToday.Border = new Thickness(_dayViewDayNameToday.Border.Left, dayNameBorder.Top, _dayViewDayNameToday.Border.Right,
						dayNameBorder.Bottom);
					_dayViewDayNameToday.Padding = new Thickness(_dayViewDayNameToday.Padding.Left, dayNamePadding.Top, _dayViewDayNameToday.Padding.Right,
						dayNamePadding.Bottom);
					_dayViewDayNameToday.HorizontalAlignment = _palette.DayViewDayName.HorizontalAlignment;
					if (_dayViewDayNameToday.Hot != null)
					{
						_dayViewDayNameToday.Hot.Border = _dayViewDayNameToday.Border;
						_dayViewDayNameToday.Hot.Padding = _dayViewDayNameToday.Padding;
						_dayViewDayNameToday.Hot.Format = _dayViewDayNameToday.Format;
						_dayViewDayNameToday.Hot.HorizontalAlignment = _dayViewDayNameToday.HorizontalAlignment;
					}
				}
				return _dayViewDayNameToday;
			}
		}

		/// <summary>
		/// Works on a clone, so the palette or base style passed in is not changed. Only the left
		/// and right edges change: a style border of (0,1,0,1) with a today border of (2,x,2,x)
		/// gives (2,1,2,1).
		/// </summary>
		private Style SetShowTodayBorder(Style style)
		{
			Thickness todayBorder = _theme.Today.Border;
			Style styleToday = style.Clone();
			styleToday.Border = new Thickness(todayBorder.Left, styleToday.Border.Top, todayBorder.Right,
				styleToday.Border.Bottom);
			styleToday.BorderColor = _palette.GetTodayColor();
			return styleToday;
		}

		/// <summary>
		/// Unlike the cached header styles, these today slot properties build a new clone on every
		/// read while ShowTodayBorder is on. The constructor reads each one once per today column.
		/// </summary>
		internal Style WorkSlotToday
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(_palette.WorkSlot) : _palette.WorkSlot;
			}
		}

		internal Style FreeSlotToday
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(_palette.FreeSlot) : _palette.FreeSlot;
			}
		}

		internal Style TopWorkSlotToday
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(TopWorkSlot) : TopWorkSlot;
			}
		}

		internal Style TopFreeSlotToday
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(TopFreeSlot) : TopFreeSlot;
			}
		}

		internal Style WorkSlotTodaySelected
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(WorkSlotSelected) : WorkSlotSelected;
			}
		}

		internal Style FreeSlotTodaySelected
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(FreeSlotSelected) : FreeSlotSelected;
			}
		}

		internal Style TopWorkSlotTodaySelected
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(TopWorkSlotSelected) : TopWorkSlotSelected;
			}
		}

		internal Style TopFreeSlotTodaySelected
		{
			get
			{
				return _theme.ShowTodayBorder ? SetShowTodayBorder(TopFreeSlotSelected) : TopFreeSlotSelected;
			}
		}

		// top slots style - added for backward compatibility
		internal Style TopWorkSlot { get; set; }
		internal Style TopFreeSlot { get; set; }
		internal Style WorkSlotSelected { get; set; }
		internal Style FreeSlotSelected { get; set; }
		internal Style TopWorkSlotSelected { get; set; }
		internal Style TopFreeSlotSelected { get; set; }

		#endregion

		private bool _showAllDayArea = true; // indicates whether to display the AllDayArea

		/// <summary>
		/// The base grid gets 4 rows and 3 columns. Day names go in cell (1,1), the all-day scroll
		/// panel in (2,1), and the time slot scroll panel in (3,1).
		/// </summary>
		internal DayGrid(DayView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup)
			: base(owner, days, ruler, ownerGroup, 4, 3)
		{
			EnsureStyles();

			// Read once here, so this grid keeps the value it was built with.
			_showAllDayArea = owner.ShowAllDayArea;

			Style timeAreaStyle = new Style();
			timeAreaStyle.Border = new Thickness(1, 0, 1, 0);
			timeAreaStyle.BorderColor = Color.Black;
			timeAreaStyle.HorizontalAlignment = Alignment.Center;
			Status status = _schedule.DataStorage.StatusStorage.Statuses[StatusTypeEnum.Free];
			timeAreaStyle.BackColor = status == null ? Color.White : status.Brush.BackColor;

			_dayTitleTime = new List<BasePanel>();
			_daysCount = days.Count;
			_topDayTitles = new UniformGrid(1, _daysCount);
			this[1, 1].Element = _topDayTitles;

			_topSlotsPanel = new ScrollablePanel();
			_topSlotsPanel.ScrollPositionChanged += new EventHandler(allDayPanel_ScrollPositionChanged);
			this[2, 1].Element = _topSlotsPanel;
			_topDays = new UniformGrid(1, _daysCount);

			// _visibleDays is assigned only when the all-day area is shown. PositionAppointments
			// checks it for null before laying out the top row.
			if (_showAllDayArea)
				_visibleDays = new SortedList<DateTime, CoveredElement>();
			_appHostTop = new AppHost(_visibleDays, _appointments);
			_appHostTop.Children.Add(_topDays);
			_topSlotsPanel.ContentElement = _appHostTop;

			_slotsPanel.ScrollPositionChanged += new EventHandler(slotsPanel_ScrollPositionChanged);
			this[3, 1].Element = _slotsPanel;
			// The ruler holds slot boundaries, so n entries give n-1 rows. For example, 0:00 to
			// 24:00 at 30 minutes is 49 entries and 48 rows.
			_slotsGrid = new UniformGrid(ruler.Slots.Count - 1, _daysCount);
			_appHost = new AppHost(_visibleSlots, _appointments);
			_appHost.Children.Add(_slotsGrid);
			_slotsPanel.ContentElement = _appHost;

			// create UI elements
			for (int i = 0; i < _daysCount; i++)
			{
				DateTime day = days[i].Date;
				Style workSlot;
				Style freeSlot;
				Style topWorkSlot;
				Style topFreeSlot;
				Style workSlotSelected;
				Style freeSlotSelected;
				Style topWorkSlotSelected;
				Style topFreeSlotSelected;
				Style dayNameStyle;
				Style headerStyle;
				Style headerSelectedStyle;
				// Only the date part is compared with DateTime.Today, and only when the grid is
				// built.
				if (day == DateTime.Today)
				{
					workSlot = WorkSlotToday;
					freeSlot = FreeSlotToday;
					topWorkSlot = TopWorkSlotToday;
					topFreeSlot = TopFreeSlotToday;
					workSlotSelected = WorkSlotTodaySelected;
					freeSlotSelected = FreeSlotTodaySelected;
					topWorkSlotSelected = TopWorkSlotTodaySelected;
					topFreeSlotSelected = TopFreeSlotTodaySelected;
					dayNameStyle = DayViewDayNameToday;
					headerStyle = DayViewHeaderToday;
					headerSelectedStyle = DayViewHeaderTodaySelected;
				}
				else
				{
					workSlot = _palette.WorkSlot;
					freeSlot = _palette.FreeSlot;
					topWorkSlot = TopWorkSlot;
					topFreeSlot = TopFreeSlot;
					workSlotSelected = WorkSlotSelected;
					freeSlotSelected = FreeSlotSelected;
					topWorkSlotSelected = TopWorkSlotSelected;
					topFreeSlotSelected = TopFreeSlotSelected;
					dayNameStyle = _palette.DayViewDayName;
					headerStyle = _palette.DayViewHeader;
					headerSelectedStyle = _palette.DayViewHeaderSelected;
				}
				DayTitle dayName = new DayTitle(dayNameStyle, dayNameStyle, day, _ci.CultureInfo);
				_topDayTitles[0, i].Element = dayName;

				// A day element is created for every day, but it is placed in the grid and in
				// _visibleDays only when the all-day area is shown.
				DayElement dayTitle = DayElement.CreateDayElement(_owner, ScheduleGroup, headerStyle, headerSelectedStyle, day, _highlightStatus, false);
				for (int j = 0; j < _slotsGrid.Rows.Count; j++)
				{
					// get slot start & end time
					TimeSpan time = _ruler.Slots[j].TimeOfDay;
					DateTime start = day.Add(time);
					DateTime end = start.Add(TimeScale);

					// is work time?
					BeforeTimeFormatEventArgs args = new BeforeTimeFormatEventArgs(ScheduleGroup, start, TimeScale,
						_ci.IsWorkingDay(start) && _ci.IsWorkingInterval(start, end));
					_schedule.OnBeforeTimeFormat(args);

					TimeSlot slot;
					if (args.WorkTime)
					{
						// A slot ending on the hour uses the regular style, and any other slot
						// uses the top style with the light bottom border. With a 30-minute scale,
						// 9:00 ends at 9:30 and gets the top style, while 9:30 ends at 10:00 and
						// gets the regular one.
						if ((end.TimeOfDay.Minutes % 60) == 0)
							// full hour
							slot = TimeSlot.CreateTimeSlot(args.Background, workSlot, workSlotSelected, start, TimeScale);
						else
							// half hour
							slot = TimeSlot.CreateTimeSlot(args.Background, topWorkSlot, topWorkSlotSelected, start, TimeScale);
					}
					else
					{
						if ((end.TimeOfDay.Minutes % 60) == 0)
							// full hour
							slot = TimeSlot.CreateTimeSlot(args.Background, freeSlot, freeSlotSelected, start, TimeScale);
						else
							// half hour
							slot = TimeSlot.CreateTimeSlot(args.Background, topFreeSlot, topFreeSlotSelected, start, TimeScale);
					}
					// Each slot is also keyed by its start time in _visibleSlots, which
					// CollectCoverElements uses to find the slots an appointment covers.
					_slotsGrid[j, i].Element = slot;

					// put new slot in visibleSlots
					_visibleSlots.Add(start, slot);
				}

				if (_showAllDayArea)
				{
					_topDays[0, i].Element = dayTitle;
					_visibleDays.Add(day, dayTitle);
				}
			}

			// configure selected slot
			DateTime selectionStart = _schedule.CurrentDate;
			DateTime selectionEnd = _schedule.SelectionEnd;
			// If the current date is not among the shown days, the selection moves to the same
			// offset from the week's first day inside the shown range, or to the first shown day
			// if that falls outside, keeping the time of day. Example: Wednesday 10:00 of another
			// week with this week's Monday to Friday shown and Monday as first week day gives
			// offset 2 and this Wednesday 10:00. An end at midnight becomes the next day's
			// midnight, so an all-day selection stays a full day.
			if (selectionStart.Date < _days[0] || selectionStart.Date > _days[_days.Count - 1])
			{
				int dayOffset = (int)selectionStart.Subtract(_owner._scheduleDays.GetFirstWeekDay(selectionStart)).TotalDays;
				DateTime newDay = _owner._scheduleDays.GetFirstWeekDay(_days[0]).AddDays(dayOffset);
				if (newDay < _days[0] || newDay > _days[_days.Count - 1])
					newDay = _days[0];
				selectionStart = newDay.Add(selectionStart.TimeOfDay);
				selectionEnd = selectionEnd.TimeOfDay.Ticks == 0 ? newDay.AddDays(1) : newDay.Add(selectionEnd.TimeOfDay);
			}
			_schedule.UpdateSelectedInterval(selectionStart, selectionEnd);

			if (_schedule.SelectedGroupItem == null)
			{
				ScheduleGroup.IsSelected = true;	// rather set directly, not thru schedule, to avoid loop
			}
			// A selection whose start and end are both at midnight is treated as all-day and marks
			// the top day elements; any other selection marks slots.
			if (ScheduleGroup.IsSelected)
			{
				if ((selectionStart.Date == selectionStart) && (selectionEnd.Date == selectionEnd))
					SetAllDaySlotSelected(true);
				else
					SelectSlots();
			}

			// Added to the owner before CreateExtras runs.
			_owner.Children.Add(this);
			CreateExtras();
		}

		// marks the time slots of the day covered by busy all day appointments
		private void SetSlotsStatus(int column)
		{
			// Walks the busy appointments of the column's day element in order, keeping start and
			// end as time-of-day cursors. Each appointment marks slots from the later of the
			// cursor and its own start up to its end, clipped at the last ruler boundary.
			// slotIndex only moves forward, so the marks come out as one sweep down the column.
			if (!_highlightStatus)
				return;

			ClearSlotsStatus(column);
			DayElement dayElement = (DayElement)_topDays[0, column].Element;
			if (dayElement == null || dayElement.Status == null || dayElement.Status.StatusType == StatusTypeEnum.Free)
				return;

			List<DateTime> slots = _ruler.Slots;
			DateTime firstDay = slots[0].Date;
			TimeSpan end = slots[0].TimeOfDay;
			TimeSpan start = end;
			TimeSpan maxTime = slots[slots.Count - 1] - firstDay;
			// A ruler ending at the next midnight gives 24:00. It is cut by one millisecond so it
			// compares with times of day, and the last boundary stops the marking loop.
			if (maxTime == TimeSpan.FromDays(1))
				maxTime = maxTime.Add(TimeSpan.FromMilliseconds(-1));

			int slotIndex = 0;
			foreach (AppElement appEl in dayElement.Appointments)
			{
				Appointment app = appEl.Appointment;
				Status status = app.BusyStatus;
				if (status != null && status.StatusType != StatusTypeEnum.Free)
				{
					// An appointment starting after the cursor moves start to its time of day.
					// Otherwise marking continues from the previous end.
					if (app.Start >= _days[column].Add(start))
						start = app.Start.TimeOfDay;
					if (app.End >= _days[column].Add(end))
					{
						// An end at or past the last boundary is clipped to maxTime, and then the
						// check at the end of the loop stops the walk.
						end = app.End >= _days[column].Add(maxTime) ? maxTime : app.End.TimeOfDay;
						while (slots[slotIndex] - firstDay < start)
							slotIndex++;
						while (slots[slotIndex] - firstDay < end)
						{
							((TimeSlot)_slotsGrid[slotIndex, column].Element).SetStatus(status);
							slotIndex++;
						}
					}
					start = end;
					if (end == maxTime)
						return;
				}
			}
		}

		// removes status marks from the time slots of the day
		private void ClearSlotsStatus(int column)
		{
			// Every slot in the column is reset, so SetSlotsStatus can re-mark from scratch.
			if (!_highlightStatus)
				return;

			for (int i = 0; i < _slotsGrid.Rows.Count; i++)
			{
				TimeSlot slot = (TimeSlot)_slotsGrid[i, column].Element;
				if (slot != null)
					slot.SetStatus(null);
			}
		}

		// positions appointments in the all day area
		private void PositionAppointmentsHorizontalAllDay(Dictionary<Appointment, CoveredElementsList> coveredElements)
		{
			// A zero height means the grid has not been laid out, so no positions are computed
			// from empty cells.
			if (Bounds.Height == 0)
				return;

			bool rightToLeft = RightToLeft;
			for (int i = 0; i < _appointments.Count; i++)
			{
				AppElement appEl = _appointments[i];
				Appointment app = appEl.Appointment;
				if (!coveredElements.ContainsKey(app))
					continue;

				CoveredElement first = null;
				CoveredElement last = null;
				CoveredElementsList covered = coveredElements[app];
				// Only the first contiguous run of covering elements counts; the scan stops at the
				// first gap after a match.
				foreach (CoveredElement element in covered)
				{
					if (element.Contains(appEl))
					{
						if (first == null)
							first = element;
						last = element;
					}
					else if (first != null)
						break;
				}
				if (first == null)
					continue;

				// Columns are mirrored in right-to-left layout, so the first and last elements
				// swap to keep left below right.
				if (rightToLeft)
				{
					CoveredElement temp = first;
					first = last;
					last = temp;
				}
				int left = first.Left;
				int right = last.Left + last.Width;
				appEl.Left = left;
				appEl.Width = right - left;
				int appHeight = _owner._appHeight;
				// Stacked by lane: LineNumber times the owner's appointment height.
				appEl.Top = appHeight * appEl.LineNumber;
				appEl.Height = appHeight;
				appEl.SetDirty(true);

				// The content needs lanes times height plus 10 px, for example 3 lanes of 20 px
				// need 70. The all-day area grows when that exceeds the current host height.
				int contentHeight = covered.TotalLanes * appHeight + 10;
				if (contentHeight > _appHostTop.Height)
					SetAllDayHeight(Rows[2].Height, contentHeight);
			}
		}

		// positions appointments over the time slots
		private void PositionAppointmentsHorizontal(Dictionary<Appointment, CoveredElementsList> coveredElements)
		{
			if (Bounds.Height == 0)
				return;

			// The loop keeps the width of the first slot enumerated and uses it as the column
			// width for every appointment.
			int slotWidth = 0;
			foreach (TimeSlot slot in _visibleSlots.Values)
			{
				if (slotWidth == 0)
					slotWidth = slot.Width;
			}
			// A margin is kept free in each column, larger for wider slots. For example, 50 px
			// gives margin 10 and 40 px for appointments, 30 px gives 6, 15 px gives 2, and 10 px
			// or less gives none.
			int margin = 0;
			if (slotWidth > 40)
				margin = 10;
			else if (slotWidth > 25)
				margin = 6;
			else if (slotWidth > 10)
				margin = 2;
			slotWidth -= margin;
			double scaleMinutes = TimeScale.TotalMinutes;
			bool rightToLeft = RightToLeft;

			foreach (AppElement appEl in _appointments)
			{
				Appointment app = appEl.Appointment;
				if (!coveredElements.ContainsKey(app))
					continue;

				TimeSlot first = null;
				TimeSlot last = null;
				CoveredElementsList covered = coveredElements[app];
				foreach (TimeSlot slot in covered)
				{
					if (slot.Contains(appEl))
					{
						if (first == null)
							first = slot;
						last = slot;
					}
					else if (first != null)
						break;
				}
				if (first == null)
					continue;

				// Top and bottom come from the slots' parent cells. A start inside the first slot
				// adds a proportional offset: with 40 px, 30-minute slots, a 9:15 start in the
				// 9:00 slot adds 20 px.
				int top = first.Parent.Top;
				int bottom = last.Parent.Top + last.Parent.Height;
				appEl.Top = top;
				if (app.Start > first.Start)
					appEl.Top += (int)(first.Height * (app.Start.TimeOfDay.TotalMinutes - first.Start.TimeOfDay.TotalMinutes) / scaleMinutes);
				// An end inside the last slot gives a proportional height. For example, ending at
				// 10:10 in a 40 px 10:00 slot adds 13 px below that slot's top.
				if (app.End >= last.End)
					appEl.Height = bottom - appEl.Top;
				else
					appEl.Height = last.Parent.Top - appEl.Top +
						(int)(last.Height * (app.End.TimeOfDay.TotalMinutes - last.Start.TimeOfDay.TotalMinutes) / scaleMinutes);
				// Short appointments are raised to the ruler minimum, then moved up if that would
				// run past the host's bottom.
				if (appEl.Height < _ruler.AppointmentMinHeight)
				{
					appEl.Height = _ruler.AppointmentMinHeight;
					if (appEl.Top + appEl.Height > _appHost.Bounds.Height)
						appEl.Top = _appHost.Bounds.Height - appEl.Height;
				}

				// Integer division into lanes: 90 px over 4 lanes is 22 px each, and lane 2 starts
				// 44 px in. In right-to-left layout everything shifts right by the margin, so the
				// free margin ends up on the left.
				int width = slotWidth / covered.TotalLanes;
				appEl.Left = first.Left + width * appEl.LineNumber;
				if (rightToLeft)
					appEl.Left += margin;
				appEl.Width = width;
				appEl.SetDirty(true);
			}
		}

		internal override void ClearSlotsAndAppHost(bool allChildren)
		{
			// After the base clear, the status marks of every day column are removed too.
			base.ClearSlotsAndAppHost(allChildren);
			// clear status
			for (int i = 0; i < _daysCount; i++)
				ClearSlotsStatus(i);
		}

		// select next time-slot
		// dateTime.TimeOfDay is the time part to select
		// dateTime.Date is a new column of day grid
		internal override void Select(DateTime dateTime, bool next)
		{
			// A false result means the date is outside the visible range or the owner was sent to
			// another range, so nothing is selected here.
			if (!EnsureScrollWeek(dateTime))
				return;

			dateTime = CheckForScrollWeek(dateTime, next);
			// With no slots selected and a midnight time, the move stays in the all-day area and
			// selects the whole day.
			if (_selection.Count == 0 && dateTime == dateTime.Date)
			{
				_schedule.UpdateSelectedInterval(dateTime, dateTime.AddDays(1));
				SetAllDaySlotSelected(true);
				return;
			}

			// out with old selection
			SetAllDaySlotSelected(false);
			_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
			ClearSelectedSlots();

			// in with new selection
			SelectSlots();
		}

		// begins mouse selection
		internal override void StartMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;

			bool isAllDaySlot = coveredElement is DayElement;
			// we cannot simultaneously select all day and time ranges

			bool wasSelection = _selection.Count > 0;
			DateTime start = coveredElement.Start;
			DateTime end = coveredElement.End;
			if (end <= _ci.FirstDate || start >= _ci.LastTime)
				return; // the selection is not intersected with visible area

			ClearSelectedSlots();

			// where is SelectionEnd?
			if (Control.ModifierKeys == Keys.Shift &&
				((!wasSelection && isAllDaySlot) || (wasSelection && !isAllDaySlot)))
			{
				if (start >= _schedule.CurrentDate)
				{
					_schedule.SelectionEnd = end;
				}
				else
				{
					_schedule.SelectionEnd = start;
				}
			}
			else
			{
				// where is SelectionStart?
				if (button == MouseButtons.Left)
				{
					_schedule.UpdateSelectedInterval(start, end);
				}
				else if (button == MouseButtons.Right)
				{
					// A right click keeps the existing selection when it lands inside it, except
					// for a slot click while no slots are selected.
					if (!_schedule.SelectedInterval.Contains(start) || 
						(!wasSelection && !isAllDaySlot))
					{
						_schedule.UpdateSelectedInterval(start, end);
					}
				}
			}

			// update selected slots
			SetAllDaySlotSelected(isAllDaySlot);
			if (!isAllDaySlot)
				SelectSlots();
		}

		// continues mouse selection
		internal override void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;

			bool isAllDaySlot = coveredElement is DayElement;

			DateTime start = coveredElement.Start;
			DateTime end = coveredElement.End;
			if (end <= _ci.FirstDate || start >= _ci.LastTime)
				return; // the selection is not intersected with visible area

			// While dragging, the selection is always extended from CurrentDate to the element
			// under the mouse.
			ClearSelectedSlots();

			// where is SelectionEnd?
			if (start >= _schedule.CurrentDate)
			{
				_schedule.SelectionEnd = end;
			}
			else
			{
				_schedule.SelectionEnd = start;
			}

			// update selected slots
			SetAllDaySlotSelected(isAllDaySlot);
			if (!isAllDaySlot)
				SelectSlots();
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			TimeSpan interval = TimeSpan.FromTicks(0);
			DateTime curDate = _schedule.CurrentDate;
			TimeSpan curTime = curDate.TimeOfDay;

			// Each key gives an interval. Left and Right move a day, mirrored in right-to-left. Up
			// and Down move one scale step. Page keys move up to a screenful. End, Home and other
			// keys return without marking the event handled.
			switch (e.KeyCode)
			{
				case Keys.Left:
					interval = RightToLeft ? TimeSpan.FromDays(1) : TimeSpan.FromDays(-1);
					break;
				case Keys.Right:
					interval = RightToLeft ? TimeSpan.FromDays(-1) : TimeSpan.FromDays(1);
					break;
				case Keys.Up:
					if (_selection.Count > 0)
					{
						// Up from the first ruler time leaves the slots and selects the whole day
						// in the all-day area.
						if (curTime == _ruler.MinTime.TimeOfDay)
						{
							// can be only for all day selection
							ClearSelectedSlots();
							_schedule.UpdateSelectedInterval(curDate.Date, curDate.Date.AddDays(1));
							SetAllDaySlotSelected(true);
						}
						else
							interval = -TimeScale;
					}
					break;
				case Keys.Down:
					// Down with no slots selected goes from the all-day area to the first ruler
					// slot of the day.
					if (_selection.Count == 0)
					{
						SetAllDaySlotSelected(false);
						DateTime start = curDate.Date.Add(_ruler.MinTime.TimeOfDay);
						_schedule.UpdateSelectedInterval(start, start.Add(TimeScale));
						SelectSlots();
					}
					else
						interval = TimeScale;
					break;
				case Keys.Next:
					// Example: a 400 px panel with 20 px rows fits 20 items, so with a 30-minute
					// scale it moves up to 600 minutes. The move is capped at the start of the
					// last slot, which is Slots[Count-2].
					if (curTime < _ruler.MaxTime.TimeOfDay)
					{
						// how much space is available in the view?
						int vertNumItems = _slotsPanel.Bounds.Height / _owner._rowHeight;

						interval = TimeSpan.FromMinutes(Math.Min(TimeScale.TotalMinutes * vertNumItems,
							_ruler.Slots[_ruler.Slots.Count - 2].TimeOfDay.TotalMinutes - curTime.TotalMinutes));
					}
					break;
				case Keys.Prior:
					// Needs a slot selection, and is capped by the distance back to the ruler's
					// first time.
					if (_selection.Count > 0 && curTime >= _ruler.MinTime.TimeOfDay)
					{
						// how much space is available in the view?
						int vertNumItems = _slotsPanel.Bounds.Height / _owner._rowHeight;
						interval = TimeSpan.FromMinutes(Math.Min(TimeScale.TotalMinutes * vertNumItems,
							curTime.TotalMinutes - _ruler.MinTime.TimeOfDay.TotalMinutes));
						interval = -interval;
					}
					break;
				case Keys.End:
					return;
				case Keys.Home:
					return;
				default:
					return;
			}

			if (interval.Ticks != 0)
			{
				bool next = interval.Ticks > 0;
				if ((Control.ModifierKeys & Keys.Shift) != 0)
				{
					DateTime selectionEnd = _schedule.SelectionEnd + interval;
					// A day step that lands at midnight is checked against the previous day, since
					// a midnight end closes the previous day.
					DateTime newSelectionEnd =
						interval.TotalDays >= 1 && (selectionEnd.TimeOfDay).Ticks == 0
						? selectionEnd.AddDays(-1) : selectionEnd;

					if (EnsureScrollWeek(newSelectionEnd))
					{
						selectionEnd = CheckForScrollWeek(selectionEnd, next);

						bool wasSelection = _selection.Count > 0;
						TimeSpan oneStep = wasSelection ? TimeScale : TimeSpan.FromDays(1);

						// out with old selection
						ClearSelectedSlots();

						// in with new selection
						if (selectionEnd != curDate)
							_schedule.SelectionEnd = selectionEnd;
						else if (next)
							_schedule.SelectionEnd = selectionEnd.Add(oneStep);
						else
							_schedule.SelectionEnd = selectionEnd.Add(-oneStep);

						if (wasSelection)
							SelectSlots();
						else
							SetAllDaySlotSelected(true);
					}
				}
				else
					Select(curDate.Add(interval), next);
			}

			e.Handled = true;
			_owner.ScrollTimeIntoView(null);
		}

		internal override CoveredElement GetDateTimeUI(DateTime dateTime)
		{
			TimeSpan time = dateTime.TimeOfDay;
			if (time.TotalMinutes < 0)
				return null; // it's internal value for month view only

			MisaVia schedule = _owner.Schedule;
			DateTime newDate = schedule.CurrentDate.Date;
			// Only the time of day is kept. It is placed on the current date's column, or on the
			// first shown day when the current date is not shown.
			if (!_days.Contains(newDate))
				newDate = _days[0]; // if block is hidden - always show the first day
			if (newDate == DateTime.MinValue)
			{
				if (schedule._selectedDates.Count > 0)
					newDate = schedule._selectedDates[0];
			}
			if (newDate != DateTime.MinValue)
				newDate = newDate.Add(time);

			return base.GetDateTimeUI(newDate);
		}

		/// <summary>
		/// Reports the slot panel's vertical offset to the owning DayView.
		/// </summary>
		private void slotsPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			((DayView)_owner).ScrollPosition = _slotsPanel.ScrollPosition.Y;
		}

		/// <summary>
		/// Reports the all-day panel's vertical offset to the owning DayView.
		/// </summary>
		private void allDayPanel_ScrollPositionChanged(object sender, EventArgs e)
		{
			((DayView)_owner).AllDayScrollPosition = _topSlotsPanel.ScrollPosition.Y;
		}

		internal override void ScrollTimeIntoView(DateTime time)
		{
			// Every day shares the same ruler rows, so the time is mapped onto the first shown
			// day.
			base.ScrollTimeIntoView(_days[0].Add(time.TimeOfDay));
		}

		internal void SetAllDayScrollPosition(Point point)
		{
			_topSlotsPanel.ScrollPosition = point;
		}

		internal void ScrollAppointmentIntoView(AppElement app)
		{
			_topSlotsPanel.ScrollIntoView(app);
		}

		internal void SetScrollPosition(int position)
		{
			_slotsPanel.ScrollPosition = new Point(0, position);
		}

		internal void SetSlotsHeight(int contentHeight)
		{
			// update all day rows
			int height = Parent.Height - Rows[0].Height - Rows[1].Height - Rows[2].Height;
			Rows[3].Height = height;

			// update slots
			_slotsGrid.Height = Math.Max(contentHeight, height);
		}

		internal void SetSlotsWidth(int width)
		{
			int dayTitleWidth = Columns[0].Width + Columns[2].Width;
			// Both hosts get the same width so all-day and timed appointments line up with the
			// same day columns.
			_appHostTop.Width = _appHost.Width = width - dayTitleWidth;
		}

		internal int CalculateAllDayAreaHeight(int suggestedHeight)
		{
			// Returns the larger of the suggested height and the tallest day element after each
			// one is measured.
			foreach (DayElement day in _visibleDays.Values)
			{
				day.Calculate();
				if (day.Height > suggestedHeight)
					suggestedHeight = day.Height;
			}
			return suggestedHeight;
		}

		internal void SetAllDayHeight(int height, int contentHeight)
		{
			// Row 2 height is the visible all-day area. contentHeight is the scrollable content
			// inside its panel.
			Rows[2].Height = height;
			_appHostTop.Height = _topDays.Height = contentHeight;
		}

		internal override Element GetSlotAtPoint(Point location)
		{
			// look for a day element in the all day area first
			Point allDayPoint = new Point(location.X - Left - _topSlotsPanel.Left,
				location.Y - _topSlotsPanel.Parent.Top - _topSlotsPanel.ScrollPosition.Y);
			for (Element element = _topDays.HitTest(allDayPoint); element != null; element = element.Parent)
			{
				if (element is CoveredElement)
					return (CoveredElement)element;
			}

			// Same conversion for the slot panel when no all-day element was hit.
			Point slotPoint = new Point(location.X - Left - _slotsPanel.Left,
				location.Y - _slotsPanel.Parent.Top - _slotsPanel.ScrollPosition.Y);
			return GetSlot(slotPoint);
		}

		#region Element search
		// AllDayArea notification
		private UniformGrid _topDayTitles;
		private ScrollablePanel _topSlotsPanel;
		private UniformGrid _topDays;
		private List<BasePanel> _dayTitleTime;
		private int _daysCount;
		protected AppHost _appHostTop;

		internal override void ClearSelection()
		{
			SetAllDaySlotSelected(false);
			ClearSelectedSlots();
		}

		protected override void RemoveAppointmentElementInternal(AppElement app)
		{
			// The top host holds elements only when the all-day area is shown.
			if (_showAllDayArea)
				_appHostTop.Remove(app);
			base.RemoveAppointmentElementInternal(app);
		}

		// page containe this date - date of day in page
		protected override bool IsViewAppointment(Appointment app, DateTime date)
		{
			if (!_showAllDayArea)
			{
				// With the all-day area hidden, all-day and multi-day appointments are not shown
				// in this grid at all.
				if (app.AllDayEvent || (app.Duration >= TimeSpan.FromDays(1)))
					return false; // it shouldn't be visible app in top field
			}
			return base.IsViewAppointment(app, date);
		}

		// dates - for repeating apps
		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			// A start outside the shown days creates no element but still refreshes the extras.
			if (!_days.Contains(start.Date))
			{
				RefreshExtras();
				return null;
			}

			if (!IsViewAppointment(app, start.Date))
				return null;

			// adding 24h+ apparently to AllDay area is not necessary
			// otherwise we will have them doubled
			AppElement appEl = null;
			// Appointments of 24 hours or more are horizontal. Only one element is kept per such
			// appointment, so a repeat returns null.
			bool isTopElement = app.Duration >= TimeSpan.FromHours(24);
			if (isTopElement && ContainsAppointment(app))
				return null;
			appEl = new AppElement(_owner, app, isTopElement, isTopElement, isTopElement, start, end);

			// add an element to the list
			_appointments.Add(appEl);
			// position an element.
			PositionAppointments();

			return appEl;
		}

		// positions all appointments onto the _slotsGrid
		internal override void PositionAppointments()
		{
			// Layout is skipped while the owner is in an update.
			if (_owner.IsInUpdate)
				return;

			ClearSlotsAndAppHost(false);

			foreach (AppElement appEl in _appointments)
			{
				DateTime date = appEl.Start.Date;
				// Visibility depends only on the element's start date being one of the shown days.
				if (_days.IndexOf(date) < 0)
				{
					appEl.Visible = false;
					continue;
				}
				appEl.Visible = true;

				if (appEl.Horizontal)
				{
					// Horizontal elements are removed first so each host holds them once. With the
					// all-day area hidden they go into no host.
					if (_showAllDayArea)
					{
						_appHost.Remove(appEl);
						_appHostTop.Remove(appEl);
						_appHostTop.Add(appEl);
					}
				}
				else
				{
					if (_showAllDayArea)
						_appHostTop.Remove(appEl);
					_appHost.Add(appEl);
				}
			}

			// calculate elements width for all day elements:
			if (_showAllDayArea)
			{
				if (_visibleDays == null)
					return;

				Dictionary<Appointment, CoveredElementsList> visibleDaysCovered = new Dictionary<Appointment, CoveredElementsList>();
				CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.Event, ref _visibleDays, ref visibleDaysCovered);
				PositionAppointmentsHorizontalAllDay(visibleDaysCovered);
			}

			// calculate width & position for all other app-s:
			Dictionary<Appointment, CoveredElementsList> visibleSlotsCovered = new Dictionary<Appointment, CoveredElementsList>();
			CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.Appointment, ref _visibleSlots, ref visibleSlotsCovered);
			PositionAppointmentsHorizontal(visibleSlotsCovered);

			// update slots status
			for (int i = 0; i < _daysCount; i++)
				SetSlotsStatus(i);

			RefreshExtras();
			SetDirty(true);
		}

		internal override void RefreshAppointmentElement(AppElement el)
		{
			Appointment app = el.Appointment;
			if (!IsViewAppointment(app, el.Start.Date))
			{
				RemoveAppointmentElement(el);
				return;
			}
			el.SetShowTime(app.IsAllDayOrMultiDay);
			base.RefreshAppointmentElement(el);
		}

		#endregion

		#region Selection

		/// <summary>
		/// Walks the selected interval in scale steps. Each step maps its date to a column and its
		/// time to a row by finding the same time on the ruler's first date. For example, 9:00 to
		/// 10:00 at 30 minutes selects rows 9:00 and 9:30. Steps off the ruler or outside the shown
		/// days are skipped.
		/// </summary>
		void SelectSlots()
		{
			DateTime start = _schedule.SelectedInterval.Start;
			DateTime end = _schedule.SelectedInterval.End;
			int slotsNum = _ruler.Slots.Count - 1; // number of slots per day
			for (DateTime dt = start; dt < end; dt = dt.Add(TimeScale))
			{
				int column = _days.IndexOf(dt.Date); // column
				if (column >= 0)
				{
					int row = _ruler.Slots.IndexOf(_ruler.Slots[0].Date.Add(dt.TimeOfDay)); // row
					// The last ruler entry is only an end boundary with no slot, so the row must
					// be below slotsNum.
					if (row >= 0 && row < slotsNum)
					{
						TimeSlot slot = (TimeSlot)this._slotsGrid[row, column].Element;
						if (slot != null)
						{
							slot.Selected = true;
							_selection.Add(slot);
						}
					}
				}
			}
		}

		private void SetAllDaySlotSelected(bool selected)
		{
			// With no all-day area there are no day elements to mark.
			if (!_showAllDayArea)
				return; // no AllDay area to select

			DateTime start = _schedule.SelectedInterval.Start;
			DateTime end = _schedule.SelectedInterval.End;
			// Each day element is selected when its start lies inside the selected interval and
			// cleared otherwise; passing false clears them all.
			for (int i = 0; i < _daysCount; i++)
				((DayElement)this._topDays[0, i].Element).Selected = selected && (((DayElement)this._topDays[0, i].Element).Start >= start)
					&& (((DayElement)this._topDays[0, i].Element).Start < end);
		}

		private DateTime CheckForScrollWeek(DateTime dateTime, bool next)
		{
			// For a date that is not shown, a forward move snaps to the first shown day after it
			// and a backward move to the last shown day before it, keeping the time. Example: Mon,
			// Tue and Thu shown, moving forward onto Wed gives Thu. With no such day the date is
			// returned unchanged.
			if (!_days.Contains(dateTime.Date))
			{
				if (next) // stopped at the next days
				{
					for (int i = 0; i < _days.Count; i++)
					{
						if (dateTime.Date < _days[i])
							return _days[i].Add(dateTime.TimeOfDay);
					}
				}
				else
				{
					for (int i = _days.Count - 1; i >= 0; i--)
					{
						if (dateTime.Date > _days[i])
							return _days[i].Add(dateTime.TimeOfDay);
					}
				}
			}
			return dateTime;
		}

		// if it is possible to scroll to 'dateTime' - returns true
		// if it is necessary to naviate to another week - returns false and navigates to 'dateTime'
		private bool EnsureScrollWeek(DateTime dateTime)
		{
			if ((dateTime >= _ci.LastTime) || (dateTime < _ci.FirstDate))
				return false; // the selection is not intersected with visible area

			DateTime day = dateTime.Date;

			// The target range is one page back or ahead: the number of shown days in day view,
			// otherwise 7 days.
			if (day < _days[0])
			{
				// get the left bound
				day = _days[0].AddDays(_owner.Owner.ViewType == ScheduleViewEnum.DayView ? -_days.Count : -7);

				DateTime lastDaylastTime = day.AddDays(_days.Count);
				// A previous page whose last slot starts before FirstDate is rejected.
				if (lastDaylastTime.Subtract(TimeScale) < _ci.FirstDate)
					return false; // selection shouldn't be shown if out of the visible area
			}
			else if (day > _days[_days.Count - 1])
			{
				// get the right bound
				day = _days[0].AddDays(_owner.Owner.ViewType == ScheduleViewEnum.DayView ? _days.Count : 7);
				if (day > _ci.LastDate)
					return false; // selection shouldn't be shown if out of the visible area
			}
			else
			{
				return true; // can be selected
			}

			// The selection is set before navigating: a whole day when no slots are selected, one
			// scale step otherwise. The rebuilt grid then restores it in its constructor.
			if (_selection.Count == 0)
				_schedule.UpdateSelectedInterval(dateTime, dateTime.AddDays(1));
			else
				_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));

			_owner.GoToDate(day, false);
			// after constructing slots and setting properties
			// SelectSlots and SetAllDaySlotSelected are called in initialization code
			return false;
		}
		#endregion

	}
}
