using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using C1.MisaVia;
using C1.Util.Localization;
using C1.Xaml;
using C1.Xaml.Calendar;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using DateList = C1.Xaml.Calendar.DateList;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// The MisaViar class implements a control for showing and editing personal appointments
    /// using classic paradigms of scheduling: split-calendar, weekly and monthly calendar.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The control can be bound to the MisaVia.AppintmentStorage object to reflect appointments
    /// and schedule information with ability to edit/create appointments.
    /// What is even more exciting is that the MisaVia.AppintmentStorage object will be saved
    /// and loaded togather with MisaVia control.
    /// </para>
    /// <para>
    /// <b>Default Key Bindings</b>
    /// <list type="table">
    /// <listheader>
    /// <term>Key</term>
    /// <description>Command</description>
    /// </listheader>
    /// <item><term><b>Escape</b></term><description><see cref="MisaViar.DismissCommand"/></description></item>
    /// </list>
    /// </para>
    /// <para>
    /// To preserve or restore viewstate (which appointments are currently shown) of MisaViar control use 
    /// <see cref="State"/> property.
    /// </para>
    /// </remarks>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region Properties
        /// <summary>
        /// Gets the list of currently visible dates.
        /// </summary>
        /// <remarks>Do not modify.</remarks>
        [C1Description("MisaViar.VisibleDates", "Gets the list of currently visible dates.")]
        [C1Category("Behavior")]
        public DateList VisibleDates
        {
            get { return (DateList)GetValue(VisibleDatesProperty); }
        }

        /// <summary>
        /// Gets or sets the time interval represented by the MisaViar object.
        /// </summary>
        /// <see cref="MisaViar"/>
        /// <seealso cref="Month"/>
        /// <seealso cref="OneDay"/>
        /// <seealso cref="WorkingWeek"/>
        /// <seealso cref="Week"/>
        public TimeSpan VisualTimeSpan
        {
            get { return (TimeSpan)GetValue(VisualTimeSpanProperty); }
            set { SetValue(VisualTimeSpanProperty, value); }
        }

        /// <summary>
        /// Gets the MisaViar control bounding date to which time displaying
        /// must not exceed.
        /// </summary>
        public DateTime VisualEndTime
        {
            get { return (DateTime)GetValue(VisualEndTimeProperty); }
        }

        /// <summary>
        /// Gets or sets the MisaViar View main grid TimeScale setting, 
        /// in minutes.
        /// </summary>
        public TimeSpan VisualIntervalScale
        {
            get { return (TimeSpan)GetValue(VisualIntervalScaleProperty); }
            set { SetValue(VisualIntervalScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the MisaViar View TimeRuler TimeScale setting, 
        /// in minutes.
        /// </summary>
        public TimeSpan SmallVisualIntervalScale
        {
            get { return (TimeSpan)GetValue(SmallVisualIntervalScaleProperty); }
            set { SetValue(SmallVisualIntervalScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the beginning of an overall
        /// period of time that can be represented by the MisaViar control without limitation.
        /// </summary>
        [C1Description("MisaViar.Start", "Defines a beginning of an overall period of time that can be represented by the control.")]
        [C1Category("Calendar")]
        public DateTime Start
        {
            get { return (DateTime)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }
        protected internal bool ShouldSerializeStart()
        {
            return !(ReadLocalValue(StartProperty) == DependencyProperty.UnsetValue);
        }

        /// <summary>
        /// Gets or sets the end of an overall
        /// period of time that can be represented by the MisaViar control without limitation.
        /// </summary>
        [C1Description("MisaViar.End", "Defines an end of an overall period of time that can be represented by the control.")]
        [C1Category("Calendar")]
        public DateTime End
        {
            get { return (DateTime)GetValue(EndProperty); }
            set { SetValue(EndProperty, value); }
        }
        protected internal bool ShouldSerializeEnd()
        {
            return !(ReadLocalValue(EndProperty) == DependencyProperty.UnsetValue);
        }

        /// <summary>
        /// Gets or sets the collection of group descriptions that describe how the visual intervals
        /// in the view should be grouped for visual representation in the View.
        /// </summary>
        /// <seealso cref="IntervalGroupDescription"/>
        public IntervalGroupDescriptionCollection VisualIntervalGroupDescriptions
        {
            get { return (IntervalGroupDescriptionCollection)GetValue(VisualIntervalGroupDescriptionsProperty); }
            set { SetValue(VisualIntervalGroupDescriptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the large step in which the VisualStartTime changes.
        /// </summary>
        public TimeSpan LargeStartTimeChange
        {
            get { return (TimeSpan)GetValue(LargeStartTimeChangeProperty); }
            set { SetValue(LargeStartTimeChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the small time interval in which the VisualStartTime changes
        /// upon comand execution.
        /// </summary>
        public TimeSpan SmallStartTimeChange
        {
            get { return (TimeSpan)GetValue(SmallStartTimeChangeProperty); }
            set { SetValue(SmallStartTimeChangeProperty, value); }
        }

        /// <summary>
        /// Indicates whether there are visible appointments.
        /// </summary>
        /// <remarks>
        /// Returns True in case of no appointments at all 
        /// - because in this case there is no need to show a page with no appointments.
        /// </remarks>
        public bool HasVisibleAppointments
        {
            get { return (bool)GetValue(HasVisibleAppointmentsProperty); }
        }

        /// <summary>
        /// Gets the list of bolded dates.
        /// </summary>
        /// <remarks>Do not modify.</remarks>
        [C1Description("MisaViar.BoldedDates", "Gets the list of bolded dates.")]
        [C1Category("Behavior")]
        public DateList BoldedDates
        {
            get { return (DateList)GetValue(BoldedDatesProperty); }
        }

        /// <summary>
        /// Gets or sets currently selected visual interval.
        /// </summary>
        public VisualInterval SelectedVisualInterval
        {
            get { return (VisualInterval)GetValue(SelectedVisualIntervalProperty); }
            set { SetValue(SelectedVisualIntervalProperty, value); }
        }
        #endregion Properties

        #region Public methods
        /// <summary>
        /// Decrements the start time by the small step. 
        /// </summary>
        /// <seealso cref="SmallStartTimeChange"/>
        /// <seealso cref="DecrementStartTimeSmallCommand"/>
        public void DecrementStartTimeSmall()
        {
            ShiftStartTime(-SmallStartTimeChange);
        }

        /// <summary>
        /// Decrements the start time by the large step.
        /// Calendar View ignore this parameter and uses current view timespan as a step-value.
        /// </summary>
        /// <seealso cref="LargeStartTimeChange"/>
        /// <seealso cref="DecrementStartTimeLargeCommand"/>
        public void DecrementStartTimeLarge()
        {
            // When the loop panel is present it owns large paging, and the step properties are not
            // used.
            if (_loopPanel != null)
            {
                _loopPanel.MoveBack();
                return;
            }
            // Without a locally set LargeStartTimeChange, a large step pages by the whole visible
            // span, so the view moves by exactly one screen.
            if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
            {
                ShiftStartTime(-VisualTimeSpan);
            }
            else
            {
                ShiftStartTime(-LargeStartTimeChange);
            }
        }

        /// <summary>
        /// Increments the start time by the small step. 
        /// </summary>
        /// <seealso cref="SmallStartTimeChange"/>
        /// <seealso cref="IncrementStartTimeSmallCommand"/>
        public void IncrementStartTimeSmall()
        {
            ShiftStartTime(SmallStartTimeChange);
        }

        /// <summary>
        /// Increments the start time by the large step.
        /// Calendar View ignore this parameter and uses current view timespan as a step-value.
        /// </summary>
        /// <seealso cref="LargeStartTimeChange"/>
        /// <seealso cref="IncrementStartTimeLargeCommand"/>
        public void IncrementStartTimeLarge()
        {
            // Same split as DecrementStartTimeLarge: the loop panel, when present, takes over
            // large paging.
            if (_loopPanel != null)
            {
                _loopPanel.MoveNext();
                return;
            }
            // Without a locally set LargeStartTimeChange, paging uses the visible span.
            if (ReadLocalValue(LargeStartTimeChangeProperty) == DependencyProperty.UnsetValue)
            {
                ShiftStartTime(VisualTimeSpan);
            }
            else
            {
                ShiftStartTime(LargeStartTimeChange);
            }
        }

        /// <summary>
        /// Set relative visual start time and change the visual view.
        /// </summary>
        /// <param name="coefficient">A relative coefficient, from 0 to 1.</param>
        public void SetRelativeStartTime(double coefficient)
        {
            // An inverted range has no valid position to map the coefficient to, so nothing
            // changes.
            if (this.Start > this.End)
            {
                return;
            }
            // Values outside 0..1 are clamped to the ends of the range, not rejected.
            if (coefficient < 0)
            {
                coefficient = 0;
            }
            else if (coefficient > 1)
            {
                coefficient = 1;
            }

            // Maps the clamped coefficient linearly onto the Start..End range. Example: Start =
            // Jan 1, End = Jan 11, coefficient 0.5 gives Jan 6 00:00.
            DateTime requestedTime = this.Start.AddTicks((long)((this.End - this.Start).Ticks * coefficient));

            TimeSpan smallTimeSpan = this.SmallStartTimeChange;
            TimeSpan dif = requestedTime - this.VisualStartTime;
            // Counts whole small steps between the current and requested start. Integer division
            // truncates toward zero, so a negative difference is one step short of flooring.
            long divisor = dif.Ticks / smallTimeSpan.Ticks;
            // Steps back one more step for negative differences so the new start lands at or
            // before the requested time. Example: with a 1-hour step and a difference of -2.5 h,
            // 2.5 truncates to -2 and is moved to -3. An exact negative multiple, such as -2 h,
            // also becomes -3.
            if (divisor < 0)
                --divisor;

            // The start moves only by whole multiples of SmallStartTimeChange, so the view stays
            // aligned to its current step grid. A zero SmallStartTimeChange makes the division
            // above throw.
            this.VisualStartTime = this.VisualStartTime.AddTicks(divisor * smallTimeSpan.Ticks);
        }

        /// <summary>
        /// Opens Edit Appointment popup dialog.
        /// </summary>
        /// <param name="appointment">The Appointment instance for editing.</param>
        /// <seealso cref="EditAppointmentDialogCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void EditAppointmentDialog(Appointment appointment)
        {
            AppointmentActionEventArgs e = new AppointmentActionEventArgs(appointment);
            // A handler that sets Handled cancels the edit.
            OnUserEditingAppointment(e);
            if (e.Handled)
            {
                return;
            }

            // Occurrences of a recurring series first ask whether to edit the occurrence or the
            // whole series. This happens only when a dialog can be shown.
            if (appointment.ParentRecurrence != null)
            {
                if (CanShowDialog() && CanShowAppointment())
                {
                    ShowRecChoiceDialog(appointment, false);
                }
            }
            else
            {
                EditAppointmentInternal(appointment);
            }
        }

        /// <summary>
        /// Opens appointment for editing without showing custom appointment forms.
        /// </summary>
        /// <param name="appointment">The Appointment instance for editing.</param>
        private void EditSilentAppointmentDialog(Appointment appointment)
        {
            AppointmentActionEventArgs e = new AppointmentActionEventArgs(appointment);
            OnUserEditingAppointment(e);
            if (e.Handled)
            {
                return;
            }
            EditAppointmentInternal(appointment);
        }

        /// <summary>
        /// Opens New Appointment popup dialog for a Visual Interval from a View.
        /// </summary>
        /// <param name="forInterval">The visual interval instance which is context to create new appointment.</param>
        /// <remarks>
        /// In case of disabling in-place mode use NewAppointmentDialog().
        /// </remarks>
        public void NewAppointmentDialog(VisualInterval forInterval)
        {
            NewAppointmentDialog(forInterval.StartTime, forInterval.EndTime, forInterval.Owner);
        }

        internal void NewInplaceAppointment(VisualInterval forInterval)
        {
            if (IsInPlaceEditingDisabled)
                return;
            DateTime start = forInterval.StartTime, end = forInterval.EndTime;
            if (SelectedDateTimeInterval != null)
            {
                start = SelectedDateTimeInterval.Start;
                end = SelectedDateTimeInterval.End;
            }
            Appointment app = new Appointment();
            app.ReminderSet = Settings.SetReminder;
            app.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
            app.Start = start;
            app.End = end;
            // $WIN-7819: create all day event.
            if (start == start.Date && end == end.Date && end > start)
                app.AllDayEvent = true;

            app.ParentCollection = _appCollection;
            app.ReplaceGroupOwner(forInterval.Owner, null, _groupBy);
            _currView.InitializeAppointmentByPane(app);

            // raise event before adding appointment
            AddingAppointmentEventArgs e = new AddingAppointmentEventArgs(app);
            OnUserAddingAppointment(e);
            if (e.Handled)
            {
                return;
            }
            // Handlers may replace the appointment or set it to null, which cancels the add.
            app = e.Appointment;
            if (app == null)
                return;      // canceled
            // In-place creation adds to the collection at once. The editing and focusing happen
            // later, driven by the two flags.
            _appCollection.Add(app);
            SelectedAppointment = app;
            _needFocusSelectedAppointment = true;
            _needEditSelectedApp = true;
        }

        /// <summary>
        /// Opens New Appointment dialog with default start and end date.
        /// </summary>
        /// <seealso cref="NewAppointmentCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void NewAppointmentDialog()
        {
            // Without a selection, the new appointment starts now and lasts one visual interval.
            DateTime start = SelectedDateTimeInterval != null ? SelectedDateTimeInterval.Start : DateTime.Now;
            DateTime end = SelectedDateTimeInterval != null ? SelectedDateTimeInterval.End : start.Add(VisualIntervalScale);
            NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
        }

        /// <summary>
        /// Opens New Appointment dialog with custom start and end date.
        /// </summary>
        /// <param name="start">New appointment start time.</param>
        /// <param name="end">New appointment end time.</param>
        /// <param name="allDayEvent">Is appointment All Day Event?</param>
        /// <remarks>If allDayEvent equals null then parameter will be inherited from <see cref="Settings"/>.</remarks>
        /// <seealso cref="NewAppointmentDialogCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent)
        {
            NewAppointmentDialog(start, end, allDayEvent, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
        }

        /// <summary>
        /// Opens New Appointment dialog with custom start and end date and custom owner of the appointment.
        /// </summary>
        /// <param name="start">New appointment start time.</param>
        /// <param name="end">New appointment end time.</param>
        /// <param name="allDayEvent">Is appointment All Day Event?</param>
        /// <param name="groupOwner">New appointment group owner - resource/calendar.</param>
        /// <remarks>If allDayEvent equals null then parameter will be inherited from <see cref="Settings"/>.</remarks>
        /// <seealso cref="NewAppointmentDialogCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void NewAppointmentDialog(DateTime start, DateTime end, bool? allDayEvent, BaseObject groupOwner)
        {
            Appointment app = new Appointment();
            app.ReminderSet = Settings.SetReminder;
            app.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
            app.Start = start;
            app.End = end;
            // A null allDayEvent is treated as false here.
            if (allDayEvent.HasValue && allDayEvent.Value)
                app.AllDayEvent = true;

            app.ParentCollection = _appCollection;
            app.ReplaceGroupOwner(groupOwner, null, _groupBy);
            _currView.InitializeAppointmentByPane(app);

            // raise event before editing appointment
            AddingAppointmentEventArgs e = new AddingAppointmentEventArgs(app);
            OnUserAddingAppointment(e);
            if (e.Handled)
            {
                return;
            }

            app = e.Appointment;
            if (app == null) return; // cancelled
            // Set again because a handler may have substituted an appointment with no parent
            // collection.
            app.ParentCollection = _appCollection;
            EditAppointmentInternal(app);
        }

        /// <summary>
        /// Opens New Appointment dialog with custom start and end date.
        /// </summary>
        /// <param name="start">New appointment start time.</param>
        /// <param name="end">New appointment end time.</param>
        /// <remarks>Parameter allDayEvent will be inherited from <see cref="Settings"/>.</remarks>
        /// <seealso cref="NewAppointmentCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void NewAppointmentDialog(DateTime start, DateTime end)
        {
            NewAppointmentDialog(start, end, SelectedGroupItem != null ? SelectedGroupItem.Owner : null);
        }

        /// <summary>
        /// Opens New Appointment dialog with custom start and end date and custom owner of the appointment.
        /// </summary>
        /// <param name="start">New appointment start time.</param>
        /// <param name="end">New appointment end time.</param>
        /// <param name="groupOwner">New appointment group owner - resource/calendar.</param>
        /// <remarks>Parameter allDayEvent will be inherited from <see cref="Settings"/>.</remarks>
        /// <seealso cref="NewAppointmentCommand"/>
        /// <seealso cref="AppointmentEditFormShowing"/>
        /// <seealso cref="AppointmentEditFormShown"/>
        /// <seealso cref="AppointmentEditFormClosing"/>
        /// <seealso cref="AppointmentEditFormClosed"/>
        public void NewAppointmentDialog(DateTime start, DateTime end, BaseObject groupOwner)
        {
            // Chooses all-day the same way as in-place creation: both ends at midnight and end
            // after start.
            if (start == start.Date && end == end.Date && end > start)
                NewAppointmentDialog(start, end, true, groupOwner);
            else
                NewAppointmentDialog(start, end, false, groupOwner);
        }

        /// <summary>
        /// Deletes selected appointment if any.
        /// </summary>
        /// <seealso cref="DeleteAppointmentCommand"/>
        /// <seealso cref="AppointmentDeleting"/>
        /// <seealso cref="AppointmentDeleted"/>
        public void DeleteAppointment()
        {
            Appointment appointment = this.SelectedAppointment;
            if (appointment != null)
            {
                DeleteAppointment(appointment);
            }
        }

        /// <summary>
        /// Deletes selected appointment if any.
        /// </summary>
        /// <seealso cref="DeleteAppointmentCommand"/>
        /// <seealso cref="AppointmentDeleting"/>
        /// <seealso cref="AppointmentDeleted"/>
        public void DeleteAppointment(Appointment appointment)
        {
            if (appointment != null)
            {
                AppointmentActionEventArgs e = new AppointmentActionEventArgs(appointment);
                OnUserDeletingAppointment(e);
                if (e.Handled)
                {
                    return;
                }
                // Non-recurring appointments are deleted right away and their open forms are
                // closed. Occurrences ask for the scope instead.
                if (appointment.ParentRecurrence == null)
                {
                    appointment.Delete();
                    CloseAppointmentForms(appointment);
                }
                else
                {
                    if (CanShowDialog())
                    {
                        ShowRecChoiceDialog(appointment, true);
                    }
                }
            }
        }

        /// <summary>
        /// Navigates to the previous appointment.
        /// </summary>
        /// <seealso cref="NavigateToPreviousAppointmentCommand"/>
        public bool NavigateToPreviousAppointment()
        {
            return NavigateToAppointment((BaseObject)null, true, null);
        }

        /// <summary>
        /// Navigates to the previous appointment.
        /// </summary>
        /// <param name="owner">If passed not null then navigate limited by specified resource or calendar; otherwise no filter by resources and calendars will be applied.</param>
        /// <seealso cref="NavigateToPreviousAppointmentCommand"/>
        public bool NavigateToPreviousAppointment(BaseObject owner)
        {
            return NavigateToAppointment(owner, true, null);
        }

        /// <summary>
        /// Navigates to the next appointment.
        /// </summary>
        /// <seealso cref="NavigateToNextAppointmentCommand"/>
        public bool NavigateToNextAppointment()
        {
            return NavigateToAppointment((BaseObject)null, false, null);
        }

        /// <summary>
        /// Navigates to the next appointment.
        /// </summary>
        /// <param name="owner">If passed not null then navigate limited by specified resource or calendar; otherwise no filter by resources and calendars will be applied.</param>
        /// <seealso cref="NavigateToNextAppointmentCommand"/>
        public bool NavigateToNextAppointment(BaseObject owner)
        {
            return NavigateToAppointment(owner, false, null);
        }

        /// <summary>
        /// Navigates to the previous or next appointment.
        /// </summary>
        /// <param name="previous">if set to <c>true</c> then navigate on previous appointment; otherwise on next appointment.</param>
        /// <param name="startTime">The start time.</param>
        /// <seealso cref="NavigateToPreviousAppointmentCommand"/>
        /// <seealso cref="NavigateToNextAppointmentCommand"/>
        public bool NavigateToAppointment(bool previous, DateTime? startTime)
        {
            return NavigateToAppointment((BaseObject)null, previous, startTime);
        }

        /// <summary>
        /// Navigates to the previous or next appointment.
        /// </summary>
        /// <param name="owner">If passed not null then navigate limited by specified resource or calendar; otherwise no filter by resources and calendars will be applied.</param>
        /// <param name="previous">if set to <c>true</c> then navigate on previous appointment; otherwise on next appointment.</param>
        /// <param name="startTime">The start time.</param>
        /// <seealso cref="NavigateToPreviousAppointmentCommand"/>
        /// <seealso cref="NavigateToNextAppointmentCommand"/>
        public bool NavigateToAppointment(BaseObject owner, bool previous, DateTime? startTime)
        {
            // True only when no owner is passed; otherwise the filter below keeps only
            // appointments that belong to that owner.
            bool ignoreOwner = owner == null;
            DateTime curSelTime = startTime != null ? (DateTime)startTime : SelectedDateTime;
            // The search loads data in 30-day windows and gives up after 400 days on either side
            // of the starting time.
            TimeSpan span = TimeSpan.FromDays(30);
            TimeSpan maxSpan = TimeSpan.FromDays(400);
            DateTime busyDate = curSelTime;
            DayCollection days = DataStorage.Days;
            C1.MisaVia.DateList boldedList = days.BoldedDates;
            // search appointments
            if (previous)
            {
                // Starts from the window just before the current time and walks backwards one
                // window per pass, while the window start stays within the 400-day limit.
                DateTime start = curSelTime - span;
                DateTime minStart = curSelTime - maxSpan;
                while (start >= minStart)
                {
                    // Refreshes appointment data only for windows whose days are not loaded yet.
                    // Bolded dates depend on loaded days, so without this step earlier
                    // appointments could not be found.
                    if (!days.Contains(start))
                    {
                        _appCollection.RefreshData(start, start + span);
                    }
                    // Visits bolded dates one by one, backwards, until one falls before the
                    // current window. The while condition checks that date again before the next
                    // lookup.
                    while (busyDate >= start)
                    {
                        busyDate = boldedList.GetPreviousDate(curSelTime);
                        // MinValue means there is no earlier bolded date. The cursor then jumps to
                        // MinValue, so this window is finished.
                        if (busyDate != DateTime.MinValue)
                        {
                            foreach (Appointment ca in days[busyDate].Appointments)
                            {
                                if (ignoreOwner || ca.IsGroupMember(owner, _groupBy))
                                {
                                    // Wraps the selection change in an update batch only if none
                                    // is active. This way an update already open for the caller is
                                    // not closed early.
                                    bool needBeginUpdate = !_isUpdating;
                                    if (needBeginUpdate) BeginUpdate();
                                    // $WIN-11950: do scroll to the found appointment
                                    SelectedDateTime = ca.Start;
                                    if (needBeginUpdate) EndUpdate();
                                    return true;
                                }
                            }
                        }
                        curSelTime = busyDate;
                    }
                    start = start - span;
                }
            }
            else
            {
                // Forward search mirrors the backward one. Windows end at +30, +60, … days, and
                // searching stops before reaching +400 days.
                DateTime end = curSelTime + span;
                DateTime maxEnd = curSelTime + maxSpan;
                while (end < maxEnd)
                {
                    if (!days.Contains(end))
                    {
                        _appCollection.RefreshData(end - span, end);
                    }
                    while (busyDate < end)
                    {
                        busyDate = boldedList.GetNextDate(curSelTime);
                        // MaxValue means there is no later bolded date, which ends the inner loop.
                        if (busyDate != DateTime.MaxValue)
                        {
                            foreach (Appointment ca in days[busyDate].Appointments)
                            {
                                if (ignoreOwner || ca.IsGroupMember(owner, _groupBy))
                                {
                                    bool needBeginUpdate = !_isUpdating;
                                    if (needBeginUpdate) BeginUpdate();
                                    // $WIN-11950: do scroll to the found appointment
                                    SelectedDateTime = ca.Start;
                                    if (needBeginUpdate) EndUpdate();
                                    return true;
                                }
                            }
                        }
                        curSelTime = busyDate;
                    }
                    end = end + span;
                }
            }
            return false;
        }

        /// <summary>
        /// Scrolls the specified scrollviewer to eliminate the need for scrolling to view the specified element.
        /// </summary>
        /// <param name="sv"></param>
        /// <param name="elem"></param>
        internal void ScrollIntoView(ScrollViewer sv, FrameworkElement elem, bool forceTopLeft)
        {
            // The element's position is turned into content coordinates by adding the current
            // scroll offsets.
            Point p = elem.TransformToVisual(sv).Transform(new Point(sv.HorizontalOffset, sv.VerticalOffset));
            Rect rect = new Rect(p, new Point(p.X + elem.ActualWidth, p.Y + elem.ActualHeight));
            ScrollIntoView(sv, rect, forceTopLeft);
            this.SyncScrollPositions(sv);
        }

        internal void ScrollIntoView(ScrollViewer sv, Rect r, bool forceTopLeft)
        {
            double newLeft = sv.HorizontalOffset;
            double newTop = sv.VerticalOffset;

            // Scrolls left to show the left edge when the rect starts before the viewport, or
            // always when forceTopLeft is set. Otherwise it scrolls right just far enough to show
            // the right edge.
            if ((sv.HorizontalOffset > r.Left) || forceTopLeft)
            {
                newLeft = r.Left;
            }
            else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth)
            {
                newLeft = r.Right - sv.ViewportWidth;
            }

            // Same rule vertically: align to the top, or scroll down just far enough to show the
            // bottom.
            if ((sv.VerticalOffset > r.Top) || forceTopLeft)
            {
                newTop = r.Top;
            }
            else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
            {
                newTop = r.Bottom - sv.ViewportHeight;
            }

            // Animation is disabled, so the offsets apply immediately.
            sv.ChangeView(newLeft, newTop, null, true);
        }

        /// <summary>
        /// Scrolls into the view the visual interval which represents the specified time point.
        /// </summary>
        /// <remarks>Scrolling is executed only if the specified time point is not visible.</remarks>
        /// <param name="time">DateTime which represent the start of visual interval.</param>
        /// <param name="forceTopLeft">Determines whether the specified time interval should be scrolled in the top-left corner of the visible area.</param>
        public void BringTimeIntoView(DateTime time, bool forceTopLeft)
        {
            FrameworkElement ui = FindUIForTime(time);
            if (ui != null)
            {
                ScrollViewer sv = (ScrollViewer)VTreeHelper.GetParentOfType(ui, typeof(ScrollViewer), this);
                // Walks outward past scroll viewers that show no scroll bars, because they cannot
                // scroll. The first one that can scroll is used.
                while (sv != null)
                {
                    if (sv.ComputedVerticalScrollBarVisibility == Windows.UI.Xaml.Visibility.Collapsed
                        && sv.ComputedHorizontalScrollBarVisibility == Windows.UI.Xaml.Visibility.Collapsed)
                    {
                        sv = (ScrollViewer)VTreeHelper.GetParentOfType(sv, typeof(ScrollViewer), this);
                    }
                    else
                    {
                        this.ScrollIntoView(sv, ui, forceTopLeft);
                        // An explicit scroll replaces any pending first-visible-time positioning.
                        _needHonorFirstVisibleTime = false;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Finds a corresponding visual element for the specified time point.
        /// </summary>
        /// <remarks>
        /// Before visual element is found its state gets measured and arranged.
        /// </remarks>
        /// <param name="time">Time point for which the visual element should be found.</param>
        /// <returns>Returns the visual element which corresponds to the specified time point;
        /// if time is not visible it returns closest visual element.</returns>
        public FrameworkElement FindUIForTime(DateTime time)
        {
            return _currView.FindUIForTime(time);
        }
        #endregion public methods

        #region static methods
        /// <summary>
        /// Gets the DateTime value corresponding to the specified point (where the user has just clicked the mouse button).
        /// </summary>
        /// <param name="scheduler">MisaViar control.</param>
        /// <param name="location">The coordinates of the specified point.</param>
        /// <returns>Start time of time interval (visual interval), if any.</returns>
        public static DateTime? GetDateTimeAtPoint(MisaViar scheduler, Point location)
        {
            // Returns the start time of the first visual interval presenter found among the hit
            // elements. Returns null if none is hit.
            var elems = scheduler.HitTest(location);
            foreach(UIElement elem in elems)
            {
                if (elem is VisualIntervalPresenter)
                    return ((VisualIntervalPresenter)elem).Interval.StartTime;
            }
            return null;
        }
        #endregion static methods

        #region ChangeStyle
        /// <summary>
        /// Switches the appearance to different scheduler view; for example, one-day or week or month.
        /// </summary>
        /// <param name="styleOrKey">Target FrameworkElement.Style identifier. Can be FrameworkElement.Style instance or resource location (that is a string).</param>
        /// <seealso cref="ChangeStyleCommand"/>
        public void ChangeStyle(object styleOrKey)
            {
            ChangeStyle(styleOrKey, SelectedDateTime);
            }

        internal void ChangeStyle(object styleOrKey, DateTime newSelectedDateTime)
            {
            if (styleOrKey == null)
                return;
            Style style = GetStyle(styleOrKey);
            // Before the control is loaded there is no view state to keep, so the style is
            // assigned directly.
            if (!this.IsLoaded)
                // $WIN-12874: just set the style here.
                this.Style = style;
            else
                {
                bool styleChanged = this.Style != style;
                // Starts an update batch only when none is active, so a caller's batch stays open.
                bool needUpdate = !_isUpdating;
                if (needUpdate)
                    BeginUpdate();
                _startChangeStyle = true;
                TimeSpan? newUserZoom = null; // $WIN-8035 - keep user TimeScale zoom
                TimeSpan? cachedVisualTimeSpan = null;  // $WIN-9625
                DateTime? cachedVisualStartTime = null; // $WIN-9625
                // Save scale and restore them after style changed
                if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
                    newUserZoom = VisualIntervalScale;
                if (SmallVisualIntervalScale.TotalMinutes > 0)
                    newUserZoom = SmallVisualIntervalScale;
                // These values are cleared so the new style's setters can supply its own defaults
                // for span, scale and paging step.
                ClearValue(VisualIntervalScaleProperty);
                ClearValue(VisualTimeSpanProperty); // $WIN-11770/11640 - Keep proper change--don't save.
                ClearValue(LargeStartTimeChangeProperty);
                // Setters are cleaned up only when switching into or out of the month style.
                if ((Style == MonthStyle && style != MonthStyle) || (Style != MonthStyle && style == MonthStyle))
                    CleanUpSetters();
                this.Style = style;
                UpdateViewType();
                // Cleared after the new style is applied, then re-derived from the selected date
                // set next.
                ClearValue(VisualStartTimeProperty); // $WIN-11770/11640 - Keep proper change--don't save.
                // $WIN-11428 Visual start time did not update after changing style
                SelectedDateTime = newSelectedDateTime;

                // $WIN-8035 - keep user zoom between style switching
                // $WIN-8313: consider the previous visual scale that was set for the previous working week.
                // Restore the resource-defined visual scale only for the daily view; other view presumes finer visual scales.
                if (VisualIntervalScale.TotalDays < 1 && newUserZoom.HasValue)
                    if (newUserZoom.Value.TotalDays < 1)
                    this.VisualIntervalScale = newUserZoom.Value;
                // Both cached values stay null in this method, so this block never runs.
                if(cachedVisualTimeSpan.HasValue)
                    {
                    TimeSpan vts = cachedVisualTimeSpan.Value;
                    this.VisualTimeSpan = vts;
                    this.VisualStartTime = cachedVisualStartTime.Value;
                    }
                if (styleChanged)
                    OnStyleChanged();
                _startChangeStyle = false;
                if (needUpdate)
                    this.EndUpdate();
                }
            }

        /// <summary>
        /// Accepts a Style instance or one of the four built-in style names. Any other key is
        /// looked up as a theme resource, and the result is null if nothing is found.
        /// </summary>
        private Style GetStyle(object styleOrKey)
            {
            Style result = styleOrKey as Style;
            if (result == null)
                {
                // A non-string, non-Style key makes this cast throw.
                switch ((string)styleOrKey)
                    {
                    case "WorkingWeekStyle": result = WorkingWeekStyle; break;
                    case "WeekStyle": result = WeekStyle; break;
                    case "OneDayStyle": result = OneDayStyle; break;
                    case "MonthStyle": result = MonthStyle; break;
                    }
                }
            if (result == null) // $WIN-10237 - use common logic.
                result = schedulerResources.TryFindThemeResource(styleOrKey) as Style;
            return result;
            }

        #endregion ChangeStyle
        #region BeginUpdate/EndUpdate
        /// <summary>
        /// Use BeginUpdate method to suspends updates of the control.
        /// That allows the developers to change the number of properties of the control at once.
        /// </summary>
        public void BeginUpdate()
            {
            // Clears visible dates and suspends every view model. The selected interval and
            // selected interval appointment are also reset, so they must be chosen again after the
            // batch.
            _isUpdating = true;
            // Begins the date-list update only once, which makes nested BeginUpdate calls safe for
            // this list.
            if (!_visibleDates.InUpdate)
                _visibleDates.BeginUpdate();
            _visibleDates.Clear();
            foreach (MisaViarViewModel v in _views)
                v.BeginUpdate();

            ClearValue(SelectedVisualIntervalProperty);
            ClearValue(SelectedIntervalAppointmentProperty);

            // Resets the flag so changes made during the batch decide how EndUpdate rebuilds.
            _visibleDatesChanged = false;
            }

        /// <summary>
        /// Use EndUpdate method to resume updates of the control.
        /// If method BeginUpdate was called before and thus the visual updates are suspended, EndUpdate immediately
        /// applies all changes done in-between, and after that resumes all paused updates.
        /// </summary>
        public void EndUpdate()
            {
            // This is not reference-counted. One EndUpdate ends every BeginUpdate made before it.
            _isUpdating = false;

            // $WIN-10118: do not require rebuilding of all appointments - that would destroy their UI, including tooltips.
            RebuildVisualIntervals(!_visibleDatesChanged);
            _visibleDatesChanged = false;
            }
        #endregion public update methods

        #region ILogicalTreeChild Members
        /// <summary>
        /// Adds a logical child.
        /// </summary>
        /// <param name="child">Child element.</param>
        internal void AddLogicalChildInternal(object child)
        {
        }
        #endregion

        /// <summary>
        /// Gets the collection of nested property setters.
        /// </summary>
        [C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
        [C1Category("Data")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public NestedPropertySetterCollection NestedSetters
        {
            get { return _nestedSetters; }
        }

        #region Commands
        /// <summary>
        /// Instantiates a static instance of all commands exposed by this class.
        /// </summary>
        private static void RegisterCommands()
            {
            // user defined commands
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(DecrementStartTimeSmallCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(DecrementStartTimeLargeCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(IncrementStartTimeSmallCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(IncrementStartTimeLargeCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(NavigateToPreviousAppointmentCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(NavigateToNextAppointmentCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(ImportCommand, OnSimpleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(SetRelativeStartTimeCommand, OnCommand)); // $WIN-12615
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(EditAppointmentDialogCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(DeleteAppointmentCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(NewAppointmentDialogCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(ExportCommand, OnCommand));

            // system commands
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(ChangeStyleCommand, OnChangeStyleCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(DismissCommand, OnReminderCommand));
            CommandManager.RegisterClassCommandBinding(typeof(MisaViar), new CommandBinding(SnoozeCommand, OnReminderCommand));
            }
        private static void OnSimpleCommand(object target, ExecutedRoutedEventArgs args)
            {
            // Commands can be raised from child elements, so the scheduler is found by walking up
            // the visual tree. The command is ignored if no scheduler is found.
            MisaViar sc = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target as DependencyObject, typeof(MisaViar)) as MisaViar;
            if (sc == null)
                return;
            ICommand cmd = args.Command;
            if (cmd == DecrementStartTimeSmallCommand)
                sc.DecrementStartTimeSmall();
            else if (cmd == DecrementStartTimeLargeCommand)
                sc.DecrementStartTimeLarge();
            else if (cmd == IncrementStartTimeSmallCommand)
                sc.IncrementStartTimeSmall();
            else if (cmd == IncrementStartTimeLargeCommand)
                sc.IncrementStartTimeLarge();
            else if (cmd == NavigateToPreviousAppointmentCommand)
                sc.NavigateToPreviousAppointment(args.Parameter as BaseObject);
            else if (cmd == NavigateToNextAppointmentCommand)
                sc.NavigateToNextAppointment(args.Parameter as BaseObject);
            else if (cmd == ImportCommand)
                sc.Import();
            }
        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
            {
            MisaViar sc = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target as DependencyObject, typeof(MisaViar)) as MisaViar;
            if (sc == null)
                return;
            ICommand cmd = args.Command;
            object param = args.Parameter;
            if (cmd == SetRelativeStartTimeCommand)
                {
                if (param != null)
                    {
                    // The conversion helper returns null on success. Only a parameter that
                    // converts to a double moves the view.
                    if (DataValueUtils.TryConvertToType(ref param, typeof(double), System.Globalization.CultureInfo.InvariantCulture) == null)
                        sc.SetRelativeStartTime((double)param);
                    }
                }
            else if (cmd == EditAppointmentDialogCommand)
                {
                // When an appointment comes through a reminder, the edit skips the recurrence
                // choice dialog and opens that occurrence directly.
                bool ignoreAllBodies = false;
                Appointment app = param as Appointment;
                if (app == null)
                    {
                    Reminder orem = param as Reminder;
                    if (orem != null)
                        {
                        app = orem.ParentAppointment;
                        ignoreAllBodies = true;
                        }
                    else
                        {
                        IList coll = param as IList;
                        if (coll != null)
                            {
                            // In a list, each item is an appointment or a reminder. Once a
                            // reminder has been seen, every later item is also edited silently.
                            foreach (object app1 in coll)
                                {
                                Appointment ap = app1 as Appointment;
                                if (ap == null)
                                    {
                                    Reminder orem1 = app1 as Reminder;
                                    if (orem1 != null)
                                        {
                                        ap = orem1.ParentAppointment;
                                        ignoreAllBodies = true;
                                        }
                                    }
                                if (ap != null)
                                    {
                                    if (ignoreAllBodies)
                                        sc.EditSilentAppointmentDialog(ap);
                                    else
                                        sc.EditAppointmentDialog(ap);
                                    }
                                }

                            return;
                            }
                        }
                    }
                // With no usable parameter, the appointment is taken from the element that raised
                // the command.
                if (app == null)
                    app = GetAppointmentFromContext((args as C1RoutedEventArgs).OriginalSource); // request appointment
                if (app != null)
                    {
                    if (ignoreAllBodies)
                        sc.EditSilentAppointmentDialog(app);
                    else
                        sc.EditAppointmentDialog(app);
                    }
                }
            else if (cmd == NewAppointmentDialogCommand)
                sc.NewAppointmentCommand(param);
            else if (cmd == DeleteAppointmentCommand)
                {
                // A null parameter deletes the current selection. A list deletes each appointment
                // in it, and other item types are skipped.
                if (param == null)
                    sc.DeleteAppointment();
                else
                    {
                    Appointment app = param as Appointment;
                    if (app == null)
                        {
                        IList coll = param as IList;
                        if (coll != null)
                            {
                            foreach (object app1 in coll)
                                {
                                Appointment ap = app1 as Appointment;
                                if (ap != null)
                                    sc.DeleteAppointment(ap);
                                }

                            return;
                            }
                        }
                    if (app != null)
                        sc.DeleteAppointment(app);
                    }
                }
            else if (cmd == ExportCommand)
                sc.Export(param);
            }
        private static void OnChangeStyleCommand(object target, ExecutedRoutedEventArgs args)
            {
            MisaViar sc = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target as DependencyObject, typeof(MisaViar)) as MisaViar;
            if (sc != null)
                sc.OnChangeStyleCommand(args);
            }
        #endregion Commands
    }
}
