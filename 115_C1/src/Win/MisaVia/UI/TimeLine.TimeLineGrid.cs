/*
 * Builds and runs one schedule group's row in a timeline view. The row is a title cell, a 2-pixel
 * splitter and a scrolling panel that holds a one-row grid of time slots, with appointment
 * elements layered above it. The constructor prepares styles and the title, creates a TimeSlot for
 * each ruler entry except the last, records each slot by start time in _visibleSlots, then moves
 * the schedule's selection into the shown days and highlights it. Mouse and keyboard handlers
 * change the schedule's selected interval, clear the highlighted slots and call SelectSlots to
 * mark them again. PositionAppointments places appointments by fractions of slot width and stacks
 * them in lanes, growing the row when the lanes need more height.
 */
using C1.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;

namespace C1.Win.MisaVia.UI
{
	internal class TimeLineGrid : SlotsGrid
	{
		/// <summary>
		/// Number of slot cells: ruler.Slots.Count minus one. The last ruler entry is only an end
		/// time, which GetLastTime reads, so every slot index check is against this bound.
		/// </summary>
		private int _slotsCount;

		/// <summary>
		/// Derives eight slot styles: work and free, each as a plain and an hour-start ("top")
		/// variant, plus a selected copy of all four. The bottom edge is transparent and the right
		/// border is zero, so neighbouring slots share one line. The top variants are cloned before
		/// the plain styles get the light hour border, so they keep the stronger border (or the
		/// palette's own, when that colour is empty). The selected copies are cloned last, so they
		/// inherit every border and differ only in back colour.
		/// </summary>
		void PreparePaletteStyles()
		{
			WorkSlot = _palette.WorkSlot.Clone();
			FreeSlot = _palette.FreeSlot.Clone();
			WorkSlot.BorderEdges.Bottom = FreeSlot.BorderEdges.Bottom = Color.Transparent;
			WorkSlot.Border = FreeSlot.Border = new Thickness(1, 1, 0, 1);
			TopWorkSlot = WorkSlot.Clone();
			if (_palette.WorkHourBorder != Color.Empty)
				TopWorkSlot.BorderEdges.Left = _palette.WorkHourBorder;
			WorkSlot.BorderEdges.Left = _palette.WorkHourLightBorder;
			TopFreeSlot = FreeSlot.Clone();
			if (_palette.FreeHourBorder != Color.Empty)
				TopFreeSlot.BorderEdges.Left = _palette.FreeHourBorder;
			FreeSlot.BorderEdges.Left = _palette.FreeHourLightBorder;
			WorkSlotSelected = WorkSlot.Clone();
			FreeSlotSelected = FreeSlot.Clone();
			TopFreeSlotSelected = TopFreeSlot.Clone();
			TopWorkSlotSelected = TopWorkSlot.Clone();

			FreeSlotSelected.BackColor = TopFreeSlotSelected.BackColor = WorkSlotSelected.BackColor =
				TopWorkSlotSelected.BackColor = (_palette.SelectedSlot == Color.Empty ? _palette.MonthDayHeaderSelected.BackColor : _palette.SelectedSlot);
		}
		#region Styles
		/// <summary>
		/// These slot styles are assigned only in PreparePaletteStyles; the constructor picks one
		/// per slot by work time and by whether the slot starts an hour.
		/// </summary>
		internal Style WorkSlot
		{
			get;
			set;
		}
		internal Style FreeSlot
		{
			get;
			set;
		}
		internal Style TopWorkSlot
		{
			get;
			set;
		}
		internal Style TopFreeSlot
		{
			get;
			set;
		}
		internal Style WorkSlotSelected
		{
			get;
			set;
		}
		internal Style FreeSlotSelected
		{
			get;
			set;
		}
		internal Style TopWorkSlotSelected
		{
			get;
			set;
		}
		internal Style TopFreeSlotSelected
		{
			get;
			set;
		}
		#endregion Styles

