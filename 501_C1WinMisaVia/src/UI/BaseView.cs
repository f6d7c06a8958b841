/*
 * Shows a range of days as a set of grids and keeps one flat list of appointment elements across
 * all of them; the indexers find an appointment's elements by scanning that list. An appointment
 * is added as one or more elements clipped to the view's days by GetAppElementStart and
 * GetAppElementEnd, and each grid gets elements only for appointments in its group. Dragging,
 * resizing and keyboard moves change the Appointment itself, and OnBeforeAppointmentDrop then lets
 * the schedule commit or cancel the edit. RefreshData rebuilds every element from storage between
 * BeginUpdate and EndUpdate, and EndUpdate positions the appointments once at the end. Subclasses
 * fill the days, navigate to dates and handle vertical moves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.MisaVia;
using System.Windows.Forms;

namespace C1.Win.MisaVia.UI
{
	internal abstract class BaseView : BasePanel
	{
		private DateTime _firstDate;
		private ScheduleView _owner;
		private MisaVia _schedule;

		protected CalendarInfo _calendarInfo;
		internal DayCollection _scheduleDays;
		protected bool _inUpdating;
		/// <summary>
		/// Flat list of elements from every grid; one appointment may own several entries, one per
		/// grid and per piece of its time range.
		/// </summary>
		protected List<AppElement> _appointments = new List<AppElement>();
		/// <summary>
		/// Set by StartResizeAppointment and cleared by FinishResizeAppointment; together with
		/// _isStartChanging it tells which edge of which appointment is being resized.
		/// </summary>
		protected Appointment _resizableApp;
		internal List<DateTime> _days;
		/// <summary>
		/// -1 means "not measured yet"; CountAppHeight measures it whenever the value is zero or
		/// less.
		/// </summary>
		internal int _appHeight = -1;
		internal int _dayHeaderHeight, _rowHeight;
		internal AppointmentList _selectedApps;
		private bool _isStartChanging;
		/// <summary>
		/// Together with _lastKeyCode, lets HandleAppKeyDown ignore the same key repeated within 50
		/// ms.
		/// </summary>
		private DateTime _lastKeyDown;
		private Keys _lastKeyCode;

		internal abstract void UpdateFirstDate();
		internal abstract void ShowDates(DateTime[] dates);
		internal abstract void GoToDate(DateTime date, bool moveSelectionToDate);

		#region Constructors
		internal BaseView(ScheduleView owner, DayCollection days)
		{
			Grids = new List<BaseGrid>();
			_owner = owner;
			((C1.Framework.ScrollableControl)_owner).ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			_schedule = owner.Schedule;
			_selectedApps = _schedule.SelectedAppointments;
			_calendarInfo = owner.CalendarInfo;
			_scheduleDays = days;

			// Only a positive schedule setting overrides the default; otherwise the height stays
			// -1 and is measured at layout time.
			if (_schedule.AppointmentHeight > 0)
				_appHeight = _schedule.AppointmentHeight;

			this.Style = new Style();
			this.Style.BackColor = _schedule.BackColor;
			this.RightToLeft = RightToLeft = ((Control)this.Owner).RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			this.ShowFocusRectangle = false;
		}
		#endregion

		#region Properties & indexers
		internal virtual TimeSpan TimeScale
		{
			get { return _calendarInfo.TimeScale; }
		}

		/// <summary>
		/// Scrolls to the specified appointment
		/// </summary>
		/// <param name="app">The appointment to scroll into the view</param>
		internal virtual void ScrollAppointmentIntoView(Appointment app)
		{ }
		/// <summary>
		/// Scrolls the specified time into the view
		/// </summary>
		/// <param name="time">The time to scroll into the view</param>
		internal void ScrollTimeIntoView(DateTime? time = null)
		{
			// With no time given, takes the last selected interval of the first grid whose group
			// is selected; if no group is selected, nothing scrolls.
			if (time == null)
			{
				foreach (BaseGrid grid in Grids)
				{
					if (grid.ScheduleGroup.IsSelected)
					{
						time = grid.GetLastSelectedInterval();
						break;
					}
				}
			}
			// Scrolling goes through the first grid only, so Grids must not be empty here.
			if (time != null)
				Grids[0].ScrollTimeIntoView(time.Value);
		}
		internal void EnsureVisibleTime(TimeSpan time)
		{
			Grids[0].EnsureVisibleTime(time);
		}

		internal List<BaseGrid> Grids { get; private set; }

		/// <summary>Lays out each grid's extras (its navigation buttons), as the day view does for its grids.</summary>
		internal void LayoutExtras()
		{
			foreach (BaseGrid grid in Grids)
				grid.LayoutExtras();
		}

		internal ScheduleView Owner
		{
			get { return _owner; }
		}
		/// <summary>
		/// Gets the MisaVia control
		/// </summary>
		internal MisaVia Schedule
		{
			get { return _schedule; }
		}
		/// <summary>
		/// Gets or sets the visual theme
		/// </summary>
		internal ScheduleTheme Theme
		{
			get { return _owner.Theme; }
			set
			{
				RefreshData(false);
			}
		}
		/// <summary>
		/// Gets or sets the first date in the view
		/// </summary>
		internal DateTime FirstDate
		{
			get { return _firstDate; }
			set
			{
				// Setting the date refills the day list through FillDays, and the owner is told
				// about the selection change only when this view is its current view.
				_firstDate = value;
				FillDays();
				if (_owner.IsCurrentView(this))
					_owner.OnSelectionChanged();
			}
		}
		/// <summary>
		/// Gets the last date in the view
		/// </summary>
		internal DateTime LastDate
		{
			get
			{
				// With no days filled, the last date falls back to the first date.
				if (_days.Count == 0)
					return FirstDate;
				return _days[_days.Count - 1];
			}
		}

		protected virtual DateTime LastTime
		{
			// Exclusive end of the view: midnight after the last shown day, so a view ending on
			// day 5 ends at day 6, 00:00.
			get { return LastDate.AddDays(1); }
		}
		/// <summary>
		/// Gets the count of days in the view
		/// </summary>
		internal virtual int DayCount
		{
			get
			{
				if (_days == null)
					return 0;
				return _days.Count;
			}
		}
		protected int ChildSpacing
		{
			get 
			{
				// Spacing is 0 when ungrouped, 4 for group tab styles other than Office2016, and
				// 12 for Office2016.
				if (!_schedule.IsGrouped)
					return 0;
				if (Theme.GroupTabStyle != GroupTabStyle.Office2016)
					return 4;
				else
					return 12;
			}
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Removes all appointments from the view
		/// </summary>
		internal void Clear()
		{
			// Empties the flat list first, then each grid drops its slots and its own appointment
			// elements.
			_appointments.Clear();
			foreach (BaseGrid grid in Grids)
			{
				grid.ClearSlotsAndAppHost(true);
				grid.ClearAppointments();
			}
		}
		/// <summary>
		/// Clears all appointments selection
		/// </summary>
		internal void ClearSelectedSlots()
		{
			foreach (BaseGrid grid in Grids)
				grid.ClearSelection();
		}
		internal BaseGrid GetSelectedGrid(Point location)
		{
			foreach (BaseGrid grid in Grids)
			{
				// Returns the first grid whose bounds, in this view's coordinates, contain the
				// point, or null if none does.
				if (grid.GetBounds(this).Contains(location))
					return grid;
			}
			return null;
		}
		/// <summary>
		/// Gets the DateTime value at the specified point
		/// </summary>
		/// <param name="location">A point in element</param>
		/// <returns>A DateTime value at the point, or DateTime.MinValue if there is no suitable element at this point</returns>
		internal DateTime GetDateTime(Point location)
		{
			// A time ruler turns the point into a time, a slot gives its start and a day title
			// gives its date; DateTime.MinValue means the point is on none of them.
			Element el = GetValidElement(location);
			if (el != null)
			{
				if (el is CoveredElement)
					return ((CoveredElement)el).Start;
				if (el is DayTitle)
					return ((DayTitle)el).Date;
				if (el is TimeRulerBase)
					return ((TimeRulerBase)el).GetTime(location);
			}
			return DateTime.MinValue;
		}

		internal void UpdateGroups()
		{
			foreach (BaseGrid grid in Grids)
				grid.UpdateGroup();
		}

		internal void UpdateSelectedAppointments()
		{
			// Re-applies the selection mark to every element of each selected appointment, for
			// example after RefreshData has rebuilt the elements.
			foreach (Appointment app in _selectedApps)
				foreach (AppElement appEl in this[app])
				{
					appEl.Select(true);
					appEl.SetDirty();
				}
		}
		internal void EnterEditMode(Appointment app)
		{
			foreach (BaseGrid grid in Grids)
			{
				// Only the first grid whose group is selected is tried; its first element (in
				// AppElement.Compare order) gets a left click, and if that grid holds none the
				// search stops.
				if (grid.ScheduleGroup.IsSelected)
				{
					List<AppElement> rows = grid[app];
					if (rows.Count > 0)
					{
						rows[0].DoLeftClick();
						return;
					}
					break;
				}
			}

		}

		internal void ClearSelectedAppointments()
		{
			// Every element of each selected appointment is unmarked and redrawn; the selection
			// list itself is left unchanged.
			for (int i = _selectedApps.Count - 1; i >= 0; i--)
			{
				foreach (AppElement appEl in this[_selectedApps[i]])
				{
					appEl.Select(false);
					appEl.SetDirty();
				}
			}
		}

		internal void SelectAppointment(AppElement app, bool select)
		{
			bool add = false;
			// With Shift held, a deselect request is ignored and a select request adds to the
			// current selection.
			if (Control.ModifierKeys == Keys.Shift)
			{
				if (!select)
					return;
				add = true;
			}
			// A right-click on an appointment that is already selected keeps the current selection
			// as it is.
			if (Control.MouseButtons == MouseButtons.Right && select && _selectedApps.Contains(app.Appointment))
				return;
			_schedule.SelectAppointment(app.Appointment, select, add);
		}

		internal bool IsInFocus(AppElement app)
		{
			Element el = this._owner.FocusedElement;
			// True when the focused element is any element of the same appointment, or a child of
			// one.
			foreach (AppElement a in this[app.Appointment])
				if (el != null)
				{
					if (el == a || el.IsChildOf(a))
						return true;
				}
			return false;
		}
		/// <summary>
		/// Removes the specified appointment
		/// </summary>
		/// <param name="appointment">The appointment to remove</param>
		internal void RemoveAppointment(Appointment appointment)
		{
			// Elements are gathered by Id; for an exception or an occurrence only those bound to
			// this very object are removed, otherwise every element with that Id is removed.
			List<AppElement> rows = this[appointment.Id];
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception || appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				foreach (AppElement row in rows)
				{
					if (row.Appointment == appointment)
						RemoveAppointmentElement(row);
				}
			}
			else
			{
				foreach (AppElement row in rows)
					RemoveAppointmentElement(row);
			}
		}

		internal void AddAppointment(Appointment appointment)
		{
			AddAppointment(appointment, appointment.Start, null);
		}

		/// <summary>
		/// Drags the appointment to the point (after drag&amp;drop)
		/// </summary>
		internal void DragToPoint(AppElement app, Point point)
		{
			// A point that maps to no date is ignored; the grid under the point supplies the new
			// group owner handed to the drop event, which commits or cancels the edit.
			DateTime date = GetDateTime(point);
			if (date != DateTime.MinValue)
			{
				BaseObject groupOwner = null;
				BaseGrid grid = GetSelectedGrid(point);
				if (grid != null)
					groupOwner = grid.Owner;
				UpdateAppointment(app, point, date);
				OnBeforeAppointmentDrop(app.Appointment, groupOwner);
			}
		}

		/// <summary>
		/// Drags the appointment to the point (while holding left mouse button)
		/// </summary>
		internal void InterimDragToPoint(AppElement app, Point point)
		{
			DateTime date = GetDateTime(point);
			if (date != DateTime.MinValue)
			{
				// While dragging, the elements are rebuilt only when UpdateAppointment reports
				// that the grid changed.
				if (UpdateAppointment(app, point, date))
					RefreshAppointment(app.Appointment);
			}
		}
		/// <summary>
		/// Updates the appointment (after changing its start time, end time, owner etc)
		/// </summary>
		/// <param name="appointment">The appointment to update</param>
		internal void RefreshAppointment(Appointment appointment)
		{
			DateTime start = appointment.Start, end = appointment.End;
			// Drops the appointment from the view when it is removed, starts at or after LastTime,
			// or ends at or before the first day; a zero-length appointment ending exactly there
			// is kept, since the last test also needs end != start.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Removed || start >= LastTime || end <= _days[0] && end != start)
			{
				RemoveAppointment(appointment);
				return;
			}
			bool selected = false;
			// A changed occurrence may not yet have elements of its own. Elements of a sibling
			// occurrence on the same date are removed here, and their selection is carried over to
			// the new elements.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception && this[appointment].Count == 0)
			{
				for (int i = _appointments.Count - 1; i >= 0; i--)
				{
					AppElement appItem = _appointments[i];
					if (appItem != null &&
						appItem.Appointment.ParentRecurrence == appointment.ParentRecurrence &&
						appItem.Appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
					{
						if (appItem.Appointment.Start.Date == appointment.Start.Date)
						{
							selected = appItem.IsSelected;
							RemoveAppointmentElement(appItem);
						}
					}
				}
			}
			// Start is clipped to the first shown day and end to LastTime before the grids are
			// walked.
			start = GetAppElementStart(appointment, start);
			if (end > LastTime)
				end = LastTime;
			foreach (BaseGrid grid in Grids)
			{
				// localOrig walks forward through the pieces, each existing element taking the
				// next piece.
				DateTime localOrig = start;
				List<AppElement> appArray;
				appArray = grid[appointment];
				// if the list is not empty - there are (at least) one appointment element in the grid
				if (appArray.Count > 0)
				{
					// Existing elements are reused in order, each taking the next piece's start
					// and end from GetAppElementEnd; time left over after the last element gets
					// new elements.
					if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
					{
						for (int j = 0; j < appArray.Count; j++)
						{
							AppElement el = appArray[j];
							DateTime end2 = GetAppElementEnd(appointment, localOrig, appointment.End);
							el.Start = localOrig;
							el.End = end2;
							// An element is removed when it starts after the clipped end, or
							// starts exactly at it while the appointment itself does not start
							// there, so zero-length appointments keep their element.
							if (el.Start > end || el.Start == end && appointment.Start != end)
								grid.RemoveAppointmentElement(el);
							else
								grid.RefreshAppointmentElement(el);
							localOrig = end2;
						}
						if (localOrig < end)
							AddAppointment(appointment, localOrig, grid);
					}
					else
					{
						// The appointment no longer belongs to this grid's group, so all its
						// elements here are removed.
						for (int j = 0; j < appArray.Count; j++)
							grid.RemoveAppointmentElement(appArray[j]);
					}
				}
				else
				{
					// The grid has no element for it yet; one is added only if the appointment is
					// in the grid's group.
					if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
						AddAppointment(appointment, start, grid);
				}
			}
			// Moves the selection from the removed sibling occurrence onto the first new element.
			if (selected)
			{
				List<AppElement> arr = this[appointment];
				if (arr.Count > 0)
					this.SelectAppointment(arr[0], true);
			}
		}

		internal List<AppElement> this[System.Guid id]
		{
			get
			{
				// Builds a new list on each call by scanning every element, matching by Id, and
				// sorts it with AppElement.Compare.
				List<AppElement> retval = new List<AppElement>();
				for (int i = _appointments.Count - 1; i >= 0; i--)
				{
					AppElement appItem = _appointments[i];
					if (appItem != null && appItem.Appointment.Id.Equals(id))
						retval.Add(appItem);
				}
				retval.Sort(AppElement.Compare);
				return retval;
			}
		}
		internal List<AppElement> this[Appointment a]
		{
			get
			{
				// Same as the Id indexer, but matches the appointment object by reference.
				List<AppElement> retval = new List<AppElement>();
				for (int i = _appointments.Count - 1; i >= 0; i--)
				{
					AppElement appItem = _appointments[i];
					if (appItem != null && appItem.Appointment == a)
						retval.Add(appItem);
				}
				retval.Sort(AppElement.Compare);
				return retval;
			}
		}

		internal void StartResizeAppointment(Appointment app, bool start)
		{
			// Marks every element of the appointment as dragged; the start flag decides whether
			// IsStartDragging or IsEndDragging reports true.
			_resizableApp = app;
			_isStartChanging = start;
			foreach (AppElement appItem in this[app])
				appItem.Drag = true;
		}

		internal void FinishDraggingAppointment(Appointment appointment)
		{
			List<AppElement> rows = this[appointment.Id];
			// For an exception or occurrence only the first element bound to this object finishes
			// dragging; otherwise every element with the same Id does.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception || appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				foreach (AppElement row in rows)
				{
					if (row.Appointment == appointment)
					{
						row.FinishDragging();
						return;
					}
				}
			}
			else
			{
				foreach (AppElement row in rows)
					row.FinishDragging();
			}
		}

		internal void FinishResizeAppointment()
		{
			if (_resizableApp != null)
			{
				foreach (AppElement appItem in this[_resizableApp])
					appItem.FinishDragging();
				_resizableApp = null;
			}
		}

		internal bool IsResizing(Appointment app)
		{
			return _resizableApp == app;
		}

		internal bool IsStartDragging(Appointment app)
		{
			return _resizableApp == app && _isStartChanging;
		}

		internal bool IsEndDragging(Appointment app)
		{
			return _resizableApp == app && !_isStartChanging;
		}

		internal int GetValidPosition(int position)
		{
			return Grids[0].GetValidPosition(position);
		}
		/// <summary>
		/// Gets the location of the point according the current scroll position
		/// </summary>
		/// <param name="location">The location of the point</param>
		/// <returns>The location of the point according the current scroll position</returns>
		internal Point GetLocation(Point location)
		{
			// Points at or below the scroll origin are shifted by the owner's vertical scroll
			// position; points above it, in the fixed header area, stay as they are.
			if (location.Y >= this.GetScrollOrigin().Y)
				location = new Point(location.X, location.Y - Owner.ScrollPosition.Y);
			return location;
		}
		/// <summary>
		/// Determines whether the point is suitable for dragging appointment in it
		/// </summary>
		/// <param name="e">The event arguments of the dragging event</param>
		/// <param name="app">The dragging appointment</param>
		/// <returns>True if the point is valid for dragging a appointment</returns>
		internal bool IsDragPointValid(MouseEventArgs e, AppElement app)
		{
			Rectangle r = this.Owner.ClientRectangle;
			// Inside the owner's client area the point is valid only over a time ruler, slot or
			// day title.
			if (e.X < r.Right && e.X >= r.Left && e.Y < r.Bottom && e.Y >= r.Y)
			{
				if (GetValidElement(this.GetLocation(e.Location)) != null)
					return true;
			}
			else
			{
				//Outside this control
				//Check the schedule bounds
				Rectangle scheduleRect = Schedule.Parent.RectangleToScreen(Schedule.Bounds);
				// Outside the owner but still inside the schedule control, the point is invalid;
				// beyond the schedule, the internal drag is cancelled and the appointment is
				// handed to a system drag-and-drop as a move.
				Point location = Owner.PointToScreen(e.Location);
				if (location.X > scheduleRect.Right || location.X < scheduleRect.X ||
					location.Y > scheduleRect.Bottom || location.Y < scheduleRect.Y)
				{
					DataObject data = new DataObject(app.Appointment);
					app.CancelDragging();
					Owner.DoDragDrop(data, DragDropEffects.Move);
					return false;
				}
			}
			// Every invalid point inside the schedule shows the "No" cursor.
			Owner.Cursor = Cursors.No;
			return false;
		}

		internal bool IsResizePointValid(Point point, AppElement app)
		{
			BaseGrid grid = GetSelectedGrid(point);
			// Resizing is allowed only over a grid whose group owner the appointment belongs to.
			if (grid != null && app.Appointment.IsGroupMember(grid.Owner, Schedule.GroupBy))
				return true;
			return false;
		}
		#endregion

		protected void OnBeforeAppointmentDrop(Appointment app, BaseObject newGroupOwner)
		{
			// If a handler cancels the drop, CancelEdit restores the appointment and a change
			// notice is raised so it is drawn again; otherwise EndEdit commits the pending edit.
			CancelAppointmentEventArgs e = new CancelAppointmentEventArgs(app);
			Schedule.OnBeforeAppointmentDrop(this, e, newGroupOwner, false, false);
			if (e.Cancel)
			{
				app.CancelEdit();
				Schedule.InternalOnAppointmentChanged(this, new AppointmentEventArgs(app));
			}
			else
				app.EndEdit();
		}

		#region Base functionality
		#region Layouting
		public override void Layout(Graphics g)
		{
			// Layout only runs when the view is dirty: children are laid out, then aligned, then
			// the dirty flag is cleared.
			if (IsDirty)
			{
				LayoutChildren(g);
				AlignChildren(g);
				this.SetDirty(false);
			}
		}
		#endregion

		public override void OnDoubleClick(EventArgs e)
		{
			// A double-click creates a new appointment before the base handling runs.
			Schedule.CreateAppointment();
			base.OnDoubleClick(e);
		}

		internal virtual void OnSizeChanged(Size oldSize, Size newSize)
		{
			this.SetDirty();
		}

		internal virtual void RefreshData(bool full)
		{
			// The whole rebuild runs inside BeginUpdate/EndUpdate, so appointments are positioned
			// once at the end; _days must hold at least one day here.
			BeginUpdate();
			this.Style.BackColor = _schedule.BackColor;
			this.Clear();

			// Sorting makes _days[0] the earliest day and LastDate the latest, so occurrences are
			// fetched from the first day up to midnight after the last.
			_days.Sort();
			AppointmentCollection appCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
			DateTime first = _days[0], last = LastDate;
			foreach (Appointment app in appCollection.GetOccurrences(first, last.AddDays(1)))
				AddAppointment(app);
			EndUpdate();
			UpdateSelectedAppointments();
		}

		internal void HandleAppKeyDown(AppElement app, KeyEventArgs e)
		{
			Appointment appointment = app.Appointment;
			switch (e.KeyCode)
			{
				// Enter opens the editor; Delete removes all selected appointments, not only this
				// one. Neither key goes through the repeat throttle below.
				case Keys.Return:
					Schedule.EditAppointment(appointment);
					return;
				case Keys.Delete:
					Schedule.RemoveSelectedAppointments();
					return;
				default:
					break;
			}
			// The same key arriving less than 50 ms after the previous one is ignored, which
			// throttles auto-repeat.
			if (_lastKeyCode == e.KeyCode)
				if ((DateTime.UtcNow - _lastKeyDown).TotalMilliseconds < 50)
					return;
			_lastKeyCode = e.KeyCode;
			_lastKeyDown = DateTime.UtcNow;
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ||
				e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				BaseObject groupOwner = null;
				BaseGrid grid = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
				// Without keyboard dragging, the selection moves from the appointment to the slot
				// under it and the grid handles the arrow key as slot navigation.
				if (!_owner.AllowKeyboardDrag)
				{
					if (grid != null)
					{
						this.MoveSelectionToSlots(app, null);
						grid.OnKeyDown(e);
					}
					return;
				}
				if (grid != null)
					groupOwner = grid.Owner;
				// Arrow moves change the appointment inside an edit; in right-to-left layout Left
				// and Right swap their directions.
				appointment.BeginEdit();
				switch (e.KeyCode)
				{
					case Keys.Up:
						this.MoveUp(appointment);
						break;
					case Keys.Down:
						this.MoveDown(appointment);
						break;
					case Keys.Left:
						if (this.RightToLeft)
							this.MoveRight(appointment);
						else
							this.MoveLeft(appointment);
						break;
					case Keys.Right:
						if (this.RightToLeft)
							this.MoveLeft(appointment);
						else
							this.MoveRight(appointment);
						break;
				}
				// Only a changed start counts as a move and goes through the drop event; a move
				// that did nothing just cancels the edit.
				if (appointment.startBackup != appointment.Start)
					OnBeforeAppointmentDrop(appointment, groupOwner);
				else
					appointment.CancelEdit();
			}
		}

		internal void MoveSelectionToSlots(AppElement app, Appointment appointment)
		{
			// With only an appointment given, the first selected element of that appointment is
			// used.
			if (app == null && appointment != null)
			{
				foreach (AppElement appEl in _appointments)
					if (appEl.Appointment == appointment && appEl.IsSelected)
					{
						app = appEl;
						break;
					}
			}
			if (app == null) return;
			BaseGrid grid = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
			if (grid != null)
			{
				// The appointment is deselected, focus is cleared, and the slot 5 pixels inside
				// the element's top-left corner becomes the selected interval and gets focus.
				this._schedule.SelectAppointment(app.Appointment, false, false);
				this._owner.Focus(null);
				Point location = app.GetBounds(this).Location;
				location = new Point(location.X + 5, location.Y + 5);
				CoveredElement el = grid.GetSlotAtPoint(location) as CoveredElement;
				if (el != null)
				{
					this._schedule.UpdateSelectedInterval(el.Start, el.End);
					el.Focus();
				}
			}
		}
		protected virtual void MoveUp(Appointment app)
		{ }
		protected virtual void MoveDown(Appointment app)
		{ }
		protected virtual void MoveLeft(Appointment app)
		{
			// Moves one day earlier at the same time of day, and only if that date is shown;
			// otherwise the start is unchanged, so HandleAppKeyDown cancels the edit.
			DateTime start = app.Start.AddDays(-1);
			if (_days.Contains(start.Date))
				app.Start = start;
		}

		protected virtual void MoveRight(Appointment app)
		{
			DateTime start = app.Start.AddDays(1);
			if (_days.Contains(start.Date))
				app.Start = start;
		}

		internal void MoveStart(Appointment app, Point location)
		{
			// The new start must lie before End and differ from Start; the duration is recomputed
			// so End stays put, e.g. 10:00-12:00 dragged to 9:00 gives 3 hours.
			if (!_owner.AllowDrag)
				return;
			DateTime date = GetDateTime(location);
			if (date != DateTime.MinValue && date < app.End && date != app.Start)
			{
				TimeSpan dur = app.End - date;
				// An edit is opened and closed here only when the appointment is not already in
				// one.
				if (!app.IsEdit)
				{
					app.BeginEdit();
					app.Start = date;
					app.Duration = dur;
					app.EndEdit();
				}
				else
				{
					app.Start = date;
					app.Duration = dur;
				}
				app.AllDayEvent = app.IsFullDayRange();
			}
		}

		internal void MoveEnd(Appointment app, Point location)
		{
			if (!_owner.AllowDrag)
				return;
			DateTime date = GetDateTime(location);
			// The pointer time is a slot start, and the end becomes that slot's end: one day later
			// when the scale is a day, or in a DayView for all-day or 24-hour-plus appointments at
			// midnight; otherwise one TimeScale later, e.g. 14:00 on a 30-minute scale gives
			// 14:30.
			if (TimeScale.TotalDays == 1 || this is DayView && (app.AllDayEvent || app.Duration.TotalHours >= 24) &&
				date.TimeOfDay.Ticks == 0)
				date = date.AddDays(1);
			else
				date = date.Add(_calendarInfo.TimeScale);
			if (date != DateTime.MinValue && date > app.Start && date != app.End)
			{
				app.End = date;
				app.AllDayEvent = app.IsFullDayRange();
			}
		}

		internal virtual int GetScrollStep(MouseEventArgs e)
		{
			// A small scroll step is one row; the big step is the visible scrollable height.
			return _rowHeight;
		}

		internal virtual int GetBigScrollStep()
		{
			return Owner.ScrollableRectangle.Height;
		}

		internal virtual void Navigate(int increment)
		{
			DateTime newDate;
			// Day and timeline views move by the number of selected dates times the increment,
			// e.g. 3 dates and -1 go back 3 days; week views move 7 days from CurrentDate; other
			// views stay on CurrentDate.
			switch (Owner.ViewType)
			{
				case ScheduleViewEnum.DayView:
				case ScheduleViewEnum.TimeLineView:
					newDate = Schedule.SelectedDates[0].AddDays(increment * Schedule.SelectedDates.Length);
					break;
				case ScheduleViewEnum.WeekView:
				case ScheduleViewEnum.WorkWeekView:
					newDate = Schedule.CurrentDate.AddDays(increment * 7);
					break;
				default:
					newDate = Schedule.CurrentDate;
					break;
			}
			// The target is clamped to the calendar's first and last dates before GoToDate.
			if (newDate < _calendarInfo.FirstDate)
				newDate = _calendarInfo.FirstDate;
			else if (newDate.Date > _calendarInfo.LastDate)
				newDate = _calendarInfo.LastDate;
			GoToDate(newDate, false);
		}
		#endregion

		#region Protected/virtual & internal
		protected internal virtual void FillDays()
		{ }
		protected virtual bool UpdateAppointment(AppElement app, Point point, DateTime newStart)
		{
			Appointment appointment = app.Appointment;
			BaseGrid oldGrid = app.GetParentOfType(typeof(BaseGrid)) as BaseGrid;
			BaseObject groupOwner = null;
			// The old group owner comes from the element's grid; without one it is taken from the
			// appointment by GroupBy: owner, first link, first category, or for any other value
			// the first resource.
			if (oldGrid == null && !string.IsNullOrEmpty(_schedule.GroupBy))
			{
				switch (_schedule.GroupBy)
				{
					case "Owner":
						groupOwner = appointment.Owner;
						break;
					case "Contact":
						if (appointment.Links.Count > 0)
							groupOwner = appointment.Links[0];
						break;
					case "Category":
						if (appointment.Categories.Count > 0)
							groupOwner = appointment.Categories[0];
						break;
					default:
						if (appointment.Resources.Count > 0)
							groupOwner = appointment.Resources[0];
						break;
				}
			}
			else if (oldGrid != null)
				groupOwner = oldGrid.Owner;

			// Moving to another grid replaces the group owner and drops the appointment's elements
			// from the target grid so they can be rebuilt; the result is true whenever the grid
			// changed.
			BaseGrid grid = GetSelectedGrid(point);
			if (grid != oldGrid && grid != null)
				appointment.ReplaceGroupOwner(grid.Owner, groupOwner, Schedule.GroupBy);
			if (oldGrid != grid && grid != null)
			{
				foreach (AppElement el in grid[appointment])
					grid.RemoveAppointmentElement(el);
			}
			return oldGrid != grid;
		}

		protected virtual DateTime GetAppElementStart(Appointment appointment, DateTime proposedStart)
		{
			// Pieces never start before midnight of the first shown day.
			if (proposedStart < _days[0])
				return _days[0];
			return proposedStart;
		}

		protected virtual DateTime GetAppElementEnd(Appointment appointment, DateTime start, DateTime proposedEnd)
		{
			// Pieces never end after LastTime; overrides may return an earlier end to split an
			// appointment into several elements.
			DateTime max = LastTime;
			if (proposedEnd > max)
				return max;
			return proposedEnd;
		}

		private void AddAppointment(Appointment appointment, DateTime start, BaseGrid grid)
		{
			// Creates one element per piece from the clipped start; a zero-length appointment
			// still gets one element because the loop also runs while end equals start.
			start = GetAppElementStart(appointment, start);
			DateTime end = appointment.End;
			if (end > LastTime)
				end = LastTime;
			// An end before the clipped start means the appointment ends before the view, so the
			// grids only refresh their extras.
			if (end >= start)
			{
				while (end > start || appointment.Duration.TotalMinutes == 0 && end == start)
				{
					DateTime currEnd = GetAppElementEnd(appointment, start, appointment.End);
					if (grid != null)
						CreateAppElementInGrid(grid, appointment, start, currEnd);
					else
					{
						// With no grid given, each grid is offered the piece and keeps it only for
						// its own group members.
						foreach (BaseGrid gr in Grids)
							CreateAppElementInGrid(gr, appointment, start, currEnd);
					}
					// When a piece has no length, the start moves on one minute so the loop ends,
					// e.g. 10:00-10:00 gives one element and then start 10:01 passes the end.
					start = currEnd == start ? start.AddMinutes(1) : currEnd;
				}
			}
			else
				foreach (BaseGrid gr in Grids)
					gr.RefreshExtras();
		}

		private void CreateAppElementInGrid(BaseGrid grid, Appointment appointment, DateTime start, DateTime end)
		{
			// Elements the grid does not create (null) are not put into the flat list.
			if (appointment.IsGroupMember(grid.Owner, _schedule.GroupBy))
			{
				AppElement appEl = grid.CreateAppointmentElement(appointment, start, end);
				if (appEl != null)
					_appointments.Add(appEl);
			}
		}

		protected void ResetDefaultValues()
		{
			// The schedule value is copied as is, so a value of zero or less makes CountAppHeight
			// measure again.
			_appHeight = Schedule.AppointmentHeight;
			this._rowHeight = 0;
			_dayHeaderHeight = 0;
			this.Clear();
			Grids.Clear();
			// All children except scroll bars are removed; the subclass rebuilds its grids
			// afterwards.
			for (int i = this.Children.Count - 1; i >= 0; i--)
				if (!(this.Children[i] is ScrollBarElement))
					this.Children.RemoveAt(i);
		}

		private Element GetValidElement(Point location)
		{
			// A time ruler found by hit testing wins; otherwise the first grid slot under the
			// point that is a covered element or a day title is used.
			Element el = HitTest(location);
			if (el is TimeRulerBase)
				return el;
			foreach (BaseGrid grid in Grids)
			{
				el = grid.GetSlotAtPoint(location);
				if (el is CoveredElement || el is DayTitle)
					return el;
			}
			return null;
		}

		protected void LayoutCommonParts(Graphics g)
		{
			int newRowHeight = 0;
			// When grouped, the title row is as tall as the tallest grid title; ungrouped, it is
			// 0. Every grid's first row gets this height.
			if (Schedule.IsGrouped)
				foreach (BaseGrid grid in Grids)
				{
					int height = grid.LayoutTitle(g).Height;
					if (newRowHeight < height)
						newRowHeight = height;
				}
			foreach (BaseGrid grid in Grids)
				grid.Rows[0].Height = newRowHeight;
			CountAppHeight(g);
		}

		protected void CountAppHeight(Graphics g)
		{
			if (_appHeight <= 0)
			{
				// Height is a sample text measured in the theme's appointment style, plus 5
				// pixels.
				Size size = new TextElement(Theme.Appointment).Measure(g, "12D");
				_appHeight = size.Height + 5;
			}
		}

		protected void BeginUpdate()
		{
			// Only sets the flag that IsInUpdate reports; EndUpdate clears it and positions
			// appointments in every grid.
			_inUpdating = true;
		}

		protected void EndUpdate()
		{
			_inUpdating = false;
			PositionAppointments();
		}
		internal bool IsInUpdate
		{
			get { return _inUpdating; }
		}
		private void PositionAppointments()
		{
			foreach (BaseGrid grid in Grids)
				grid.PositionAppointments();
		}

		protected void AdjustFirstDate()
		{ 
			// The first date is clamped to the calendar's first date, then moved to the start of
			// its week by the day collection.
			if (_firstDate < _calendarInfo.FirstDate)
				_firstDate = _calendarInfo.FirstDate;
			_firstDate = _scheduleDays.GetFirstWeekDay(_firstDate);
		}

		protected void RemoveAppointmentElement(AppElement el)
		{
			// Dragging is finished first, the element is removed from every grid, and the
			// remaining appointments are positioned again.
			el.FinishDragging();
			foreach (BaseGrid grid in Grids)
				grid.RemoveAppointmentElement(el);
			PositionAppointments();
		}

		internal void CleanUpAppointmentElement(AppElement el)
		{
			// Removes the element from the flat list if present; an element not in the list is
			// ignored.
			if (_appointments.Contains(el))
				_appointments.Remove(el);
		}
		#endregion
	}
}
