/*
 * Keyboard input, reminder and appointment storage notifications, template application and the
 * placement of the visible time range for the MisaViar scheduler control. The constructor creates
 * the data storage, the current view model, the date lists and the reminder collections, and puts
 * every storage into initialization mode. The first OnApplyTemplate call ends that mode and
 * rebuilds the visual intervals. Storage event handlers add or remove appointments in the visual
 * intervals and call CoverPanesDirty; MisaViar_LayoutUpdated later redraws the panes through
 * UpdateCoverPanes. Changes to VisualStartTime are coerced into the Start..End range and onto week
 * boundaries, and then set VisualEndTime, SelectedDateTime and the intervals.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.MisaVia;
using System.Collections.Generic;

namespace C1.Silverlight.Schedule
{
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        /// <summary>
        /// Occurs when the SelectedDateTime property value has been changed.
        /// </summary>
        [C1.Util.Localization.C1Category("Selection")]
        [C1.Util.Localization.C1Description("MisaViar.SelectedDateTimeChanged", "Occurs when the SelectedDateTime property value has been changed.")]
        public event EventHandler<DateTimePropertyChangeEventArgs> SelectedDateTimeChanged;

        /// <summary>
        /// Raises the <see cref="SelectedDateTimeChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DateTimePropertyChangeEventArgs" /> object that contains the event data.
        /// </param>
        protected virtual void OnSelectedDateTimeChanged(DateTimePropertyChangeEventArgs e)
        {
            // Raised only when at least one handler is attached, because invoking a null delegate
            // throws.
            if (SelectedDateTimeChanged != null)
                SelectedDateTimeChanged(this, e);
        }

        /// <summary>
        /// Occurs when the SelectedAppointment property value has been changed.
        /// </summary>
        [C1.Util.Localization.C1Category("Selection")]
        [C1.Util.Localization.C1Description("MisaViar.SelectedAppointmentChanged", "Occurs when the SelectedAppointment property value has been changed.")]
        public event EventHandler<PropertyChangeEventArgsBase> SelectedAppointmentChanged;

        /// <summary>
        /// Raises the <see cref="SelectedAppointmentChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="PropertyChangeEventArgsBase" /> object that contains the event data.
        /// </param>
        protected virtual void OnSelectedAppointmentChanged(PropertyChangeEventArgsBase e)
        {
            // Same null-handler guard as OnSelectedDateTimeChanged.
            if (SelectedAppointmentChanged != null)
                SelectedAppointmentChanged(this, e);
        }

        /// <summary>
        /// Grouping key passed to GetOccurrences, together with the selected group's owner, when
        /// Tab steps through appointments.
        /// </summary>
        private string _groupBy = "";
        private List<System.Windows.Controls.ScrollViewer> _scrollViewers = new List<System.Windows.Controls.ScrollViewer>();

        private List<C1Window> _appointmentWindows = new List<C1Window>();

        #region ** fields

        /// <summary>
        /// Starts true. While it is true, _visibleDates_CollectionChanged only records that dates
        /// changed and does not rebuild the intervals.
        /// </summary>
        private bool _isUpdating = true;
        /// <summary>
        /// Set again after each template application and each change to the visible dates.
        /// HonorFirstVisibleTime scrolls to the first visible time only while this is true.
        /// </summary>
        private bool _needHonorFirstVisibleTime = true;
        /// <summary>
        /// Every view model whose cover panes UpdateCoverPanes refreshes. The constructor registers
        /// the current view here.
        /// </summary>
        private List<MisaViarViewModel> _views = new List<MisaViarViewModel>();

        /// <summary>
        /// Supplies fallback templates in OnApplyTemplate when IntervalAppointmentTemplate or
        /// GroupHeaderTemplate is still null after the base template is applied.
        /// </summary>
        private MisaViarResources schedulerResources = new MisaViarResources();

        private bool _defaultPrevText = true;
        private bool _defaultNextText = true;
        private bool _defaultEmptyGroupName = true;
        #endregion

        /// <summary>
        /// Creates the storage first, because CalendarHelper takes the storage's Info and the
        /// appointment collection comes from its AppointmentStorage.
        /// </summary>
        public MisaViar()
        {
            // With Once, Tab moves keyboard focus into and out of the control as a single stop.
            // Inside the control, OnKeyDown uses Tab to move between appointments.
            TabNavigation = KeyboardNavigationMode.Once;
            if (DesignerProperties.IsInDesignTool)
            {
                DefaultStyleKey = typeof(MisaViar);
            }

            _dataStorage = new MisaViaStorage(this);
            SetValue(CalendarHelperProperty, new CalendarHelper(_dataStorage.Info));
            SetValue(SettingsProperty, new MisaViarSettings());
            // The current view is added to _views so UpdateCoverPanes reaches it, and
            // GetDefaultHost returns it as the default cover pane host.
            _currView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Current);
            _views.Add(_currView);

            _appCollection = _dataStorage.AppointmentStorage.Appointments;

            _nestedSetters = new NestedPropertySetterCollection(this);

            // These lists are exposed through the VisibleDates and BoldedDates dependency
            // properties set below.
            _visibleDates = new DateList();
            _boldedDates = new DateList();

            // Reminder handlers change the internal collection, while the ActiveReminders property
            // only exposes a read-only wrapper around it.
            _activeRemindersInternal = new System.Collections.ObjectModel.ObservableCollection<Reminder>();
            _activeReminders = new System.Collections.ObjectModel.ReadOnlyObservableCollection<Reminder>(_activeRemindersInternal);

            SetValue(VisibleDatesProperty, _visibleDates);
            SetValue(BoldedDatesProperty, _boldedDates);
            SetValue(ActiveRemindersProperty, _activeReminders);

            ((ISupportInitialize)_dataStorage.AppointmentStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.CategoryStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.ContactStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.OwnerStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.LabelStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.ResourceStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.StatusStorage).BeginInit();

            // The storages stay in initialization mode until OnApplyTemplate runs for the first
            // time; that is where the matching EndInit calls are made.
            Loaded += new RoutedEventHandler(MisaViar_Loaded);
            Initialize();
        }

        /// <summary>
        /// A null reminder does nothing. The reminder is removed from the active list if it is
        /// present. When removeFromAppointment is true, ReminderSet is cleared on the appointment
        /// that FindAppointmentInAppointmentWindow returns for the reminder's parent, if there is
        /// one. The remove handlers pass true; the change and snooze handlers pass false.
        /// </summary>
        private void ClearActiveReminder(Reminder reminder, bool removeFromAppointment)
        {
            if (reminder == null)
                return;

            if (_activeRemindersInternal.Contains(reminder))
                _activeRemindersInternal.Remove(reminder);
            if (removeFromAppointment)
            {
                Appointment app = FindAppointmentInAppointmentWindow(reminder.ParentAppointment);
                if (app != null)
                    app.ReminderSet = false;
            }
        }

        #region ICoverPaneHostControl members

        ICoverPaneHost ICoverPaneHostControl.GetDefaultHost()
        {
            return _currView;
        }

        #endregion

        /// <summary>
        /// _paneUpdating guards against re-entry: a call made while the panes are being updated
        /// returns at once and skips the follow-up steps below.
        /// </summary>
        internal void UpdateCoverPanes()
        {
            if (_paneUpdating)
                return;
            _paneUpdating = true;
            // views
            foreach (var item in _views)
                item.UpdateCoverPanes();

            _paneUpdating = false;
            // Scrolling to the first visible time happens after the panes are rebuilt, so that it
            // works on the current layout.
            HonorFirstVisibleTime();

            // The pending focus request is cleared only after it has been carried out, so it waits
            // for a later update while no appointment is selected.
            if (_needFocusSelectedAppointment && SelectedAppointment != null)
            {
                FocusAppointment(SelectedAppointment, _needEditSelectedApp);
                _needFocusSelectedAppointment = false;
                _needEditSelectedApp = false;
            }
        }

        #region ** key processing

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, and keys it has already handled are not processed
            // again.
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            // Keys typed into a TextBox are left to the TextBox, so Enter, Delete, Home or D
            // change the text rather than the appointments.
            if (e.OriginalSource is TextBox)
                return;

            switch (e.Key)
            {
                // select next/prev appointment
                case Key.Tab:
                    // Shift reverses the direction. The key is marked handled only when an
                    // appointment was actually selected; otherwise Tab falls through to normal
                    // focus movement out of the control.
                    if (SelectAppointment(!KeyboardUtil.Shift))
                        e.Handled = true;
                    break;
                // edit appointment
                case Key.Enter:
                    // On an appointment element, that appointment is edited. On an empty time slot
                    // (a VisualInterval data context), nothing is edited. Anywhere else, the
                    // selected appointment is edited.
                    FrameworkElement origin;
                    if ((origin = e.OriginalSource as FrameworkElement) != null)
                    {
                        if (origin.DataContext is IntervalAppointment)
                        {
                            EditAppointmentDialog(((IntervalAppointment)origin.DataContext).Appointment);
                        }
                        else if (!(origin.DataContext is VisualInterval)
                            && SelectedAppointment != null)
                        {
                            EditAppointmentDialog(SelectedAppointment);
                        }
                    }
                    break;
                // start editing focused appointment
                case Key.F2:
                    // Starts in-place editing. It falls back to the selected appointment only when
                    // the source element has no DataContext at all.
                    var element = e.OriginalSource as FrameworkElement;
                    if (element != null)
                    {
                        if (element.DataContext is IntervalAppointment)
                        {
                            FocusAppointment(((IntervalAppointment)element.DataContext).Appointment, true);
                        }
                        else if (element.DataContext == null
                            && SelectedAppointment != null)
                        {
                            FocusAppointment(SelectedAppointment, true);
                        }
                    }
                    break;
                // delete
                case Key.Delete:
                    // e.Handled is not set here, unlike the paging keys.
                    DeleteAppointment();
                    break;
                // Cancels the current view's pending data object action, then redraws the panes to
                // drop any preview of it.
                case Key.Escape:
                    _currView.CancelDataObjectAction();
                    UpdateCoverPanes();
                    break;
                // Ctrl+D is a second delete shortcut; D without Ctrl is left alone.
                case Key.D:
                    if (KeyboardUtil.Ctrl)
                        DeleteAppointment();
                    break;
                // PageDown and PageUp move the visible range by a large step, take focus back to
                // the control and stop further handling of the key.
                case Key.PageDown:
                    IncrementStartTimeLarge();
                    Focus();
                    e.Handled = true;
                    break;
                case Key.PageUp:
                    DecrementStartTimeLarge();
                    Focus();
                    e.Handled = true;
                    break;
                case Key.Home:
                    // Jumps to today at midnight, since DateTime.Today has no time part.
                    SelectedDateTime = DateTime.Today;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Moves the selection to the next or previous appointment in the selected group and
        /// focuses it. Returns false when there is no appointment to move to, and never wraps
        /// around. A selected appointment outside the selected group is treated as no selection.
        /// </summary>
        internal bool SelectAppointment(bool next)
        {
            Appointment selApp = SelectedAppointment;
            if (selApp != null && SelectedGroupItem != null && !selApp.IsGroupMember(SelectedGroupItem.Owner, GroupBy))
                selApp = null;
            DateTime start = VisualStartTime;
            DateTime end = VisualEndTime;
            // Forward searches run from the selected appointment's Start (or the selected
            // interval's start, or VisualStartTime) up to VisualEndTime. Backward searches run
            // from VisualStartTime up to the selected End (or the selected interval's end).
            if (next)
            {
                start = (selApp != null)
                    ? selApp.Start
                    : (SelectedVisualInterval != null)
                        ? SelectedVisualInterval.StartTime
                        : start;
            }
            else
            {
                end = (selApp != null)
                    ? selApp.End
                    : (SelectedVisualInterval != null)
                        ? SelectedVisualInterval.EndTime
                        : end;
            }
            Appointment nextSel = null;
            // With no group selected, the first visible group item becomes the selected group
            // before searching.
            if (SelectedGroupItem == null)
                SelectedGroupItem = VisibleGroupItems[0];
            AppointmentList items = _appCollection.GetOccurrences(SelectedGroupItem.Owner, _groupBy, start, end, true);
            if (items.Count > 0)
            {
                int i;
                // For scales shorter than a day, only appointments whose Start lies inside the
                // search window are kept. An appointment that began before the window but overlaps
                // it is dropped, so Tab does not return to it.
                if (VisualIntervalScale.TotalHours < 24)
                {
                    // note: for day intervals we don't remove appointments ending at visible interval.end
                    for (i = items.Count - 1; i >= 0; i--)
                    {
                        Appointment app = items[i];
                        if (app.Start < start || app.Start > end)
                            items.RemoveAt(i);
                    }
                    if (items.Count == 0)
                        return false;
                }
                // sort by start time
                items.Sort(AppointmentComparison);
                // Example: sorted items A 9:00, B 10:00, C 11:00. With B selected, forward gives C
                // and backward gives A. With C selected, forward finds nothing and the method
                // returns false.
                if (selApp != null)
                {

                    // A single item can only be the current selection itself, so there is nothing
                    // to move to. A selected appointment that is not in the list also leaves
                    // nextSel null.
                    if (items.Count > 1)
                    {
                        if (next)
                        {
                            for (i = 0; i < items.Count; i++)
                            {
                                if (items[i] == selApp
                                    && i < items.Count - 1)
                                {
                                    nextSel = items[i + 1];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (i = items.Count - 1; i >= 0; i--)
                            {
                                if (items[i] == selApp
                                    && i > 0)
                                {
                                    nextSel = items[i - 1];
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With nothing selected, forward picks the earliest appointment and backward
                    // picks the latest.
                    nextSel = (next) ? items[0] : items[items.Count - 1];
                }
            }
            if (nextSel != null)
            {
                SelectedAppointment = nextSel;
                // Focuses the appointment without starting in-place editing.
                FocusAppointment(nextSel, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates to the current view, which owns the visual elements.
        /// </summary>
        internal void FocusAppointment(Appointment app, bool startEditing)
        {
            _currView.FocusAppointment(app, startEditing);
        }

        #endregion

        //
        // Support of custom panes
        //
        private void CollectElementsForAppointments(ICoverElementsPane pane,
            IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
        {
            // Builds, for each appointment, the list of the pane's host elements whose
            // VisualInterval contains it. An appointment spanning two day intervals ends up with
            // both elements. Panes that are not AppointmentsCoverPane add nothing.
            AppointmentsCoverPane ap =
                pane as AppointmentsCoverPane;
            if (ap != null)
            {
                List<FrameworkElement> controlElements = pane.HostElementsList;
                // The filter is read from an attached value on the pane element and limits which
                // appointments each interval reports.
                AppointmentFilterEnum filter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
                int cnt = controlElements.Count;
                for (int elemIndex = 0; elemIndex < cnt; elemIndex++)
                {
                    // Host elements whose DataContext is not a VisualInterval are skipped.
                    VisualInterval interval = controlElements[elemIndex].DataContext as VisualInterval;
                    if (interval != null)
                    {
                        // get application list and sort them using default comparer
                        List<Appointment> appList = new List<Appointment>();
                        interval.CollectAppointments(ap, filter, ref appList);
                        int appCount = appList.Count;
                        if (appCount > 0)
                        {
                            // Sorting decides the order in which new appointment entries are
                            // appended to objectElements within each interval.
                            appList.Sort(AppointmentComparison);
                            // process all appointments and place them in list
                            for (int appIndex = 0; appIndex < appCount; appIndex++)
                            {
                                Appointment app = appList[appIndex];
                                IList<FrameworkElement> fElements = null;
                                // find list for the appointment
                                int fCount = objectElements.Count;
                                for (int i = 0; i < fCount; i++)
                                {
                                    KeyValuePair<object, IList<FrameworkElement>> pair = objectElements[i];
                                    // Keys are compared by reference, so each appointment object
                                    // gets exactly one entry, found by this linear search.
                                    if (pair.Key == app)
                                    {
                                        fElements = objectElements[i].Value;
                                        break;
                                    }
                                }
                                if (fElements == null)
                                {
                                    // add new list for the appointment
                                    fElements = new List<FrameworkElement>();
                                    objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(app, fElements));
                                }
                                // add appointment element to the list
                                fElements.Add(controlElements[elemIndex]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts the handler back onto the dispatcher thread with its sender and event arguments.
        /// The call runs asynchronously and this method returns at once.
        /// </summary>
        private void BeginInvoke(Delegate method, object arg1, object arg2)
        {
            Dispatcher.BeginInvoke(method, new object[] { arg1, arg2 });
        }
        // ReminderFire
        private void Reminders_ReminderFire(object sender,
            ReminderEventArgs e)
        {
            // Reminder events can arrive on another thread. The handler then re-posts itself
            // through the dispatcher and returns; the posted call passes CheckAccess and does the
            // work. The same pattern is used by the other reminder handlers and the custom-action
            // handler.
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<ReminderEventArgs>(Reminders_ReminderFire),
                    sender, e);
                return;
            }
            // The control may have been disposed between the post and its execution.
            if (_isDisposed)
                return;
            Reminder reminder = e.Reminder;
            // The reminder is marked active and added to the active list only once, even if it
            // fires again.
            reminder.IsActive = true;
            if (!_activeRemindersInternal.Contains(reminder))
                _activeRemindersInternal.Add(reminder);

            ReminderActionEventArgs ee = new ReminderActionEventArgs(reminder);
            OnReminderFire(ee);
            // If a ReminderFire subscriber sets Handled, the built-in reminder display is skipped.
            if (!ee.Handled)
                ShowReminder(reminder);
        }
        private void Reminders_ReminderAdd(object sender,
            ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd),
                    sender, e);
                return;
            }
            Reminder reminder = e.Reminder;
            OnReminderAdded(new ReminderActionEventArgs(reminder));
        }
        private void Reminders_ReminderChange(object sender,
            ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<ReminderEventArgs>(Reminders_ReminderChange),
                    sender, e);
                return;
            }
            // A changed reminder leaves the active list, but the appointment keeps its ReminderSet
            // flag.
            ClearActiveReminder(e.Reminder, false);
            OnReminderChanged(new ReminderActionEventArgs(e.Reminder));
        }
        private void Reminders_ReminderSnooze(object sender,
            ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze),
                    sender, e);
                return;
            }

            Reminder reminder = e.Reminder;
            // A snoozed reminder is removed from the active list only if snoozing left it
            // inactive.
            if (!reminder.IsActive)
                ClearActiveReminder(reminder, false);
            OnReminderSnooze(new ReminderActionEventArgs(reminder));
        }
        private void Reminders_ReminderRemove(object sender,
            ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove),
                    sender, e);
                return;
            }
            // Removal also clears ReminderSet on the matching appointment in an open appointment
            // window.
            ClearActiveReminder(e.Reminder, true);
            OnReminderRemoved(new ReminderActionEventArgs(e.Reminder));
        }
        //
        // events of AppointmentStorage
        //
        private void Appointments_AppointmentRecurrenceStateChanged(object sender,
            AppointmentEventArgs e)
        {
            // The appointment is always taken out of the intervals, and it is added back only when
            // it is now non-recurring. Recalculation happens if either step changed anything.
            Appointment app = e.Appointment;

            bool recalcNeeded = RemoveAppointmentFromIntervals(app);
            // The Add call stands left of || so it runs even when the removal already asked for
            // recalculation.
            if (app.RecurrenceState == RecurrenceStateEnum.NotRecurring)
                recalcNeeded = AddAppointmentToIntervals(app)
                    || recalcNeeded;
            if (recalcNeeded)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            OnAppointmentRecurrenceStateChanged(new AppointmentActionEventArgs(app));
        }
        private void Appointments_AppointmentRemoved(object sender,
            AppointmentEventArgs e)
        {
            Appointment app = e.Appointment;
            // Open forms for the appointment are closed before its reminders and intervals are
            // cleaned up.
            CloseAppointmentForms(app);
            if (app.IsRecurring)
            {
                // Matching reminders are collected first because ClearActiveReminder removes items
                // from _activeRemindersInternal, which would shift the indexes of a loop running
                // over it directly.
                List<Reminder> reminders = new List<Reminder>();
                for (int i = 0; i < _activeRemindersInternal.Count; i++)
                {
                    if (_activeRemindersInternal[i].ParentAppointment.ParentRecurrence == app)
                        reminders.Add(_activeRemindersInternal[i]);
                }
                for (int i = 0; i < reminders.Count; i++)
                    ClearActiveReminder(reminders[i], true);
            }
            else // non-recurring appointment
                ClearActiveReminder(app.Reminder, true);
            // After a removal, the visible-appointment state and the panes are refreshed without
            // checking whether any interval changed.
            RemoveAppointmentFromIntervals(app);
            UpdateHasVisibleAppointments();
            CoverPanesDirty(true);

            OnAppointmentDeleted(new AppointmentActionEventArgs(app));
        }
        private void Appointments_AppointmentChanged(object sender,
            AppointmentEventArgs e)
        {
            // While _skipAppChangedEvent is set, the change is ignored entirely and
            // AppointmentChanged is not raised.
            if (_skipAppChangedEvent)
                return;
            bool recalcNeeded = false;
            // recurring appointment changed: remove whole series from intervals
            // and re-add occurrences in Start..End range
            Appointment app = e.Appointment.ParentRecurrence ?? e.Appointment;
            if (app.IsRecurring)
            {
                DateTime visibleStart = VisualStartTime;
                DateTime visibleEnd = VisualEndTime;

                recalcNeeded = RemoveAppointmentFromIntervals(app);

                // re-add occurrences
                AppointmentList occs = _appCollection.GetOccurrences(app,
                    visibleStart, visibleEnd);
                for (int cnt = occs.Count, i1 = 0; i1 < cnt; i1++)
                    recalcNeeded = AddAppointmentToIntervals(occs[i1])
                        || recalcNeeded;
            }
            else
            {
                // A non-recurring appointment is refreshed in place rather than removed and added
                // again.
                recalcNeeded = RefreshAppointmentInIntervals(app);
            }
            if (recalcNeeded)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            // The event carries the master appointment, not the occurrence that reported the
            // change.
            OnAppointmentChanged(new AppointmentActionEventArgs(app));
        }
        private void Appointments_AppointmentAdded(object sender,
            AppointmentEventArgs e)
        {
            DateTime visibleStart = VisualStartTime;
            DateTime visibleEnd = VisualEndTime;

            // add occurrences (or non recurring appointment) in Start..End range
            bool recalcNeeded = false;
            AppointmentList occs = _appCollection.GetOccurrences(e.Appointment,
                visibleStart, visibleEnd);
            int cnt = occs.Count;
            for (int i = 0; i < cnt; i++)
                recalcNeeded = AddAppointmentToIntervals(occs[i])
                    || recalcNeeded;

            // The panes are redrawn only when at least one interval accepted an occurrence.
            if (recalcNeeded)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }

            OnAppointmentAdded(new AppointmentActionEventArgs(e.Appointment));
        }
        private void Appointments_AppointmentCustomAction(object sender,
            CancelAppointmentEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(
                    new EventHandler<CancelAppointmentEventArgs>(Appointments_AppointmentCustomAction),
                    sender, e);
                return;
            }
            AppointmentActionEventArgs ee = new AppointmentActionEventArgs(e.Appointment);
            OnAppointmentCustomAction(ee);
        }
        /// <summary>
        /// Chooses the dialog by parameter type. A DateTimeInterval gives its Start and End, a
        /// VisualInterval is passed through, and anything else, including null, opens the default
        /// dialog.
        /// </summary>
        void NewAppointmentCommand(object parameter)
        {
            DateTimeInterval timeInter = parameter as DateTimeInterval;
            if (timeInter != null)
            {
                NewAppointmentDialog(timeInter.Start, timeInter.End);
                return;
            }
            var interval = parameter as VisualInterval;
            if (interval != null)
            {
                NewAppointmentDialog(interval);
                return;
            }
            NewAppointmentDialog();
        }
        internal event EventHandler TemplateChanged;
        internal event EventHandler SelectedDateTimeIntervalChanged;

        /// <summary>
        /// Removes each nested setter from the nearest Panel ancestor that VTreeHelper finds.
        /// Setters without such an ancestor are left alone. Called before the base template is
        /// applied.
        /// </summary>
        private void CleanUpSetters()
        {
            foreach (var setter in _nestedSetters)
            {
                Panel panel = VTreeHelper.GetParentOfType(setter, typeof(Panel)) as Panel;
                if (panel != null)
                {
                    panel.Children.Remove(setter);
                }
            }
        }

        public override void OnApplyTemplate()
        {
            OnTimeFormatChanged();
            // A template that was the default, or has no local value, is cleared so the value
            // supplied by the style can apply. Values set locally by the user are kept.
            if (_defaultIntervalAppointmentTemplate || ReadLocalValue(IntervalAppointmentTemplateProperty) == DependencyProperty.UnsetValue)
            {
                ClearValue(IntervalAppointmentTemplateProperty);
            }
            if (_defaultGroupHeaderTemplate || ReadLocalValue(GroupHeaderTemplateProperty) == DependencyProperty.UnsetValue)
            {
                ClearValue(GroupHeaderTemplateProperty);
            }

            CleanUpSetters();
            base.OnApplyTemplate();

            // If neither a local value nor the style supplied a template, the built-in resource
            // template is used.
            if (IntervalAppointmentTemplate == null)
            {
                IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;
            }
            if (GroupHeaderTemplate == null)
            {
                GroupHeaderTemplate = schedulerResources.GroupHeaderTemplate;
            }

            // Scrolling is set up again on every template application, since a new template brings
            // new scroll parts.
            InitializeScrolling();
           
            // Runs once: the flag is set before the storages finish initialization, so a later
            // template change skips this block.
            if (!IsLoaded)
            {
                _isLoaded = true;

                ((ISupportInitialize)DataStorage.AppointmentStorage).EndInit();
                ((ISupportInitialize)DataStorage.CategoryStorage).EndInit();
                ((ISupportInitialize)DataStorage.ContactStorage).EndInit();
                ((ISupportInitialize)DataStorage.OwnerStorage).EndInit();
                ((ISupportInitialize)DataStorage.LabelStorage).EndInit();
                ((ISupportInitialize)DataStorage.ResourceStorage).EndInit();
                ((ISupportInitialize)DataStorage.StatusStorage).EndInit();

                OnStyleChanged();
                // The style is applied before the first full rebuild of the intervals, which runs
                // with the storages' data already loaded.
                RebuildVisualIntervals(true);
            }
            // Each template application asks the next UpdateCoverPanes to scroll to the first
            // visible time again.
            _needHonorFirstVisibleTime = true;

            if (TemplateChanged != null)
            {
                // Raised with null arguments after every template application.
                TemplateChanged(this, null);
            }
        }

        private void MisaViar_LayoutUpdated(object sender, EventArgs e)
        {
            // The calendar culture is invalidated on every layout pass.
            this.CalendarHelper.InvalidateCulture(this);

            if (_coverPanesNeedRedraw && !IsLayoutSuspended)
            {
                // The flag is cleared before redrawing, so a redraw requested during
                // UpdateCoverPanes is kept for a later pass.
                _coverPanesNeedRedraw = false;
                UpdateCoverPanes();
            }
        }
        /// <summary>
        /// Applies only to views with a scale shorter than a day and to the TimeLine style, and
        /// only when some dates are visible. TimeLine counts from the selected date; day views
        /// count from the first visible date.
        /// </summary>
        private void HonorFirstVisibleTime()
        {
            if (_needHonorFirstVisibleTime && _visibleDates.Count > 0)
            {
                if (VisualIntervalScale.TotalDays < 1
                    || Style == TimeLineStyle) // Day view OR TimeLine view
                {
                    DateTime firstDate = Style == TimeLineStyle
                        ? SelectedDateTime.Date
                        : _visibleDates[0];
                    // Example: first visible day at midnight with FirstVisibleTime 8:00 gives 8:00
                    // of that day. The view scrolls only when this is later than VisualStartTime.
                    DateTime first = firstDate.Add(Settings.FirstVisibleTime);
                    if (first > VisualStartTime)
                        BringTimeIntoView(first, true);
                    if (Settings.AutoScrollToFirstAppointment)
                    {
                        // Covers all visible days up to midnight after the last one, sorted with
                        // the default comparison. The first appointment that is not an all-day
                        // event is brought into view; all-day events are skipped.
                        AppointmentList items = _appCollection.GetOccurrences(
                            _visibleDates[0],
                            _visibleDates[_visibleDates.Count - 1].AddDays(1));
                        items.Sort();
                        for (int i = 0, cnt = items.Count; i < cnt; i++)
                        {
                            if (!items[i].AllDayEvent)
                            {
                                BringTimeIntoView(items[i].Start, false);
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Static dependency property callback that forwards to the instance method.
        /// </summary>
        private static void OnVisualStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnVisualStartTimeChanged(e);
        }
        private void OnVisualStartTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            // When coercion changes the value, it is written back and the method returns. That
            // write runs this callback again, where the value now passes unchanged.
            object startTime = CoerceVisualStartTime(VisualStartTime);
            if ((DateTime)startTime != VisualStartTime)
            {
                SetValue(VisualStartTimeProperty, startTime);
                return;
            }
            DateTime visStart = VisualStartTime;
            // Example: start Monday 00:00 with a 7-day span gives an end of the following Monday
            // 00:00.
            SetValue(VisualEndTimeProperty, visStart + VisualTimeSpan);
          
            // _selStartDateInitiator stops the two properties from updating each other in a loop.
            // If the selected date started the change, it is not coerced back. The marker is reset
            // in finally, even when coercion throws.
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

            // The intervals are fully rebuilt for the new range.
            RebuildVisualIntervals(true);
        }
        private void _visibleDates_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Changes the rebuild makes to the visible dates itself are ignored.
            if (_rebuildingIntervals)
            {
                return;
            }
            // The change is recorded. An immediate rebuild happens only after the initial update
            // phase is over.
            _visibleDatesChanged = true;
            if (!_isUpdating)
                RebuildVisualIntervals(false);

            _needHonorFirstVisibleTime = true;
        }
        /// <summary>
        /// Decides the visible start. An unset value (MinValue), or a change started by the
        /// selected date, derives the start from SelectedDateTime; any other value is used as
        /// given. The result is then kept inside the Start..End range.
        /// </summary>
        private object CoerceVisualStartTime(object baseValue)
        {
            object visStart = GetValue(VisualStartTimeProperty),
                minDate = DateTime.MinValue;
            TimeSpan span = VisualTimeSpan;
            object newValue = DateTime.Today;
            if (baseValue.Equals(minDate)
                || _selStartDateInitiator == SelectedDateTimeProperty)
            {
                bool needUpdate = false;
                DateTime selDate = SelectedDateTime;
                if (_selStartDateInitiator != SelectedDateTimeProperty || visStart.Equals(minDate))
                {
                    // selDateProperty was not the initiator
                    needUpdate = true;
                }
                else
                {
                    DateTime visDate = (DateTime)visStart;
                    // The current start is kept when the selected date is still inside [start,
                    // start + span). Example: a one-day span starting Monday 00:00 with a
                    // selection of Monday 15:00 stays put, while Tuesday 09:00 moves the start to
                    // Tuesday 00:00 through GetFirstDate.
                    needUpdate = (selDate < visDate || selDate >= visDate + span);
                    if (!needUpdate)
                        newValue = visDate;
                }
                if (needUpdate)
                    newValue = GetFirstDate(span, selDate);
            }
            else if (!baseValue.Equals(minDate))
                newValue = baseValue;
            else
                newValue = visStart;
            if (!newValue.Equals(minDate))
            {
                DateTime minMaxDate = (DateTime)newValue;
                bool checkWeekStart = false;

                // If the range would run past CalendarHelper.Info.LastTime, it is pulled back so
                // it ends at End. For a span under 7 days the start is End plus one day minus the
                // span; a one-day span starts at End itself.
                if (minMaxDate.Add(span) > CalendarHelper.Info.LastTime)
                {
                    if (span.TotalDays >= 7)
                    {
                        DateTime firstLast = DateTimeUtils.GetFirstWeekDate(End, CalendarHelper.WeekStart);
                        // if GetFirstWeekDate returns the same date (End) or in the past, adjust next value: take the next week
                        if (firstLast < End.AddDays(1))
                            firstLast = End + TimeSpan.FromDays(7);
                        // Example: a 7-day span, where GetFirstWeekDate gives a date not after
                        // End. firstLast becomes End plus 7 days, so the start is End, and the
                        // week check below moves it to the start of the week containing End.
                        minMaxDate = firstLast.Subtract(span);
                    }
                    else
                        minMaxDate = End.AddDays(1).Subtract(span);
                    checkWeekStart = true;
                }
                // The lower bound is checked last, so Start wins when the span is wider than the
                // Start..End range.
                if (minMaxDate < Start)
                {
                    minMaxDate = Start;
                    checkWeekStart = true;
                }

                // Only a start that was clamped, with a span of a week or more, is moved to the
                // first day of its week.
                if (checkWeekStart && span.TotalDays >= 7)
                    return DateTimeUtils.GetFirstWeekDate(
                        minMaxDate,
                        CalendarHelper.WeekStart);

                return minMaxDate;
            }
            return newValue;
        }

        /// <summary>
        /// Month style with a span of at least 35 days starts from the first of the date's month
        /// and then moves back to that week's start, which can fall in the previous month. Any
        /// other span of 7 days or more starts at the week start of the date. Shorter spans start
        /// at the date's midnight.
        /// </summary>
        private DateTime GetFirstDate(TimeSpan span, DateTime date)
        {
            DateTime result = date.Date;
            if (Style == MonthStyle && span.TotalDays >= 35)
            {
                result = new DateTime(date.Year, date.Month, 1);
                result = DateTimeUtils.GetFirstWeekDate(result, CalendarHelper.WeekStart);
            }
            else
                if (span.TotalDays >= 7)
                    result = DateTimeUtils.GetFirstWeekDate(date, CalendarHelper.WeekStart);
            return result;
        }
    }
}