		internal TimeLineGrid(TimeLineView owner, IList<DateTime> days, TimeRulerBase ruler, ScheduleGroupItem ownerGroup) :
			base(owner, days, ruler, ownerGroup, 1, 4)
		{
			Style.BackColor = Color.Transparent;

			// Column 0 is a 10-pixel margin, column 1 holds the title, column 2 is a splitter
			// drawn only by its 2-pixel right border, and column 3 holds the slots panel, which
			// SetSlotsWidth sizes from what is left.
			Columns[0].Width = 10;
			Columns[1].Width = -1;
			Columns[2].Width = 2;
			Style sSplitterPoint = new Style();
			sSplitterPoint.Padding = new Thickness(0);
			sSplitterPoint.Border = new Thickness(0, 0, 2, 0);
			sSplitterPoint.BorderColor = _theme.TimeLine.BorderColor;
			this[0, 2].Element = new Element(sSplitterPoint);

			// The title colour comes from the group owner's colour when it is set and not
			// transparent; otherwise it depends on the theme's group tab style.
			if (Owner != null && !PlatformIndependenceHelper.IsEmptyColor(Owner.Color) && Owner.Color != Color.Transparent)
				_sTitle = Palette.GetPaletteStyle(_palette.DayViewDayName, Owner.Color, Color.Empty, _palette.Border);
			else if (_theme.GroupTabStyle == GroupTabStyle.Office2016)
			{
				_sTitle = Palette.GetPaletteStyle(_palette.DayViewDayName, _palette.DayHeaderBackground, Color.Empty, _palette.DayHeaderBackground);
			}
			else
			{
				_sTitle = Palette.GetPaletteStyle(_palette.DayViewDayName, _palette.DayHeaderBorder, Color.Empty, _palette.Border);
			}
			if (_theme.GroupTabStyle == GroupTabStyle.Office2003)
			{
				// With this tab style, a border the same colour as the background would hide the
				// title box, so it is forced to black.
				if (_sTitle.BorderColor == _sTitle.BackColor)
					_sTitle.BorderColor = Color.Black;
			}
			else if (_theme.GroupTabStyle == GroupTabStyle.Office2016)
			{
				_sTitle.Font = _theme.NavigationPane.Font;
			}
			_sTitle.Border = new Thickness(1);
			_sTitle.GradientMode = GradientMode.None;
			_sTitle.Padding = new Thickness(1, 2);
			_sTitle.WordWrap = true;
			_sTitle.HorizontalAlignment = _sTitle.VerticalAlignment = Alignment.Center;
			Palette.ContrastStyleForeground(_sTitle);
			_sTitle.RightToLeft = _schedule.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

			// The hot (hover) style is a bold clone and is built before the event is raised, so
			// handlers receive and may replace it with the rest of the style.
			_sTitle.Hot = _sTitle.Clone();
			if (_sTitle.Font != null)
				_sTitle.Hot.Font = new Font(_sTitle.Font, FontStyle.Bold);

			BeforeGroupHeaderFormatEventArgs bghfea =
			  new BeforeGroupHeaderFormatEventArgs(ScheduleGroup, _sTitle, GroupTabStyle.FullWidth);
			// Handlers may replace the style and supply Html; the style they return replaces
			// _sTitle, and the Html becomes the title's content.
			_schedule.OnBeforeGroupHeaderFormat(bghfea);
			_sTitle = bghfea.Style;

			_title = new CalendarTitle(
				bghfea.Html,
				ScheduleGroup,
				_sTitle,
				_theme.TimeLine);

			this[0, 1].Element = _title;

			// Must run before the slot loop below, which chooses among the styles this sets.
			PreparePaletteStyles();
			_slotsCount = ruler.Slots.Count - 1;

			// The panel's horizontal scroll is copied to the view, which lets other grids follow
			// it through SetScrollPositionByOwner.
			_slotsPanel.ScrollPositionChanged += new EventHandler(OnSlotsPanelScrollPositionChanged);

			this[0, 3].Element = _slotsPanel;

			_slotsGrid = new UniformGrid(1, _slotsCount);

			// The slots grid is the host's first child and appointment elements are added after
			// it, so they draw above the slots. The host is the panel's content, so slots and
			// appointments scroll together.
			_appHost = new AppHost(_visibleSlots, _appointments);
			_appHost.Children.Add(_slotsGrid);
			_slotsPanel.ContentElement = _appHost;

			//fill grid
			TimeSpan slotDuration;
			for (int slotIndex = 0; slotIndex < _slotsCount; slotIndex++)
			{
				DateTime start = _ruler.Slots[slotIndex];
				// A slot is a top row when its minute part is zero: 09:00 is, 09:30 is not.
				bool isTopRow = (start.TimeOfDay.Minutes % 60) == 0;
				DateTime end = start.Add(TimeScale);

				// The default work time is a working day and a working interval; handlers can
				// override both WorkTime and Background before the style is chosen.
				BeforeTimeFormatEventArgs btfea = new BeforeTimeFormatEventArgs(
					ScheduleGroup,
					start,
					TimeScale,
					_ci.IsWorkingDay(start) && _ci.IsWorkingInterval(start, end));
				_schedule.OnBeforeTimeFormat(btfea);


				Style free, freeSel;

				if (btfea.WorkTime)
				{
					free = isTopRow ?
						 TopWorkSlot : WorkSlot;
					freeSel = isTopRow ?
						 TopWorkSlotSelected : WorkSlotSelected;
				}
				else
				{
					free = isTopRow ?
						 TopFreeSlot : FreeSlot;
					freeSel = isTopRow ?
						 TopFreeSlotSelected : FreeSlotSelected;
				}

				if (slotIndex > 0)
				{
					DateTime date = start.Date;
					// At a day boundary the shared styles are cloned before editing, so other
					// slots are unchanged. The clone gets a 2-pixel left border in the ruler's
					// border colour, which separates the days.
					if (date != _ruler.Slots[slotIndex - 1].Date)
					{
						free = free.Clone();
						freeSel = freeSel.Clone();
						free.Border = new Thickness(2, free.Border.Top, free.Border.Right, free.Border.Bottom);
						freeSel.Border = new Thickness(2, freeSel.Border.Top, freeSel.Border.Right, freeSel.Border.Bottom);
						free.BorderEdges.Left = freeSel.BorderEdges.Left = _theme.TimeLineRuler.BorderColor;
					}
				}

				TimeSlot tsg = TimeSlot.CreateTimeSlot(
					btfea.Background,
					free, freeSel,
					start,
					TimeScale);
				_slotsGrid[0, slotIndex].Element = tsg;
				// _visibleSlots maps each slot start to its element; GetTimeUI,
				// CollectCoverElements and PositionAppointmentElements read it.
				_visibleSlots.Add(start, tsg);
			}

			DateTime selStart = _schedule.CurrentDate, selEnd = _schedule.SelectionEnd;
			slotDuration = selEnd.Subtract(selStart);
			// A selection of a day or more is cut to one unit. With a time scale under a day, it
			// becomes one slot at FirstVisibleTime when that is positive, otherwise at the day
			// start time; e.g. with FirstVisibleTime 08:00 and a 30-minute scale it is
			// CurrentDate+08:00 to +08:30. Otherwise the whole current date is selected.
			if (slotDuration.TotalDays >= 1)
			{
				slotDuration = TimeScale;
				if (slotDuration.TotalDays < 1)
				{
					selStart = _schedule.CurrentDate.Add(_schedule.Settings.FirstVisibleTime.Ticks > 0 ?
						_schedule.Settings.FirstVisibleTime : _ci.StartDayTime);
					selEnd = selStart.Add(_ci.TimeScale);
				}
				else
				{
					selStart = _schedule.CurrentDate.Date;
					selEnd = selStart.AddDays(1);
				}
			}
			// A start outside the shown days is moved to the same offset from its week's first day
			// (from GetFirstWeekDay), counted from the first week day of _days[0]. The time of day
			// is kept, and the first shown day is used if the result is still outside. For
			// example, if GetFirstWeekDay returns a date two days before selStart, slotDelta is 2.
			if (selStart.Date < _days[0] || selStart.Date > _days[_days.Count - 1])
			{
				slotDuration = selStart.Subtract(_owner._scheduleDays.GetFirstWeekDay(selStart));
				int slotDelta = (int)(slotDuration.TotalDays);
				DateTime slotDate = _owner._scheduleDays.GetFirstWeekDay(_days[0]).AddDays(slotDelta);
				if (slotDate < _days[0] || slotDate > _days[_days.Count - 1])
					slotDate = _days[0];
				selStart = slotDate.Add(selStart.TimeOfDay);
				slotDuration = selEnd.TimeOfDay;
				// An end time of midnight means the selection runs to the end of the chosen day.
				selEnd = slotDuration.Ticks == 0 ? slotDate.AddDays(1) : slotDate.Add(selEnd.TimeOfDay);
			}

			_schedule.UpdateSelectedInterval(selStart, selEnd);
			// When no group item is selected yet, this group takes the selection; slots are
			// highlighted only in the selected group.
			if (_schedule.SelectedGroupItem == null)
				ScheduleGroup.IsSelected = true;
			if (ScheduleGroup.IsSelected)
				SelectSlots();
		}

