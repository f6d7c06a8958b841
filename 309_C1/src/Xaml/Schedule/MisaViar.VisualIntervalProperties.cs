/*
 * Keeps the scheduler's visible time window, its selection and its list of visible dates
 * consistent with each other. Dependency property callbacks for VisualStartTime, VisualTimeSpan,
 * SelectedDateTime, SelectedVisualInterval, Start and End coerce the new value and, when it is out
 * of range, set the corrected value, which re-enters the same callback. The _selStartDateInitiator
 * and _selIntervalDateInitiator fields record which property started a cascade, so the paired
 * updates (window and selected time, selected time and selected interval) run one round and then
 * stop. Most changes end in RebuildVisualIntervals, which refills _visibleDates through
 * InvalidateRepresentation, copies dates into each view model, rebuilds the current view at once
 * and the other views in a dispatched callback. The _rebuildingIntervals and _isUpdating flags
 * keep collection-change events from starting nested rebuilds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using C1.Collections;
using C1.MisaVia;
using C1.Xaml.Calendar;
using C1.Xaml.DateTimeEditors;
using ISupportInitialize = C1.MisaVia.ISupportInitialize;
using ItemsControl = Windows.UI.Xaml.Controls.ItemsControl;
using UserControl = Windows.UI.Xaml.Controls.UserControl;

namespace C1.Xaml.Schedule
{
  public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
  {
    /// <summary>
    /// Takes each setter in _nestedSetters out of the nearest ancestor Panel found by VTreeHelper.
    /// A setter with no Panel ancestor is left where it is. OnApplyTemplate calls this before
    /// base.OnApplyTemplate.
    /// </summary>
    private void CleanUpSetters()
    {
      foreach (NestedPropertySetter setter in _nestedSetters)
      {
        var setterParent = VTreeHelper.GetParentOfType(setter, typeof(Panel)) as Panel;
        if (setterParent != null)
          setterParent.Children.Remove(setter);
      }
    }

    protected override void OnApplyTemplate()
    {
      OnTimeFormatChanged();

      // When the template was marked as the default, or has no local value, the local value is
      // cleared so that a style value, or the schedulerResources template assigned below when the
      // property is still null, takes effect.
      if (_defaultIntervalAppointmentTemplate || ReadLocalValue(IntervalAppointmentTemplateProperty) == DependencyProperty.UnsetValue)
        ClearValue(IntervalAppointmentTemplateProperty);
      CleanUpSetters();
      base.OnApplyTemplate();
      if (IntervalAppointmentTemplate == null)
        IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;

      InitializeScrolling();

      // IsLoaded property != loaded callback call
      // occurs Loaded callback, than IsLoaded property set.
      if (!IsLoaded)
      {
        // This block runs only while IsLoaded is false. It ends initialization of all seven data
        // storages before OnStyleChanged and the first full rebuild, so that the style change
        // operates on initialized storages.
        _isLoaded = true;
        // EndInit for DataStorages - before OnStyleChanged, which change this properties
        ((ISupportInitialize)DataStorage.AppointmentStorage).EndInit();
        ((ISupportInitialize)DataStorage.CategoryStorage).EndInit();
        ((ISupportInitialize)DataStorage.ContactStorage).EndInit();
        ((ISupportInitialize)DataStorage.OwnerStorage).EndInit();
        ((ISupportInitialize)DataStorage.LabelStorage).EndInit();
        ((ISupportInitialize)DataStorage.ResourceStorage).EndInit();
        ((ISupportInitialize)DataStorage.StatusStorage).EndInit();
        OnStyleChanged();
        RebuildVisualIntervals(true);
      }
      // Arms HonorFirstVisibleTime so that the next call scrolls to the configured first visible
      // time. TemplateChanged is raised with null event arguments.
      _needHonorFirstVisibleTime = true;
      if (TemplateChanged != null)
        TemplateChanged(this, null);
    }

    /// <summary>
    /// Runs both as the LayoutUpdated handler and directly, with null arguments, at the end of
    /// RebuildVisualIntervals. Cover panes are redrawn only when a redraw was requested and layout
    /// is not suspended. The flag is cleared before UpdateCoverPanes runs.
    /// </summary>
    void MisaViar_LayoutUpdated(object sender, object e)
    {
      CalendarHelper.InvalidateCulture(this);
      if (_coverPanesNeedRedraw && !IsLayoutSuspended)
      {
        _coverPanesNeedRedraw = false;
        UpdateCoverPanes();
      }
    }

    /// <summary>
    /// Acts only when the flag is set, at least one date is visible, and the slot scale is under a
    /// day. The flag is not cleared here. For example, with a first visible date of Monday 00:00
    /// and FirstVisibleTime of 8:00, the target is Monday 08:00. It scrolls there only if that is
    /// later than VisualStartTime.
    /// </summary>
    void HonorFirstVisibleTime()
    {
      if (_needHonorFirstVisibleTime && _visibleDates.Count > 0)
      {
        if (VisualIntervalScale.TotalDays < 1)
        {
          DateTime date = _visibleDates[0].Add(Settings.FirstVisibleTime);
          if (date > VisualStartTime)
            BringTimeIntoView(date, true);

          // scroll to First appointment in first day
          if (Settings.AutoScrollToFirstAppointment)
          {
            // The range runs from the first visible date to the day after the last one, so the
            // last day is fully covered. After sorting, the loop scrolls to the first occurrence
            // that is not an all-day event and then stops. If every occurrence is all-day, nothing
            // scrolls.
            AppointmentList appointmentList = _appCollection.GetOccurrences(_visibleDates[0], _visibleDates[_visibleDates.Count - 1].AddDays(1));
            appointmentList.Sort();
            for (int i = 0, count = appointmentList.Count; i < count; i++)
            {
              Appointment appointment = appointmentList[i];
              if (!appointment.AllDayEvent)
              {
                BringTimeIntoView(appointment.Start, false);
                break;
              }
            }
          }
        }
      }
    }

    #region VisualStartTime
    private static void OnVisualStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnVisualStartTimeChanged(e);
    }

    /// <summary>
    /// Re-coerces the start. If the result differs, SetValue re-enters this callback with the
    /// corrected value and this pass returns. Otherwise VisualEndTime becomes start plus span; for
    /// example, Monday plus 7 days gives the next Monday. Unless SelectedDateTime started the
    /// change, VisualStartTime is marked as the initiator so that CoerceSelectedDateTime clamps the
    /// selection into the new window. The marker is reset in finally.
    /// </summary>
    private void OnVisualStartTimeChanged(DependencyPropertyChangedEventArgs e)
    {
      object coercedValue = CoerceVisualStartTime(VisualStartTime);
      if ((DateTime)coercedValue != VisualStartTime)
      {
        SetValue(VisualStartTimeProperty, (DateTime)coercedValue);
        return;
      }

      DateTime startTime = VisualStartTime;
      SetValue(VisualEndTimeProperty, startTime + VisualTimeSpan);

      if (_selStartDateInitiator != SelectedDateTimeProperty)
      {
        _selStartDateInitiator = VisualStartTimeProperty;
        try
        {
          SelectedDateTime = (DateTime)CoerceSelectedDateTime(SelectedDateTime);
        }
        finally
        {
          _selStartDateInitiator = null;
        }
      }

      RebuildVisualIntervals(true);
    }

    /// <summary>
    /// Changes made during a rebuild are ignored, because RebuildVisualIntervals edits
    /// _visibleDates itself. The dirty flag makes InvalidateRepresentation treat the list as edited
    /// from outside. While _isUpdating is set, the rebuild is skipped but the flags are still
    /// recorded.
    /// </summary>
    private void _visibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (_rebuildingIntervals)
        return;

      _visibleDatesChanged = true;
      if (!_isUpdating)
        RebuildVisualIntervals(false);
      _needHonorFirstVisibleTime = true;
    }

    /// <summary>
    /// Uses the selection-driven path when baseValue is MinValue or SelectedDateTime started the
    /// change. That path keeps the current start if the selection lies in [start, start + span).
    /// Otherwise it recomputes the start with GetFirstDate. Example: start on the 1st, span of 7
    /// days, selection on the 10th; the selection is outside, so the start becomes the week start
    /// on or before the 10th.
    /// </summary>
    private object CoerceVisualStartTime(object baseValue)
    {
      object originalValue = GetValue(VisualStartTimeProperty);
      object coercedValue = DateTime.MinValue;
      TimeSpan span = VisualTimeSpan;


      object visualStartTime = DateTime.Today;
      // Change VisualStartTime because of Start or End changing
      if (baseValue.Equals(DateTime.MinValue) || _selStartDateInitiator == SelectedDateTimeProperty)
      {
        bool bError = false;

        DateTime selectedDateTime = SelectedDateTime;
        // Change VisualStartTime, because it is out of bounds, constrained by Start(>) and End(<).
        if (_selStartDateInitiator != SelectedDateTimeProperty || ((DateTime)originalValue).Equals(DateTime.MinValue))
        {
          //recalculate VisibleStart time when SelectedDateTime, Start or End property is changed 
          //(when VisibleStart time is out bo bounds, which constrained by Start or End time)
          bError = true;
        }
        else
        {
          DateTime visibleStartTime = (DateTime)originalValue;
          bError = selectedDateTime < visibleStartTime
            || selectedDateTime >= visibleStartTime + span;
          if (!bError)
            visualStartTime = visibleStartTime;          
        }

        if (bError)
          visualStartTime = GetFirstDate(span, selectedDateTime);
      }
      // Get and finally margin VisualStartTime to visible range.
      else if (!baseValue.Equals(DateTime.MinValue))
      {
        visualStartTime = baseValue;
      }
      //Use existing value
      else
      {
        visualStartTime = originalValue;
      }

      if (visualStartTime != coercedValue)
      {
        DateTime vsTime = (DateTime)visualStartTime;
        bool bError = false;
        // Clamps a window whose end passes CalendarHelper.Info.LastTime back toward End. A span of
        // a week or more ends at the first week date of End, or at End plus 7 days when that date
        // falls before End + 1 day. A shorter span ends the day after End. For example, End on the
        // 31st with a 1-day span gives a start on the 31st.
        if (vsTime.Add(span) > CalendarHelper.Info.LastTime)
        {
          if (span.TotalDays >= 7d)
          {
            DateTime last = DateTimeUtils.GetFirstWeekDate(End, CalendarHelper.WeekStart);
            if (last < End.AddDays(1))
              last = End.AddDays(7);
            vsTime = last.Subtract(span);
          }
          else
            vsTime = End.AddDays(1).Subtract(span);
          bError = true;
        }
        // Clamps a start before Start up to Start. After either clamp, a span of 7 days or more is
        // snapped back to the week start given by CalendarHelper.WeekStart, so weekly views stay
        // aligned.
        if (vsTime < Start)
        {
          vsTime = Start;
          bError = true;
        }
        if (bError && span.TotalDays >= 7d)
          return DateTimeUtils.GetFirstWeekDate(vsTime, CalendarHelper.WeekStart);
        return vsTime;
      }
      return visualStartTime;
    }

    /// <summary>
    /// MonthStyle with a span of at least 35 days starts at the week start on or before the first
    /// of the date's month. For example, with 15 March and a 42-day span, it takes 1 March and
    /// moves back to its week start. Other spans of 7 days or more use the week start of the date
    /// itself. Shorter spans use the date at midnight.
    /// </summary>
    DateTime GetFirstDate(TimeSpan span, DateTime date)
    {
      DateTime dtDate = date.Date;
      if (Style == MonthStyle && span.TotalDays >= 35d)
      {
        dtDate = new DateTime(date.Year, date.Month, 1);
        dtDate = DateTimeUtils.GetFirstWeekDate(dtDate, CalendarHelper.WeekStart);
      }
      else if (span.TotalDays >= 7d)
        dtDate = DateTimeUtils.GetFirstWeekDate(date, CalendarHelper.WeekStart);
      return dtDate;
    }
    #endregion VisualStartTime

    #region VisualIntervalScale

    /// <summary>
    /// Every scale change rebuilds the intervals but keeps the current list of visible dates.
    /// </summary>
    private static void OnVisualIntervalScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((d as MisaViar))
        .RebuildVisualIntervals(false);
    }
    #endregion VisualIntervalScale

    #region bSmallVisualIntervalScale
    /// <summary>
    /// The small scale is applied only while the current scale is under a day. For example, a
    /// 1-hour scale becomes 15 minutes when the small scale is set to 15 minutes. A day-based scale
    /// is left unchanged.
    /// </summary>
    private static void OnSmallVisualIntervalScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sch = d as MisaViar;
      var scale = sch.VisualIntervalScale;
      if (scale.TotalDays < 1)
        sch.VisualIntervalScale = sch.SmallVisualIntervalScale;
    }
    #endregion bSmallVisualIntervalScale

    #region SelectedDateTimeInterval
    /// <summary>
    /// Only raises SelectedDateTimeIntervalChanged, with null arguments. The old and new values are
    /// not inspected.
    /// </summary>
    private static void OnSelectedDateTimeIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MisaViar co = (MisaViar)d;
      if (co.SelectedDateTimeIntervalChanged != null)
        co.SelectedDateTimeIntervalChanged(co, null);
    }
    #endregion SelectedDateTimeInterval

    #region SelectedDateTime
    private static void OnSelectedDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnSelectedDateTimeChanged(e);
    }

    /// <summary>
    /// Uses the same coerce and re-enter pattern as OnVisualStartTimeChanged. Unless
    /// VisualStartTime started the change, SelectedDateTime is marked as the initiator so that
    /// CoerceVisualStartTime keeps or moves the window around the selection; this step is skipped
    /// during a rebuild. Unless SelectedVisualInterval started the change, the interval containing
    /// the new time is selected. Then the typed change event is raised and the scrollbar is synced.
    /// </summary>
    private void OnSelectedDateTimeChanged(DependencyPropertyChangedEventArgs e)
    {
      object coercedValue = CoerceSelectedDateTime(SelectedDateTime);
      if ((DateTime)coercedValue != SelectedDateTime)
      {
        SetValue(SelectedDateTimeProperty, (DateTime)coercedValue);
        return;
      }

      if (_selStartDateInitiator != VisualStartTimeProperty)
      {
        _selStartDateInitiator = SelectedDateTimeProperty;
        try
        {
          if (!_rebuildingIntervals)
          {
            var vs_coercedValue = (DateTime)CoerceVisualStartTime(VisualStartTime);
            if (vs_coercedValue != VisualStartTime)
              SetValue(VisualStartTimeProperty, vs_coercedValue);
          }
        }
        finally
        {
          _selStartDateInitiator = null;
        }
      }

      if (_selIntervalDateInitiator != SelectedVisualIntervalProperty)
      {
        _selIntervalDateInitiator = SelectedDateTimeProperty;
        try
        {

          // Looks up the interval in the selected group item, or in the first visible group item
          // when none is selected. This requires at least one visible group item.
          SetValue(SelectedVisualIntervalProperty, SelectedGroupItem == null
                                               ? VisibleGroupItems[0].VisualIntervals.GetVisualIntervalByDateTime(SelectedDateTime)
                                               : SelectedGroupItem.VisualIntervals.GetVisualIntervalByDateTime(SelectedDateTime));
        }
        finally
        {
          _selIntervalDateInitiator = null;
        }
      }

      OnSelectedDateTimeChanged(new DateTimePropertyChangeEventArgs(SelectedDateTimeProperty, (DateTime)e.OldValue, SelectedDateTime));

      SynchScrollBarWithScheduler();
    }

    /// <summary>
    /// When the window started the change, this reads the current SelectedDateTime rather than
    /// baseValue and clamps it into [start, end). Example: window from the 1st to the 8th with a
    /// 1-hour scale; a selection on the 9th becomes the 8th at 00:00 minus 1 hour, which is 23:00
    /// on the 7th. When an interval started the change, the selection snaps to that interval's
    /// start, or stays as it is if no interval is selected.
    /// </summary>
    private object CoerceSelectedDateTime(object baseValue)
    {
      if (_selStartDateInitiator == VisualStartTimeProperty)
      {
        DateTime value = SelectedDateTime;
        DateTime start = VisualStartTime;
        DateTime end = VisualEndTime;
        if (value < start)
          return start;
        if (value >= end)
          return end - this.VisualIntervalScale;
        return value;
      }
      if (_selIntervalDateInitiator == SelectedVisualIntervalProperty)
      {
        VisualInterval visualInterval = SelectedVisualInterval;
        if (visualInterval == null)
          return SelectedDateTime;
        return visualInterval.StartTime;
      }
      return baseValue;
    }
    #endregion SelectedDateTime

    #region VisualTimeSpan
    private static void OnVisualTimeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnVisualTimeSpanChanged(e);
    }

    /// <summary>
    /// The end is set from the current start plus the new span first. The start is then re-coerced
    /// against Start and End; if it changes, OnVisualStartTimeChanged recomputes the end again. A
    /// full rebuild follows.
    /// </summary>
    private void OnVisualTimeSpanChanged(DependencyPropertyChangedEventArgs e)
    {
      SetValue(VisualEndTimeProperty, VisualStartTime + (TimeSpan)e.NewValue);
      SetValue(VisualStartTimeProperty, (DateTime)CoerceVisualStartTime(VisualStartTime));
      RebuildVisualIntervals(true);
    }
    #endregion VisualTimeSpan

    #region SelectedVisualInterval
    private static void OnSelectedVisualIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnSelectedVisualIntervalChanged(e);
    }

    /// <summary>
    /// Clears the selected interval appointment and snaps SelectedDateTime to the start of the new
    /// interval. Because SelectedVisualInterval is marked as the initiator,
    /// OnSelectedDateTimeChanged does not set the interval back.
    /// </summary>
    private void OnSelectedVisualIntervalChanged(DependencyPropertyChangedEventArgs e)
    {
      if (_selIntervalDateInitiator != SelectedDateTimeProperty)
      {
        _selIntervalDateInitiator = SelectedVisualIntervalProperty;
        try
        {
          SelectedIntervalAppointment = null;
          SetValue(SelectedDateTimeProperty, (DateTime)CoerceSelectedDateTime(SelectedDateTime));
        }
        finally
        {
          _selIntervalDateInitiator = null;
        }
      }
    }

    /// <summary>
    /// Starts from SelectedVisualInterval, or from the first listed interval when none is selected.
    /// It then widens the range to the earliest start and the latest end in the list. Example:
    /// 9:00–9:30 and 10:00–10:30 with nothing selected give 9:00–10:30. If there is neither a
    /// selected interval nor any listed interval, the property is left unchanged. Every listed item
    /// must be a VisualInterval.
    /// </summary>
    internal void UpdateSelectedDateTimeInterval(IList<object> selectedVisualIntervals)
    {
      DateTimeInterval newInterval = null;
      if (SelectedVisualInterval != null)
      {
        newInterval = new DateTimeInterval(SelectedVisualInterval.StartTime, SelectedVisualInterval.EndTime);
      }
      else if (selectedVisualIntervals.Count > 0)
      {
        VisualInterval selectedVI = (VisualInterval)selectedVisualIntervals[0];
        newInterval = new DateTimeInterval(selectedVI.StartTime, selectedVI.EndTime);
      }

      // Change Interval
      if (newInterval != null)
      {
        foreach (VisualInterval visualInterval in selectedVisualIntervals)
        {
          if (visualInterval.StartTime < newInterval.Start)
            newInterval.Start = visualInterval.StartTime;
          if (visualInterval.EndTime > newInterval.End)
            newInterval.End = visualInterval.EndTime;
        }

        SetValue(SelectedDateTimeIntervalProperty, newInterval);
      }
    }
    #endregion SelectedVisualInterval

    #region SelectedIntervalAppointment
    private static void OnSelectedIntervalAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnSelectedIntervalAppointmentChanged(e);
    }

    /// <summary>
    /// Deselects the old piece, selects the new one, syncs SelectedAppointment and focuses the
    /// appointment. A null value clears SelectedAppointment. Each property is assigned only when
    /// its value differs, which ends the round trip with OnSelectedAppointmentChanged.
    /// </summary>
    private void OnSelectedIntervalAppointmentChanged(DependencyPropertyChangedEventArgs e)
    {
      IntervalAppointment newInterval = (IntervalAppointment)e.NewValue;
      IntervalAppointment oldInterval = (IntervalAppointment)e.OldValue;

      if (oldInterval != null && oldInterval.IsSelected)
        oldInterval.IsSelected = false;
      if (newInterval != null)
      {
        if (!newInterval.IsSelected)
          newInterval.IsSelected = true;
        if (newInterval.Appointment != SelectedAppointment)
          SelectedAppointment = newInterval.Appointment;

        FocusAppointment(newInterval.Appointment, false);
      }
      else
      {
        SelectedAppointment = null;
      }

    }
    #endregion SelectedIntervalAppointment

    #region CoverPaneAppointments

    #region SelectedAppointment
    private static void OnSelectedAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((MisaViar)d).OnSelectedAppointmentChanged(e);
    }

    /// <summary>
    /// Does nothing once disposed. A null appointment clears the interval selection. The selection
    /// flags are then refreshed on the current view's cover-pane interval appointments, and the
    /// typed change event is raised.
    /// </summary>
    private void OnSelectedAppointmentChanged(DependencyPropertyChangedEventArgs e)
    {
      if (_isDisposed)
        return;

      Appointment newApp = (Appointment)e.NewValue;
      if (newApp == null && SelectedIntervalAppointment != null)
        SelectedIntervalAppointment = null;

      UpdateSelectedAppointments(newApp, _currView.GetCoverPaneIntervalAppointments());
      OnSelectedAppointmentChanged(new PropertyChangeEventArgsBase(SelectedAppointmentProperty));
    }

    /// <summary>
    /// Marks every interval piece that belongs to newApp and unmarks all the others; one
    /// appointment may be shown as several pieces. The first matching piece becomes the candidate.
    /// SelectedIntervalAppointment changes only when it does not already belong to newApp, so a
    /// piece that is already selected stays selected.
    /// </summary>
    private void UpdateSelectedAppointments(Appointment newApp, IEnumerable intAppEnumeration)
    {
      IntervalAppointment appToSelect = null;
      foreach (IntervalAppointment tApp in intAppEnumeration)
      {
        // Init SelectedIntervalAppointment
        if (tApp.Appointment == newApp)
        {
          if (appToSelect == null)
            appToSelect = tApp;

          if (!tApp.IsSelectedAppointment)
            tApp.IsSelectedAppointment = true;
        }
        else
        {
          if (tApp.IsSelectedAppointment)
            tApp.IsSelectedAppointment = false;
        }
      }
      if (newApp != null)
      {
        if (appToSelect != null && (SelectedIntervalAppointment == null || SelectedIntervalAppointment.Appointment != newApp))
          SelectedIntervalAppointment = appToSelect;
      }
      else
      {
        SelectedIntervalAppointment = null;
      }
    }
    #endregion SelectedAppointment
    #endregion CoverPaneAppointments


    #region Start, End
    /// <summary>
    /// An invalid Start is replaced and re-enters this callback. A valid one updates
    /// CalendarHelper.FirstDate and raises the typed event. If the control is loaded, appointment
    /// data is refreshed, and the scrollbar is synced.
    /// </summary>
    private static void OnStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sc = (MisaViar)d;
      var sv = sc.CoerceStart((DateTime)e.NewValue);
      if ((DateTime)sv != (DateTime)e.NewValue)
      {
        sc.SetValue(StartProperty, (DateTime)sv);
      }
      else
      {
        sc.CalendarHelper.FirstDate = (DateTime)e.NewValue;

        sc.OnStartChanged(new DateTimePropertyChangeEventArgs(StartProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
        if (sc.IsLoaded)
          sc._appCollection.RefreshData(true);

        sc.SynchScrollBarWithScheduler();
      }
    }

    /// <summary>
    /// Null, non-DateTime, MinValue and MaxValue values fall back to CalendarHelper.FirstDate. Any
    /// other value is kept.
    /// </summary>
    private object CoerceStart(object baseValue)
    {
      if (baseValue == null || !(baseValue is DateTime) || (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
        return CalendarHelper.FirstDate;
      else
        return baseValue;
    }

    /// <summary>
    /// Mirrors OnStartChanged for the End property, updating CalendarHelper.LastDate instead of
    /// FirstDate.
    /// </summary>
    private static void OnEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var sc = (MisaViar)d;
      var sv = sc.CoerceEnd((DateTime)e.NewValue);
      if ((DateTime)sv != (DateTime)e.NewValue)
      {
        sc.SetValue(EndProperty, (DateTime)sv);
      }
      else
      {
        sc.CalendarHelper.LastDate = (DateTime)e.NewValue;

        sc.OnEndChanged(new DateTimePropertyChangeEventArgs(EndProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
        if (sc.IsLoaded)
          sc._appCollection.RefreshData(true);

        sc.SynchScrollBarWithScheduler();
      }
    }

    /// <summary>
    /// Null, non-DateTime, MinValue and MaxValue values fall back to CalendarHelper.LastDate. Any
    /// other value is kept.
    /// </summary>
    private object CoerceEnd(object baseValue)
    {

      if (baseValue == null || !(baseValue is DateTime) || (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
        return CalendarHelper.LastDate;
      else
        return baseValue;
    }
    #endregion Start, End


    /// <summary>
    /// Raised with null arguments after the current view rebuilds its intervals, while
    /// _visibleDates is still inside its update batch.
    /// </summary>
    internal event EventHandler CurrViewIntervalsRebuilt;
    void OnCurrViewIntervalsRebuilt()
    {
      if (CurrViewIntervalsRebuilt != null)
        CurrViewIntervalsRebuilt(this, null);
    }

    #region RebuildVisualIntervals
    /// <summary>
    /// Returns early while layout is suspended, before initialization, or when there are no views.
    /// _rebuildingIntervals silences _visibleDates_CollectionChanged while the dates are rebuilt.
    /// Both selections are cleared because the old intervals are being replaced. The finally block
    /// resets the flag and syncs the scrollbar even if the view rebuild throws. The other views are
    /// rebuilt later on the dispatcher, with _isUpdating set.
    /// </summary>
    private void RebuildVisualIntervals(bool rebuildVisibleDates)
    {
      if (IsLayoutSuspended || !IsInitialized || _views.Count == 0)
        return;

      _rebuildingIntervals = true;

      CalendarHelper.InvalidateCulture(this);

      if (!_visibleDates.InUpdate)
        _visibleDates.BeginUpdate();

      InvalidateRepresentation(rebuildVisibleDates);

      UpdateVisibleDatesInViews();

      ClearValue(SelectedVisualIntervalProperty);
      ClearValue(SelectedIntervalAppointmentProperty);

      try
      {
        _currView.RebuildVisualIntervals();
        OnCurrViewIntervalsRebuilt();
      }
      finally
      {
        _visibleDates.EndUpdate();
        _rebuildingIntervals = false;
        this.SynchScrollBarWithScheduler();
      }
      MisaViar_LayoutUpdated(null, null);

      UpdateHasVisibleAppointments();

      PlatformIndependent.C1BeginInvoke(this, delegate
      {
        _isUpdating = true;
        foreach (MisaViarViewModel view in _views)
          if (view != _currView)
            view.RebuildVisualIntervals();
        _isUpdating = false;
        CoverPanesDirty(false);
      });
      CoverPanesDirty(false);
    }

    /// <summary>
    /// In regenerate mode (requested, or the list is empty), the list is refilled from
    /// VisualStartTime and VisualEndTime. Without an initiator, and for any style other than
    /// OneDayStyle, the start is first snapped to its week start. Otherwise, when the dates were
    /// edited from outside, the edited list is validated.
    /// </summary>
    void InvalidateRepresentation(bool rebuildVisibleDates)
    {
      if (rebuildVisibleDates || _visibleDates.Count == 0)
      {
        _visibleDatesChanged = false;
        _visibleDates.Clear();
        // if VisualStartTime hasn't been set by user and the style isn't one day, then make VisualStartTime at the beginning of week
        if (_selStartDateInitiator == null)
        {
          if (Style != OneDayStyle)
            VisualStartTime = DateTimeUtils.GetFirstWeekDate(VisualStartTime, CalendarHelper.WeekStart);
        }

        // Working week takes the 7 days from the start and keeps the working days. On a phone
        // device it keeps the days before VisualEndTime instead.
        if (Style == WorkingWeekStyle)
        {
          DateTime _startDate = VisualStartTime;
          DateTime _pt = _startDate.Date;

          for (int i = 0; i < 7; i++)
          {
            if (PlatformIndependent.IsWindowsPhoneDevice)
            {
              if (_pt < VisualEndTime)
                _visibleDates.Insert(_visibleDates.Count, _pt);
            }
            else
            {
              if (CalendarHelper.Info.IsWorkingDay(_pt))
                _visibleDates.Insert(_visibleDates.Count, _pt);
            }
            _pt += TimeSpan.FromDays(1);
          }
        }
        else
        {
          // Adds each midnight from the start date while it is before the end. For example, Monday
          // 00:00 to Wednesday 00:00 gives Monday and Tuesday. At least one date is always added.
          DateTime _endDate = VisualEndTime;
          var interval = TimeSpan.FromDays(1);
          var dt = VisualStartTime.Date;
          while (dt < _endDate)
          {
            _visibleDates.Insert(_visibleDates.Count, dt);
            dt += interval;
          }

          if (_visibleDates.Count == 0)
            _visibleDates.Add(VisualStartTime.Date);
        }
      }
      else if (_visibleDatesChanged)
      {
        _visibleDatesChanged = false;
        List<DateTime> newDates = new List<DateTime>();
        newDates.AddRange(_visibleDates);

        // BeforeViewChange Event handling
        BeforeViewChangeEventArgs ea = new BeforeViewChangeEventArgs();

        // Handles a list edited from outside: it picks a style, shifts the dates into [Start,
        // End], and lets BeforeViewChange adjust or cancel the result.
        DateTime first = newDates[0];
        DateTime last = newDates[newDates.Count - 1];
        int count = newDates.Count;

        // Counts calendar days inclusively; for example, Monday the 1st to Sunday the 7th gives 7.
        // If count equals totalDays, the list has no gaps.
        int totalDays = last.Subtract(first).Days + 1;

        DayOfWeek weekStart = CalendarHelper.WeekStart;
        DateTime start = CalendarHelper.FirstDate;
        DateTime wStart = DateTimeUtils.GetFirstWeekDate(start, weekStart);
        DateTime end = CalendarHelper.LastDate;

        bool fullWeeks = false;

        // With a selector, the style comes from the selector. Full weeks then require only a start
        // on the week start and a day span divisible by 7; the date count is not checked.
        if (ViewStyleSelector != null)
        {
          ea.Style = (Style)ViewStyleSelector.SelectStyle(this, this);
          fullWeeks = newDates[0].DayOfWeek == weekStart && totalDays % 7 == 0;
        }
        else
        {
          // Check for weeks
          if (first.DayOfWeek == weekStart && count == totalDays && totalDays % 7 == 0)
          {
            // week or multy week
            if (totalDays == 7)
              ea.Style = WeekStyle;
            else
              ea.Style = MonthStyle;

            fullWeeks = true;
          }
          // Check for month
          else if (count >= 14)
          {
            // Fourteen or more unaligned dates become a month view on whole weeks. Example with
            // weeks starting Monday: first Wednesday the 3rd moves to Monday the 1st; last
            // Thursday the 18th gives 18 days, remainder 4, so last moves 3 days to Sunday the
            // 21st, and count becomes 21.
            ea.Style = MonthStyle;
            first = DateTimeUtils.GetFirstWeekDate(first, weekStart);
            totalDays = last.Subtract(first).Days + 1;

            int mod = totalDays % 7;
            if (mod != 0)
              last = last.AddDays(7 - mod);
            count = (last - first).Days + 1;
            fullWeeks = true;
          }
          else
          {
            ea.Style = OneDayStyle;
          }
        }

        // Check out of end date
        if (last > end)
        {
          // Full weeks are moved so they finish at the end of End's week. Example with weeks
          // starting Monday: End is Wednesday the 10th, and End plus 7 days has week start Monday
          // the 15th. Last becomes Sunday the 14th, and with a count of 7, first becomes Monday
          // the 8th. Otherwise both ends shift back by the overshoot in days.
          if (fullWeeks)
          {
            first = DateTimeUtils.GetFirstWeekDate(end.AddDays(7), weekStart);
            last = first.AddDays(-1);
            first = last.AddDays(1 - count);
          }
          else
          {
            int d = (end - last).Days;
            first = first.AddDays(d);
            last = last.AddDays(d);
          }
        }

        // Check out of start date
        if (first < start)
        {
          // Full weeks restart at the week start of Start and keep their length only if that ends
          // before End. Otherwise only the first date moves to Start.
          if (fullWeeks)
          {
            first = wStart;
            DateTime last1 = first.AddDays(count - 1);
            if (last1 < end)
              last = last1;
          }
          else
            first = start;
        }

        // recalculate 'last date' in the event that 'first date == last date'
        if (first >= last)
          last = first.AddDays(1);

        // Check, maybe recalculation do not required
        if (newDates.Count != count || newDates[0] != first || newDates[count - 1] != last)
        {
          var grp = new List<DateTime>();

          if (fullWeeks)
          {
            // Fill days sequentially
            for (; first <= last; first = first.AddDays(1))
              grp.Add(first);
          }
          else
          {
            // Calculate offset and use it to fill the dates.
            int offset = (int)(first - newDates[0]).TotalDays;

            foreach (DateTime dt in newDates)
            {
              DateTime tempDt = dt.AddDays(offset);

              if (tempDt <= last)
                grp.Add(tempDt);
            }
          }

          // Update list of dates
          newDates = grp;
        }

        DateTime[] arr = new DateTime[newDates.Count];
        newDates.CopyTo(arr, 0);

        ea.Dates = arr;

        // The handler may change ea.Dates or ea.Style. If it sets Handled, the method returns
        // before _visibleDates is touched, but the dirty flag has already been cleared.
        OnBeforeViewChange(ea);
        if (ea.Handled)
          return;

        _visibleDates.Clear();
        ChangeStyle(ea.Style);

        foreach (DateTime dt in ea.Dates)
          _visibleDates.Add(dt);

        // The start and span are derived from the final list. For example, Monday the 1st to
        // Sunday the 7th gives a start on the 1st and a 7-day span.
        VisualStartTime = _visibleDates[0];
        DateTime temp = _visibleDates[_visibleDates.Count - 1];
        VisualTimeSpan = temp.AddDays(1) - VisualStartTime;
      }
    }

    /// <summary>
    /// Copies the dates into the current view, then computes previous and next pages for the other
    /// views. Working week uses the working days of the week 7 days before or after (on a phone
    /// device, each date is shifted by the span). Month view takes the middle date's month ±1,
    /// starts at the week start of its first day, and fills span days. Any other style shifts each
    /// date by the span; for example, the 10th–12th gives 7th–9th and 13th–15th.
    /// </summary>
    void UpdateVisibleDatesInViews()
    {
      CopyDateList(_currView.VisibleDates, _visibleDates);

      // set VisualStartTime before loop.
      VisualStartTime = _visibleDates[0];

      foreach (MisaViarViewModel view in _views)
      {
        if (view != _currView)
        {
          var tdl = new DateList();
          if (Style == WorkingWeekStyle)
          {
            DateTime tt = VisualStartTime.Date;
            if (view.ViewType == MisaViarViewModel.ViewModelType.Previous)
              tt = tt.AddDays(-7);
            else
              tt = tt.AddDays(7);
            if (PlatformIndependent.IsWindowsPhoneDevice)
            {
              int scrollSign = (view.ViewType == MisaViarViewModel.ViewModelType.Previous) ? -(int)VisualTimeSpan.TotalDays : (int)VisualTimeSpan.TotalDays;
              foreach (DateTime dt in _visibleDates)
                tdl.Add(dt.AddDays(scrollSign));
            }
            else
            {
              for (int i = 0; i < 7; i++)
              {
                if (CalendarHelper.Info.IsWorkingDay(tt))
                  tdl.Add(tt);
                tt += TimeSpan.FromDays(1);
              }
            }
          }
          else if (Style == MonthStyle)
          {
            DateTime tt = _visibleDates[_visibleDates.Count / 2];
            tt = tt.AddMonths(view.ViewType == MisaViarViewModel.ViewModelType.Previous ? -1 : 1);
            tt = new DateTime(tt.Year, tt.Month, 1);
            tt = DateTimeUtils.GetFirstWeekDate(tt, CalendarHelper.WeekStart);
            for (int i = 0; i < VisualTimeSpan.TotalDays; i++)
              tdl.Add(tt.AddDays(i));
          }
          else
          {
            int scrollSign = (view.ViewType == MisaViarViewModel.ViewModelType.Previous) ? -(int)VisualTimeSpan.TotalDays : (int)VisualTimeSpan.TotalDays;
            foreach (DateTime dt in _visibleDates)
              tdl.Add(dt.AddDays(scrollSign));
          }

          // update ViewModel.VisibleDates
          CopyDateList(view.VisibleDates, tdl);
        }
      }

      // set it outside online loop
      if (_loopPanel != null)
      {
        // Navigation depends on whether the first date is after Start and the last date is before
        // End. Under right-to-left flow, back and next are swapped.
        if (FlowDirection == FlowDirection.RightToLeft)
        {
          _loopPanel.CanMoveBack = _visibleDates[_visibleDates.Count - 1] < End;
          _loopPanel.CanMoveNext = _visibleDates[0] > Start;
        }
        else
        {
          _loopPanel.CanMoveBack = _visibleDates[0] > Start;
          _loopPanel.CanMoveNext = _visibleDates[_visibleDates.Count - 1] < End;
        }
      }
    }

    /// <summary>
    /// Replaces the target's contents with the source dates. It opens and closes an update batch
    /// only when the target is not already inside one, so an outer batch remains in charge.
    /// </summary>
    private void CopyDateList(DateList target, DateList source)
    {
      bool inUpdate = target.InUpdate;
      if (!inUpdate)
        target.BeginUpdate();
      target.Clear();
      foreach (DateTime dt in source)
        target.Add(dt);
      if (!inUpdate)
        target.EndUpdate();
    }

    /// <summary>
    /// Asks every view to add the appointment; the |= operator does not short-circuit. The result
    /// is true if any view reported true.
    /// </summary>
    private bool AddAppointmentToIntervals(Appointment app)
    {
      bool res = false;
      foreach (MisaViarViewModel view in _views)
        res |= view.AddAppointmentToIntervals(app);
      return res;
    }
    #endregion RebuildVisualIntervals
  }
}
