/*
 * Connects the scheduler control to its appointment and reminder storage, and handles keyboard
 * input and navigation between appointments. Reminder callbacks and the custom-action callback
 * re-post themselves to the UI dispatcher when needed. They then update the active-reminder list
 * and scheduling state, and raise the matching public event. Appointment callbacks remove, re-add
 * or refresh an appointment in the visual intervals. Recurring series are expanded into
 * occurrences over the widest date range that any view shows, and cover panes are marked dirty
 * only when some step changed something (removal always refreshes). CollectElementsForAppointments
 * builds the appointment-to-element map that appointment cover panes use to lay appointments over
 * interval elements. Public events are raised through overridable On* methods, and OnKeyDown
 * together with SelectAppointment drives editing, deletion, scrolling and Tab navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using C1.MisaVia;
using C1.MisaVia.Recurrence;
using C1.Util.Localization;
using C1.Xaml.Calendar;
using Windows.Devices.Input;
using Windows.UI.Input;
using Windows.Storage.Streams;
using Windows.Graphics.Imaging;
using Windows.UI.Popups;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// MisaViar control.
    /// </summary>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region Appointment binding to intervals
        /// <summary>
        /// Only an AppointmentsCoverPane is processed; any other pane leaves objectElements
        /// unchanged. Host elements are walked in order. For each one whose DataContext is a
        /// VisualInterval, the interval's appointments that pass the pane's filter are collected
        /// and sorted, and the element is appended to each appointment's entry. Example: an
        /// appointment found in intervals at host positions 2, 5 and 6 ends with one entry listing
        /// those three elements in that order.
        /// </summary>
        private void CollectElementsForAppointments(ICoverElementsPane pane,
            IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
        {
            AppointmentsCoverPane appPane = pane as AppointmentsCoverPane;
            if (appPane != null)
            {
                List<FrameworkElement> elements = pane.HostElementsList;
                AppointmentFilterEnum appsFilter = AppointmentsCoverPane.GetAppointmentFilter(appPane);
                int elementsCount = elements.Count;
                for (int i = 0; i < elementsCount; i++)
                {
                    if (elements[i].DataContext is VisualInterval interval)
                    {
                        // A fresh list per interval, filled by CollectAppointments through the ref
                        // parameter.
                        List<Appointment> appsList = new List<Appointment>();
                        interval.CollectAppointments(appPane, appsFilter, ref appsList);
                        int count = appsList.Count;
                        if (count > 0)
                        {
                            // New entries are appended to objectElements in this sorted order, so
                            // the first interval holding an appointment fixes where its entry sits
                            // in the list.
                            appsList.Sort(AppointmentComparison);
                            for (int j = 0; j < count; j++)
                            {
                                Appointment app = appsList[j];
                                IList<FrameworkElement> appElements = null;
                                // Entries are matched by reference, because Key is typed object
                                // and == on object compares references. The scan is linear in the
                                // number of entries already collected.
                                int dictSize = objectElements.Count;
                                for (int k = 0; k < dictSize; k++)
                                {
                                    if (objectElements[k].Key == app)
                                    {
                                        appElements = objectElements[k].Value;
                                        break;
                                    }
                                }
                                // The first time an appointment is met, it gets a new entry with
                                // an empty element list; later intervals reuse that entry.
                                if (appElements == null)
                                {
                                    appElements = new List<FrameworkElement>();
                                    objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(app, appElements));
                                }
                                appElements.Add(elements[i]);
                            }
                        }
                    }
                }
            }
        }
        #endregion Appointment binding to intervals

        #region Data Storage events bindings
        /// <summary>
        /// Storage can raise this off the UI thread. In that case the handler queues itself at low
        /// priority and returns at once, without awaiting, so everything below runs on the
        /// dispatcher thread.
        /// </summary>
        private void Reminders_ReminderFire(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Reminders_ReminderFire(sender, e));
                return;
            }
            // A call queued before disposal can still arrive afterwards; it is dropped here.
            if (_isDisposed)
                return;
            Reminder reminder = e.Reminder;
            // The Contains check keeps a reminder that fires repeatedly from being listed twice
            // among the active reminders.
            reminder.IsActive = true;
            if (!_activeRemindersInternal.Contains(reminder))
                _activeRemindersInternal.Add(reminder);
            ReminderActionEventArgs args = new ReminderActionEventArgs(reminder);
            OnReminderFire(args);
            // A ReminderFire subscriber that sets Handled suppresses ShowReminder. The reminder
            // stays active and listed either way.
            if (args.Handled)
                return;
            ShowReminder(reminder);
        }


        /// <summary>
        /// Same dispatcher hop as the fire handler. The reminder is scheduled before ReminderAdded
        /// is raised, so subscribers see it already scheduled.
        /// </summary>
        private void Reminders_ReminderAdd(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Reminders_ReminderAdd(sender, e));
                return;
            }
            Reminder reminder = e.Reminder;
            ScheduleReminder(reminder);
            OnReminderAdded(new ReminderActionEventArgs(reminder));
        }

        private void Reminders_ReminderChange(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Reminders_ReminderChange(sender, e));
                return;
            }
            // A changed reminder leaves the active list but keeps its appointment's ReminderSet
            // flag, since false is passed. Its scheduling is then updated to the new values.
            ClearActiveReminder(e.Reminder, false);
            ChangeScheduledReminder(e.Reminder);
            OnReminderChanged(new ReminderActionEventArgs(e.Reminder));
        }

        private void Reminders_ReminderSnooze(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Reminders_ReminderSnooze(sender, e));
                return;
            }
            Reminder reminder = e.Reminder;
            // An active snoozed reminder stays in the active list; only an inactive one is removed
            // from it. Its scheduled entry is removed in both cases.
            if (!reminder.IsActive)
                ClearActiveReminder(reminder, false);
            RemoveScheduledReminder(reminder);
            OnReminderSnooze(new ReminderActionEventArgs(reminder));
        }

        private void Reminders_ReminderRemove(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Reminders_ReminderRemove(sender, e));
                return;
            }
            // Passing true also clears ReminderSet on the parent appointment, when
            // FindAppointmentInAppointmentWindow finds it.
            ClearActiveReminder(e.Reminder, true);
            RemoveScheduledReminder(e.Reminder);
            OnReminderRemoved(new ReminderActionEventArgs(e.Reminder));
        }

        /// <summary>
        /// Runs on the calling thread, without a dispatcher check.
        /// </summary>
        private void Appointments_AppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
        {
            Appointment app = e.Appointment;
            // The appointment is always taken out of the intervals first. Only when its state
            // became NotRecurring is it put back directly as a single appointment.
            bool updated = RemoveAppointmentFromIntervals(app);
            if (app.RecurrenceState == RecurrenceStateEnum.NotRecurring)
                updated = AddAppointmentToIntervals(app) || updated;
            if (updated)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            OnAppointmentRecurrenceStateChanged(new AppointmentActionEventArgs(app));
        }

        /// <summary>
        /// Runs on the calling thread, without a dispatcher check.
        /// </summary>
        private void Appointments_AppointmentRemoved(object sender, AppointmentEventArgs e)
        {
            Appointment app = e.Appointment;
            // For a recurring master, every active reminder whose appointment's ParentRecurrence
            // is this master is cleared. Matches are first copied to rems because
            // ClearActiveReminder removes items from _activeRemindersInternal, which would shift
            // indices during the scan.
            if (app.IsRecurring)
            {
                List<Reminder> rems = new List<Reminder>();
                for (int i = 0; i < _activeRemindersInternal.Count; ++i)
                {
                    Reminder rem = _activeRemindersInternal[i];
                    if (rem.ParentAppointment.ParentRecurrence == app)
                        rems.Add(rem);
                }
                for (int i = 0; i < rems.Count; ++i)
                    ClearActiveReminder(rems[i], true);
            }
            else
                ClearActiveReminder(app.Reminder, true);

            // Unlike the add and change handlers, the result of the removal is ignored and the
            // visible-appointment state and cover panes are refreshed every time.
            RemoveAppointmentFromIntervals(app);
            UpdateHasVisibleAppointments();
            CoverPanesDirty(true);

            OnAppointmentDeleted(new AppointmentActionEventArgs(app));
        }

        private void Appointments_AppointmentChanged(object sender, AppointmentEventArgs e)
        {
            // While _skipAppChangedEvent is set, the change is ignored entirely, including the
            // public AppointmentChanged event.
            if (_skipAppChangedEvent)
                return;

            bool updated = false;
            // A change to an occurrence is handled as a change to its recurring master. The whole
            // series is rebuilt, and AppointmentChanged reports the master rather than the
            // occurrence.
            Appointment app = e.Appointment.ParentRecurrence ?? e.Appointment;
            if (app.IsRecurring)
            {
                // The window starts as VisualStartTime to VisualEndTime and is widened to cover
                // every view's visible dates. Example: if a view shows day 1 through day 7 and the
                // visual range ends before day 7, minDate can drop to day 1 and maxDate becomes
                // day 8, so day 7 is covered in full. A view with no visible dates leaves the
                // window unchanged.
                DateTime minDate = VisualStartTime, maxDate = VisualEndTime;
                foreach (MisaViarViewModel graph in _views)
                {
                    DateList visDates = graph.VisibleDates;
                    if (visDates.Count > 0)
                    {
                        if (visDates[0] < minDate)
                            minDate = visDates[0];
                        if (visDates[visDates.Count - 1] >= maxDate)
                            maxDate = visDates[visDates.Count - 1].AddDays(1);
                    }
                }
                // Old occurrences are removed before the series is expanded again over the window,
                // so occurrences that moved or vanished do not linger in the intervals.
                updated = RemoveAppointmentFromIntervals(app);
                AppointmentList apps = _appCollection.GetOccurrences(app, minDate, maxDate);
                int appsCount = apps.Count;
                for (int i = 0; i < appsCount; ++i)
                    updated = AddAppointmentToIntervals(apps[i]) || updated;
            }
            else
                updated = RefreshAppointmentInIntervals(app);
            if (updated)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            OnAppointmentChanged(new AppointmentActionEventArgs(app));
        }

        private void Appointments_AppointmentAdded(object sender, AppointmentEventArgs e)
        {
            // Uses the same widened window as the change handler, built from VisualStartTime,
            // VisualEndTime and every view's visible dates.
            DateTime minDate = VisualStartTime, maxDate = VisualEndTime;
            foreach (MisaViarViewModel graph in _views)
            {
                DateList visDates = graph.VisibleDates;
                if (visDates.Count > 0)
                {
                    if (visDates[0] < minDate)
                        minDate = visDates[0];
                    if (visDates[visDates.Count - 1] >= maxDate)
                        maxDate = visDates[visDates.Count - 1].AddDays(1);
                }
            }
            // Each appointment returned for the window is added to the intervals. Panes are
            // refreshed only if at least one add reported a change.
            AppointmentList apps = _appCollection.GetOccurrences(e.Appointment, minDate, maxDate);
            int appsCount = apps.Count;
            bool updated = false;
            for (int i = 0; i < appsCount; ++i)
                updated = AddAppointmentToIntervals(apps[i]) || updated;
            if (updated)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            // Subscribers receive the appointment passed in by storage, not the occurrences that
            // were placed.
            OnAppointmentAdded(new AppointmentActionEventArgs(e.Appointment));
        }

        /// <summary>
        /// Runs on the dispatcher thread via the same re-posting as the reminder handlers.
        /// </summary>
        private void Appointments_AppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.RunAsync(CoreDispatcherPriority.Low, () => Appointments_AppointmentCustomAction(sender, e));
                return;
            }
            // Only the appointment is wrapped in new args; nothing subscribers do with args is
            // copied back to e.
            AppointmentActionEventArgs args = new AppointmentActionEventArgs(e.Appointment);
            OnAppointmentCustomAction(args);
        }

        #endregion Data Storage events bindings

        /// <summary>
        /// Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.
        /// </summary>
        [C1Description("MisaViar.DataSourceItemSynchronized", "Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.")]
        [C1Category("Data")]
        public event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;
        /// <summary>
        /// Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.
        /// </summary>
        /// <param name="e">The <see cref="ItemSynchronizedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
        {
            // Each On* raiser below follows this pattern. An override that does not call the base
            // method keeps subscribers from being notified.
            if (DataSourceItemSynchronized != null)
            {
                DataSourceItemSynchronized(this, e);
            }
        }

        /// <summary>
        /// Relays the storage notice through the overridable raiser, with this control as sender
        /// instead of the storage.
        /// </summary>
        private void DataSourceItemSynchronized_EH(object sender, ItemSynchronizedEventArgs e)
        {
            OnDataSourceItemSynchronized(e);
        }

        /// <summary>
        /// Gets the currently selected group item.
        /// </summary>
        public SchedulerGroupItem SelectedGroupItem
        {
            // The setter is internal. SelectAppointment assigns the first visible group here when
            // none is selected.
            get { return (SchedulerGroupItem)GetValue(SelectedGroupItemProperty); }
            internal set { SetValue(SelectedGroupItemProperty, value); }
        }

        #region Actions

        /// <summary>
        /// Fired before the range of visible days or the view type is changed.
        /// </summary>
        [C1Description("MisaViar.BeforeViewChange", "Fired before the range of visible days or the view type is changed.")]
        [C1Category("UI")]
        public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;

        /// <summary>
        /// Raises the BeforeViewChange event.
        /// </summary>
        /// <param name="e">EventArgs.</param>
        protected virtual void OnBeforeViewChange(BeforeViewChangeEventArgs e)
        {
            if (BeforeViewChange != null)
            {
                BeforeViewChange(this, e);
            }
        }

        /// <summary>
        /// Fired after the control style has been changed.
        /// </summary>
        [C1Description("MisaViar.StyleChanged", "Fired after the control style has been changed.")]
        [C1Category("UI")]
        public event EventHandler<RoutedEventArgs> StyleChanged;

        /// <summary>
        /// Raises the StyleChanged event.
        /// </summary>
        protected virtual void OnStyleChanged()
        {
            // The view type is updated before StyleChanged is raised, so subscribers already see
            // the view that matches the new style.
            UpdateViewType();

            RoutedEventArgs e = new RoutedEventArgs();
            if (StyleChanged != null)
            {
                StyleChanged(this, e);
            }
        }

        /// <summary>
        /// Fired before Appointment is resized by end-user.
        /// </summary>
        [C1Description("MisaViar.BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentResize;

        /// <summary>
        /// Fired before Appointment is resized by end-user.
        /// </summary>
        protected internal virtual void OnBeforeAppointmentResize(AppointmentActionEventArgs e)
        {
            // Being protected internal, it can be raised by other classes in the assembly during
            // user interaction, as well as by subclasses.
            if (BeforeAppointmentResize != null)
            {
                BeforeAppointmentResize(this, e);
            }
        }

    
        /// <summary>
        /// Fired before Appointment is dropped.
        /// </summary>
        [C1Description("MisaViar.BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentDrop;

        /// <summary>
        /// Fired before Appointment is dropped.
        /// </summary>
        protected internal virtual void OnBeforeAppointmentDrop(AppointmentActionEventArgs e)
        {
            // Also protected internal, so drop handling inside the assembly can raise it.
            if (BeforeAppointmentDrop != null)
            {
                BeforeAppointmentDrop(this, e);
            }
        }

        /// <summary>
        /// Fired before Appointment is saved by end-user.
        /// </summary>
        [C1Description("MisaViar.BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentSave;

        /// <summary>
        /// Raises the BeforeAppointmentSave event.
        /// </summary>
        protected virtual void OnBeforeAppointmentSave(AppointmentActionEventArgs e)
        {
            if (BeforeAppointmentSave != null)
            {
                BeforeAppointmentSave(this, e);
            }
        }

        /// <summary>
        /// Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.
        /// </summary>
        [C1Description("MisaViar.UserEditingAppointment", "Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserEditingAppointment;

        /// <summary>
        /// Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.
        /// </summary>
        /// <param name="e">Provides data for the Scheduler's UserEditingAppointment event.</param>
        protected virtual void OnUserEditingAppointment(AppointmentActionEventArgs e)
        {
            if (UserEditingAppointment != null)
            {
                UserEditingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs when user closes Edit Appointment dialog without saving.
        /// </summary>
        [C1Description("MisaViar.UserClosingAppointment", "Occurs when user closes Edit Appointment dialog without saving.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserClosingAppointment;

        /// <summary>
        /// Occurs when user closes Edit Appointment dialog without saving.
        /// </summary>
        protected virtual void OnUserClosingAppointment(AppointmentActionEventArgs e)
        {
            if (UserClosingAppointment != null)
            {
                UserClosingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.
        /// </summary>
        [C1Description("MisaViar.UserAddingAppointment", "Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.")]
        [C1Category("Appointment")]
        public event EventHandler<AddingAppointmentEventArgs> UserAddingAppointment;

        /// <summary>
        /// Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.
        /// </summary>
        /// <param name="e">Provides data for the Scheduler's UserAddingAppointment event.</param>
        protected virtual void OnUserAddingAppointment(AddingAppointmentEventArgs e)
        {
            if (UserAddingAppointment != null)
            {
                UserAddingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs before the deleting an appointment by user.
        /// </summary>
        [C1Description("MisaViar.UserDeletingAppointment", "Occurs before the deleting an appointment by user.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserDeletingAppointment;

        /// <summary>
        /// Occurs when user is deleting an appointment.
        /// </summary>
        protected virtual void OnUserDeletingAppointment(AppointmentActionEventArgs e)
        {
            if (UserDeletingAppointment != null)
            {
                UserDeletingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs when appointment is added.
        /// </summary>
        [C1Description("MisaViar.AppointmentAdded", "Occurs when appointment is added.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentAdded;

        /// <summary>
        /// Occurs when appointment is added.
        /// </summary>
        protected virtual void OnAppointmentAdded(AppointmentActionEventArgs e)
        {
            // Raised by Appointments_AppointmentAdded after the new appointment's occurrences are
            // placed in the intervals.
            if (AppointmentAdded != null)
            {
                AppointmentAdded(this, e);
            }
        }

        /// <summary>
        /// Occurs when appointment is deleted.
        /// </summary>
        [C1Description("MisaViar.AppointmentDeleted", "Occurs when appointment is deleted.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentDeleted;

        /// <summary>
        /// Occurs when appointment is deleted.
        /// </summary>
        protected virtual void OnAppointmentDeleted(AppointmentActionEventArgs e)
        {
            // Raised by Appointments_AppointmentRemoved after reminders are cleared and the
            // intervals updated.
            if (AppointmentDeleted != null)
            {
                AppointmentDeleted(this, e);
            }
        }

        /// <summary>
        /// Occurs when appointment is changed.
        /// </summary>
        [C1Description("MisaViar.AppointmentChanged", "Occurs when appointment is changed.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentChanged;

        /// <summary>
        /// Occurs when appointment is changed.
        /// </summary>
        protected virtual void OnAppointmentChanged(AppointmentActionEventArgs e)
        {
            // Raised by Appointments_AppointmentChanged, with the recurring master when an
            // occurrence changed, unless _skipAppChangedEvent is set.
            if (AppointmentChanged != null)
            {
                AppointmentChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when Appointment.RecurrenceState is changed.
        /// </summary>
        [C1Description("MisaViar.AppointmentRecurrenceStateChanged", "Occurs when Appointment.RecurrenceState is changed.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentRecurrenceStateChanged;

        /// <summary>
        /// Occurs when Appointment.RecurrenceState is changed.
        /// </summary>
        protected virtual void OnAppointmentRecurrenceStateChanged(AppointmentActionEventArgs e)
        {
            // Raised by Appointments_AppointmentRecurrenceStateChanged after the intervals reflect
            // the new state.
            if (AppointmentRecurrenceStateChanged != null)
            {
                AppointmentRecurrenceStateChanged(this, e);
            }
        }

        /// <summary>
        /// Fired when a custom action of an Appointment executes.
        /// </summary>
        [C1Description("MisaViar.AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentCustomAction;

        /// <summary>
        /// Raises the AppointmentCustomAction event.
        /// </summary>
        protected virtual void OnAppointmentCustomAction(AppointmentActionEventArgs e)
        {
            // Raised on the dispatcher thread by Appointments_AppointmentCustomAction.
            if (AppointmentCustomAction != null)
            {
                AppointmentCustomAction(this, e);
            }
        }

        /// <summary>
        /// Fired before the Reminder is executed.
        /// </summary>
        [C1Description("MisaViar.ReminderFire", "Fired before the Reminder is executed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderFire;

        /// <summary>
        /// Occurs when Reminder start time is now.
        /// </summary>
        protected virtual void OnReminderFire(ReminderActionEventArgs e)
        {
            // Subscribers can set Handled on the args to stop Reminders_ReminderFire from calling
            // ShowReminder.
            if (ReminderFire != null)
            {
                ReminderFire(this, e);
            }
        }

        /// <summary>
        /// Fired after Reminder is added.
        /// </summary>
        [C1Description("MisaViar.ReminderAdded", "Fired after Reminder is added.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderAdded;

        /// <summary>
        /// Occurs when Reminder is added.
        /// </summary>
        protected virtual void OnReminderAdded(ReminderActionEventArgs e)
        {
            // Raised after the reminder has been scheduled.
            if (ReminderAdded != null)
            {
                ReminderAdded(this, e);
            }
        }

        /// <summary>
        /// Fired after Reminder is changed.
        /// </summary>
        [C1Description("MisaViar.ReminderChanged", "Fired after Reminder is changed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderChanged;

        /// <summary>
        /// Occurs when Reminder is changed.
        /// </summary>
        protected virtual void OnReminderChanged(ReminderActionEventArgs e)
        {
            // Raised after the reminder has left the active list and been rescheduled.
            if (ReminderChanged != null)
            {
                ReminderChanged(this, e);
            }
        }

        /// <summary>
        /// Fired when Reminder is snoozed.
        /// </summary>
        [C1Description("MisaViar.ReminderSnooze", "Fired when Reminder is snoozed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderSnooze;

        /// <summary>
        /// Raises the ReminderSnooze event.
        /// </summary>
        protected virtual void OnReminderSnooze(ReminderActionEventArgs e)
        {
            // Raised after the reminder's scheduled entry has been removed.
            if (ReminderSnooze != null)
            {
                ReminderSnooze(this, e);
            }
        }

        /// <summary>
        /// Fired when Reminder is removed.
        /// </summary>
        [C1Description("MisaViar.ReminderRemoved", "Fired when Reminder is removed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderRemoved;

        /// <summary>
        /// Raises the ReminderRemoved event.
        /// </summary>
        protected virtual void OnReminderRemoved(ReminderActionEventArgs e)
        {
            // Raised after the reminder is cleared from the active list and from its appointment,
            // and its scheduled entry removed.
            if (ReminderRemoved != null)
            {
                ReminderRemoved(this, e);
            }
        }

        /// <summary>
        /// Occurs when the Start property value has been changed.
        /// </summary>
        [C1Description("MisaViar.StartChanged", "Occurs when the Start property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> StartChanged;

        /// <summary>
        /// Occurs when the Start property value has been changed.
        /// </summary>
        protected virtual void OnStartChanged(DateTimePropertyChangeEventArgs e)
        {
            if (StartChanged != null)
            {
                StartChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the End property value has been changed.
        /// </summary>
        [C1Description("MisaViar.EndChanged", "Occurs when the End property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> EndChanged;

        /// <summary>
        /// Occurs when the End property value has been changed.
        /// </summary>
        protected virtual void OnEndChanged(DateTimePropertyChangeEventArgs e)
        {
            if (EndChanged != null)
            {
                EndChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the SelectedDateTime property value has been changed.
        /// </summary>
        [C1Description("MisaViar.SelectedDateTimeChanged", "Occurs when the SelectedDateTime property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> SelectedDateTimeChanged;

        /// <summary>
        /// Internal, so only code inside the assembly can subscribe to these.
        /// </summary>
        internal event EventHandler TemplateChanged;
        internal event EventHandler SelectedDateTimeIntervalChanged;

        /// <summary>
        /// Occurs when the SelectedDateTime property value has been changed.
        /// </summary>
        protected virtual void OnSelectedDateTimeChanged(DateTimePropertyChangeEventArgs e)
        {
            if (SelectedDateTimeChanged != null)
            {
                SelectedDateTimeChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when the SelectedAppointment property value has been changed.
        /// </summary>
        [C1Description("MisaViar.SelectedAppointmentChanged", "Occurs when the SelectedAppointment property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<PropertyChangeEventArgsBase> SelectedAppointmentChanged;

        /// <summary>
        /// Occurs when the SelectedAppointment property value has been changed.
        /// </summary>
        protected virtual void OnSelectedAppointmentChanged(PropertyChangeEventArgsBase e)
        {
            if (SelectedAppointmentChanged != null)
            {
                SelectedAppointmentChanged(this, e);
            }
        }

        #endregion Actions

        #region Appointments

        #region Grouping
        /// <summary>
        /// Gets or sets the type of grouping.
        /// </summary>
        [DefaultValue("")]
        [C1Category("Behavior")]
        [C1Description("MisaViar.GroupBy", "Gets or sets the type of grouping.")]
        internal string GroupBy
        {
            get
            {
                return _groupBy;
            }
            set
            {
                // Assigning the current value again does nothing; only a different value is stored
                // and triggers UpdateGroups.
                if (_groupBy != value)
                {
                    _groupBy = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Both group collections are read from the current view on each access, so they follow
        /// _currView when the view changes.
        /// </summary>
        private SchedulerGroupItemCollection GroupItems
        {
            get
            {
                return _currView.GroupItems;
            }
        }

        internal SchedulerGroupItemCollection VisibleGroupItems
        {
            get
            {
                return _currView.VisibleGroupItems;
            }
        }

        private void UpdateGroups()
        {
            return;
        }

        #endregion

        #endregion

        #region Reminders

        /// <summary>
        /// Null is ignored. The reminder is always removed from the active list. With
        /// removeFromAppointment true, its parent appointment is also looked up through
        /// FindAppointmentInAppointmentWindow and, if found, has ReminderSet cleared. So change and
        /// snooze keep the appointment's reminder, while removal and deletion drop it.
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

        #endregion Reminders

        /// <summary>
        /// The current view is returned as the default cover-pane host, so the host follows view
        /// switches.
        /// </summary>
        ICoverPaneHost ICoverPaneHostControl.GetDefaultHost()
        {
            return _currView;
        }

        internal void UpdateCoverPanes()
        {
            // _paneUpdating turns a nested call into a no-op while the views are rebuilding their
            // panes.
            if (_paneUpdating)
                return;
            _paneUpdating = true;
            foreach (MisaViarViewModel view in _views)
                view.UpdateCoverPanes();
            _paneUpdating = false;
            // The first visible time is applied only after every view has updated its panes.
            HonorFirstVisibleTime();
            // A pending focus request is served only when an appointment is selected. Otherwise
            // both flags stay set for a later pass; once served, both are cleared.
            if (_needFocusSelectedAppointment && SelectedAppointment != null)
            {
                FocusAppointment(SelectedAppointment, _needEditSelectedApp);
                _needFocusSelectedAppointment = false;
                _needEditSelectedApp = false;
            }
        }

        #region Control Methods & Events

        /// <summary>
        /// Base handling runs first. Keys already handled, and keys arriving from a TextBox, are
        /// left alone. Only Tab (when it selected an appointment), PageUp, PageDown and Home mark
        /// the event handled, so the other keys keep routing.
        /// </summary>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;

            if (e.OriginalSource is TextBox)
                // Prevent text editing via dialog buttons.
                return;

            switch (e.Key)
            {
                case VirtualKey.Enter:
                    // On an appointment element, the edit dialog opens for that appointment. On an
                    // interval cell nothing happens. On any other element, the selected
                    // appointment is edited if there is one.
                    FrameworkElement element = e.OriginalSource as FrameworkElement;
                    if (element != null)
                    {
                        // Data object
                        if (element.DataContext is IntervalAppointment ia)
                        {
                            EditAppointmentDialog(ia.Appointment);
                        }
                        else if (!(element.DataContext is VisualInterval))
                        {
                            if (SelectedAppointment != null)
                            {
                                EditAppointmentDialog(SelectedAppointment);
                            }
                        }
                    }
                    break;
                case VirtualKey.F2:
                    // F2 starts editing through FocusAppointment only on an appointment element or
                    // an element with no DataContext. Interval cells and other data contexts are
                    // ignored.
                    FrameworkElement feF2 = e.OriginalSource as FrameworkElement;
                    if (feF2 != null)
                    {
                        // Data object
                        if (feF2.DataContext is IntervalAppointment iaF2)
                        {
                            FocusAppointment(iaF2.Appointment, true);
                        }
                        // Interval itself, start button pressed on timeinterval ruler
                        else if (feF2.DataContext == null)
                        {
                            if (SelectedAppointment != null)
                            {
                                FocusAppointment(SelectedAppointment, true);
                            }
                        }
                    }
                    break;
                case VirtualKey.Escape:
                    // After the current view cancels its data-object action, cover panes are
                    // refreshed so the display matches the cancelled state.
                    _currView.CancelDataObjectAction();
                    UpdateCoverPanes();
                    break;
                case VirtualKey.Delete:
                    DeleteAppointment();
                    break;
                case VirtualKey.D:
                    // D alone is ignored; only Ctrl+D deletes.
                    if (KeyboardUtil.Ctrl)
                        DeleteAppointment();
                    break;
                case VirtualKey.Tab:
                    bool toNext = !KeyboardUtil.Shift;
                    // Tab is consumed only when another appointment was selected, so at the first
                    // or last appointment keyboard focus moves on normally.
                    bool selected = SelectAppointment(toNext);
                    if (selected)
                        e.Handled = true;
                    break;
                case VirtualKey.PageDown:
                    IncrementStartTimeLarge();
                    // Focus is put back on the control after paging so later keys still reach
                    // OnKeyDown.
                    Focus();
                    e.Handled = true;
                    break;
                case VirtualKey.PageUp:
                    DecrementStartTimeLarge();
                    Focus();
                    e.Handled = true;
                    break;
                case VirtualKey.Home:
                    // DateTime.Today has no time part, so Home selects midnight of the current
                    // day.
                    SelectedDateTime = DateTime.Today;
                    e.Handled = true;
                    break;
            }
        }

        #endregion Control Methods & Events

        #region Navigation

        /// <summary>
        /// Moves the selection to the next or previous appointment in the selected group, then
        /// selects and focuses it without editing. It returns true only when a new appointment was
        /// selected, and false when nothing qualifies, for example when the selected appointment is
        /// already first or last.
        /// </summary>
        internal bool SelectAppointment(bool next)
        {
            Appointment selApp = SelectedAppointment;
            // A selected appointment that does not belong to the selected group's owner under
            // GroupBy is treated as no selection.
            if (selApp != null && SelectedGroupItem != null && !selApp.IsGroupMember(SelectedGroupItem.Owner, GroupBy))
                //selected appointment is no longer available
                selApp = null;

            // A forward search runs from the selected appointment's start, or else the selected
            // interval's start, up to VisualEndTime. A backward search runs from VisualStartTime
            // to the selected appointment's end, or else the selected interval's end.
            DateTime searchStart = VisualStartTime;
            DateTime searchEnd = VisualEndTime;
            // Consider the selection when searching the next appointment
            // (consider time selection, first take from selected appointment and
            // then from selected time interval)
            if (next)
                searchStart = selApp != null ? selApp.Start :
                                (SelectedVisualInterval != null ? SelectedVisualInterval.StartTime : searchStart);
            else
                searchEnd = selApp != null ? selApp.End :
                                (SelectedVisualInterval != null ? SelectedVisualInterval.EndTime : searchEnd);

            Appointment nextApp = null;
            // With no selected group, the first visible group is used; VisibleGroupItems must then
            // hold at least one item or indexing it throws.
            if (SelectedGroupItem == null)
                SelectedGroupItem = VisibleGroupItems[0];

            AppointmentList apps = _appCollection.GetOccurrences(SelectedGroupItem.Owner, _groupBy, searchStart, searchEnd, true);
            if (apps.Count > 0)
            {
                // For scales under 24 hours, occurrences starting outside the search range are
                // dropped. The loop walks backward so RemoveAt never shifts unvisited items. If
                // none remain, the method returns false and the selection is unchanged.
                if (VisualIntervalScale.TotalHours < 24)
                {
                    // remove appointments that are not shown
                    for (int i = apps.Count - 1; i >= 0; --i)
                        if ((apps[i].Start < searchStart) || (apps[i].Start > searchEnd))
                            apps.RemoveAt(i);

                    if (apps.Count == 0)
                        return false;
                }

                // After sorting, with no selection the first item is chosen going forward and the
                // last going backward. Example: sorted A, B, C with B selected gives C forward and
                // A backward; with C selected, forward finds nothing.
                apps.Sort(AppointmentComparison);
                if (selApp == null)
                    nextApp = (next ? apps[0] : apps[apps.Count - 1]);
                else if (apps.Count > 1)
                {
                    // The selection must be in the list and not at the end being moved toward. A
                    // single result, or a selected appointment missing from the list, leaves
                    // nextApp null.
                    if (next)
                    {
                        for (int i = 0; i < apps.Count; ++i)
                        {
                            if (apps[i] == selApp && i < apps.Count - 1)
                            {
                                nextApp = apps[i + 1];
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = apps.Count - 1; i >= 0; --i)
                        {
                            if (apps[i] == selApp && i > 0)
                            {
                                nextApp = apps[i - 1];
                                break;
                            }
                        }
                    }
                }
            }
            if (nextApp != null)
            {
                // The selection is set before FocusAppointment runs; false keeps the appointment
                // out of editing mode.
                SelectedAppointment = nextApp;
                FocusAppointment(nextApp, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both keyboard and navigation focusing go through the current view only; other views are
        /// not touched.
        /// </summary>
        internal void FocusAppointment(Appointment app, bool startEditing)
        {
            _currView.FocusAppointment(app, startEditing);
        }

        #endregion Navigation

        /// <summary>
        /// The parameter's type picks the dialog. A DateTimeInterval supplies its start and end, a
        /// VisualInterval is passed as is, and anything else, including null, opens the default
        /// new-appointment dialog.
        /// </summary>
        private void NewAppointmentCommand(object parameter)
        {
            DateTimeInterval sel = parameter as DateTimeInterval;
            if (sel != null)
                NewAppointmentDialog(sel.Start, sel.End);
            else
            {
                VisualInterval interval = parameter as VisualInterval;
                if (interval != null)
                    NewAppointmentDialog(interval);
                else
                    NewAppointmentDialog();
            }
        }
    }
}