		/// <summary>
		/// Walks the selected interval in TimeScale steps and marks each step whose date is a shown
		/// day and whose time exactly matches a ruler entry below _slotsCount. It only adds to
		/// _selection, so callers clear first.
		/// </summary>
		internal void SelectSlots()
		{
			for (DateTime curDate = _schedule.SelectedInterval.Start; curDate < _schedule.SelectedInterval.End; curDate = curDate.Add(TimeScale))
			{
				if (_days.IndexOf(curDate.Date) >= 0)
				{
					int index = _ruler.Slots.IndexOf(curDate);
					if (index >= 0 && index < _slotsCount)
					{
						TimeSlot ts = _slotsGrid[0, index].Element as TimeSlot;
						if (ts != null)
						{
							ts.Selected = true;
							_selection.Add(ts);
						}
					}
				}
			}
		}

		internal override void ClearSelection()
		{
			ClearSelectedSlots();
		}

		/// <summary>
		/// Handles three cases by date. Before the first shown day dayIndex is -1, after the last
		/// it is 1, and in between the date is selected here. A date in a gap between shown days
		/// snaps forward to the next shown day when next is true and back to the previous one
		/// otherwise, keeping its time of day.
		/// </summary>
		internal override void Select(DateTime dateTime, bool next)
		{
			DateTime date = dateTime.Date;
			int dayIndex = 0;
			if (date < _days[0])
				dayIndex = -1;
			else if (date > _days[_days.Count - 1])
				dayIndex = 1;
			else
			{
				if (!_days.Contains(date))
				{
					if (next)
					{
						for (int i = 0; i < _days.Count; i++)
						{
							if (date < _days[i])
							{
								dateTime = (_days[i]).Add(dateTime.TimeOfDay);
								break;
							}
						}
					}
					else
					{
						for (int i = _days.Count - 1; i >= 0; i--)
						{
							if (date > _days[i])
							{
								dateTime = (_days[i]).Add(dateTime.TimeOfDay);
								break;
							}
						}
					}
				}

				_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
				ClearSelection();
				SelectSlots();
				return;
			}

			_schedule.UpdateSelectedInterval(dateTime, dateTime.Add(TimeScale));
			// For a date outside the shown range the view pages by the number of shown days; with
			// 7 days and dayIndex 1 it goes to _days[0]+7.
			_owner.GoToDate(_days[0].AddDays(dayIndex *_days.Count), false);
		}

