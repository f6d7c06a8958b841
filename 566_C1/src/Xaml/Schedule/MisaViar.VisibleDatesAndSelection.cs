/*
 * Keeps the scheduler control's visible time range, selected date/time, selected visual interval
 * and selected appointment consistent with each other and with the appointment collection. The
 * appointment add and change handlers widen the control's visual range to cover every view's
 * visible dates, fetch occurrences in that span, insert them into the visual intervals and mark
 * the cover panes dirty. The property-changed callbacks for VisualStartTime, SelectedDateTime and
 * SelectedVisualInterval coerce each other. _selStartDateInitiator and _selIntervalDateInitiator
 * record which property started a chain, so the reverse update is skipped and the callbacks do not
 * recurse. RebuildVisualIntervals is the common end point: it rebuilds the current view at once
 * and the other views through a deferred call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Xaml.Calendar;
using DateList = C1.Xaml.Calendar.DateList;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.System;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region ** events
        internal event EventHandler TemplateChanged;
        internal event EventHandler SelectedDateTimeIntervalChanged;

        #endregion ** events
        #region ** implementation
        #region ** private stuff
        /// <summary>
        /// Updates only the intervals touched by one appointment rather than rebuilding every view;
        /// flag collects whether any interval actually changed.
        /// </summary>
        private void Appointments_AppointmentChanged(object sender, AppointmentEventArgs e)
        {
            // When _skipAppChangedEvent is set, the handler returns at once, and the
            // AppointmentChanged event is not raised either.
            if (_skipAppChangedEvent)
            {
                return;
            }

            bool flag = false;
            // A change to an occurrence is handled through its recurrence master, so the whole
            // series is reprocessed.
            Appointment updatedApp = (e.Appointment.ParentRecurrence != null) ? e.Appointment.ParentRecurrence : e.Appointment;
            if (updatedApp.IsRecurring)
            {
                // The search range starts as the visual range and widens to each view's visible
                // dates; the end is exclusive, so it is pushed to the day after the last visible
                // date. Example: visual range Mar 3 to Mar 10 and a view showing Mar 1 to Mar 14
                // give Mar 1 to Mar 15.
                DateTime rangeStart = VisualStartTime;
                DateTime rangeEnd = VisualEndTime;
                foreach (MisaViarViewModel view in _views)
                {
                    DateList dates = view.VisibleDates;
                    if (dates.Count > 0)
                    {
                        if (dates[0] < rangeStart)
                            rangeStart = dates[0];
                        if (dates[dates.Count - 1] >= rangeEnd)
                            rangeEnd = dates[dates.Count - 1].AddDays(1);
                    }
                }

                // All old entries of the series are removed first and the current occurrences are
                // added again, because an edited pattern can move, add or drop occurrences; each
                // result is ORed into flag.
                flag = RemoveAppointmentFromIntervals(updatedApp);
                AppointmentList occurrences = _appCollection.GetOccurrences(updatedApp, rangeStart, rangeEnd);
                for (int i = 0, n = occurrences.Count; i < n; i++)
                {
                    flag |= AddAppointmentToIntervals(occurrences[i]);
                }
            }
            else
            {
                // A non-recurring appointment has exactly one entry, which is refreshed in place.
                flag = RefreshAppointmentInIntervals(updatedApp);
            }

            // Visibility state and cover panes are refreshed only when some interval changed; the
            // public event below is raised in either case.
            if (flag)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            OnAppointmentChanged(new AppointmentActionEventArgs(updatedApp));
        }

        /// <summary>
        /// Uses the same range widening as the change handler, so a new series gets every
        /// occurrence that any view can show, not only those in the visual range.
        /// </summary>
        private void Appointments_AppointmentAdded(object sender, AppointmentEventArgs e)
        {
            DateTime rangeStart = VisualStartTime;
            DateTime rangeEnd = VisualEndTime;
            foreach (MisaViarViewModel view in _views)
            {
                DateList dates = view.VisibleDates;
                if (dates.Count > 0)
                {
                    if (dates[0] < rangeStart)
                        rangeStart = dates[0];
                    if (dates[dates.Count - 1] >= rangeEnd)
                        rangeEnd = dates[dates.Count - 1].AddDays(1);
                }
            }

            AppointmentList occurrences = _appCollection.GetOccurrences(e.Appointment,
                                                                       rangeStart,
                                                                       rangeEnd);
            bool refreshScheduler = false;
            for (int i = 0, n = occurrences.Count; i < n; i++)
            {
                refreshScheduler |= AddAppointmentToIntervals(occurrences[i]);
            }

            if (refreshScheduler)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }

            // The event carries the added appointment itself, not its individual occurrences.
            OnAppointmentAdded(new AppointmentActionEventArgs(e.Appointment));
        }

        /// <summary>
        /// May be raised off the UI thread; in that case it re-posts itself at low priority on the
        /// control's dispatcher and returns, so the public event is raised on the UI thread.
        /// </summary>
        private void Appointments_AppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, ()
                    => Appointments_AppointmentCustomAction(sender, e));
                return;
            }
            AppointmentActionEventArgs arg = new AppointmentActionEventArgs(e.Appointment);
            OnAppointmentCustomAction(arg);
        }

        /// <summary>
        /// The parameter type picks the dialog overload: a DateTimeInterval gives start and end, a
        /// VisualInterval is passed on, and anything else, including null, opens the default
        /// dialog.
        /// </summary>
        private void NewAppointmentCommand(object parameter)
        {
            DateTimeInterval dti = parameter as DateTimeInterval;
            if (dti != null)
            {
                NewAppointmentDialog(dti.Start, dti.End);
                return;
            }

            VisualInterval vi = parameter as VisualInterval;
            if (vi != null)
            {
                NewAppointmentDialog(vi);
                return;
            }

            NewAppointmentDialog();
        }

        /// <summary>
        /// Each nested setter is removed from the Panel found above it in the visual tree; setters
        /// with no Panel ancestor are left where they are.
        /// </summary>
        private void CleanUpSetters()
        {
            foreach (NestedPropertySetter setter in _nestedSetters)
            {
                Panel p = VTreeHelper.GetParentOfType(setter, typeof(Panel)) as Panel;
                if (p != null)
                    p.Children.Remove(setter);
            }
        }
        #endregion ** private stuff

        #region ** overrides
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass)
        /// call <see cref="M:Windows.UI.Xaml.Controls.Control.ApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI
        /// element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Runs before base.OnApplyTemplate, so setters added under the previous template are
            // detached first.
            OnTimeFormatChanged();
            // A default or never-set template is cleared back to its unset state; if it is still
            // null after the template is applied, the shared resource template is used.
            if (_defaultIntervalAppointmentTemplate || ReadLocalValue(IntervalAppointmentTemplateProperty) == DependencyProperty.UnsetValue)
                ClearValue(IntervalAppointmentTemplateProperty);

            CleanUpSetters();

            base.OnApplyTemplate();

            if (IntervalAppointmentTemplate == null)
            {
                IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;
            }

            // Scrolling is initialized after the template has been applied.
            InitializeScrolling();

            // On the first application only, ends the ISupportInitialize batch on all seven
            // storages, then applies the style and rebuilds the intervals together with the
            // visible dates.
            if (!IsLoaded)
            {
                _isLoaded = true;
                ((System.ComponentModel.ISupportInitialize)DataStorage.AppointmentStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.CategoryStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.ContactStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.OwnerStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.LabelStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.ResourceStorage).EndInit();
                ((System.ComponentModel.ISupportInitialize)DataStorage.StatusStorage).EndInit();
                OnStyleChanged();
                RebuildVisualIntervals(true);
            }

            // Each template application arms the scroll to the first visible time again.
            _needHonorFirstVisibleTime = true;

            // Raised with null event args.
            if (TemplateChanged != null)
            {
                TemplateChanged(this, null);
            }
        }

        /// <summary>
        /// Runs on every layout pass and is also called directly by RebuildVisualIntervals with
        /// null arguments. The culture is invalidated each time; cover panes are redrawn only when
        /// flagged and layout is not suspended, and the flag is cleared before the redraw.
        /// </summary>
        private void MisaViar_LayoutUpdated(object sender, object e)
        {
            CalendarHelper.InvalidateCulture(this);
            if (_coverPanesNeedRedraw && !IsLayoutSuspended)
            {
                _coverPanesNeedRedraw = false;
                UpdateCoverPanes();
            }
        }

        /// <summary>
        /// Acts only when a rebuild or template change armed it, some dates are visible and the
        /// scale is under one day (time-slot views); with day-sized or larger scales nothing
        /// scrolls.
        /// </summary>
        private void HonorFirstVisibleTime()
        {
            if (_needHonorFirstVisibleTime && _visibleDates.Count > 0)
            {
                if (VisualIntervalScale.TotalDays < 1)
                {
                    var date = _visibleDates[0];
                    // Example: first visible date Mar 3 and FirstVisibleTime 08:00 give Mar 3
                    // 08:00, which is brought into view only if it lies after VisualStartTime.
                    DateTime t = date.Add(Settings.FirstVisibleTime);
                    if (t > VisualStartTime)
                    {
                        BringTimeIntoView(t, true);
                    }

                    if (Settings.AutoScrollToFirstAppointment)
                    {
                        // Occurrences from the first visible date through the end of the last
                        // visible day are sorted, and the first one that is not an all-day event
                        // is scrolled into view; all-day events are skipped.
                        AppointmentList m = _appCollection.GetOccurrences(_visibleDates[0], _visibleDates[_visibleDates.Count - 1].AddDays(1));
                        m.Sort();

                        for (int i = 0, n = m.Count; i < n; i++)
                        {
                            if (!m[i].AllDayEvent)
                            {
                                BringTimeIntoView(m[i].Start, false);
                                break;
                            }
                        }
                    }
                }

            }
        }
        #endregion ** overrides
        #region ** properties

        #region ** VisualStartTime
        private static void OnVisualStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualStartTimeChanged(e);
        }

        /// <summary>
        /// When coercion changes the value, the coerced value is set and this method returns; that
        /// SetValue runs the callback again with a value that passes the check and reaches the else
        /// branch.
        /// </summary>
        private void OnVisualStartTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            object v = CoerceVisualStartTime(VisualStartTime);
            if ((DateTime)v != VisualStartTime)
            {
                SetValue(VisualStartTimeProperty, (DateTime)v);
            }
            else
            {
                DateTime start = VisualStartTime;
                // VisualEndTime is always kept at start plus VisualTimeSpan.
                SetValue(VisualEndTimeProperty, start + VisualTimeSpan);
                // Unless the selection started this change, the selection is pulled into the new
                // range. The initiator mark stops OnSelectedDateTimeChanged from moving
                // VisualStartTime back, and it is cleared in finally even if the setter throws.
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
        }
        #endregion

        #region ** Visible dates
        /// <summary>
        /// Ignored during a rebuild, because the rebuild edits this collection itself. It is also
        /// not rebuilt again while the deferred update of the other views is running (_isUpdating),
        /// but the change is still recorded.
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
        #endregion

        /// <summary>
        /// A MinValue base means unset, and the start is then derived from SelectedDateTime. When
        /// the selection started the change, the current start is kept while the selection still
        /// lies in [start, start + span) and is recomputed otherwise. The result is then clamped to
        /// the calendar range.
        /// </summary>
        private object CoerceVisualStartTime(object baseValue)
        {
            object currentValue = GetValue(VisualStartTimeProperty);
            object value = DateTime.MinValue;
            TimeSpan span = VisualTimeSpan;
            object v = DateTime.Today;

            if (baseValue.Equals(value) || _selStartDateInitiator == SelectedDateTimeProperty)
            {
                bool update = false;

                DateTime selectedDateTime = SelectedDateTime;

                // Example: start Mar 3, span 7 days and selection Mar 12 give update = true,
                // because Mar 12 >= Mar 10; GetFirstDate then returns the week start of the week
                // that holds Mar 12.
                if (_selStartDateInitiator != SelectedDateTimeProperty || currentValue.Equals(value))
                {
                    update = true;
                }
                else
                {
                    DateTime start = (DateTime)currentValue;
                    update = selectedDateTime < start || selectedDateTime >= start + span;
                    if (!update)
                        v = start;
                }

                if (update)
                {
                    v = GetFirstDate(span, selectedDateTime);
                }
            }
            else if (!baseValue.Equals(value))
            {
                // An explicitly set start is taken as given and only clamped below.
                v = baseValue;
            }
            else
            {
                v = currentValue;
            }

            if (v != value)
            {
                DateTime dt = (DateTime)v;
                bool updateValue = false;
                // If the range would run past the calendar's last time, it is moved back to end at
                // the calendar's End. For spans of a week or more, the end is placed seven days
                // past End when End's week start is earlier than the day after End. Shorter spans
                // end at the day after End; for example, End Dec 31 with a one-day span gives Dec
                // 31.
                if (dt.Add(span) > CalendarHelper.Info.LastTime)
                {
                    if (span.TotalDays >= 7)
                    {
                        DateTime d = DateTimeUtils.GetFirstWeekDate(End, CalendarHelper.WeekStart);
                        if (d < End.AddDays(1))
                        {
                            d = End;
                            d = d.AddDays(7);
                        }

                        dt = d.Subtract(span);
                    }
                    else
                    {
                        dt = End.AddDays(1).Subtract(span);
                    }
                    updateValue = true;
                }

                // The Start clamp comes after the End clamp, so when the span is longer than the
                // whole calendar range, the start stays at Start.
                if (dt < Start)
                {
                    dt = Start;
                    updateValue = true;
                }

                // Week alignment is applied only when a clamp happened and the span is at least
                // seven days.
                if (updateValue && span.TotalDays >= 7)
                {
                    return DateTimeUtils.GetFirstWeekDate(dt, CalendarHelper.WeekStart);
                }
                else
                {
                    return dt;
                }
            }
            else
            {
                return v;
            }
        }

        /// <summary>
        /// Month style with a span of 35 days or more starts at the week start of the week that
        /// holds the first of the month. Other spans of seven days or more start at the week start
        /// of the date's own week, and shorter spans start at midnight of the date.
        /// </summary>
        private DateTime GetFirstDate(TimeSpan span, DateTime date)
        {
            DateTime d = date.Date;
            if (Style == MonthStyle && span.TotalDays >= 35)
            {
                d = new DateTime(date.Year, date.Month, 1);
                d = DateTimeUtils.GetFirstWeekDate(d, CalendarHelper.WeekStart);
            }
            else if (span.TotalDays >= 7)
            {
                d = DateTimeUtils.GetFirstWeekDate(date, CalendarHelper.WeekStart);
            }
            return d;
        }

        #region ** VisualIntervalScale

        private static void OnVisualIntervalScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar c = d as MisaViar;
            // Rebuilds the intervals for the new scale without recomputing the visible dates.
            c.RebuildVisualIntervals(false);
        }

        private static void OnSmallVisualIntervalScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar c = d as MisaViar;
            // The small scale is applied only while the current scale is under a day; views with
            // day-sized scales keep theirs.
            if (c.VisualIntervalScale.TotalDays < 1)
                c.VisualIntervalScale = c.SmallVisualIntervalScale;
        }

        #endregion

        #region ** SelectedDateTime

        private static void OnSelectedDateTimeIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar cs = (MisaViar)d;
            if (cs.SelectedDateTimeIntervalChanged != null)
            {
                // Raised with null event args.
                cs.SelectedDateTimeIntervalChanged(cs, null);
            }
        }

        private static void OnSelectedDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedDateTimeChanged(e);
        }

        /// <summary>
        /// Mirrors OnVisualStartTimeChanged: a coerced value re-enters through SetValue. Otherwise
        /// the visible range follows the selection, and the selected interval becomes the one
        /// containing SelectedDateTime.
        /// </summary>
        private void OnSelectedDateTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            object v = CoerceSelectedDateTime(SelectedDateTime);
            if ((DateTime)v != SelectedDateTime)
            {
                SetValue(SelectedDateTimeProperty, (DateTime)v);
            }
            else
            {
                // Skipped when VisualStartTime started the chain, since that change has already
                // placed the selection inside the range.
                if (_selStartDateInitiator != VisualStartTimeProperty)
                {
                    _selStartDateInitiator = SelectedDateTimeProperty;
                    try
                    {
                        // The visible range is not moved during a rebuild, because the rebuild
                        // sets the selection itself.
                        if (!_rebuildingIntervals)
                        {
                            DateTime date = (DateTime)CoerceVisualStartTime(VisualStartTime);
                            if (date != VisualStartTime)
                                SetValue(VisualStartTimeProperty, date);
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
                        // The interval is looked up by time in the selected group, or in the first
                        // visible group when no group is selected.
                        SetValue(SelectedVisualIntervalProperty, SelectedGroupItem == null ?
                            VisibleGroupItems[0].VisualIntervals[SelectedDateTime] : SelectedGroupItem.VisualIntervals[SelectedDateTime]);
                    }
                    finally
                    {
                        _selIntervalDateInitiator = null;
                    }
                }
                OnSelectedDateTimeChanged(new DateTimePropertyChangeEventArgs(SelectedDateTimeProperty,
                                                                              (DateTime)e.OldValue, SelectedDateTime));
                SynchScrollBarWithScheduler();
            }
        }

        /// <summary>
        /// The result depends on which property started the change. From VisualStartTime, the
        /// selection is clamped into [VisualStartTime, VisualEndTime - VisualIntervalScale]; for
        /// example, a 00:00 to 24:00 range with 30-minute slots and a selection on the next day at
        /// 09:00 gives 23:30. From SelectedVisualInterval, the result is that interval's start, or
        /// the current selection if no interval is set.
        /// </summary>
        private object CoerceSelectedDateTime(object baseValue)
        {
            if (_selStartDateInitiator == VisualStartTimeProperty)
            {
                DateTime date = SelectedDateTime;
                DateTime start = VisualStartTime;
                DateTime end = VisualEndTime;
                if (date < start)
                {
                    return start;
                }
                else if (date >= end)
                {
                    return end - VisualIntervalScale;
                }
                else
                {
                    return date;
                }
            }
            else if (_selIntervalDateInitiator == SelectedVisualIntervalProperty)
            {
                VisualInterval vi = SelectedVisualInterval;
                if (vi == null)
                    return SelectedDateTime;
                else
                    return vi.StartTime;
            }
            else
            {
                return baseValue;
            }
        }

        #endregion ** SelectedDateTime

        #region ** VisualTimeSpan

        private static void OnVisualTimeSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualTimeSpanChanged(e);
        }

        private void OnVisualTimeSpanChanged(DependencyPropertyChangedEventArgs e)
        {
            // The end is moved first using the new span, and then the start is coerced, since the
            // new span can push it past the calendar end.
            SetValue(VisualEndTimeProperty, VisualStartTime + (TimeSpan)e.NewValue);
            SetValue(VisualStartTimeProperty, (DateTime)CoerceVisualStartTime(VisualStartTime));
            // Rebuilds even when the start did not change, because setting an unchanged value runs
            // no callback.
            RebuildVisualIntervals(true);
        }

        #endregion

        #region ** SelectedVisualInterval

        private static void OnSelectedVisualIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedVisualIntervalChanged(e);
        }

        /// <summary>
        /// Unless SelectedDateTime started the chain, selecting an interval clears the selected
        /// interval appointment and moves SelectedDateTime to the interval's start. The initiator
        /// mark stops the date callback from writing the interval back.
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
        /// Builds the bounding interval of the selection, seeded by SelectedVisualInterval or the
        /// first list item. Example: 9:00-9:30 and 11:00-11:30 give 9:00-11:30. With an empty list
        /// and no selected interval, the property is left unchanged.
        /// </summary>
        internal void UpdateSelectedDateTimeInterval(IList<object> selectedVisualIntervals)
        {
            DateTimeInterval dti = null;
            if (SelectedVisualInterval != null)
            {
                dti = new DateTimeInterval(SelectedVisualInterval.StartTime,
                                           SelectedVisualInterval.EndTime);
            }
            else if (selectedVisualIntervals.Count > 0)
            {
                var first = (VisualInterval)selectedVisualIntervals[0];
                dti = new DateTimeInterval(first.StartTime, first.EndTime);
            }

            if (dti != null)
            {
                foreach (VisualInterval vi in selectedVisualIntervals)
                {
                    if (vi.StartTime < dti.Start)
                        dti.Start = vi.StartTime;
                    if (vi.EndTime > dti.End)
                        dti.End = vi.EndTime;
                }
                SetValue(SelectedDateTimeIntervalProperty, dti);
            }
        }

        #endregion

        #region ** SelectedIntervalAppointment

        private static void OnSelectedIntervalAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedIntervalAppointmentChanged(e);
        }

        /// <summary>
        /// Keeps the IsSelected flags of the old and new interval appointments in step and makes
        /// SelectedAppointment follow the new one. Clearing the interval appointment also clears
        /// SelectedAppointment.
        /// </summary>
        private void OnSelectedIntervalAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            IntervalAppointment newValue = (IntervalAppointment)e.NewValue;
            IntervalAppointment oldValue = (IntervalAppointment)e.OldValue;

            if (oldValue != null && oldValue.IsSelected)
                oldValue.IsSelected = false;

            if (newValue != null)
            {
                if (!newValue.IsSelected)
                    newValue.IsSelected = true;
                if (newValue.Appointment != SelectedAppointment)
                {
                    SelectedAppointment = newValue.Appointment;
                }
                // Brings the selected appointment into focus.
                FocusAppointment(newValue.Appointment, false);
            }
            else
            {
                SelectedAppointment = null;
            }
        }

        #endregion ** SelectedIntervalAppointment

        #region ** SelectedAppointment
        private static void OnSelectedAppointmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnSelectedAppointmentChanged(e);
        }

        /// <summary>
        /// Ignored once the control is disposed.
        /// </summary>
        private void OnSelectedAppointmentChanged(DependencyPropertyChangedEventArgs e)
        {
            if (_isDisposed)
                return;

            C1.MisaVia.Appointment newValue = (C1.MisaVia.Appointment)e.NewValue;

            // Clearing the appointment also clears the interval appointment; that callback then
            // sets SelectedAppointment to null, which is already the value.
            if (newValue == null && SelectedIntervalAppointment != null)
            {
                SelectedIntervalAppointment = null;
            }

            // Only interval appointments on the current view's cover panes are re-flagged.
            UpdateSelectedAppointments(newValue, _currView.GetCoverPaneIntervalAppointments());
            OnSelectedAppointmentChanged(new PropertyChangeEventArgsBase(SelectedAppointmentProperty));
        }

        /// <summary>
        /// An appointment can appear in several intervals (for example, over several days), so each
        /// of them is marked. The first match becomes SelectedIntervalAppointment unless the
        /// current one already belongs to newApp.
        /// </summary>
        private void UpdateSelectedAppointments(Appointment newApp, IEnumerable intAppEnumeration)
        {
            IntervalAppointment matchingInterval = null;
            foreach (IntervalAppointment ia in intAppEnumeration)
            {
                if (ia.Appointment == newApp)
                {
                    if (matchingInterval == null)
                        matchingInterval = ia;
                    if (!ia.IsSelectedAppointment)
                        ia.IsSelectedAppointment = true;
                }
                else if (ia.IsSelectedAppointment)
                {
                    ia.IsSelectedAppointment = false;
                }
            }
            if (newApp != null)
            {
                if (matchingInterval != null &&
                    (SelectedIntervalAppointment == null || SelectedIntervalAppointment.Appointment != newApp))
                    SelectedIntervalAppointment = matchingInterval;
            }
            else
            {
                SelectedIntervalAppointment = null;
            }
        }

        #endregion ** SelectedAppointment

        #region ** Start/End dates

        /// <summary>
        /// A MinValue or MaxValue start is replaced by the calendar's FirstDate through SetValue,
        /// which re-enters this callback. A valid value updates the calendar, raises the event,
        /// reloads data if loaded and syncs the scroll bar.
        /// </summary>
        private static void OnStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar cs = (MisaViar)d;
            var baseValue = (DateTime)e.NewValue;
            object coercedValue = cs.CoerceStart(baseValue);
            if ((DateTime)coercedValue != baseValue)
            {
                cs.SetValue(StartProperty, coercedValue);
            }
            else
            {
                cs.CalendarHelper.FirstDate = (DateTime)e.NewValue;

                cs.OnStartChanged(new DateTimePropertyChangeEventArgs(StartProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
                if (cs.IsLoaded)
                {
                    cs._appCollection.RefreshData(true);
                }
                cs.SynchScrollBarWithScheduler();
            }
        }

        private object CoerceStart(object baseValue)
        {
            if (baseValue == null || !(baseValue is DateTime) || (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
            {
                return CalendarHelper.FirstDate;
            }

            return baseValue;
        }

        /// <summary>
        /// Same as OnStartChanged, using the calendar's LastDate as the fallback.
        /// </summary>
        private static void OnEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar cs = (MisaViar)d;
            var baseValue = (DateTime)e.NewValue;
            object coercedValue = cs.CoerceEnd(baseValue);
            if ((DateTime)coercedValue != baseValue)
            {
                cs.SetValue(EndProperty, coercedValue);
            }
            else
            {
                cs.CalendarHelper.LastDate = (DateTime)e.NewValue;
                cs.OnEndChanged(new DateTimePropertyChangeEventArgs(EndProperty, (DateTime)e.OldValue, (DateTime)e.NewValue));
                if (cs.IsLoaded)
                {
                    cs._appCollection.RefreshData(true);
                }
                cs.SynchScrollBarWithScheduler();
            }
        }

        private object CoerceEnd(object baseValue)
        {
            if (baseValue == null || !(baseValue is DateTime) || (DateTime)baseValue == DateTime.MinValue || (DateTime)baseValue == DateTime.MaxValue)
            {
                return CalendarHelper.LastDate;
            }

            return baseValue;
        }
        #endregion

        internal event EventHandler CurrViewIntervalsRebuilt;

        private void OnCurrViewIntervalsRebuilt()
        {
            // The delegate is copied to a local first, so it cannot become null between the check
            // and the call.
            var cb = CurrViewIntervalsRebuilt;
            if (cb != null)
                cb(this, null);
        }

        #endregion ** properties

        private void RebuildVisualIntervals(bool rebuildVisibleDates)
        {
            // A rebuild does nothing while layout is suspended, before initialization, or when
            // there are no views.
            if (IsLayoutSuspended || !IsInitialized || _views.Count == 0)
                return;

            // Stops the visible-dates handler and OnSelectedDateTimeChanged from starting nested
            // rebuilds while dates and selection change.
            _rebuildingIntervals = true;

            CalendarHelper.InvalidateCulture(this);

            if (!_visibleDates.InUpdate)
                _visibleDates.BeginUpdate();

            InvalidateRepresentation(rebuildVisibleDates);

            UpdateVisibleDatesInViews();

            // The selection is cleared because the intervals it pointed to are about to be
            // replaced.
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
                SynchScrollBarWithScheduler();
            }

            // Called directly so that pending cover panes are redrawn without waiting for a layout
            // pass.
            MisaViar_LayoutUpdated(null, null);
            UpdateHasVisibleAppointments();

            // Only the current view is rebuilt synchronously; the others are rebuilt later, with
            // _isUpdating set so their date changes do not trigger another rebuild.
            this.C1BeginInvoke(() =>
            {
                _isUpdating = true;
                foreach (MisaViarViewModel view in _views)
                {
                    if (view != _currView)
                        view.RebuildVisualIntervals();
                }
                _isUpdating = false;
                CoverPanesDirty(false);
            });
            CoverPanesDirty(false);
        }
        #endregion ** implementation
    }
}
