/*
 * Keeps a scheduler control's selection, visible date range and visual intervals consistent with
 * one another. SelectedDateTime, VisualStartTime and SelectedVisualInterval are dependency
 * properties whose change callbacks coerce each other, and the fields _selStartDateInitiator and
 * _selIntervalDateInitiator record which property started a round so that the partner's callback
 * does not coerce back. Changes to start, span, scale, style, template or the visible-date list
 * lead into RebuildVisualIntervals. That method suspends layout, recomputes _visibleDates in
 * InvalidateRepresentation (which may raise BeforeViewChange and switch style), copies them into
 * the current view and rebuilds its intervals. It then redraws dirty cover panes and recomputes
 * HasVisibleAppointments. Appointment selection is mirrored between SelectedAppointment,
 * SelectedIntervalAppointment and the selection flags on interval appointments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using C1.MisaVia;
using C1.WPF.Schedule.Localization;
using System.Windows.Documents;
using System.Windows.Automation.Peers;
using C1.WPF.Schedule.Collections.Specialized;
using System.Windows.Threading;
using C1.Util.Licensing;

namespace C1.WPF.Schedule
{
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, IWeakEventListener
    {
        /// <summary>
        /// Raises AppointmentCustomAction first. Only when no handler marks it handled does it
        /// build a command line from the appointment's Action and run it.
        /// </summary>
        private void Appointments_AppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
        {
            // A call from another thread is re-posted to the control's dispatcher with the same
            // sender and arguments, and this call returns at once, so the work runs on the UI
            // thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.BeginInvoke((System.EventHandler<CancelAppointmentEventArgs>)this.Appointments_AppointmentCustomAction, sender, e);
                return; 
            }

            AppointmentActionEventArgs eArgs = new AppointmentActionEventArgs(AppointmentCustomActionEvent, e.Appointment);
            OnAppointmentCustomAction(eArgs);

            // A handler that sets Handled takes over the action completely; nothing is executed
            // here.
            if (eArgs.Handled) return;

            C1.MisaVia.Action actionObj = e.Appointment.Action;
            string action = actionObj.Command;
            if (string.IsNullOrEmpty(action)) return;

            // Parameters are appended after a single space only for Default-type actions. For
            // example, Command "open" with Parameters "file.txt" becomes "open file.txt", while
            // other action types run the bare command.
            if (actionObj.Type == ActionType.Default && !string.IsNullOrEmpty(actionObj.Parameters))
                action += " " + actionObj.Parameters;

            // Any exception thrown by ExecuteAction is caught and discarded, so this handler
            // returns normally whether or not the command ran.
            try
            {
              ExecuteAction(action);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The parameter's type picks the dialog overload. A DateTimeInterval passes its start and
        /// end, and a VisualInterval is passed as is. Anything else, including null, opens the
        /// dialog with no preset range.
        /// </summary>
        private void NewAppointmentCommand(object parameter)
        {
            DateTimeInterval selection = parameter as DateTimeInterval;
             
            if (selection != null)
              NewAppointmentDialog(selection.Start, selection.End);
            else
            {
              VisualInterval intervall = parameter as VisualInterval;

              if (intervall != null)
                NewAppointmentDialog(intervall);
              else
                NewAppointmentDialog();
            }
        }

        /// <summary>
        /// Raised from OnTemplateChanged after scrolling has been set up again, with this control
        /// as sender and null event args.
        /// </summary>
        internal event EventHandler TemplateChanged;

        /// <summary>
        /// Raised each time the SelectedDateTimeInterval property changes, with null event args.
        /// </summary>
        internal event EventHandler SelectedDateTimeIntervalChanged;

        /// <summary>
        /// Initializes the current instance of MisaViar.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            // After base initialization, EndInit is called on each of the seven storages, closing
            // their ISupportInitialize phase before the layout handler is hooked.
            base.OnInitialized(e);
            ((System.ComponentModel.ISupportInitialize)DataStorage.AppointmentStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.CategoryStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.ContactStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.OwnerStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.LabelStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.ResourceStorage).EndInit();
            ((System.ComponentModel.ISupportInitialize)DataStorage.StatusStorage).EndInit();

            // From here on every layout pass refreshes calendar culture and redraws cover panes
            // that were marked dirty.
            this.LayoutUpdated += this.MisaViar_LayoutUpdated;
        }

#region overrides
        /// <summary>
        /// A new template needs scrolling set up again, and the first-visible-time scroll must be
        /// applied again on the next HonorFirstVisibleTime call.
        /// </summary>
        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
            base.OnTemplateChanged(oldTemplate, newTemplate);
            InitializeScrolling();
            _needHonorFirstVisibleTime = true;
            if (TemplateChanged != null)
                TemplateChanged(this, null);
        }

        /// <summary>
        /// A null style is replaced by MonthStyle before the base call. While _startChangeStyle is
        /// set, the method stops after flagging the first-visible-time scroll, skipping the
        /// style-specific work and the rebuild.
        /// </summary>
        protected override void OnStyleChanged(Style oldStyle, Style newStyle)
        {
            if (this.Style == null)
                this.Style = MonthStyle;

            base.OnStyleChanged(oldStyle, newStyle);

            _needHonorFirstVisibleTime = true;
            if (_startChangeStyle)
                return;

            OnStyleChanged();

            // Passes true so the visible dates are regenerated for the new style instead of
            // reused.
            RebuildVisualIntervals(true);
        }

        /// <summary>
        /// Also called directly by RebuildVisualIntervals with null arguments. The dirty flag is
        /// cleared before UpdateCoverPanes runs, so one CoverPanesDirty call yields one redraw, and
        /// a redraw never happens while layout is suspended.
        /// </summary>
        private void MisaViar_LayoutUpdated(object sender, EventArgs e)
        {
            CalendarHelper.InvalidateCulture(this);
            if (_coverPanesNeedRedraw && !IsLayoutSuspended)
            {
                _coverPanesNeedRedraw = false;
                UpdateCoverPanes();
            }
        }
#endregion

        #region VisualStartTime

        /// <summary>
        /// The scroll is done only for views whose interval scale is under one day, or for the
        /// timeline style. For month-like scales the flag stays set, so it applies later if the
        /// scale becomes finer.
        /// </summary>
        private void HonorFirstVisibleTime()
        {
            if (_needHonorFirstVisibleTime && _visibleDates.Count > 0)
            {
                if (VisualIntervalScale.TotalDays < 1 || Style == TimeLineStyle)
                {
                  // The timeline anchors on the selected date; other styles anchor on the first
                  // visible date.
                  DateTime firstDate = Style == TimeLineStyle ? SelectedDateTime.Date : _visibleDates[0];

                    // Example: a first date at 00:00 with FirstVisibleTime of 8 hours gives 08:00
                    // on that day. That time is scrolled to only if it lies after the current
                    // VisualStartTime.
                    DateTime firstTime = firstDate.Add(Settings.FirstVisibleTime);
                    if (firstTime > VisualStartTime)
                        BringTimeIntoView(firstTime, true);

                    // Occurrences are fetched from the first visible date up to the day after the
                    // last one, so the whole last visible day is included.
                    if (Settings.AutoScrollToFirstAppointment)
                    {
                        // Scroll to first appointment time
                        AppointmentList apps = _appCollection.GetOccurrences(_visibleDates[0],
                          _visibleDates[_visibleDates.Count - 1].AddDays(1));
                        // After sorting, the loop scrolls to the first appointment not flagged
                        // all-day and stops. If every appointment is all-day, or there are none,
                        // no extra scroll happens.
                        apps.Sort();

                        int len = apps.Count;
                        for (int i = 0; i < len; i++)
                        {
                            if (!apps[i].AllDayEvent)
                            {
                                BringTimeIntoView(apps[i].Start, false);
                                break;
                            }
                        }
                    }
                    // Cleared only after a scroll pass, so each date or template change triggers
                    // at most one automatic scroll.
                    _needHonorFirstVisibleTime = false;
                }
            }
        }

        private static void OnVisualStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualStartTimeChanged(e);
        }

        /// <summary>
        /// After re-coercing its own value, this callback keeps VisualEndTime and SelectedDateTime
        /// in line with the new start, then rebuilds.
        /// </summary>
        private void OnVisualStartTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Coerce SelectedDateTime if VisualStartTime coerced
            if (DependencyPropertyHelper.GetValueSource(this, e.Property).IsCoerced == false)
                this.CoerceValue(e.Property);

            DateTime newStart = VisualStartTime;
            // VisualEndTime is read-only and derived here as start plus span. For example, a start
            // at 00:00 with a 7-day span ends at 00:00 seven days later.
            SetValue(VisualEndTimePropertyKey, newStart + VisualTimeSpan);
            // Unless SelectedDateTime started this round, VisualStartTime is marked as the
            // initiator while SelectedDateTime is coerced. CoerceSelectedDateTime then clamps the
            // selection into the new range, and OnSelectedDateTimeChanged skips coercing the start
            // back. The finally block resets the marker even if coercion throws.
            if (_selStartDateInitiator != SelectedDateTimeProperty)
            {
                _selStartDateInitiator = VisualStartTimeProperty;
                try
                {
                    CoerceValue(SelectedDateTimeProperty);
                }
                finally
                {
                    _selStartDateInitiator = null;
                }
            }
            // Passes true because a moved start changes which dates are visible.
            RebuildVisualIntervals(true);
        }

        private void _visibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes made by a running rebuild are ignored, so the rebuild does not re-enter
            // itself.
            if (_rebuildingIntervals)
                return;

            // Records that the dates were changed from outside, so the next
            // InvalidateRepresentation takes its reshaping branch. While _isUpdating is set, the
            // rebuild is left for later.
            _visibleDatesChanged = true;

            if (!_isUpdating)
                RebuildVisualIntervals(false);

            _needHonorFirstVisibleTime = true;
        }

        private static object CoerceVisualStartTime(DependencyObject d, object baseValue)
        {
            MisaViar scheduler = (MisaViar)d;
            return scheduler.CoerceVisualStartTime(baseValue);
        }

        /// <summary>
        /// Coerces VisualStartTime to fit the selection and the Start..End calendar range.
        /// </summary>
        private object CoerceVisualStartTime(object baseValue)
        {
            object curValue = GetValue(VisualStartTimeProperty);
            object minDate = DateTime.MinValue;
            TimeSpan span = VisualTimeSpan;

            object value = DateTime.Today;
            // DateTime.MinValue as the base value means no explicit start. In that case, or when
            // SelectedDateTime started the round, the start is derived from the selection.
            if (baseValue.Equals(minDate) || _selStartDateInitiator == SelectedDateTimeProperty)
            {
                bool coerceIt = false;
                DateTime selection = SelectedDateTime;
                // With no current start, or when the round was not started by the selection, the
                // start is always recomputed from the selection.
                if (_selStartDateInitiator != SelectedDateTimeProperty || curValue.Equals(minDate))
                {
                    coerceIt = true;
                }
                else
                {
                    DateTime start = (DateTime)curValue;
                    // Otherwise the current start is kept while the selection lies within [start,
                    // start + span). Example: start Monday 00:00, span 7 days, selection the
                    // following Tuesday lies outside, so the start moves to that Tuesday's week
                    // via GetFirstDate.
                    coerceIt = selection < start || selection >= start + span;
                    if (!coerceIt)
                        value = start;
                }
                if (coerceIt)
                {
                    value = GetFirstDate(span, selection);
                }
            }
            else if (!baseValue.Equals(minDate))
            {
                // An explicit base value is taken as the candidate start before the clamping
                // below.
                value = baseValue;
            }
            else
            {
                value = curValue;
            }

            if (value != minDate)
            {
                DateTime start = (DateTime)value;

                bool coerced = false;
                // If the range would run past the calendar's LastTime, it is pulled back. For
                // spans shorter than a week, start becomes End + 1 day − span, so the last visible
                // day is End. Example: a 3-day span with End on day 30 gives a start on day 28.
                if (start + span > CalendarHelper.Info.LastTime)
                {
                    // For spans of a week or more, the end boundary is the date GetFirstWeekDate
                    // returns for End. When that date is before the day after End, End + 7 days is
                    // used instead. The start is that boundary minus the span.
                    if (span.TotalDays >= 7)
                    {
                        DateTime firstWeekDate = DateTimeUtils.GetFirstWeekDate(End, CalendarHelper.WeekStart);
                        if (firstWeekDate < End + TimeSpan.FromDays(1))
                            firstWeekDate = End + TimeSpan.FromDays(7);
                        start = firstWeekDate - span;
                    }
                    else
                    {
                        start = End + TimeSpan.FromDays(1) - span;
                    }
                    coerced = true;
                }

                // Start is the lower bound and wins over the upper clamp when both apply.
                if (start < Start)
                {
                    start = Start;
                    coerced = true;
                }

                // A clamped start for week-or-longer spans is snapped to the configured week
                // start, so multi-week views begin on a week boundary.
                if (coerced && span.TotalDays >= 7)
                    return DateTimeUtils.GetFirstWeekDate(start, CalendarHelper.WeekStart);

                return start;
            }
            return value;
        }

        /// <summary>
        /// A month style with a span of 35 days or more starts from the first of the selected
        /// month, snapped by GetFirstWeekDate. Other spans of 7 days or more snap the date itself
        /// to the week start. Shorter spans use the date's midnight.
        /// </summary>
        private DateTime GetFirstDate(TimeSpan span, DateTime date)
        {
            DateTime firstDate = date.Date;

            if (Style == MonthStyle && span.TotalDays >= 35)
            {
                firstDate = new DateTime(date.Year, date.Month, 1);
                firstDate = DateTimeUtils.GetFirstWeekDate(firstDate, CalendarHelper.WeekStart);
            }
            else if (span.TotalDays >= 7)
            {
                firstDate = DateTimeUtils.GetFirstWeekDate(date, CalendarHelper.WeekStart);
            }
            return firstDate;
        }
        #endregion

        #region VisualTimeSpan
        private static void OnVisualIntervalScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar scheduler = d as MisaViar;
            // A scale change only re-slices the existing days, so false keeps the current visible
            // dates.
            scheduler.RebuildVisualIntervals(false);
        }
        #endregion

        #region SelectedDateTimeInterval

        private static void OnSelectedDateTimeIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar scheduler = (MisaViar)d;
            if (scheduler.SelectedDateTimeIntervalChanged != null)
                scheduler.SelectedDateTimeIntervalChanged(scheduler, null);
        }
        #endregion

        #region SelectedDateTime
        private static void OnSelectedDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedDateTimeChanged(e);
        }

        /// <summary>
        /// Mirrors OnVisualStartTimeChanged after re-coercing its own value. Unless VisualStartTime
        /// started the round, SelectedDateTime is marked as the initiator and VisualStartTime is
        /// coerced, which can move the visible range to contain the new selection.
        /// </summary>
        private void OnSelectedDateTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            // coerce VisualStartTime if SelectedDate coerced
            if (DependencyPropertyHelper.GetValueSource(this, e.Property).IsCoerced == false)
                this.CoerceValue(e.Property);

            if (_selStartDateInitiator != VisualStartTimeProperty)
            {
                _selStartDateInitiator = SelectedDateTimeProperty;
                try
                {
                    this.CoerceValue(VisualStartTimeProperty);
                }
                finally
                {
                    _selStartDateInitiator = null;
                }
            }

            // Unless SelectedVisualInterval started the round, the interval returned for
            // SelectedDateTime is selected. It is looked up in the selected group, or in the first
            // visible group when none is selected. The marker stops
            // OnSelectedVisualIntervalChanged from coercing the selection back.
            if (_selIntervalDateInitiator != SelectedVisualIntervalProperty)
            {
                _selIntervalDateInitiator = SelectedDateTimeProperty;
                try
                {
                    // select visual interval
                    SetValue(
                      SelectedVisualIntervalProperty,
                      SelectedGroupItem == null ?
                      VisibleGroupItems[0].VisualIntervals[SelectedDateTime] :
                      SelectedGroupItem.VisualIntervals[SelectedDateTime]);
                }
                finally
                {
                    _selIntervalDateInitiator = null;
                }
            }

            // The public event is raised only after the start and interval have been synchronized,
            // and carries both the old and new values.
            OnSelectedDateTimeChanged(new DateTimePropertyChangeEventArgs(
    SelectedDateTimeChangedEvent, SelectedDateTimeProperty, (DateTime)e.OldValue, SelectedDateTime));

            SynchScrollBarWithScheduler();
        }

        private static object CoerceSelectedDateTime(DependencyObject d, object baseValue)
        {
            return ((MisaViar)d).CoerceSelectedDateTime(baseValue);
        }

        /// <summary>
        /// When VisualStartTime started the round, the current selection (not the base value) is
        /// clamped into [VisualStartTime, VisualEndTime). A selection before the range becomes the
        /// start; one at or past the end becomes end minus one interval scale. Example: a range of
        /// 00:00–24:00 with a 30-minute scale and selection at 25:00 gives 23:30.
        /// </summary>
        private object CoerceSelectedDateTime(object baseValue)
        {
            if (_selStartDateInitiator == VisualStartTimeProperty)
            {
                DateTime selected = SelectedDateTime;
                DateTime start = VisualStartTime;
                DateTime end = VisualEndTime;
                if (selected < start)
                    return start;
                else if (selected >= end)
                    return end - VisualIntervalScale;
                else
                    return selected;
            }
            else if (_selIntervalDateInitiator == SelectedVisualIntervalProperty)
            {
                // When SelectedVisualInterval started the round, the selection snaps to that
                // interval's start, or stays as is when no interval is selected.
                VisualInterval visualInterval = SelectedVisualInterval;
                if (visualInterval == null)
                    return SelectedDateTime;
                return visualInterval.StartTime;
            }
            return baseValue;
        }
        #endregion

        #region VisualTimeSpan
        private static void OnVisualTimeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualTimeSpanChanged(e);
        }

        private void OnVisualTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            // The end is updated from the new span first. The start is then re-coerced because the
            // longer range may now pass End, and the rebuild regenerates the dates.
            SetValue(VisualEndTimePropertyKey, VisualStartTime + (TimeSpan)e.NewValue);
            CoerceValue(VisualStartTimeProperty);
            RebuildVisualIntervals(true);
        }
        #endregion

        #region SelectedVisualInterval
        private static void OnSelectedVisualIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedVisualIntervalChanged(e);
        }

        private void OnSelectedVisualIntervalChanged(DependencyPropertyChangedEventArgs e)
        {
            // When the interval was not set by the selection round, SelectedDateTime is coerced so
            // CoerceSelectedDateTime's interval branch moves it to the new interval's start.
            if (_selIntervalDateInitiator != SelectedDateTimeProperty)
            {
                _selIntervalDateInitiator = SelectedVisualIntervalProperty;
                try
                {
                    CoerceValue(SelectedDateTimeProperty);
                }
                finally
                {
                    _selIntervalDateInitiator = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// The selected range spans from the earliest start to the latest end, seeded by
        /// SelectedVisualInterval or else the first list item. Example: a selected 10:00–10:30 with
        /// list items 09:00–09:30 and 11:00–11:30 gives 09:00–11:30; gaps are included. With no
        /// seed, the property is left unchanged.
        /// </summary>
        internal void UpdateSelectedDateTimeInterval(IList selectedVisualIntervals)
        {
            DateTimeInterval interval = null;

            // Add the selected Interval to the list of Selected Intervals
            if (SelectedVisualInterval != null)
              interval = new DateTimeInterval(SelectedVisualInterval.StartTime,SelectedVisualInterval.EndTime);
            else if (selectedVisualIntervals.Count > 0)
            {
                VisualInterval firstInternal = (VisualInterval)selectedVisualIntervals[0];
                interval = new DateTimeInterval(firstInternal.StartTime, firstInternal.EndTime);
            }

            if (interval != null)
            {
                foreach (VisualInterval si in selectedVisualIntervals)
                {
                    if (si.StartTime < interval.Start)
                        interval.Start = si.StartTime;

                    if (si.EndTime > interval.End)
                        interval.End = si.EndTime;
                }

                SetValue(SelectedDateTimeIntervalPropertyKey, interval);
            }
        }

        #region Selected SelectedIntervalAppointment
        private static void OnSelectedIntervalAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedIntervalAppointmentChanged(e);
        }

        /// <summary>
        /// Keeps at most one interval appointment flagged IsSelected by clearing the old one before
        /// setting the new one. SelectedAppointment is then synced, which calls
        /// UpdateSelectedAppointments. That call keeps this interval appointment because it already
        /// belongs to the new appointment. The owner group is also marked selected.
        /// </summary>
        private void OnSelectedIntervalAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            IntervalAppointment newIntApp = (IntervalAppointment)e.NewValue;
            IntervalAppointment oldIntApp = (IntervalAppointment)e.OldValue;

            if (oldIntApp != null && oldIntApp.IsSelected)
                oldIntApp.IsSelected = false;

            if (newIntApp != null)
            {
                if (!newIntApp.IsSelected)
                    newIntApp.IsSelected = true;
                if (newIntApp.Appointment != SelectedAppointment)
                    SelectedAppointment = newIntApp.Appointment;
                newIntApp.Interval.OwnerGroup.IsSelected = true;
            }
            else
                SelectedAppointment = null;
        }

        #endregion

        #region Selected Appointment

        private static void OnSelectedAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedAppointmentChanged(e);
        }

        private void OnSelectedAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            // Changes arriving after disposal are ignored.
            if (_isDisposed)
                return;
            Appointment newApp = (Appointment)e.NewValue;

            // Clearing the appointment clears the selected interval appointment too. The flags are
            // then refreshed over the current view's cover-pane interval appointments before the
            // public event is raised.
            if (newApp == null && SelectedIntervalAppointment != null)
                SelectedIntervalAppointment = null;

            UpdateSelectedAppointments(newApp, _currView.GetCoverPaneIntervalAppointments());

            OnSelectedAppointmentChanged(new PropertyChangeEventArgsBase(
                SelectedAppointmentChangedEvent, SelectedAppointmentProperty));
         }

    /// <summary>
    /// Each interval appointment belonging to newApp gets IsSelectedAppointment set, and all others
    /// have it cleared. Flags are written only when they differ. An appointment split across
    /// several intervals is therefore highlighted in every piece.
    /// </summary>
    private void UpdateSelectedAppointments(Appointment newApp, IEnumerable intAppEnumeration)
    {
      IntervalAppointment firstAppInterval = null;
      foreach (IntervalAppointment intApp in intAppEnumeration)
      {
        if (intApp.Appointment == newApp)
        {
          if (firstAppInterval == null)
            firstAppInterval = intApp;

          if (!intApp.IsSelectedAppointment)
            intApp.IsSelectedAppointment = true;
        }
        else if (intApp.IsSelectedAppointment)
          intApp.IsSelectedAppointment = false;
      }

      if (newApp != null)
      {
        // Only when the selected interval appointment does not already belong to newApp does the
        // first matching piece become selected. If no piece is on screen, the selection is left as
        // it was.
        if (firstAppInterval != null && (SelectedIntervalAppointment == null || SelectedIntervalAppointment.Appointment != newApp))
          SelectedIntervalAppointment = firstAppInterval;
      }
      else
        SelectedIntervalAppointment = null;
    }

    #endregion

    #region Start

    private static void OnStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MisaViar source = (MisaViar)d;

      // CalendarHelper.FirstDate follows every accepted Start, and CoerceStart falls back to it.
      source.CalendarHelper.FirstDate = (DateTime)e.NewValue;

      source.OnStartChanged(new DateTimePropertyChangeEventArgs(
            StartChangedEvent, StartProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));

      // There are appointments with access times to date range beyond of Start ... End.
      if (source.IsLoaded)
        source._appCollection.RefreshData(true);

      source.SynchScrollBarWithScheduler();
    }

    private static object CoerceStart(DependencyObject d, object baseValue)
    {
      return ((MisaViar)d).CoerceStart(baseValue);
    }

    /// <summary>
    /// Unset values (null, non-DateTime, DateTime.MinValue or DateTime.MaxValue) fall back to
    /// CalendarHelper.FirstDate, which is the last accepted Start.
    /// </summary>
    private object CoerceStart(object baseValue)
    {
      if (baseValue == null || !(baseValue is DateTime) ||
        (DateTime)baseValue == DateTime.MinValue ||
        (DateTime)baseValue == DateTime.MaxValue)
        return CalendarHelper.FirstDate;
      return baseValue;
    }

    #endregion

    #region End

    private static void OnEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MisaViar source = (MisaViar)d;
      // CalendarHelper.LastDate follows every accepted End, and CoerceEnd falls back to it.
      source.CalendarHelper.LastDate = (DateTime)e.NewValue;
      source.OnEndChanged(new DateTimePropertyChangeEventArgs(
        EndChangedEvent, EndProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));

      // There are appointments with access times to date range beyond of Start ... End.
      if (source.IsLoaded)
        source._appCollection.RefreshData(true);

      source.SynchScrollBarWithScheduler();
    }

    private static object CoerceEnd(DependencyObject d, object baseValue)
    {
      return ((MisaViar)d).CoerceEnd(baseValue);
    }

    private object CoerceEnd(object baseValue)
    {
      // Unset values (null, non-DateTime, MinValue or MaxValue) fall back to
      // CalendarHelper.LastDate, which is the last accepted End.
      if (baseValue == null || !(baseValue is DateTime) ||
        (DateTime)baseValue == DateTime.MinValue ||
        (DateTime)baseValue == DateTime.MaxValue)
        return this.CalendarHelper.LastDate;
      return baseValue;
    }

    #endregion

        #region methods
        private void RebuildVisualIntervals(bool rebuildVisibleDates)
        {
            // Does nothing while an update or another rebuild is in progress, before
            // initialization, or when no views exist.
            if (IsLayoutSuspended || !this.IsInitialized)
                return;

            if (_views.Count == 0)
                return;

            // Makes IsLayoutSuspended true, so nested rebuilds return early and
            // _visibleDates_CollectionChanged ignores the list changes made here.
            _rebuildingIntervals = true;
            this.CalendarHelper.InvalidateCulture(this);
            if (!_visibleDates.InUpdate)
                _visibleDates.BeginUpdate();

            InvalidateRepresentation(rebuildVisibleDates);

            UpdateVisibleDatesInViews();

            // The selected interval and interval appointment are cleared because the view's
            // intervals are about to be replaced.
            ClearValue(SelectedVisualIntervalProperty);
            ClearValue(SelectedIntervalAppointmentProperty);

            try
            {
                _currView.RebuildVisualIntervals();
            }
            finally
            {
                // The finally block closes the date batch and clears the rebuild flag even if the
                // view's rebuild throws, so layout is not left suspended.
                _visibleDates.EndUpdate();
                _rebuildingIntervals = false;
                SynchScrollBarWithScheduler();
            }
            // Runs the layout handler now that the rebuild flag is clear, so an already pending
            // cover-pane redraw happens without waiting for a layout pass.
            MisaViar_LayoutUpdated(null, null);
            UpdateHasVisibleAppointments();

            CoverPanesDirty(false);
        }

        private void InvalidateRepresentation(bool rebuildVisibleDates)
        {
            // The dates are regenerated when asked for or when the list is empty. Unless a
            // selection round is running, VisualStartTime is first snapped to the week start,
            // except in one-day and timeline styles.
            if (rebuildVisibleDates || _visibleDates.Count == 0)
            {
                _visibleDates.Clear();

                if (_selStartDateInitiator == null && Style != OneDayStyle && Style != TimeLineStyle)
                    VisualStartTime = DateTimeUtils.GetFirstWeekDate(VisualStartTime, CalendarHelper.WeekStart);

                // In working-week style, up to 7 days from the start are scanned and only working
                // days are kept. The method returns right after.
                if (Style == WorkingWeekStyle)
                {
                    DateTime start = VisualStartTime;

                    start = start.Date;
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            if (CalendarHelper.Info.IsWorkingDay(start))
                                _visibleDates.Insert(_visibleDates.Count, start);

                            start = start + TimeSpan.FromDays(1);
                        }
                        return;
                    }
                }

                DateTime end = VisualEndTime;
                TimeSpan dayStep = TimeSpan.FromDays(1);

                // One date per calendar day from the start's midnight up to, but not including,
                // VisualEndTime. Example: a 00:00 start with a 3-day span yields three dates.
                for (DateTime dt = VisualStartTime.Date; dt < end; dt += dayStep)
                {
                    _visibleDates.Insert(_visibleDates.Count, dt);
                }

                // If the loop produced nothing, such as with a zero span starting at midnight, the
                // start's date alone is added.
                if (_visibleDates.Count == 0)
                {
                    _visibleDates.Add(VisualStartTime.Date);
                    return;
                }
            }

            else if (_visibleDatesChanged)
            {
                // Used when dates were changed from outside. It picks a style for the new range,
                // fits the range into FirstDate..LastDate and offers the result through
                // BeforeViewChange.
                List<DateTime> newVisibleDates = new List<DateTime>();
                newVisibleDates.AddRange(_visibleDates);
                {
                    BeforeViewChangeEventArgs beforeViewChangeEvent = new BeforeViewChangeEventArgs(BeforeViewChangeEvent);
                    DateTime cutStart = _visibleDates[0];
                    DateTime cutEnd = _visibleDates[_visibleDates.Count - 1];
                    int dayCount = _visibleDates.Count;
                    // dayCount counts the dates and days counts calendar days from first to last;
                    // they differ when dates are not contiguous. Example: days 1, 2 and 5 give
                    // dayCount 3 and days 5.
                    int days = (cutEnd - cutStart).Days + 1;
                    // Normally it's a value of CalendarInfo.FirstDayOfWeek, but could be redetermined by ViewStyleSelector method.
                    DayOfWeek weekBeginsWith = CalendarHelper.WeekStart;
                    DateTime firstDate = CalendarHelper.FirstDate;
                    DateTime firstWeekDate = DateTimeUtils.GetFirstWeekDate(firstDate, weekBeginsWith);
                    DateTime lastDate = CalendarHelper.LastDate;
                    // wasExpanded marks whole-week ranges, which are rebuilt later day by day.
                    // Other ranges keep their original pattern of dates and are shifted as a
                    // block.
                    bool wasExpanded = false;

                    // if user selected custom style, do it.
                    if (ViewStyleSelector != null)
                    {
                        // A custom selector decides the style. The range counts as expanded when
                        // it starts on the week start and spans whole weeks.
                        beforeViewChangeEvent.Style = ViewStyleSelector.SelectStyle(this, this);
                        wasExpanded = newVisibleDates[0].DayOfWeek == weekBeginsWith && days % 7 == 0;
                    }

                    else
                    {
                        // determine appropriate view for the new range of selected dates
                        if (days <= 7 && Style == TimeLineStyle)
                        {
                            //Do not get rid of this check, generic behaviour implemented in the else case
                            beforeViewChangeEvent.Style = TimeLineStyle;
                        }

                        else if (cutStart.DayOfWeek == weekBeginsWith && dayCount == days && days % 7 == 0)
                        {
                            // Contiguous whole weeks starting on the week start give Week style
                            // for exactly 7 days and Month style for more.
                            if (days == 7)
                                beforeViewChangeEvent.Style = WeekStyle;
                            else
                                beforeViewChangeEvent.Style = MonthStyle;

                            wasExpanded = true;
                        }
                        else if (dayCount >= 14) // if we expand more than 2 week period, switch to month view
                        {
                            // Fourteen or more dates that are not whole weeks switch to Month
                            // style, widened to whole weeks. Example: after snapping the start, a
                            // 10-day span has remainder 3, so the end moves 4 days to make 14.
                            // Fewer than 14 dates fall through to one-day style.
                            beforeViewChangeEvent.Style = MonthStyle;
                            cutStart = DateTimeUtils.GetFirstWeekDate(cutStart, weekBeginsWith);
                            days = (cutEnd - cutStart).Days + 1;
                            int fromSat = days % 7;
                            if (fromSat != 0)
                                cutEnd = cutEnd.AddDays(7 - fromSat);
                            dayCount = (cutEnd - cutStart).Days + 1;
                            wasExpanded = true;
                        }
                        else
                            beforeViewChangeEvent.Style = OneDayStyle;
                    }

                    // A range past LastDate moves back. An expanded range ends the day before the
                    // week start found for LastDate + 7 and keeps dayCount days. Any other range
                    // shifts by k days; k is negative, so the whole range moves earlier.
                    if (cutEnd > lastDate)
                    {
                        if (wasExpanded)
                        {
                            DateTime lastWeekStart = DateTimeUtils.GetFirstWeekDate(lastDate.AddDays(7), weekBeginsWith);
                            cutEnd = lastWeekStart.AddDays(-1);
                            cutStart = cutEnd.AddDays(-dayCount + 1);
                        }
                        else
                        {
                            int k = (lastDate - cutEnd).Days;
                            cutStart = cutStart.AddDays(k);
                            cutEnd = cutEnd.AddDays(k);
                        }
                    }

                    // A range before FirstDate moves forward. An expanded range starts at
                    // FirstDate's week start, and its end moves only if the new end stays before
                    // LastDate. Any other range just has its start raised to FirstDate.
                    if (cutStart < firstDate)
                    {
                        if (wasExpanded)
                        {
                            cutStart = firstWeekDate;
                            DateTime newEnd = cutStart.AddDays(dayCount - 1);
                            if (newEnd < lastDate)
                                cutEnd = newEnd;
                        }
                        else
                            cutStart = firstDate;
                    }

                    // Keeps the end at least one day after the start.
                    if (cutStart >= cutEnd)
                        cutEnd = cutStart.AddDays(1);

                    // The list is rebuilt only when its count, first date or last date changed.
                    // Expanded ranges list every day from start to end. Other ranges shift each
                    // original date by the start's offset and drop dates past the end, so gaps are
                    // kept.
                    if (newVisibleDates.Count != dayCount || newVisibleDates[0] != cutStart || newVisibleDates[dayCount - 1] != cutEnd)
                    {
                        List<DateTime> newDates = new List<DateTime>();
                        if (wasExpanded)
                        {
                            while (cutStart <= cutEnd)
                            {
                                newDates.Add(cutStart);
                                cutStart = cutStart.AddDays(1);
                            }
                        }
                        else
                        {
                            int delta = (int)(cutStart - newVisibleDates[0]).Days;
                            foreach (DateTime dt in newVisibleDates)
                            {
                                DateTime newDate = dt.AddDays(delta);
                                if (newDate <= cutEnd)
                                    newDates.Add(newDate);
                            }
                        }

                        newVisibleDates = newDates;
                    }
                    // Handlers receive a copy of the proposed dates and may replace Dates or
                    // Style. Setting Handled cancels, leaving _visibleDates and the style
                    // unchanged.
                    DateTime[] arr = new DateTime[newVisibleDates.Count];
                    newVisibleDates.CopyTo(arr, 0);
                    beforeViewChangeEvent.Dates = arr;

                    OnBeforeViewChange(beforeViewChangeEvent);

                    if (beforeViewChangeEvent.Handled)
                        return;

                    // The list is cleared before ChangeStyle and refilled from the event's Dates,
                    // so handler-supplied dates win over the computed ones.
                    _visibleDates.Clear();
                    ChangeStyle(beforeViewChangeEvent.Style);

                    arr = beforeViewChangeEvent.Dates;
                    int len = arr.Length;
                    for (int i = 0; i < len; i++)
                        _visibleDates.Add(arr[i]);
                }
                // Start and span are recomputed from the final list, with the span running to
                // midnight after the last date. Example: dates day 1 through day 7 give a 7-day
                // span.
                VisualStartTime = _visibleDates[0];
                VisualTimeSpan = _visibleDates[_visibleDates.Count - 1].AddDays(1) - VisualStartTime;
            }
        }
        /// <summary>
        /// Copies the dates into the current view and resets VisualStartTime to the first date, so
        /// the list must not be empty here.
        /// </summary>
        private void UpdateVisibleDatesInViews()
        {
            CopyDateList(_currView.VisibleDates, _visibleDates);
            VisualStartTime = _visibleDates[0];
        }

        /// <summary>
        /// Wraps the refill in BeginUpdate/EndUpdate only when the target is not already updating,
        /// so an outer update's EndUpdate stays with its owner.
        /// </summary>
        private void CopyDateList(DateList target, DateList source)
        {
            bool updating = target.InUpdate;

            if (!updating)
                target.BeginUpdate();
            target.Clear();
            foreach (DateTime dt in source)
                target.Add(dt);
            if (!updating)
                target.EndUpdate();
        }

        private bool AddAppointmentToIntervals(Appointment app)
        {
            bool added = false;
            // The |= operator does not short-circuit, so every view receives the appointment. The
            // result is true if any view added it.
            foreach (MisaViarViewModel view in _views)
                added |= view.AddAppointmentToIntervals(app);
            return added;
        }

        private bool RemoveAppointmentFromIntervals(Appointment app)
        {
            bool removed = false;
            foreach (MisaViarViewModel view in _views)
                removed |= view.RemoveAppointmentFromIntervals(app);
            return removed;
        }

        private bool RefreshAppointmentInIntervals(Appointment app)
        {
            bool invalidate = RemoveAppointmentFromIntervals(app);
            // The add is written first in the || expression, so it runs even when the remove
            // already returned true. The result is true if either step changed something.
            invalidate = AddAppointmentToIntervals(app) || invalidate;
            return invalidate;
        }
        #endregion

        #region days

        private void Days_BoldedDatesChanged(object sender, EventArgs e)
        {
            // Rebuilds the local bolded-date list from storage as one batch.
            _boldedDates.BeginUpdate();
            _boldedDates.Clear();
            List<DateTime> boldedDates = _dataStorage.Days._boldedDates.Items;
            int len = boldedDates.Count;
            for (int i = 0; i < len; i++)
            {
                _boldedDates.Add(boldedDates[i]);
            }
            _boldedDates.EndUpdate();
        }
        #endregion

        #region Covering

        internal void CoverPanesDirty(bool forceLayoutProcess)
        {
            // Only marks the panes dirty; the redraw happens on the next layout pass.
            // forceLayoutProcess requests an arrange pass so that comes soon, unless layout is
            // suspended.
            _coverPanesNeedRedraw = true;
            if (forceLayoutProcess && !IsLayoutSuspended)
                InvalidateArrange();
        }
        #endregion

        #region utility stuff
        internal bool IsLayoutSuspended
        {
            // True while _isUpdating is set or a rebuild is running; the rebuild and layout
            // methods above check it.
            get { return _isUpdating || _rebuildingIntervals; }
        }

        /// <summary>
        /// Does nothing before initialization or while layout is suspended.
        /// </summary>
        private void UpdateHasVisibleAppointments()
        {
            if (!IsInitialized || IsLayoutSuspended)
                return;

            DayCollection days = _dataStorage.Days;
            List<DateTime> boldedDates = days._boldedDates.Items;
            int visibleDatesCount = _visibleDates.Count;
            bool atLeastOneIsVisible = false;
            // Each visible group starts in the hidden list and leaves it once any appointment on a
            // bolded visible date is a member under the current _groupBy. Groups still listed at
            // the end are flagged as having no visible appointments.
            List<SchedulerGroupItem> hiddenGroupItems = new List<SchedulerGroupItem>(VisibleGroupItems);
            for (int i = 0; i < visibleDatesCount; i++)
            {
                DateTime dt = _visibleDates[i];
                if (boldedDates.Contains(dt))
                {
                    // The control-level flag becomes true as soon as any visible date is bolded,
                    // regardless of groups.
                    atLeastOneIsVisible = true;
                    List<Appointment> list = days[dt].Appointments;
                    foreach (Appointment app in list)
                    {
                        // Iterates backwards so RemoveAt does not skip the next group.
                        for (int j = hiddenGroupItems.Count - 1; j >= 0; j--)
                        {
                            SchedulerGroupItem group = hiddenGroupItems[j];

                            if (app.IsGroupMember(group.Owner, _groupBy))
                            {
                                group.SetValue(SchedulerGroupItem.HasVisibleAppointmentsPropertyKey, true);
                                hiddenGroupItems.RemoveAt(j);
                            }
                        }
                    }
                }
            }
            foreach (SchedulerGroupItem group in hiddenGroupItems)
                group.SetValue(SchedulerGroupItem.HasVisibleAppointmentsPropertyKey, false);
            SetValue(HasVisibleAppointmentsPropertyKey, atLeastOneIsVisible);
        }
        #endregion
    }
}