		/// <summary>
		/// Put appointments into appointmentsHost
		/// based on appointment's start day
		/// </summary>
		internal override void PositionAppointments()
		{
			// Layout is skipped while the owner is updating.
			if (_owner.IsInUpdate)
				return;

			ClearSlotsAndAppHost(false);

			foreach (AppElement ue in _appointments)
			{
				_appHost.Add(ue);
			}

			Dictionary<Appointment, CoveredElementsList> uiByApp = new Dictionary<Appointment, CoveredElementsList>();
			// Collects, for each appointment, the slots it covers together with its lane data;
			// appointments missing from the result have their elements removed below.
			CoveredElementsList.CollectCoverElements(this, AppointmentFilterEnum.All, ref _visibleSlots, ref uiByApp);

			PositionAppointmentElements(uiByApp);
			SetDirty();
		}

		internal override AppElement CreateAppointmentElement(Appointment app, DateTime start, DateTime end)
		{
			// Returns null when the appointment already has an element or is not shown for the
			// start date. Otherwise every creation lays out all appointments again.
			if (ContainsAppointment(app))
				return null;

			if (!IsViewAppointment(app, start.Date))
				return null;

			AppElement result = new AppElement(_owner, app, true, false, false, start, end);

			_appointments.Add(result);
			PositionAppointments();
			return result;
		}

