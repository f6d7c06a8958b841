#region Usings

using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Windows.ApplicationModel.Resources.Core;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using System.Runtime.CompilerServices;
using C1.MisaVia;
using C1.Xaml.Calendar;
using C1.Util.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

#endregion Usings

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// MisaViar control.
  /// Provides user interface for C1.MisaVia.MisaViaStorage.
  /// </summary>
  public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
  {
    #region Private variables and methods

    #region Actions on pressing of keys and buttons

    private void ShiftStartTime(TimeSpan amount)
    {
      VisualStartTime += amount;
    }

    #endregion Actions on pressing of keys and buttons

    #region Reminders

    /// <summary>
    /// A null parameter snoozes every active reminder, a Reminder snoozes just that one, and an
    /// IList snoozes each Reminder in it. Any other value, and list items that are not reminders,
    /// are ignored.
    /// </summary>
    private void Snooze(TimeSpan delay, object parameter)
    {
      if (parameter == null)
      {
        var reminders = _activeReminders;
        // Iterates from the end because snoozing clears the reminder from the active list, and a
        // forward loop would skip entries as the list shrinks.
        int i = reminders.Count - 1;
        for (; i >= 0; i--)
          SnoozeReminder(reminders[i], delay);
      }
      else
      {
        var reminder = parameter as Reminder;
        if (reminder != null)
          SnoozeReminder(reminder, delay);
        else
        {
          var reminders = parameter as IList;
          if (reminders != null)
          {
            int i = reminders.Count - 1;
            for (; i >= 0; i--)
            {
              var remItem = reminders[i] as Reminder;
              if (remItem != null)
                SnoozeReminder(remItem, delay);
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes the same parameter forms as Snooze: null dismisses every active reminder, a Reminder
    /// dismisses one, and an IList dismisses each Reminder it holds.
    /// </summary>
    private void Dismiss(object parameter)
    {
      if (parameter == null)
      {
        var reminders = _activeReminders;
        // Runs backward because DismissReminder removes entries from the active list while the
        // loop is walking it.
        int i = reminders.Count - 1;
        for (; i >= 0; i--)
          DismissReminder(reminders[i]);
      }
      else
      {
        var reminder = parameter as Reminder;
        if (reminder != null)
          DismissReminder(reminder);
        else
        {
          var reminders = parameter as IList;
          if (reminders != null)
          {
            int i = reminders.Count - 1;
            for (; i >= 0; i--)
            {
              var remItem = reminders[i] as Reminder;
              if (remItem != null)
                DismissReminder(remItem);
            }
          }
        }
      }
    }

    private void DismissReminder(Reminder rem)
    {
      // The reminder is taken out of the active list before the reminder itself is dismissed.
      ClearActiveReminder(rem, true);
      rem.Dismiss();
    }

    private void SnoozeReminder(Reminder rem, TimeSpan delay)
    {
      // The reminder is taken out of the active list before it is snoozed.
      ClearActiveReminder(rem, false);
      rem.Snooze(delay);
    }

    #endregion Reminders

    #endregion Private variables and methods

    #region Public variables and method

    #region Visual time parameters

    /// <summary>
    /// The BoldedDates list.
    /// </summary>
    [C1Category("Behavior"), C1Description("MisaViar.BoldedDates", "Gets the list of bolded dates.")]
    public C1.Xaml.Calendar.DateList BoldedDates
    {
      get { return (C1.Xaml.Calendar.DateList)GetValue(BoldedDatesProperty); }
    }

    /// <summary>
    /// The selected interval.
    /// </summary>
    public VisualInterval SelectedVisualInterval
    {
      get { return (VisualInterval)GetValue(SelectedVisualIntervalProperty); }
      set { SetValue(SelectedVisualIntervalProperty, value); }
    }

    #endregion Visual time parameters

    #region Navigation (moving current time on view)

    /// <summary>
    /// Move start time back (to decrease it) on small change (see <see cref="MisaViar.SmallVisualIntervalScale"/> property for details).
    /// </summary>
    public void DecrementStartTimeSmall()
    {
      ShiftStartTime(-SmallStartTimeChange);
    }

    /// <summary>
    /// Move start time back (to decrease it) on large change (see <see cref="MisaViar.SmallVisualIntervalScale"/> property for details).
    /// </summary>
    public void DecrementStartTimeLarge()
    {
      // When a loop panel is present, it does the paging itself and the start time is not shifted
      // here.
      if (_loopPanel != null)
      {
        _loopPanel.MoveBack();
        return;
      }
      // If LargeStartTimeChange was never set locally, a large step moves by the whole visible
      // span, so the view pages by one screen.
      if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
        ShiftStartTime(-VisualTimeSpan);
      else
        ShiftStartTime(-LargeStartTimeChange);
    }

    /// <summary>
    /// Move start time forward (to increase it) on small change (see <see cref="MisaViar.SmallVisualIntervalScale"/> property for details).
    /// </summary>
    public void IncrementStartTimeSmall()
    {
      ShiftStartTime(SmallStartTimeChange);
    }

    /// <summary>
    /// Move start time forward (to increase it) on large change (see <see cref="MisaViar.SmallVisualIntervalScale"/> property for details).
    /// </summary>
    public void IncrementStartTimeLarge()
    {
      if (_loopPanel != null)
      {
        _loopPanel.MoveNext();
        return;
      }
      // Moves by the whole visible span unless LargeStartTimeChange has a local value.
      if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
        ShiftStartTime(VisualTimeSpan);
      else
        ShiftStartTime(LargeStartTimeChange);
    }

    /// <summary>
    /// Sets start time value to a realative one according to the passed coefficient.
    /// </summary>    
    /// <param name="coefficient">
    /// A double value between 0 and 1.0 that defines where in the Start..End period the VisualStartTime should be set.
    /// </param>
    public void SetRelativeStartTime(double coefficient)
    {
      // An inverted Start..End range leaves the start time unchanged. The coefficient is then
      // clamped to 0..1, so out-of-range input snaps to Start or End.
      if (Start > End)
        return;
      if (coefficient < 0)
        coefficient = 0;
      else if (coefficient > 1.0)
        coefficient = 1.0;

      DateTime dateTime = Start;
      // Picks the target instant proportionally. Example: with Start Jan 1, End Jan 11 and
      // coefficient 0.5, dt is Jan 6 00:00.
      var dt = dateTime.AddTicks((long)((End - Start).Ticks * coefficient));

      TimeSpan intervalScale = SmallStartTimeChange;

      var span = dt - VisualStartTime;
      // Integer division truncates toward zero, so a negative span would round up toward
      // VisualStartTime; decrementing n makes it round down instead. Example with a one-hour
      // scale: a span of -1.5 hours gives n = -1, then -2, so the start moves back two hours and
      // dt stays inside the visible range.
      long n = span.Ticks / intervalScale.Ticks;
      if (n < 0)
        n--;

      dateTime = VisualStartTime;
      // The start moves by a whole number of small steps from its current value, so it stays
      // aligned to the small-change grid rather than jumping to dt exactly.
      VisualStartTime = dateTime.AddTicks(n * intervalScale.Ticks);
    }

    /// <summary>
    /// Adjust start time so that selected time interval is visible.
    /// </summary>
    public void BringTimeIntoView(DateTime time, bool forceTopLeft)
    {
      FrameworkElement element = FindUIForTime(time);
      if (element != null)
      {
        var scroller = (ScrollViewer)VTreeHelper.GetParentOfType(element, typeof(ScrollViewer), this);
        while (scroller != null)
        {
          // Scroll viewers with no visible scroll bar cannot scroll, so the search climbs to the
          // next ancestor ScrollViewer.
          if (scroller.ComputedVerticalScrollBarVisibility == Visibility.Collapsed && scroller.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            scroller = (ScrollViewer)VTreeHelper.GetParentOfType(scroller, typeof(ScrollViewer), this);
          else
          {
            ScrollIntoView(scroller, element, forceTopLeft);
            // Once the time has been scrolled into view explicitly, the first-visible-time setting
            // is no longer applied.
            _needHonorFirstVisibleTime = false;
            break;
          }
        }
      }
    }

    #endregion Navigation (moving current time on view)

    #region Appointments interaction

    /// <summary>
    /// An appointment editding dialog showing method.
    /// </summary>
    /// <param name="appointment">An appointment to edit.</param>
    public void EditAppointmentDialog(Appointment appointment)
    {
      var arg = new AppointmentActionEventArgs(appointment);
      OnUserEditingAppointment(arg);
      if (arg.Handled)
        return;

      // Only occurrences of a recurring series go through the recurrence choice dialog, and only
      // when a dialog can be shown. Other appointments are edited directly.
      if (appointment.ParentRecurrence == null)
        EditAppointmentInternal(appointment);
      else
        if (CanShowDialog() && CanShowAppointment())
          ShowRecChoiceDialog(appointment, false);
    }

    /// <summary>
    /// An appointment editding dialog showing method without the recurrence choice dialog.
    /// </summary>
    /// <param name="appointment">An appointment to edit.</param>
    private void EditSilentAppointmentDialog(Appointment appointment)
    {
      var arg = new AppointmentActionEventArgs(appointment);
      OnUserEditingAppointment(arg);
      if (arg.Handled)
        return;

      EditAppointmentInternal(appointment);
    }

    /// <summary>
    /// Overload NewAppointmentDialog.
    /// </summary>
    /// <param name="forInterval">The time instant to create a new appointment for.</param>
    public void NewAppointmentDialog(VisualInterval forInterval)
    {
      NewAppointmentDialog(forInterval.StartTime, forInterval.EndTime, forInterval.Owner);
    }

    internal void NewInplaceAppointment(VisualInterval forInterval)
    {
      if (IsInPlaceEditingDisabled)
        return;
      DateTime start = forInterval.StartTime;
      DateTime end = forInterval.EndTime;
      // A current selection takes precedence over the interval that was clicked.
      if (SelectedDateTimeInterval != null)
      {
        start = SelectedDateTimeInterval.Start;
        end = SelectedDateTimeInterval.End;
      }

      var newApp = new Appointment();

      newApp.ReminderSet = Settings.SetReminder;
      newApp.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
      newApp.Start = start;
      newApp.End = end;
      // A selection that runs from one midnight to a later midnight becomes an all-day event.
      if (start == start.Date && end == end.Date && end > start)
        newApp.AllDayEvent = true;

      newApp.ParentCollection = _appCollection;
      newApp.SetOwner(forInterval.Owner, null, _groupBy);

      _currView.InitializeAppointmentByPane(newApp);

      var args = new AddingAppointmentEventArgs(newApp);
      OnUserAddingAppointment(args);
      // A handler can cancel the add, or replace the appointment through args.Appointment. A null
      // replacement also cancels it.
      if (args.Handled)
        return;
      else
        newApp = args.Appointment;

      if (newApp == null)
        return;

      _appCollection.Add(newApp);

      SelectedAppointment = newApp;
      // These flags ask for the new appointment to be focused and put into in-place edit once it
      // is displayed.
      _needFocusSelectedAppointment = true;
      _needEditSelectedApp = true;
    }

    /// <summary>
    /// Creates a new appointment and shows the appointment editing dialog.
    /// </summary>
    public void NewAppointmentDialog()
    {
      DateTime start = SelectedDateTimeInterval != null ? SelectedDateTimeInterval.Start : DateTime.Now;
      // With no selection, the new appointment starts now and lasts one visual interval scale.
      DateTime end = SelectedDateTimeInterval != null ? SelectedDateTimeInterval.End : start.Add(VisualIntervalScale);
      NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
    }

    /// <summary>
    /// Creates a new appointment with given params and shows the appointment editing dialog.
    /// </summary>
    /// <param name="start">Start time.</param>
    /// <param name="end">End time.</param>
    /// <param name="allDayEvent">AllDayEvent flag.</param>
    public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent)
    {
      NewAppointmentDialog(start, end, allDayEvent, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
    }

    /// <summary>
    /// Creates a new appointment with given params and shows the appointment editing dialog.
    /// </summary>
    /// <param name="start">Start time.</param>
    /// <param name="end">End time.</param>
    /// <param name="allDayEvent">AllDayEvent flag.</param>
    /// <param name="groupOwner">Owner of a group</param>
    public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent, BaseObject groupOwner)
    {
      var newApp = new Appointment();

      newApp.ReminderSet = Settings.SetReminder;
      newApp.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
      newApp.Start = start;
      newApp.End = end;
      if (allDayEvent != null)
        if ((bool)allDayEvent)
          newApp.AllDayEvent = true;

      newApp.ParentCollection = _appCollection;
      newApp.SetOwner(groupOwner, null, _groupBy);

      _currView.InitializeAppointmentByPane(newApp);

      var args = new AddingAppointmentEventArgs(newApp);
      OnUserAddingAppointment(args);
      if (args.Handled)
        return;
      else
        newApp = args.Appointment;

      if (newApp == null)
        return;

      // Set again because a handler may have swapped in a different appointment that lacks the
      // parent collection.
      newApp.ParentCollection = _appCollection;

      EditAppointmentInternal(newApp);
    }

    /// <summary>
    /// Creates a new appointment with given start and end params and shows the appointment editing dialog.
    /// </summary>
    /// <param name="start">Start time.</param>
    /// <param name="end">End time.</param>
    public void NewAppointmentDialog(DateTime start, DateTime end)
    {
      NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
    }

    /// <summary>
    /// Creates a new appointment with given start and end params and shows the appointment editing dialog.
    /// </summary>
    /// <param name="start">Start time.</param>
    /// <param name="end">End time.</param>
    /// <param name="groupOwner">Owner of a group</param>
    public void NewAppointmentDialog(DateTime start, DateTime end, BaseObject groupOwner)
    {
      // A start and end that both fall on midnight, with the end later than the start, marks an
      // all-day appointment.
      if (start == start.Date && end == end.Date && end > start)
        NewAppointmentDialog(start, end, true, groupOwner);
      else
        NewAppointmentDialog(start, end, false, groupOwner);
    }

    /// <summary>
    /// The appointiment deleting method.
    /// If the selected appointment is recurring, the method shows a choice dialog.
    /// </summary>
    public void DeleteAppointment()
    {
      var app = SelectedAppointment;
      if (app != null)
        DeleteAppointment(app);
    }

    /// <summary>
    /// The appointiment deleting method for param. If the appointment is recurring, the method shows a choice dialog.
    /// </summary>
    /// <param name="appointment">The appointment passed directly.</param>
    public void DeleteAppointment(Appointment appointment)
    {
      if (appointment != null)
      {
        var arg = new AppointmentActionEventArgs(appointment);
        OnUserDeletingAppointment(arg);
        if (arg.Handled)
          return;
        // Non-recurring appointments are deleted at once and any forms open on them are closed.
        // Occurrences ask whether to act on the occurrence or the series, but only if a dialog can
        // be shown; otherwise nothing happens.
        if (appointment.ParentRecurrence == null)
        {
          appointment.Delete();
          CloseAppointmentForms(appointment);
        }
        else if (CanShowDialog())
          ShowRecChoiceDialog(appointment, true);
      }
    }

    /// <summary>
    /// Move to previous appointment.
    /// </summary>
    public bool NavigateToPreviousAppointment()
    {
      return NavigateToAppointment(null, true, null);
    }

    /// <summary>
    /// Move to previous appointment.
    /// </summary>
    /// <param name="owner">Owner of group for next appointment.</param>
    public bool NavigateToPreviousAppointment(BaseObject owner)
    {
      return NavigateToAppointment(owner, true, null);
    }

    /// <summary>
    /// Move to next appointment.
    /// </summary>
    public bool NavigateToNextAppointment()
    {
      return NavigateToAppointment(null, false, null);
    }

    /// <summary>
    /// Move to next appointment.
    /// </summary>
    /// <param name="owner">Owner of group for previous appointment.</param>
    public bool NavigateToNextAppointment(BaseObject owner)
    {
      return NavigateToAppointment(owner, false, null);
    }

    /// <summary>
    /// Move to previous or next appointment.
    /// </summary>
    /// <param name="previous">If true then navigate to previous appointment, otherwise - to next.</param>
    /// <param name="startTime">Start time.</param>
    public bool NavigateToAppointment(bool previous, DateTime? startTime)
    {
      return NavigateToAppointment(null, previous, startTime);

    }

    /// <summary>
    /// Move to previous or next appointment for specified group owner.
    /// </summary>
    /// <param name="owner">Owner of group for navigation.</param>
    /// <param name="previous">If true then navigate to previous appointment, otherwise - to next.</param>
    /// <param name="startTime">Start time.</param>
    public bool NavigateToAppointment(BaseObject owner, bool previous, DateTime? startTime)
    {
      // Because this is always true, the owner filter never excludes an appointment, so owner is
      // effectively ignored here.
      bool navigateAnyOwner = true;
      DateTime defDate = startTime != null ? (DateTime)startTime : SelectedDateTime;
      // The search moves in 30-day windows and reaches up to about 400 days from the start date,
      // loading data for any window not yet loaded before looking in it.
      TimeSpan one = TimeSpan.FromDays(30);
      TimeSpan four = TimeSpan.FromDays(400);

      DateTime date = defDate;
      DayCollection daysCollection = DataStorage.Days;
      C1.MisaVia.DateList boldedDates = daysCollection._boldedDates;

      if (previous)
      {
        DateTime begin = defDate - one;
        DateTime end = defDate - four;

        for (; begin >= end; begin -= one)
        {
          if (!daysCollection.Contains(begin))
            _appCollection.RefreshData(begin, begin + one);
          while (date >= begin)
          {
            // Steps across bolded dates, meaning days that have appointments. MinValue means there
            // is none earlier, and then the first appointment found on the day is selected.
            date = boldedDates.GetPreviousDate(defDate);
            if (date != DateTime.MinValue)
              foreach (var app in daysCollection[date].Appointments)
                if (navigateAnyOwner || app.IsGroupMember(owner, _groupBy))
                {
                  // The selection change is wrapped in Begin/EndUpdate only when no update is
                  // already open, so an outer update is not closed early.
                  bool isUpdating = !_isUpdating;
                  if (isUpdating)
                    BeginUpdate();
                  SelectedDateTime = app.Start;
                  if (isUpdating)
                    EndUpdate();
                  return true;
                }
            defDate = date;
          }
        }
      }
      else
      {
        DateTime begin = defDate + one;
        DateTime end = defDate + four;

        for (; begin < end; begin += one)
        {
          if (!daysCollection.Contains(begin))
            _appCollection.RefreshData(begin - one, begin);
          while (date < begin)
          {
            // MaxValue from GetNextDate means no later bolded date exists.
            date = boldedDates.GetNextDate(defDate);
            if (date != DateTime.MaxValue)
              foreach (var app in daysCollection[date].Appointments)
                if (navigateAnyOwner || app.IsGroupMember(owner, _groupBy))
                {
                  bool isUpdating = !_isUpdating;
                  if (isUpdating)
                    BeginUpdate();
                  SelectedDateTime = app.Start;
                  if (isUpdating)
                    EndUpdate();
                  return true;
                }
            defDate = date;
          }
        }
      }

      // False means no appointment was found within the search range.
      return false;
    }

    /// <summary>
    /// Returns FrameworkElement for specified date.
    /// </summary>
    /// <param name="time">Date time.</param>
    public FrameworkElement FindUIForTime(DateTime time)
    {
      return _currView.FindUIForTime(time);
    }

    /// <summary>
    /// Returns the start time of the visual interval at the point, or null if there is none.
    /// </summary>
    /// <param name="scheduler">Scheduler.</param>
    /// <param name="location">Position on scheduler.</param>
    public static DateTime? GetDateTimeAtPoint(MisaViar scheduler, Point location)
    {
      // The first VisualIntervalPresenter in hit-test order decides the result.
      foreach (UIElement obj in UIElementEx.HitTest(scheduler, location))
      {
        if (obj is VisualIntervalPresenter)
        {
          return ((VisualIntervalPresenter)obj).Interval.StartTime;
        }
      }
      return null;
    }

    #endregion Appointments interaction

    #region Initialization of different paintings

    /// <summary>
    /// Change the view style, it can be:
    /// Day,
    /// Month,
    /// WeekFull,
    /// WeekWork.
    /// </summary>
    public void ChangeStyle(object styleOrKey)
    {
      ChangeStyle(styleOrKey, SelectedDateTime);
    }

    /// <summary>
    /// Change the view style, it can be:
    /// Day,
    /// Month,
    /// WeekFull,
    /// WeekWork.
    /// </summary>
    internal void ChangeStyle(object styleOrKey, DateTime newSelectedDateTime)
    {
      if (styleOrKey == null)
        return;

      var newStyle = GetStyle(styleOrKey);

      // In scenario where control is doing initialization we must start setting the style
      //  before the control gets to its Loaded event so that we don't end up having 
      //  to deal with any changes/update-logic until after this initialization is complete.
      //  In other words this allows us to safely setup the control in its Loaded event.
      if (!IsLoaded)
      {
        Style = newStyle;
        return;
      }

      // Computed before Style is replaced, because it is used at the end to decide whether
      // OnStyleChanged is raised.
      bool viewChanged = Style != newStyle;
      // An update is opened only when the caller has none open, and then it is closed at the end.
      bool autoEndUpdate = !_isUpdating;
      if (autoEndUpdate)
        BeginUpdate();
      _startChangeStyle = true;

      // If switching between views let's leave some indicator
      //  that we are still in the same viewportype
      //  so that we don't modify the visible-intervals-scale when switching view types.
      // After the view is switched we will then take care of reapplying
      TimeSpan? intervalScale = null;
      TimeSpan? startTimeChange = null;
      DateTime? visTime = null;

      if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
        intervalScale = VisualIntervalScale;
      // A positive SmallVisualIntervalScale takes priority over a local VisualIntervalScale as the
      // value restored after the switch.
      if (SmallVisualIntervalScale.TotalMinutes > 0)
        intervalScale = SmallVisualIntervalScale;

      // Local time-scale values are cleared so that the new style's setters take effect.
      ClearValue(VisualIntervalScaleProperty);
      ClearValue(VisualTimeSpanProperty);
      ClearValue(LargeStartTimeChangeProperty);

      // Nested setters are cleaned up only when switching into or out of the month view.
      if (Style == MonthStyle && newStyle != MonthStyle || Style != MonthStyle && newStyle == MonthStyle)
        CleanUpSetters();

      Style = newStyle;

      UpdateViewType();
      ClearValue(VisualStartTimeProperty);

      // We are setting the value even if nothing changes.
      //  So don't put an if here.
      SelectedDateTime = newSelectedDateTime;

      // The saved sub-day scale is reapplied only when both the new view's scale and the saved one
      // are shorter than a day, so it never reaches the month view.
      if (VisualIntervalScale.TotalDays < 1 && intervalScale != null)
      {
        if (intervalScale.Value.TotalDays < 1)
          VisualIntervalScale = intervalScale.Value;
      }
      // startTimeChange is never assigned, so this block does not run.
      if (startTimeChange != null)
      {
        TimeSpan span = startTimeChange.Value;
        // Even thogh we use visTime var to store actual value the Visible time needs to 
        // fall between VisualStartTime and VisuaEndTime. If the span gets changed in such a way that
        // it no longer includes the visTime it will get auto-adjusted anyway
        VisualTimeSpan = span;
        VisualStartTime = visTime.Value;
      }
      if (viewChanged)
        OnStyleChanged();

      _startChangeStyle = false;

      if (autoEndUpdate)
        EndUpdate();
    }

    /// <summary>
    /// Accepts either a Style or one of four key strings. Any other key is looked up as a theme
    /// resource, and a missing resource gives null.
    /// </summary>
    private Style GetStyle(object styleOrKey)
    {
      var style = styleOrKey as Style;
      if (style == null)
        switch ((string)styleOrKey)
        {
          case "OneDayStyle":
            style = OneDayStyle;
            break;
          case "WeekStyle":
            style = WeekStyle;
            break;
          case "WorkingWeekStyle":
            style = WorkingWeekStyle;
            break;
          case "MonthStyle":
            style = MonthStyle;
            break;
        }

      if (style == null)
        style = schedulerResources.TryFindThemeResource(styleOrKey) as Style;
      return style;
    }

    #endregion Initialization of different paintings

    #region Refresh methods

    /// <summary>
    /// Begin schedule data update.
    /// </summary>
    public void BeginUpdate()
    {
      _isUpdating = true;
      // BeginUpdate is not nested on the visible-dates list, but the list is cleared on every
      // call.
      if (!_visibleDates.InUpdate)
      {
        _visibleDates.BeginUpdate();
      }

      _visibleDates.Clear();

      foreach (var view in _views)
        view.BeginUpdate();

      ClearValue(SelectedVisualIntervalProperty);
      ClearValue(SelectedIntervalAppointmentProperty);
      _visibleDatesChanged = false;
    }

    /// <summary>
    /// End schedule data update.
    /// </summary>
    public void EndUpdate()
    {
      _isUpdating = false;
      // Rebuilds the intervals, and the argument is true when no visible dates changed during the
      // update.
      RebuildVisualIntervals(!_visibleDatesChanged);
      _visibleDatesChanged = false;
    }

    #endregion Refresh methods

    #endregion Public variables and method

    #region Nested setters

    /// <summary>
    /// Gets a collection of setters from a common style, so that the specific setters can be tuned per month.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), C1Category("Data"), C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
    public NestedPropertySetterCollection NestedSetters
    {
      get
      {
        return _nestedSetters;
      }
    }
    #endregion Nested setters

    #region internal methods

    internal void AddLogicalChildInternal(object child)
    {
    }

    #endregion

    #region Static methods

    #region Command binding

    private static void RegisterCommands()
    {
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.DecrementStartTimeSmallCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.DecrementStartTimeLargeCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.IncrementStartTimeSmallCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.IncrementStartTimeLargeCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.NavigateToPreviousAppointmentCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.NavigateToNextAppointmentCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.ImportCommand, new ExecutedRoutedEventHandler(OnSimpleCommand)));

      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.SetRelativeStartTimeCommand, new ExecutedRoutedEventHandler(OnCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.EditAppointmentDialogCommand, new ExecutedRoutedEventHandler(OnCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.DeleteAppointmentCommand, new ExecutedRoutedEventHandler(OnCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.NewAppointmentDialogCommand, new ExecutedRoutedEventHandler(OnCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.ExportCommand, new ExecutedRoutedEventHandler(OnCommand)));

      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.ChangeStyleCommand, new ExecutedRoutedEventHandler(OnChangeStyleCommand)));

      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.DismissCommand, new ExecutedRoutedEventHandler(OnReminderCommand)));
      CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(MisaViar.SnoozeCommand, new ExecutedRoutedEventHandler(OnReminderCommand)));
    }

    private static void OnSimpleCommand(object target, ExecutedRoutedEventArgs args)
    {
      // A command raised from a child element resolves to its ancestor scheduler, and without one
      // the command is ignored.
      var scheduler = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(MisaViar)) as MisaViar;
      if (scheduler == null)
        return;
      var cmd = args.Command;
      if (cmd == DecrementStartTimeSmallCommand)
        scheduler.DecrementStartTimeSmall();
      else if (cmd == DecrementStartTimeLargeCommand)
        scheduler.DecrementStartTimeLarge();
      else if (cmd == IncrementStartTimeSmallCommand)
        scheduler.IncrementStartTimeSmall();
      else if (cmd == IncrementStartTimeLargeCommand)
        scheduler.IncrementStartTimeLarge();
      else if (cmd == NavigateToPreviousAppointmentCommand)
        scheduler.NavigateToPreviousAppointment(args.Parameter as BaseObject);
      else if (cmd == NavigateToNextAppointmentCommand)
        scheduler.NavigateToNextAppointment(args.Parameter as BaseObject);
      else if (cmd == ImportCommand)
        scheduler.Import();
    }

    private static void OnCommand(object target, ExecutedRoutedEventArgs args)
    {
      var scheduler = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(MisaViar)) as MisaViar;
      if (scheduler == null)
        return;
      var cmd = args.Command;
      var parameter = args.Parameter;
      if (cmd == SetRelativeStartTimeCommand)
      {
        // TryConvertToType returning null signals success, and then parameter holds a double.
        if (parameter != null && DataValueUtils.TryConvertToType(ref parameter, typeof(double), CultureInfo.InvariantCulture) == null)
          scheduler.SetRelativeStartTime((double)parameter);
      }
      else if (cmd == EditAppointmentDialogCommand)
      {
        var app = parameter as Appointment;
        // Reminders edit their parent appointment without the recurrence choice dialog. In a list,
        // once a reminder is seen, isSilent stays true for the later items too.
        bool isSilent = false;
        if (app == null)
        {
          var rem = parameter as Reminder;
          if (rem != null)
          {
            app = rem.ParentAppointment;
            isSilent = true;
          }
          else
          {
            var items = parameter as IList;
            if (items != null)
            {
              foreach (var item in items)
              {
                var itemApp = item as Appointment;
                if (itemApp == null)
                {
                  var itemRem = item as Reminder;
                  if (itemRem != null)
                  {
                    itemApp = itemRem.ParentAppointment;
                    isSilent = true;
                  }
                }
                if (itemApp != null)
                {
                  if (isSilent)
                    scheduler.EditSilentAppointmentDialog(itemApp);
                  else
                    scheduler.EditAppointmentDialog(itemApp);
                }
              }
              return;
            }
          }
        }
        if (app == null)
          app = GetAppointmentFromContext(((C1RoutedEventArgs)args).OriginalSource);
        if (app != null)
        {
          if (isSilent)
            scheduler.EditSilentAppointmentDialog(app);
          else
            scheduler.EditAppointmentDialog(app);
        }
      }
      else if (cmd == NewAppointmentDialogCommand)
        scheduler.NewAppointmentCommand(parameter);
      else if (cmd == DeleteAppointmentCommand)
      {
        if (parameter == null)
          scheduler.DeleteAppointment();
        else
        {
          var app = parameter as Appointment;
          if (app == null)
          {
            var apps = parameter as System.Collections.IList;
            if (apps != null)
            {
              foreach (var item in apps)
              {
                var itemApp = item as Appointment;
                if (itemApp != null)
                  scheduler.DeleteAppointment(itemApp);
              }
              return;
            }
          }
          if (app != null)
            scheduler.DeleteAppointment(app);
        }
      }
      else if (cmd == ExportCommand)
        scheduler.Export(parameter);
    }

    private static void OnChangeStyleCommand(object target, ExecutedRoutedEventArgs args)
    {
      var scheduler = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(MisaViar)) as MisaViar;
      if (scheduler != null)
        scheduler.OnChangeStyleCommand(args);
    }

    protected virtual void OnChangeStyleCommand(ExecutedRoutedEventArgs args)
    {
      // A button bound to a VisualInterval opens the new view at that interval's start, for
      // example by clicking a day header.
      var thisBtn = ((C1RoutedEventArgs)args).OriginalSource as Button;
      if (this.HasFocus())
        this.Focus();

      var dt = SelectedDateTime;
      if (thisBtn != null)
      {
        var vi = thisBtn.DataContext as VisualInterval;
        if (vi != null)
          dt = vi.StartTime;
      }

      var newStyle = GetStyle(args.Parameter);

      BeforeViewChangeEventArgs evArgs = new BeforeViewChangeEventArgs();
      evArgs.Style = newStyle;
      evArgs.Dates = new[] { dt };
      OnBeforeViewChange(evArgs);

      if (evArgs.Handled)
        return;

      // Handlers may change the target style or date. Only the first entry in Dates is used.
      ChangeStyle(evArgs.Style, evArgs.Dates != null ? evArgs.Dates[0] : dt);
    }

    private static void OnReminderCommand(object target, ExecutedRoutedEventArgs args)
    {
      var scheduler = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(MisaViar)) as MisaViar;
      if (scheduler == null)
        return;
      var cmd = args.Command;
      if (cmd == DismissCommand)
        scheduler.Dismiss(args.Parameter);
      else if (cmd == SnoozeCommand)
      {
        // The parameter is a list of the snooze delay followed by an optional target. A delay that
        // cannot be converted to a TimeSpan does nothing.
        var par = args.Parameter as IList;
        if (par != null && par.Count > 0)
        {
          object time = par[0];
          if (DataValueUtils.TryConvertToType(ref time, typeof(TimeSpan), CultureInfo.InvariantCulture) == null)
          {
            if (par.Count > 1)
              scheduler.Snooze((TimeSpan)time, par[1]);
            else
              scheduler.Snooze((TimeSpan)time, null);
          }
        }
      }
    }

    #endregion Command binding

    #region Export/Import helpers

    private async void Import()
    {
      var filePicker = new FileOpenPicker();
      filePicker.ViewMode = PickerViewMode.List;
      filePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
      filePicker.FileTypeFilter.Add(".xml");

      try
      {
        var file = await filePicker.PickSingleFileAsync();
        if (file != null)
        {
          // EndUpdate runs even if ImportAsync throws, so the update is always closed.
          BeginUpdate();
          try
          {
            await DataStorage.Storage.ImportAsync(file);
          }
          finally
          {
            EndUpdate();
          }
        }
      }
      catch (Exception ex)
      {
        ShowErrorMessage(ex.Message);
        Debug.WriteLine("Error while importing. " + ex.Message);
      }
    }

    private async void Export(object parameter)
    {
      // With a file name given, the file is written to the app's local folder with no picker and
      // replaces an existing file of that name.
      string fileName = (parameter ?? string.Empty).ToString();

      var savePicker = new FileSavePicker();
      savePicker.DefaultFileExtension = ".xml";
      savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
      try
      {
        if (string.IsNullOrWhiteSpace(fileName))
        {
          // Dropdown allows the user to specify a set of possible file types
          // The first value in the list is the default one
          savePicker.FileTypeChoices.Add("Extensible Markup Language", new[] { ".xml" });

          // Default file name
          savePicker.SuggestedFileName = LocalizedResources.MisaViarExportFileName;

          // Show the file picker
          var file = await savePicker.PickSaveFileAsync();

          // When selecting a file, a null return value means the user cancelled
          // Simply exit gracefully, since its a valid scenario
          if (file != null)
            DataStorage.Storage.Export(file);
        }
        else
        {
          // In cases where the suggested file name we have is good, 
          // avoid showing a modal dialog
          var file = await ApplicationData.Current.LocalFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
          DataStorage.Storage.Export(file);
        }
      }
      catch (Exception ex)
      {
        ShowErrorMessage(ex.Message);
      }
    }

    private void ShowErrorMessage(string message)
    {
      ShowMessageDialog(message, "MisaViar", Dispatcher);
    }

    #endregion

    #region static helpers

    /// <summary>
    /// Handles both Appointment and IntervalAppointment data contexts, and returns null for
    /// anything else.
    /// </summary>
    private static Appointment GetAppointmentFromContext(object element)
    {
      var fe = element as FrameworkElement;
      if (fe != null)
      {
        var dc = fe.DataContext;
        var app = dc as Appointment;
        if (app == null)
        {
          var intervalApp = dc as IntervalAppointment;
          if (intervalApp != null)
            app = intervalApp.Appointment;
        }
        return app;
      }
      return null;
    }

    private static VisualInterval GetIntervalFromContext(object element)
    {
      var fe = element as FrameworkElement;
      if (fe != null)
        return fe.DataContext as VisualInterval;
      return null;
    }

    #endregion static helpers

    #endregion Static methods
  }
}
