/*
 * Abstract base for the schedule's date-based views. It holds the visible day list, one grid per
 * schedule group, a flat list of every appointment element shown in those grids, and the state for
 * dragging, resizing and keyboard moves. Each appointment is clipped to the visible range by
 * GetAppElementStart/GetAppElementEnd, cut into elements, and added to every grid whose group
 * owner it belongs to. The indexers search the flat list to find an appointment's elements again.
 * RefreshData rebuilds everything between BeginUpdate and EndUpdate, so elements are positioned
 * once at the end. Point-driven edits map a location to a date by hit-testing slots, and the edit
 * is then committed or rolled back through OnBeforeAppointmentDrop.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.Win.MisaVia.UI
{
 internal abstract class BaseView : C1.Framework.BasePanel
 {

  #region Declarations
  #region Fields

  internal abstract void UpdateFirstDate();
  internal abstract void ShowDates(System.DateTime[] dates);
  /// <summary>
  /// Implemented by derived views; Navigate calls it after clamping the target date to the calendar
  /// range.
  /// </summary>
  internal abstract void GoToDate(System.DateTime date, bool moveSelectionToDate);

  private System.DateTime _firstDate;
  private ScheduleView _owner;
  private MisaVia _sch;
  /// <summary>
  /// One grid per schedule group; several members go straight to Grids[0], so they need at least
  /// one grid to exist.
  /// </summary>
  private List<BaseGrid> _grids = new List<BaseGrid>();
  protected C1.MisaVia.CalendarInfo _calendarInfo;

  protected bool _inUpdating = false;
  /// <summary>
  /// Elements from all grids in one list; the private AddAppointment appends to it,
  /// CleanUpAppointmentElement removes from it, and Clear empties it.
  /// </summary>
  protected List<AppElement> _appointments = new List<AppElement>();
  /// <summary>
  /// Set only between StartResizeAppointment and FinishResizeAppointment; IsResizing and the edge
  /// checks compare against it.
  /// </summary>
  protected C1.MisaVia.Appointment _resizableApp = null;
  internal C1.MisaVia.DayCollection _scheduleDays;
  internal List<System.DateTime> _days;
  /// <summary>
  /// A value of zero or less means no height is set yet, and CountAppHeight then measures one.
  /// </summary>
  internal int _appHeight = -1;
  internal int _dayHeaderHeight;
  internal int _rowHeight;
  internal C1.MisaVia.AppointmentList _selectedApps;

  private bool _start; // indicates the end of appointment to be resized
  #endregion
  #endregion  
 
  #region Construction  

  internal BaseView(ScheduleView owner, C1.MisaVia.DayCollection days)
  {
   _owner = owner;
   // The owner only ever scrolls vertically while this view is shown.
   _owner.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
   _sch = owner.Schedule;
   _selectedApps = _sch.SelectedAppointments;
   _calendarInfo = owner.CalendarInfo;
   _scheduleDays = days;
   // Only a positive schedule setting replaces the -1 default; anything else leaves the height to
   // be measured at layout.
   if (_sch.AppointmentHeight > 0)
    _appHeight = _sch.AppointmentHeight;
   Style = new C1.Framework.Style();
   Style.BackColor = _sch.BackColor;
   // The owner's RightToLeft enum becomes a bool here, set on both this panel and its base, and it
   // later decides which way the arrow keys move.
   RightToLeft = base.RightToLeft = Owner.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

   ShowFocusRectangle = false;
  }

  #endregion
 
  #region ** properties

  internal virtual System.TimeSpan TimeScale { get { return _calendarInfo.TimeScale; } }

  #endregion

  internal virtual void ScrollAppointmentIntoView(C1.MisaVia.Appointment app)
  {
  }
  internal void ScrollTimeIntoView(System.DateTime? time)
  {
   // With no time given, the last selected interval of the first selected group is used; if no
   // group is selected, time stays null and nothing scrolls.
   if (time == null)
   {
    foreach (BaseGrid grid in _grids)
     if (grid.ScheduleGroup.IsSelected)
     {
      time = grid.GetLastSelectedInterval();
      break;
     }
   }

   if (time != null)
   {
    // Only the first grid is asked to scroll.
    Grids[0].ScrollTimeIntoView((System.DateTime)time);
   }
  }

  internal void EnsureVisibleTime(System.TimeSpan time)
  {
   Grids[0].EnsureVisibleTime(time);
  }

  internal List<BaseGrid> Grids { get { return _grids; } private set { _grids = value; } }

  internal ScheduleView Owner { get { return _owner; } }

  internal MisaVia Schedule { get { return _sch; } }


  internal ScheduleTheme Theme
  {
   get
   {
    return _owner.Theme;
   }
   set
   {
    RefreshData(false);
   }
  }

  internal System.DateTime FirstDate 
  { 
   get 
   { 
    return _firstDate; 
   } 
   set 
   { 
    // The day list is rebuilt right after the new first date is stored, and the selection-changed
    // notice goes out only when this view is the owner's current one.
    _firstDate = value; 
    FillDays(); 
    if (_owner.IsCurrentView(this))
     _owner.OnSelectionChanged();
   } 
  }

  internal System.DateTime LastDate 
  { 
   get 
   { 
    // An empty day list reports FirstDate, so LastDate is never read past the list.
    if (_days.Count == 0)
     return FirstDate;
    return _days[_days.Count - 1]; 
   } 
  }

  /// <summary>
  /// Exclusive end of the visible range: if the last day is D, this is midnight at the start of
  /// D+1.
  /// </summary>
  protected virtual System.DateTime LastTime { get { return LastDate.AddDays(1); } }
  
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
    // Spacing is 12 for Office2016 group tabs, 4 for other tab styles, and 0 when the schedule is
    // not grouped.
    return (_sch.IsGrouped) ? Theme.GroupTabStyle == GroupTabStyle.Office2016 ? 12 : 4 : 0;
   }
  }

  #region ** internal methods

  /// <summary>
  /// Clears both the flat list and each grid's slots and elements, so neither can still point at
  /// stale elements.
  /// </summary>
  internal void Clear()
  {
   _appointments.Clear();
   foreach (BaseGrid grid in Grids)
   {
    grid.ClearSlotsAndAppHost(true);
    grid.ClearAppointments();
   }
  }

  /// <summary>
  /// Returns the first grid whose bounds, in this view's coordinates, contain the point, or null
  /// when none does.
  /// </summary>
  internal BaseGrid GetSelectedGrid(Point location)
  {
   foreach (BaseGrid grid in Grids)
   {
    if (grid.GetBounds(this).Contains(location))
    {
     return grid;
    }
   }
   return null;
  }

  /// <summary>
  /// DateTime.MinValue means no date was found, and DragToPoint, InterimDragToPoint and MoveStart
  /// check for it.
  /// </summary>
  internal System.DateTime GetDateTime(Point location)
  {
   C1.Framework.Element element = GetSlotOrDayTitleOrRuler(location);
   if (element != null)
   {
    // A slot gives its start, a day title gives its date, and a time ruler works out the time from
    // the point itself.
    if (element is CoveredElement)
     return ((CoveredElement)element).Start;
    if (element is DayTitle)
     return ((DayTitle)element).Date;
    if (element is TimeRulerBase)
     return (element as TimeRulerBase).GetTime(location);
   }
   return System.DateTime.MinValue;
  }

  internal void UpdateGroups()
  {
   foreach (BaseGrid grid in Grids)
    grid.UpdateGroup();
  }

  /// <summary>
  /// Marks the schedule's selected appointments on their new elements and marks those elements
  /// dirty so they get laid out and painted again.
  /// </summary>
  internal void UpdateSelectedAppointments()
  {
   C1.Framework.Element el;
   foreach (C1.MisaVia.Appointment app in _selectedApps)
   {
    foreach (AppElement appEl in this[app])
    {
     appEl.Select(true);
     el = appEl as C1.Framework.Element;
     el.SetDirty();
    }
   }
  }
 
  /// <summary>
  /// Only the first selected grid is looked at; if it has no element for the appointment, the
  /// search stops there. Otherwise its first element in sort order gets a simulated left click.
  /// </summary>
  internal void EnterEditMode(C1.MisaVia.Appointment app)
  {
   foreach (BaseGrid grid in Grids)
    if (grid.ScheduleGroup.IsSelected)
    {
     List<AppElement> elems = grid[app];
     if (elems.Count > 0)
     {
      elems[0].DoLeftClick();
      return;
     }
     break;
    }
  }

  internal void ClearSelectedAppointments()
  {
   // Only unmarks the elements; the schedule's selection list itself is not changed here.
   for (int i = _selectedApps.Count - 1; i >= 0; i--)
   {
    C1.Framework.Element destEl;
    foreach (AppElement appEl in this[_selectedApps[i]])
    {
     appEl.Select(false);
     destEl = appEl as C1.Framework.Element;
     destEl.SetDirty();
    }
   }
  }

  /// <summary>
  /// Exact Shift (no other modifiers) ignores deselection and adds to the selection. A right click
  /// on an appointment that is already selected returns early, so a multi-selection stays whole.
  /// </summary>
  internal void SelectAppointment(AppElement app, bool select)
  {
   bool addToSelected = false;
   if (Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
   {
    if (!select)
     return;
    addToSelected = true;
   }
   if (Control.MouseButtons == MouseButtons.Right && select && _selectedApps.Contains(app.Appointment))
    return;
   _sch.SelectAppointment(app.Appointment, select, addToSelected);
  }

  /// <summary>
  /// True when the owner's focused element is one of this appointment's elements or a child of one.
  /// </summary>
  internal bool IsInFocus(AppElement app)
  {
   C1.Framework.Element el = _owner.FocusedElement;

   foreach (AppElement appEl in this[app.Appointment])
    if (el != null && (el == appEl || el.IsChildOf(appEl)))
     return true;

   return false;
  }

  internal void RemoveAppointment(C1.MisaVia.Appointment appointment)
  {
   List<AppElement> apps;
   // Looked up by Id, which can match elements of several appointment objects. For an exception or
   // occurrence only the elements of this exact object are removed; for any other state every
   // element with that Id goes.
   apps = this[appointment.Id];
   if (appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Exception ||
    appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Occurrence)
   {
    foreach (AppElement app in apps)
     if (app.Appointment == appointment)
      RemoveAppointmentElement(app);
   }
   else
   {
    foreach (AppElement app in apps)
     RemoveAppointmentElement(app);
   }
  }

  internal void AddAppointment(C1.MisaVia.Appointment appointment)
  {
   AddAppointment(appointment, appointment.Start, null);
  }

  /// <summary>
  /// Commits a drag. The group under the point becomes the new owner, or null when the point is
  /// over no grid, and the before-drop event then ends or cancels the edit.
  /// </summary>
  internal void DragToPoint(AppElement app, Point point)
  {
   System.DateTime newStart = GetDateTime(point);
   if (newStart != System.DateTime.MinValue)
   {
    C1.MisaVia.BaseObject newGroupOwner = null;
    var grid = GetSelectedGrid(point);
    if(grid!=null)
    {
     newGroupOwner = grid.Owner;
    }
    UpdateAppointment(app, point, newStart);
    OnBeforeAppointmentDrop(app.Appointment, newGroupOwner);
   }
  }

  /// <summary>
  /// Redraws during a drag only when UpdateAppointment reports that the element moved to a
  /// different grid.
  /// </summary>
  internal void InterimDragToPoint(AppElement app, Point point)
  {
   System.DateTime newStart = GetDateTime(point);
   if (newStart != System.DateTime.MinValue)
    if (UpdateAppointment(app, point, newStart))
     RefreshAppointment(app.Appointment);
  }

  internal void RefreshAppointment(C1.MisaVia.Appointment appointment)
  {
   System.DateTime appStart = appointment.Start;
   System.DateTime appEnd = appointment.End;

   // Drops the appointment if it is a removed occurrence, starts at or after LastTime, or ends on
   // or before the first day. A zero-length appointment exactly at the first day is kept.
   if ((appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Removed) ||
    (appStart >= LastTime) ||
    (appEnd <= _days[0] && appEnd != appStart))
   {
    RemoveAppointment(appointment);
    return;
   }

   bool selected = false;
   List<AppElement> apps;

   // When an exception has no elements yet, the occurrence of the same series on the same date is
   // removed, and its selection is remembered so the exception can be selected in its place
   // further below.
   if (appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Exception)
   {
    if (this[appointment].Count == 0)
    {
     for (int i = _appointments.Count - 1; i >= 0; i--)
     {
      AppElement app = (AppElement)_appointments[i];
      if (app != null && (app.Appointment.ParentRecurrence == appointment.ParentRecurrence) && (app.Appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Occurrence))
       if (app.Appointment.Start.Date == appointment.Start.Date)
       {
        selected = app.IsSelected;
        RemoveAppointmentElement(app);
       }
     }
    }
   }

   // The start is clipped to the first visible day and the end to LastTime, so elements never
   // reach outside the range.
   appStart = GetAppElementStart(appointment, appStart);
   if (appEnd > LastTime)
    appEnd = LastTime;

   foreach (BaseGrid grid in Grids)
   {
    // Every grid starts again from the clipped start.
    System.DateTime dt = appStart;

    apps = grid[appointment];
    if (apps.Count > 0) // this grid contains the appointment
    {
     if (appointment.IsGroupMember(grid.Owner, _sch.GroupBy))
     {
      // Existing elements are reused in order. Each one covers dt up to GetAppElementEnd, and the
      // next one starts where it ended.
      for (int i = 0; i < apps.Count; i++)
      {
       AppElement appEl = apps[i];

       System.DateTime nextDate = GetAppElementEnd(appointment, dt, appointment.End);

       appEl.Start = dt;
       appEl.End = nextDate;

       // if AppElement outside of the visible area - remove it
       if ((appEl.Start > appEnd) || (appEl.Start == appEnd) && (appointment.Start != appEnd))
        grid.RemoveAppointmentElement(appEl);
       else
        grid.RefreshAppointmentElement(appEl);
       dt = nextDate;
      }
      if (dt < appEnd) //add app elements if needed
       AddAppointment(appointment, dt, grid);
     }
     else  //need to remove app from the grid
     {

      // The appointment no longer belongs to this grid's group (for example after a drag changed
      // its owner), so all its elements here are removed.
      for (int i = 0; i < apps.Count; i++)
       grid.RemoveAppointmentElement(apps[i]);
     }
    }
    else // this grid doesn't contain the appointment elements
    {
     // The grid has just started to qualify for the appointment, so its elements are built from
     // scratch.
     if (appointment.IsGroupMember(grid.Owner, _sch.GroupBy))
      AddAppointment(appointment, dt, grid);
    }
   }

   if (selected)
   {
    apps = this[appointment];
    if (apps.Count > 0)
     SelectAppointment(apps[0], true);
   }
  }

  /// <summary>
  /// Scans the flat list from the end and sorts the matches with AppElement.Compare. The result is
  /// a new list, so callers can remove elements while they loop over it.
  /// </summary>
  internal List<AppElement> this[System.Guid id]
  {
   get
   {
    List<AppElement> item = new List<AppElement>();
    for (int i = _appointments.Count - 1; i >= 0; i--)
    {
     AppElement app = (AppElement)_appointments[i];
     if (app != null)
      if (app.Appointment.Id.Equals(id))
       item.Add(app);
    }
    item.Sort(AppElement.Compare);
    return item;
   }
  }

  /// <summary>
  /// Matches by object reference, so other occurrences that share the Id are left out.
  /// </summary>
  internal List<AppElement> this[C1.MisaVia.Appointment a]
  {
   get
   {
    List<AppElement> item = new List<AppElement>();
    for (int i = _appointments.Count - 1; i >= 0; i--)
    {
     AppElement app = (AppElement)_appointments[i];
     if (app != null && app.Appointment == a)
      item.Add(app);
    }
    item.Sort(AppElement.Compare);
    return item;
   }
  }

  /// <summary>
  /// Puts every element of the appointment into drag mode; start records which edge is being
  /// resized.
  /// </summary>
  internal void StartResizeAppointment(C1.MisaVia.Appointment app, bool start)
  {
   _resizableApp = app;
   _start = start;
   foreach (AppElement appEl in this[app])
   {
    appEl.Drag = true;
   }
  }

  /// <summary>
  /// For an exception or occurrence only the first element of this exact object finishes, then the
  /// method returns; otherwise every element with the Id finishes.
  /// </summary>
  internal void FinishDraggingAppointment(C1.MisaVia.Appointment appointment)
  {
   List<AppElement> apps;
   apps = this[appointment.Id];
   if (appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Exception ||
    appointment.RecurrenceState == C1.MisaVia.RecurrenceStateEnum.Occurrence)
   {
    foreach (AppElement app in apps)
     if (app.Appointment == appointment)
     {
      app.FinishDragging();
      return;
     }
   }
   else
   {
    foreach (AppElement app in apps)
     app.FinishDragging();
   }
  }

  internal void FinishResizeAppointment()
  {
   if (_resizableApp != null)
   {
    foreach (AppElement appEl in this[_resizableApp])
    {
     appEl.FinishDragging();
    }
    // Clearing this ends the resize, so IsResizing, IsStartDragging and IsEndDragging all return
    // false afterwards.
    _resizableApp = null;
   }
  }

  internal bool IsResizing(C1.MisaVia.Appointment app)
  {
   return (_resizableApp == app);
  }

  internal bool IsStartDragging(C1.MisaVia.Appointment app)
  {
   return (_resizableApp == app) && _start;
  }

  internal bool IsEndDragging(C1.MisaVia.Appointment app)
  {
   return (_resizableApp == app) && !_start;
  }

  internal int GetValidPosition(int position)
  {
   return Grids[0].GetValidPosition(position);
  }

  /// <summary>
  /// Points at or below the scroll origin are moved by the owner's vertical scroll position; points
  /// above it, such as headers, are left as they are.
  /// </summary>
  internal Point GetLocation(Point location)
  {
   if (location.Y >= GetScrollOrigin().Y)
    location = new Point(location.X, location.Y - Owner.ScrollPosition.Y);
   return location;
  }

  /// <summary>
  /// Inside the client area the point is valid only over a slot, day title or time ruler. Outside
  /// the schedule's screen bounds the internal drag is cancelled and an OLE Move drag starts with
  /// the appointment as its data. In every other case the cursor shows No.
  /// </summary>
  internal bool IsDragPointValid(MouseEventArgs e, AppElement app)
  {
   Rectangle rect = Owner.ClientRectangle;

   if (e.X < rect.Right && e.X >= rect.Left && e.Y < rect.Bottom && e.Y >= rect.Y)
   {
    if (GetSlotOrDayTitleOrRuler(GetLocation(e.Location)) != null)
     return true;
   }
   else
   {
    Rectangle schRect = Schedule.Parent.RectangleToScreen(Schedule.Bounds);
    Point point = Owner.PointToScreen(e.Location);
    if (point.X > schRect.Right || point.X < schRect.X || point.Y > schRect.Bottom || point.Y < schRect.Y)
    {
     System.Windows.Forms.IDataObject data = new DataObject(app.Appointment);
     app.CancelDragging();
     Owner.DoDragDrop(data, DragDropEffects.Move);
     return false;
    }
   }
   Owner.Cursor = System.Windows.Forms.Cursors.No;
   return false;
  }

  /// <summary>
  /// Resizing is allowed only over a grid whose group the appointment belongs to.
  /// </summary>
  internal bool IsResizePointValid(Point point, AppElement app)
  {
   BaseGrid grid = GetSelectedGrid(point);
   if (grid != null && app.Appointment.IsGroupMember(grid.Owner, Schedule.GroupBy))
    return true;
   return false;
  }
  #endregion

  #region ** Protected mehods

  /// <summary>
  /// Expects an edit already opened by BeginEdit. If a handler cancels, the edit is rolled back and
  /// the appointment is reported as changed; if not, the edit is committed.
  /// </summary>
  protected void OnBeforeAppointmentDrop(C1.MisaVia.Appointment app, C1.MisaVia.BaseObject newGroupOwner)
  {
   C1.MisaVia.CancelAppointmentEventArgs e = new C1.MisaVia.CancelAppointmentEventArgs(app);
   Schedule.OnBeforeAppointmentDrop(this, e, newGroupOwner, false, false);
   if (e.Cancel)
   {
    app.CancelEdit();
    Schedule.InternalOnAppointmentChanged(this, new C1.MisaVia.AppointmentEventArgs(app));
   }
   else
   {
    app.EndEdit();
   }
  }

  #endregion

  #region ** overrides

  /// <summary>
  /// Lays out and aligns the children only when the view is dirty, then clears the flag so repeated
  /// calls do nothing.
  /// </summary>
  public override void Layout(System.Drawing.Graphics g)
  {
   if (IsDirty)
   {
    LayoutChildren(g);
    AlignChildren(g);
    SetDirty(false);
   }
  }

  public override void OnDoubleClick(System.EventArgs e)
  {
   Schedule.CreateAppointment();
   base.OnDoubleClick(e);
  }


  internal virtual void OnSizeChanged(Size oldSize,Size newSize)
  {
    SetDirty();
  }

  /// <summary>
  /// Needs a non-empty day list. Occurrences are fetched from the first day up to the day after the
  /// last one, the same exclusive end as LastTime. EndUpdate positions all elements once, and the
  /// selection is marked again afterwards.
  /// </summary>
  internal virtual void RefreshData(bool full)
  {
   BeginUpdate();
   Style.BackColor = _sch.BackColor;
   Clear();
   _days.Sort();
   C1.MisaVia.AppointmentCollection apps = _sch.DataStorage.AppointmentStorage.Appointments;
   System.DateTime start, end;

   start = _days[0];
   end = LastDate;
   foreach (C1.MisaVia.Appointment app in apps.GetOccurrences(start, end.AddDays(1)))
   {
    AddAppointment(app);
   }
   EndUpdate();
   UpdateSelectedAppointments();
  }

  /// <summary>
  /// The last accepted arrow key and its UTC time, used to throttle key repeats.
  /// </summary>
  Keys _lastKeys;
  DateTime _lastUpdate;

  internal void HandleAppKeyDown(AppElement app, KeyEventArgs e)
  {
    C1.MisaVia.Appointment appointment = app.Appointment;
    switch (e.KeyCode)
    {
      // Return and Delete work even when dragging is not allowed.
      case Keys.Return:
        Schedule.EditAppointment(appointment);
        return;
      case Keys.Delete:
        Schedule.RemoveSelectedAppointments();
        return;
    }

    if (!_owner.AllowDrag)
        return;

    // The same key is ignored within 50 ms of the last accepted one. With a key repeating every 30
    // ms, presses at 0 and 60 ms are taken and the one at 30 ms is dropped.
    if (_lastKeys == e.KeyCode && (DateTime.UtcNow - _lastUpdate).TotalMilliseconds < 50)
        return;
    _lastKeys = e.KeyCode;
    _lastUpdate = DateTime.UtcNow;

    {
    if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down ||
            e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
    {
    C1.MisaVia.BaseObject oldGroupOwner = null;
    // The current grid's group goes to the before-drop event, because a keyboard move never
    // changes the group.
    BaseGrid grid = app.GetParentOfType(typeof (BaseGrid)) as BaseGrid;
    if (grid != null)
    {
     oldGroupOwner = grid.Owner;
    }            
    appointment.BeginEdit();
    switch (e.KeyCode)
    {
     case Keys.Up:
      MoveUp(appointment);
      break;
     case Keys.Down:
      MoveDown(appointment);
      break;
     case Keys.Left:
      // In right-to-left layout Left and Right are swapped, so the appointment moves the way it
      // looks on screen.
      if (RightToLeft)
       MoveRight(appointment);
      else
       MoveLeft(appointment);
      break;
     case Keys.Right:
      if (RightToLeft)
       MoveLeft(appointment);
      else
       MoveRight(appointment);
      break;
    }

    // If the start did not change (for example when the target day is not shown), the edit is
    // cancelled without raising the drop event.
    if (appointment._lastAcceptedStart != appointment.Start)
    {
     OnBeforeAppointmentDrop(appointment, oldGroupOwner);
    } else
    {
     appointment.CancelEdit();
    }
    }
   }
  }

  /// <summary>
  /// The base view has no vertical moves; derived views override Up and Down.
  /// </summary>
  protected virtual void MoveUp(C1.MisaVia.Appointment app)
  {
  }

  protected virtual void MoveDown(C1.MisaVia.Appointment app)
  {
  }

  /// <summary>
  /// Moves the appointment one day back only if that date is among the visible days; on the first
  /// visible day nothing happens.
  /// </summary>
  protected virtual void MoveLeft(C1.MisaVia.Appointment app)
  {
   System.DateTime date = app.Start.AddDays(-1);
   if (_days.Contains(date.Date))
    app.Start = date;
  }

  protected virtual void MoveRight(C1.MisaVia.Appointment app)
  {
   System.DateTime date = app.Start.AddDays(1);
   if (_days.Contains(date.Date))
    app.Start = date;
  }

  /// <summary>
  /// Moves the start while keeping the end fixed, because Duration is set to End minus the new
  /// start. For example, 10:00–12:00 dragged to 9:00 gives a 3-hour duration. The change gets its
  /// own edit unless one is already open.
  /// </summary>
  internal void MoveStart(C1.MisaVia.Appointment app, Point location)
  {
    if (!_owner.AllowDrag)
        return;

   System.DateTime start = GetDateTime(location);
   if (start != System.DateTime.MinValue && start < app.End && start != app.Start)
   {
    System.TimeSpan ts = app.End - start;
    if (!app.IsEdit)
    {
     app.BeginEdit();
     app.Start = start;
     app.Duration = ts;
     app.EndEdit();
    }
    else
    {
     app.Start = start;
     app.Duration = ts;
    }
    app.AllDayEvent = app.SatisfyAllDayEventConditions();
   }
  }

  /// <summary>
  /// The point maps to a slot start, and the new end is that slot's end. That is one day later when
  /// the scale is a day, or in DayView for an all-day or 24-hour-plus appointment at midnight;
  /// otherwise it is one TimeScale later (a 14:00 slot at 30 minutes gives 14:30).
  /// </summary>
  internal void MoveEnd(C1.MisaVia.Appointment app, Point location)
  {
    if (!_owner.AllowDrag)
        return;

   System.DateTime end = GetDateTime(location);
   if (TimeScale.TotalDays == 1 || (this is DayView && ((app.AllDayEvent || app.Duration.TotalHours >= 24) && end.TimeOfDay.Ticks == 0)))
    end = end.AddDays(1);
   else
    end = end.Add(_calendarInfo.TimeScale);

   // The new end is applied only if it is after the start and differs from the current end.
   if (end != System.DateTime.MinValue && end > app.Start && end != app.End)
   {
    app.End = end;
    app.AllDayEvent = app.SatisfyAllDayEventConditions();
   }
  }

  internal virtual int GetScrollStep(MouseEventArgs e)
  {
   return _rowHeight;
  }

  internal virtual int GetBigScrollStep()
  {
   return Owner.ScrollableRectangle.Height;
  }

  /// <summary>
  /// Day and TimeLine views move by increment times the number of selected dates (3 dates with −1
  /// goes 3 days back), week views move by 7 days, and other views stay on the current date. The
  /// result is then clamped to the calendar range.
  /// </summary>
  internal virtual void Navigate(int increment)
  {
   System.DateTime newDt;
   switch (_owner.ViewType)
   {
    case ScheduleViewEnum.DayView:
    case ScheduleViewEnum.TimeLineView:
     newDt = Schedule.SelectedDates[0].AddDays(increment * Schedule.SelectedDates.Length);
     break;
    case ScheduleViewEnum.WorkWeekView:
    case ScheduleViewEnum.WeekView:
     newDt = Schedule.CurrentDate.AddDays(increment * 7);
     break;
    default:
     newDt = Schedule.CurrentDate;
     break;
   }

   if (newDt < _calendarInfo.FirstDate)
    newDt = _calendarInfo.FirstDate;
   else if (newDt.Date > _calendarInfo.LastDate)
    newDt = _calendarInfo.LastDate;

   GoToDate(newDt, false);
  }

  #endregion

  #region ** internal procedures 

  /// <summary>
  /// Hook for derived views to build the day list; FirstDate calls it on every set.
  /// </summary>
  protected internal virtual void FillDays()
  {
  }

  /// <summary>
  /// When the pointer is over a different grid, the appointment's group owner is moved there and
  /// the new grid's stale elements are dropped so a refresh rebuilds them. It returns true whenever
  /// the grid differs, even when the pointer is over no grid at all.
  /// </summary>
  protected virtual bool UpdateAppointment(AppElement app, Point point, System.DateTime newStart)
  {
   C1.MisaVia.Appointment appointment = app.Appointment;
   BaseGrid oldBg = app.GetParentOfType(typeof (BaseGrid)) as BaseGrid;
   C1.MisaVia.BaseObject oldGroupOwner = (oldBg != null) ? oldBg.Owner : null;
   BaseGrid newBg = GetSelectedGrid(point);
   if (newBg != oldBg && newBg != null)
   {
    appointment.SetOwner(newBg.Owner, oldGroupOwner, _sch.GroupBy);
   }
   if (oldBg != newBg && newBg != null)
   {
    List<AppElement> apps;
    apps = newBg[appointment];
    foreach (AppElement appEl in apps)
     newBg.RemoveAppointmentElement(appEl);
   }
   return (oldBg != newBg);
  }

  /// <summary>
  /// A start before the first visible day is moved up to it, so an appointment that began earlier
  /// starts at the left edge.
  /// </summary>
  protected virtual System.DateTime GetAppElementStart(C1.MisaVia.Appointment appointment, System.DateTime proposedStart)
  {
   if (proposedStart < _days[0])
    proposedStart = _days[0];
   return proposedStart;
  }

  /// <summary>
  /// The base version ends every element at the appointment's end, cut at LastTime, so each
  /// appointment gets one piece per grid; overrides can split it further.
  /// </summary>
  protected virtual System.DateTime GetAppElementEnd(C1.MisaVia.Appointment appointment, System.DateTime start, System.DateTime proposedEnd)
  {
   System.DateTime lastDate = LastTime;
   if (proposedEnd > lastDate)
    return lastDate;
   return proposedEnd;
  }

  /// <summary>
  /// A null grid means all grids. If the clipped end falls before the clipped start, only the grid
  /// extras are refreshed.
  /// </summary>
  private void AddAppointment(C1.MisaVia.Appointment appointment, System.DateTime start, BaseGrid grid)
  {
   start = GetAppElementStart(appointment, start);
   System.DateTime end = appointment.End;
   if (end > LastTime)
    end = LastTime;

   if (end < start)
   {
    foreach (BaseGrid g in Grids)
     (g as BaseGrid).RefreshExtras();
    return;
   }

   // A zero-length appointment enters the loop once. Its piece ends where it starts, start then
   // moves on one minute, and that ends the loop.
   while ((end > start) || (appointment.Duration.TotalMinutes == 0 && end == start))
   {
    System.DateTime currentEnd = GetAppElementEnd(appointment, start, appointment.End);

    if (grid != null)
     AddAppointment(grid, appointment, start, currentEnd);
    else
     foreach (BaseGrid g in Grids)
      AddAppointment(g, appointment, start, currentEnd);

    start = currentEnd == start ? start.AddMinutes(1) : currentEnd;
   }
  }

  /// <summary>
  /// Only grids whose group contains the appointment get an element, and a null element from the
  /// grid is not recorded.
  /// </summary>
  private void AddAppointment(BaseGrid grid, C1.MisaVia.Appointment appointment, System.DateTime start, System.DateTime end)
  {
   if (appointment.IsGroupMember(grid.Owner, _sch.GroupBy))
   {
    AppElement el = grid.CreateAppointmentElement(appointment, start, end);
    if (el != null)
     _appointments.Add(el);
   }
  }

  /// <summary>
  /// Brings back the schedule's appointment height and zero row and header heights, drops all
  /// grids, and removes every child except the scroll bars.
  /// </summary>
  protected void ResetDefaultValues()
  {
   _appHeight = Schedule.AppointmentHeight;
   _rowHeight = 0;
   _dayHeaderHeight = 0;
   Clear();
   Grids.Clear();
   // clear all elements
   for (int i = Children.Count - 1; i >= 0; i--)
    if (!(Children[i] is C1.Framework.ScrollBarElement))
     Children.RemoveAt(i);
  }

  /// <summary>
  /// A time ruler found by the hit test comes first; otherwise each grid is searched for a slot or
  /// day title at the point.
  /// </summary>
  private C1.Framework.Element GetSlotOrDayTitleOrRuler(Point pt)
  {
   C1.Framework.Element element = HitTest(pt);
   if (element is TimeRulerBase)
    return element;

   foreach (BaseGrid g in Grids)
   {
    element = g.GetSlotAtPoint(pt);

    if (element is CoveredElement || element is DayTitle)
     return element;
   }
   return null;
  }
   
  /// <summary>
  /// When grouped, every grid's header row takes the height of the tallest group title so the grids
  /// line up; when not grouped, it is zero.
  /// </summary>
  protected void LayoutCommonParts(Graphics g)
  {
   int dayHeaderHeight = 0;
   if (Schedule.IsGrouped)
   {
    foreach (BaseGrid grid in Grids)
    {
     int lh = grid.LayoutTitle(g).Height;
     if (dayHeaderHeight < lh)
      dayHeaderHeight = lh;
    }
   }

   foreach (BaseGrid grid in Grids)
    grid.Rows[0].Height = dayHeaderHeight;


   CountAppHeight(g);
  }

  /// <summary>
  /// When no height is set, the measured height of sample text in the appointment style plus 5 is
  /// used.
  /// </summary>
  protected void CountAppHeight(Graphics g)
  {
   if (_appHeight <= 0)
   {
    System.Drawing.Size size;
    size = new C1.Framework.TextElement(Theme.Appointment).Measure(g, "12D");
    _appHeight = size.Height + 5;
   }
  }

  /// <summary>
  /// While this flag is set, IsInUpdate reports true. EndUpdate clears it and positions the
  /// appointments once.
  /// </summary>
  protected void BeginUpdate()
  {
   _inUpdating = true;
  }

  protected void EndUpdate()
  {
   _inUpdating = false;
   PositionAppointments();
  }

  internal bool IsInUpdate { get { return _inUpdating; } }

  private void PositionAppointments()
  {
   foreach (BaseGrid g in Grids)
    g.PositionAppointments();
  }

  #endregion

  /// <summary>
  /// Moves the first date up to the calendar's start if needed, then snaps it to the first week day
  /// the day collection gives.
  /// </summary>
  protected void AdjustFirstDate()
  {
   if (_firstDate < _calendarInfo.FirstDate)
    _firstDate = _calendarInfo.FirstDate;

   _firstDate = _scheduleDays.GetFirstWeekDay(_firstDate);
  }

  /// <summary>
  /// Ends any drag on the element before taking it out of every grid, then positions the remaining
  /// elements again.
  /// </summary>
  protected void RemoveAppointmentElement(AppElement el)
  {
   el.FinishDragging();
   foreach (BaseGrid grid in Grids)
    grid.RemoveAppointmentElement(el);
   PositionAppointments();
  }

  /// <summary>
  /// Only removes the element from the flat list; the grids are left alone.
  /// </summary>
  internal void CleanUpAppointmentElement(AppElement el)
  {
   if (_appointments.Contains(el))
    _appointments.Remove(el);
  }
 }
}