		private void PositionAppointmentElements(Dictionary<Appointment, CoveredElementsList> uiByApp)
		{
			// A zero height means the row has not been laid out, so positions would be
			// meaningless.
			if (Bounds.Height == 0)
				return;

			int maxAppHeight = 0;
			// Takes the first non-zero slot height found, minus 10, as the height of an
			// appointment that has a lane to itself.
			foreach (CoveredElement el in _visibleSlots.Values)
			{
				if (maxAppHeight == 0)
					maxAppHeight = el.Height;
			}
			maxAppHeight -= 10;

			double slotDuration = TimeScale.TotalMinutes;
			bool rtl = RightToLeft;

			for (int i = 0; i < _appointments.Count; i++)
			{
				AppElement curAppElem = _appointments[i];
				Appointment a = curAppElem.Appointment;
				if (!uiByApp.ContainsKey(a))
				{
					RemoveAppointmentElement(curAppElem);
					continue;
				}
				CoveredElement first = null, last = null;
				CoveredElementsList coveredList = uiByApp[a];

				// first and last bound the first unbroken run of covered slots that contain the
				// element; the loop stops at the first slot after that run.
				foreach (CoveredElement cel in coveredList)
				{
					if (cel.Contains(curAppElem))
					{
						if (first == null)
							first = cel;
						last = cel;
					}
					else if (first != null)
						break;
				}

				if (first == null)
				{
					RemoveAppointmentElement(curAppElem);
					continue;
				}

				// In right-to-left order the run is reversed, so first is the visually leftmost
				// slot. Its left edge moves by how much the appointment ends before that slot
				// ends; midnight counts as 1440 minutes. E.g. slot 10:00–10:30, width 40, end
				// 10:15: 40*(630-615)/30 = 20.
				if (rtl)
				{
					CoveredElement temp = first;
					first = last;
					last = temp;

					int left = first.Left;
					int right = last.Left + last.Width;
					if (curAppElem.End < first.End)
					{
						double gap = first.End.TimeOfDay.TotalMinutes;
						if (gap == 0) gap = 1440;
						left += (int)((first.Width * (gap - curAppElem.End.TimeOfDay.TotalMinutes)) / slotDuration);
					}

					// The left edge is kept at or just past the start of the visible area, but
					// never beyond the right edge. In right-to-left order that start is the
					// content width, minus the viewport width, plus the scroll offset.
					int minX = _slotsPanel.ContentElement.Bounds.Width - _slotsPanel.ContentBounds.Width + _slotsPanel.ScrollPosition.X - 3;
					if (left < minX)
						left = Math.Min(right, minX);

					curAppElem.Left = left;
					if (a.Start <= last.Start)
						curAppElem.Width = right - curAppElem.Left;
					else
						curAppElem.Width = right - curAppElem.Left - (int)((last.Width * (a.Start.TimeOfDay.TotalMinutes - last.Start.TimeOfDay.TotalMinutes)) / slotDuration);
				}
				else
				{
					int left = first.Left;
					int right = last.Left + last.Width;
					// The left edge moves into the first slot by the start's share of it: with a
					// 60-minute slot of width 60 starting 09:00, a 09:20 start adds 20.
					if (a.Start > first.Start)
						left += (int)((first.Width * (a.Start.TimeOfDay.TotalMinutes - first.Start.TimeOfDay.TotalMinutes)) / slotDuration);

					int minX = -_slotsPanel.ScrollPosition.X - 3;
					if (left < minX)
						left = Math.Min(right, minX);

					curAppElem.Left = left;
					// An appointment ending inside the last slot stops at its end-time fraction of
					// that slot instead of the slot's right edge.
					if (curAppElem.End >= last.End)
						curAppElem.Width = right - curAppElem.Left;
					else
						curAppElem.Width = last.Left - curAppElem.Left + (int)((last.Width * (curAppElem.End.TimeOfDay.TotalMinutes - last.Start.TimeOfDay.TotalMinutes)) / slotDuration);
				}

				// Narrow appointments widen to the view's minimum and move left if they would pass
				// the host's right edge.
				if (curAppElem.Width < ((TimeLineView)_owner).MinAppointmentWidth)
				{
					curAppElem.Width = ((TimeLineView)_owner).MinAppointmentWidth;
					if (curAppElem.Left + curAppElem.Width > _appHost.Bounds.Width)
						curAppElem.Left = _appHost.Bounds.Width - curAppElem.Width;
				}

				// Shared lanes and all-day or multi-day items use the view's fixed appointment
				// height; a lone appointment fills the slot height. The row grows to TotalLanes
				// times that height plus 10 when taller than it is now.
				int app_height = coveredList.TotalLanes > 1 || a.IsAllDayOrMultiDay ?
					_owner._appHeight : maxAppHeight;
				curAppElem.Top = app_height * curAppElem.LineNumber;
				curAppElem.Height = app_height;
				curAppElem.SetDirty();
				int mh = (coveredList.TotalLanes) * app_height + 10;
				if (mh > Height)
				{
					SetSlotsHeight(mh);
				}
			}
		}

		internal override void StartMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;

			DateTime start = coveredElement.Start;

			// Read before ClearSelection, which empties _selection.
			bool hasSelection = _selection.Count > 0;

			ClearSelection();
			// Shift with an existing selection moves only SelectionEnd: to the slot's end when it
			// is at or after CurrentDate, else to its start. A left click, or a right click
			// outside the selection, starts a one-slot selection; a right click inside it keeps
			// it.
			if ((Control.ModifierKeys == Keys.Shift) && hasSelection)
			{
				if (start >= _schedule.CurrentDate)
				{
					_schedule.SelectionEnd = coveredElement.End;
				}
				else
				{
					_schedule.SelectionEnd = start;
				}
			}
			else if (button == MouseButtons.Left ||
				(button == MouseButtons.Right && !_schedule.SelectedInterval.Contains(start)))
			{
				_schedule.UpdateSelectedInterval(start, coveredElement.End);
			}
			SelectSlots();
		}

		/// <summary>
		/// Dragging moves SelectionEnd by the same rule as a Shift click, then highlights again.
		/// </summary>
		internal override void ContinueMouseSelection(CoveredElement coveredElement, MouseButtons button)
		{
			if (coveredElement == null)
				return;

			DateTime start = coveredElement.Start;
			ClearSelection();
			if (start >= _schedule.CurrentDate)
			{
				_schedule.SelectionEnd = coveredElement.End;
			}
			else
			{
				_schedule.SelectionEnd = start;
			}
			SelectSlots();
		}

		/// <summary>
		/// Left and Right step to the neighbouring ruler slot, with direction flipped in
		/// right-to-left order. Up and Down select the adjacent visible group's grid and focus the
		/// slot there at this grid's ruler index. They return without setting Handled.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			TimeSlot focusedSlot = _owner.Owner.FocusedElement as TimeSlot;
			if (focusedSlot == null)
				return;

			DateTime selectedSlot = focusedSlot.Start;
			int slotIdx = -1;

			bool next = true;
			DateTime currentDate = _schedule.CurrentDate;
			switch (e.KeyCode)
			{
				case Keys.Left:
					selectedSlot = ((HorizontalRuler)_ruler).GetNextSlot(focusedSlot.Start, RightToLeft);
					next = false;
					break;
				case Keys.Right:
					selectedSlot = ((HorizontalRuler)_ruler).GetNextSlot(focusedSlot.Start, !RightToLeft);
					break;
				case Keys.Up:
					ScheduleGroupItemCollection groups = _schedule.VisibleGroupItems;
					int index = groups.IndexOf(ScheduleGroup);
					if (index > 0)
					{
						groups[index - 1].IsSelected = true;
						TimeLineGrid tlg = _owner.Grids[index - 1] as TimeLineGrid;
						tlg.SelectSlots();
						slotIdx = _ruler.Slots.IndexOf(selectedSlot);
						if (slotIdx >= 0 && slotIdx < _slotsCount)
						{
							TimeSlot ts = tlg._slotsGrid[0, _ruler.Slots.IndexOf(selectedSlot)].Element as TimeSlot;
							if (ts != null)
							{
								ts.Focus();
							}
						}
					}
					return;
				case Keys.Down:
					ScheduleGroupItemCollection groups1 = _schedule.VisibleGroupItems;
					int index1 = groups1.IndexOf(ScheduleGroup);
					if (index1 < groups1.Count - 1)
					{
						groups1[index1 + 1].IsSelected = true;
						TimeLineGrid tlg = _owner.Grids[index1 + 1] as TimeLineGrid;
						tlg.SelectSlots();
						slotIdx = _ruler.Slots.IndexOf(selectedSlot);
						if (slotIdx >= 0 && slotIdx < _slotsCount)
						{
							TimeSlot ts = tlg._slotsGrid[0, _ruler.Slots.IndexOf(selectedSlot)].Element as TimeSlot;
							if (ts != null)
							{
								ts.Focus();
							}
						}
					}
					return;
				default:
					return;
			}
			slotIdx = _ruler.Slots.IndexOf(selectedSlot);
			if (slotIdx >= 0 && slotIdx < _slotsCount)
			{
				TimeSlot ts = _slotsGrid[0, slotIdx].Element as TimeSlot;
				if (ts != null)
				{
					ts.Focus();
				}
			}
			// Shift shifts SelectionEnd by the step. If that lands on CurrentDate, which would
			// leave nothing selected, it moves one more TimeScale the same way: from 10:00–10:30,
			// Left gives 10:00, so the end becomes 09:30.
			if ((Control.ModifierKeys & Keys.Shift) != 0)
			{
				DateTime selEnd = _schedule.SelectionEnd.Add(selectedSlot - focusedSlot.Start);

				ClearSelection();

				if (selEnd != currentDate)
				{
					_schedule.SelectionEnd = selEnd;
				}
				else
				{
					if (next)
						_schedule.SelectionEnd = selEnd.Add(TimeScale);
					else
						_schedule.SelectionEnd = selEnd.Add(TimeScale.Negate());
				}
				SelectSlots();
			}
			else
				Select(selectedSlot, next);
			e.Handled = true;



			_owner.ScrollTimeIntoView();
		}

		/// <summary>
		/// time is an offset from the view's FirstDate. Each slot's start becomes its day offset
		/// plus its time of day (a Tuesday 09:00 slot after a Monday FirstDate is 1.09:00), and the
		/// first slot whose span contains time is returned, or null.
		/// </summary>
		internal override CoveredElement GetTimeUI(TimeSpan time)
		{
			TimeSpan ts = _ci.TimeScale;

			foreach (DateTime dt in _visibleSlots.Keys)
			{
				TimeSpan intervalStart;

				TimeSpan dayOffset = dt.Date.Subtract(_owner.FirstDate);
				intervalStart = dt.TimeOfDay.Add(dayOffset);

				if (time >= intervalStart && time < intervalStart.Add(ts))
				{
					return _visibleSlots[dt];
				}
			}
			return null;
		}

		private void OnSlotsPanelScrollPositionChanged(object sender, EventArgs e)
		{
			((TimeLineView)_owner).ScrollPosition = _slotsPanel.ScrollPosition.X;
		}

		/// <summary>
		/// The uniform grid's columns share one width, so the first column's width is the width of
		/// every slot.
		/// </summary>
		internal int GetActualSlotWidth()
		{
			return _slotsGrid.Columns[0].Width;
		}

		internal DateTime GetLastTime()
		{
			return _ruler.Slots[_ruler.Slots.Count - 1];
		}

		internal void SetSlotsHeight(int height)
		{
			// The parent, this grid and the appointment host get the same height, so lanes added
			// in PositionAppointmentElements stay visible.
			int wh = Parent.Height = Height = height;
			_appHost.Height = wh;
		}

		internal void SetSlotsWidth(int contentWidth)
		{
			// Column 3 gets the width left after the other three. Host and slots grid are at least
			// contentWidth wide, so wider content scrolls inside the panel.
			int slotsWidth = (Parent.Width - Columns[0].Width - Columns[1].Width - Columns[2].Width);
			Columns[3].Width = slotsWidth;
			_appHost.Width = _slotsGrid.Width = Math.Max(contentWidth, slotsWidth);
		}

		internal void SetScrollPositionByOwner()
		{
			_slotsPanel.ScrollPosition = new Point(((TimeLineView)_owner).ScrollPosition, 0);
		}

		internal override Element GetSlotAtPoint(Point location)
		{
			// Converts to slots-content coordinates. In right-to-left order the part hidden to the
			// left (content width minus viewport plus scroll) is added; otherwise the scroll
			// offset is subtracted. Y is relative to the parent's top, below the ruler.
			int x = RightToLeft ? location.X - _slotsPanel.Left + (_slotsPanel.ContentElement.Bounds.Width - _slotsPanel.ContentBounds.Width +
				_slotsPanel.ScrollPosition.X) : location.X - _slotsPanel.Left - _slotsPanel.ScrollPosition.X;
			return GetSlot(new Point(x, location.Y - Parent.Top - _ruler.Height));
		}
	}
}
