/*
 * Connects the scheduler control to its reminder and appointment storage and to the keyboard.
 * Reminder notifications from storage are moved onto the UI thread and recorded in a shared list
 * of active reminders. They are then reported through public events, and for a firing reminder a
 * subscriber can stop the built-in display. Removing an appointment or changing its recurrence
 * updates the visual intervals and marks the cover panes dirty, and rebuilding the panes maps each
 * appointment to the host elements that show it. Keys edit, delete or focus appointments, or step
 * through the selected group's appointments in the visible time range, with the focus work passed
 * to the current view.
 */
using C1.MisaVia;
using System;
using C1.Xaml;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Util.Localization;
using Windows.UI.Xaml;
using Windows.Foundation;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Core;
using Windows.UI.Xaml.Markup;
using Windows.Globalization;
using Windows.Storage;
using Windows.System;
using Windows.UI;
namespace C1.Xaml.Schedule
{
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region 'ReminderFire'
        /// <summary>
        /// Fired before the reminder is executed.
        /// </summary>
        [C1Description("MisaViar.ReminderFire", "Fired before the Reminder is executed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderFire
        {
            add { cl += value; }
            remove { cl -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ReminderFire"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ReminderActionEventArgs"/> instance containing the event data.</param>
        protected virtual void OnReminderFire(ReminderActionEventArgs e)
        {
            if (cl != null)
            {
                // Handlers run synchronously, so a subscriber that sets Handled before returning
                // stops Reminders_ReminderFire from calling ShowReminder for that reminder.
                cl(this, e);
            }
        }
        #endregion 'ReminderFire'

        #region 'ReminderAdded'
        /// <summary>
        /// Fired after the reminder was added.
        /// </summary>
        [C1Description("MisaViar.ReminderAdded", "Fired after Reminder is added.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderAdded
        {
            add { cm += value; }
            remove { cm -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ReminderAdded"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ReminderActionEventArgs"/> instance containing the event data.</param>
        protected virtual void OnReminderAdded(ReminderActionEventArgs e)
        {
            if (cm != null)
            {
                // Raised from Reminders_ReminderAdd only after ScheduleReminder has run, so
                // subscribers see the reminder already scheduled.
                cm(this, e);
            }
        }
        #endregion 'ReminderAdded'

        #region 'ReminderChanged'
        /// <summary>
        /// Fired after the reminder was changed.
        /// </summary>
        [C1Description("MisaViar.ReminderChanged", "Fired after Reminder is changed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderChanged
        {
            add { cn += value; }
            remove { cn -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ReminderChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ReminderActionEventArgs"/> instance containing the event data.</param>
        protected virtual void OnReminderChanged(ReminderActionEventArgs e)
        {
            if (cn != null)
            {
                // Raised after the reminder has left the active list and been rescheduled. Its
                // appointment's ReminderSet flag is left unchanged.
                cn(this, e);
            }
        }
        #endregion 'ReminderChanged'

        #region 'ReminderSnooze'
        /// <summary>
        /// Fired when notification window is closed and 'snooze time' has changed.
        /// </summary>
        [C1Description("MisaViar.ReminderSnooze", "Fired when Reminder is snoozed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderSnooze
        {
            add { co += value; }
            remove { co -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ReminderSnooze"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ReminderActionEventArgs"/> instance containing the event data.</param>
        protected virtual void OnReminderSnooze(ReminderActionEventArgs e)
        {
            if (co != null)
            {
                // Raised after the reminder's scheduled entry has been removed. The reminder stays
                // in the active list if it is still marked active.
                co(this, e);
            }
        }
        #endregion 'ReminderSnooze'

        #region 'ReminderRemoved'
        /// <summary>
        /// Fired when reminder is removed.
        /// </summary>
        [C1Description("MisaViar.ReminderRemoved", "Fired when Reminder is removed.")]
        [C1Category("Reminder")]
        public event EventHandler<ReminderActionEventArgs> ReminderRemoved
        {
            add { cq += value; }
            remove { cq -= value; }
        }

        /// <summary>
        /// Raises the <see cref="ReminderRemoved"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ReminderActionEventArgs"/> instance containing the event data.</param>
        protected virtual void OnReminderRemoved(ReminderActionEventArgs e)
        {
            if (cq != null)
            {
                // Raised after the reminder has been cleared from the active list, its
                // appointment's ReminderSet flag reset, and its schedule removed.
                cq(this, e);
            }
        }
        #endregion 'ReminderRemoved'

        #region 'Selection'
        /// <summary>
        /// Occurs when the Start property value has been changed.
        /// </summary>
        [C1Description("MisaViar.StartChanged", "Occurs when the Start property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> StartChanged
        {
            add { cr += value; }
            remove { cr -= value; }
        }

        /// <summary>
        /// Raises the <see cref="StartChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments of the event.</param>
        protected virtual void OnStartChanged(DateTimePropertyChangeEventArgs e)
        {
            if (cr != null)
            {
                cr(this, e);
            }
        }

        /// <summary>
        /// Occurs when the End property value has been changed.
        /// </summary>
        [C1Description("MisaViar.EndChanged", "Occurs when the End property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> EndChanged
        {
            add { cs += value; }
            remove { cs -= value; }
        }

        /// <summary>
        /// Raises the <see cref="EndChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments of the event.</param>
        protected virtual void OnEndChanged(DateTimePropertyChangeEventArgs e)
        {
            if (cs != null)
            {
                cs(this, e);
            }
        }

        /// <summary>
        /// Occurs when the SelectedDateTime property value has been changed.
        /// </summary>
        [C1Description("MisaViar.SelectedDateTimeChanged", "Occurs when the SelectedDateTime property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<DateTimePropertyChangeEventArgs> SelectedDateTimeChanged
        {
            add { ct += value; }
            remove { ct -= value; }
        }

        /// <summary>
        /// Raises the <see cref="SelectedDateTimeChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments of the event.</param>
        protected virtual void OnSelectedDateTimeChanged(DateTimePropertyChangeEventArgs e)
        {
            if (ct != null)
            {
                ct(this, e);
            }
        }

        /// <summary>
        /// Occurs when the SelectedAppointment property value has been changed.
        /// </summary>
        [C1Description("MisaViar.SelectedAppointmentChanged", "Occurs when the SelectedAppointment property value has been changed.")]
        [C1Category("Selection")]
        public event EventHandler<PropertyChangeEventArgsBase> SelectedAppointmentChanged
        {
            add { cu += value; }
            remove { cu -= value; }
        }

        /// <summary>
        /// Raises the <see cref="SelectedAppointmentChanged"/> event.
        /// </summary>
        /// <param name="e">Arguments of the event.</param>
        protected virtual void OnSelectedAppointmentChanged(PropertyChangeEventArgsBase e)
        {
            if (cu != null)
            {
                cu(this, e);
            }
        }
        #endregion 'Selection'

        #region 'SelectedGroupItem'
        /// <summary>
        /// Get value of the SelectedGroupItem property.
        /// </summary>
        public SchedulerGroupItem SelectedGroupItem
        {
            get
            {
                // Backed by a dependency property, so bindings see changes. The setter is
                // internal, and SelectAppointment uses it to pick the first visible group when
                // none is selected.
                return (SchedulerGroupItem)GetValue(SelectedGroupItemProperty);
            }
            internal set
            {
                SetValue(SelectedGroupItemProperty, value);
            }
        }

        #endregion 'SelectedGroupItem'

        #region 'GroupBy'
        /// <summary>
        /// Gets or sets a string representing the appointment property by which to group appointments.
        /// </summary>
        [C1Description("MisaViar.GroupBy", "Gets or sets the type of grouping.")]
        [DefaultValue("")]
        [C1Category("Behavior")]
        internal string GroupBy
        {
            get
            {
                return _groupBy;
            }
            set
            {
                // Strings are compared by value, so assigning an equal string does not trigger a
                // group update.
                if (_groupBy != value)
                {
                    _groupBy = value;

                    UpdateGroups();
                }
            }
        }
        #endregion 'GroupBy'


        private SchedulerGroupItemCollection GroupItems
        {
            get
            {
                // Read from whichever view is current, so the result changes when the view changes
                // and is not cached here.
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

        #region Implementation

        private void UpdateGroups()
        {
        }

        /// <summary>
        /// Shared by the reminder and appointment handlers. The change handler passes false, so the
        /// appointment keeps its reminder. Removal paths pass true, which also switches off
        /// ReminderSet on the appointment found in the appointment window.
        /// </summary>
        private void ClearActiveReminder(Reminder reminder, bool removeFromAppointment)
        {
            if (reminder == null)
            {
                // A non-recurring appointment without a reminder reaches here with null, so
                // returning early keeps that case harmless.
                return;
            }

            if (_activeRemindersInternal.Contains(reminder))
            {
                _activeRemindersInternal.Remove(reminder);
            }

            if (removeFromAppointment)
            {
                // The flag is cleared on the appointment found through the window lookup. When the
                // lookup returns null, only the active list is affected.
                var app = FindAppointmentInAppointmentWindow(reminder.ParentAppointment);
                if (app != null)
                {
                    app.ReminderSet = false;         
                }
            }
        }

        #region Handle storage events

        private void Reminders_ReminderFire(object sender, C1.MisaVia.ReminderEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // When called from another thread, the handler re-posts itself with the same
                // arguments at low priority and returns. The post is not awaited, so the storage
                // code continues before the reminder is processed.
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    Reminders_ReminderFire(sender, e);
                });
                return;
            }

            // Checked after the thread switch, so a call queued before disposal and run after it
            // does nothing.
            if (_isDisposed)
            {
                return;
            }
            
            Reminder reminder = e.Reminder;
            // The reminder is marked active even when a subscriber later handles the event. The
            // Contains check stops a reminder that fires again from being listed twice.
            reminder.IsActive = true;

            if (!_activeRemindersInternal.Contains(reminder))
            {
                _activeRemindersInternal.Add(reminder);
            }

            ReminderActionEventArgs actionArgs = new ReminderActionEventArgs(reminder);
            OnReminderFire(actionArgs);
            if (actionArgs.Handled)
            {
                return;
            }

            // Reached only when no subscriber set Handled.
            ShowReminder(reminder);
        }

        private void Reminders_ReminderAdd(object sender, C1.MisaVia.ReminderEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    Reminders_ReminderAdd(sender, e);
                });
                return;
            }

            var reminder = e.Reminder;
            // Scheduling comes before the event, so handlers of ReminderAdded can rely on the
            // reminder being scheduled.
            ScheduleReminder(reminder);
            OnReminderAdded(new ReminderActionEventArgs(reminder));
        }

        private void Reminders_ReminderChange(object sender, C1.MisaVia.ReminderEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    Reminders_ReminderChange(sender, e);
                });
                return;
            }

            // The reminder leaves the active list before it is rescheduled, so a changed reminder
            // can fire afresh. The appointment's ReminderSet flag is kept.
            ClearActiveReminder(e.Reminder, false);
            ChangeScheduledReminder(e.Reminder);
            OnReminderChanged(new ReminderActionEventArgs(e.Reminder));
        }

        private void Reminders_ReminderSnooze(object sender, C1.MisaVia.ReminderEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    Reminders_ReminderSnooze(sender, e);
                });
                return;
            }

            Reminder reminder = e.Reminder;

            // A snoozed reminder that is still marked active stays in the active list. Only one
            // that is no longer active is dropped, and in both cases its pending schedule is
            // removed.
            if (!reminder.IsActive)
            {
                ClearActiveReminder(reminder, false);
            }

            RemoveScheduledReminder(reminder);

            OnReminderSnooze(new ReminderActionEventArgs(reminder));
        }

        private void Reminders_ReminderRemove(object sender, C1.MisaVia.ReminderEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    Reminders_ReminderRemove(sender, e);
                });
                return;
            }

            // Passing true also resets ReminderSet on the owning appointment before the schedule
            // entry is discarded.
            ClearActiveReminder(e.Reminder, true);
            RemoveScheduledReminder(e.Reminder);

            OnReminderRemoved(new ReminderActionEventArgs(e.Reminder));
        }
        #endregion

        #region Handle Appointment events

        private void Appointments_AppointmentRecurrenceStateChanged(object sender, C1.MisaVia.AppointmentEventArgs e)
        {
            // The recurrence state has already switched by the time this runs. The appointment is
            // always taken out of the intervals, and it is put back only when it has become
            // non-recurring; a master's occurrences stand in for it. The panes are refreshed only
            // if either step reported a change.
            var app = e.Appointment;
            // app.RecurrenceState has already been changed
            bool updated = RemoveAppointmentFromIntervals(app);
            if (app.RecurrenceState == RecurrenceStateEnum.NotRecurring)
            {
                // AddAppointmentToIntervals is called first so it runs whatever the removal
                // returned. Written the other way round, a true from the removal would skip the
                // add.
                updated = AddAppointmentToIntervals(app) || updated;
            }
            if (updated)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            OnAppointmentRecurrenceStateChanged(new AppointmentActionEventArgs(app));
        }

        private void Appointments_AppointmentRemoved(object sender, C1.MisaVia.AppointmentEventArgs e)
        {
            Appointment app = e.Appointment;

            if (app.IsRecurring)
            {
                // Matching reminders are gathered first and cleared afterwards, because
                // ClearActiveReminder removes items from the active list. Removing during the
                // index loop would shift the later items and skip some of them.
                List<Reminder> remindersToClear = new List<Reminder>();
                // Remove reminders of the removed recurrence from the active list.
                for (int i = 0; i < _activeRemindersInternal.Count; i++)
                {
                    var r = _activeRemindersInternal[i];
                    // Only reminders belonging to occurrences of this recurrence master are
                    // cleared. Other active reminders stay listed.
                    if (r.ParentAppointment.ParentRecurrence == app)
                    {
                        remindersToClear.Add(r);
                    }
                }
                for (int i = 0; i < remindersToClear.Count; i++)
                {
                    ClearActiveReminder(remindersToClear[i], true);
                }
            }
            else
            {
                ClearActiveReminder(app.Reminder, true);
            }
            // The intervals and the visible-appointment state are updated even when no reminder
            // was cleared, and the panes are then marked dirty for a rebuild.
            RemoveAppointmentFromIntervals(app);
            UpdateHasVisibleAppointments();
            CoverPanesDirty(true);
            OnAppointmentDeleted(new AppointmentActionEventArgs(app));
        }

        /// <summary>
        /// Builds one entry per appointment, whose value lists every host element in the pane that
        /// shows it. Only AppointmentsCoverPane instances add entries. For example, if host A's
        /// interval holds X and Y and host B's holds Y, the result is X mapped to [A] and Y mapped
        /// to [A, B].
        /// </summary>
        private void CollectElementsForAppointments(
            ICoverElementsPane pane,
            IList<KeyValuePair<Object, IList<FrameworkElement>>> objectElements
            )
        {
            AppointmentsCoverPane appCoverPane = pane as AppointmentsCoverPane;

            if (appCoverPane != null)
            {
                // Enum all hosts for the pane.

                var hosts = pane.HostElementsList;

                // Passed to each interval with the pane, so the pane's filter decides which
                // appointments every host collects.
                AppointmentFilterEnum appFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);

                for (int j = 0, lim = hosts.Count; j < lim; j++)
                {
                    // Hosts whose DataContext is not a VisualInterval are skipped and add nothing.
                    var interval = hosts[j].DataContext as VisualInterval;
                    if (interval != null)
                    {
                        List<Appointment> appForHost = new List<Appointment>();

                        // A fresh list for each host, so appointments from one interval are not
                        // mixed with another's.
                        interval.CollectAppointments(appCoverPane, appFilter, ref appForHost);

                        int appCount = appForHost.Count;
                        if (appCount > 0)
                        {
                            // Sort appointments by comparer.

                            appForHost.Sort(AppointmentComparison);

                            // Try to find object already mapped.

                            for (int i = 0; i < appCount; ++i)
                            {
                                Appointment app = appForHost[i];

                                IList<FrameworkElement> elementsList = null;

                                // Entries are found by a linear search using reference equality on
                                // the key. Cost grows with the number of appointments already
                                // mapped, but no appointment gets two entries.
                                for (int k = objectElements.Count, idx = 0; idx < k; ++idx)
                                {
                                    var kv = objectElements[idx];
                                    if (kv.Key == app)
                                    {
                                        elementsList = objectElements[idx].Value;

                                        break;
                                    }
                                }

                                // The first sighting of an appointment creates its entry, so
                                // entries follow the order in which appointments first appear
                                // across hosts, after sorting within each host.
                                if (elementsList == null)
                                {
                                    elementsList = new List<FrameworkElement>();

                                    objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(app, elementsList));
                                }

                                elementsList.Add(hosts[j]);
                            }
                        }
                    }
                }
            }
        }
        #endregion 

        ICoverPaneHost ICoverPaneHostControl.GetDefaultHost()
        {
            // Hands out the current view, so cover panes attach to whichever view is active when
            // asked.
            return _currView;
        }

        internal void UpdateCoverPanes()
        {
            // Re-entrancy guard: a call made while the views are updating returns at once, so
            // nested refreshes cannot recurse.
            if (_paneUpdating)
            {
                return;
            }
            _paneUpdating = true;
            foreach (var parser in _views)
            {
                parser.UpdateCoverPanes();
            }
            _paneUpdating = false;
            // Runs after every view has rebuilt its panes, so the first visible time is applied to
            // up-to-date layout.
            HonorFirstVisibleTime();
            if (_needFocusSelectedAppointment && this.SelectedAppointment != null)
            {
                // A pending focus request is used once the panes exist. Both flags are cleared
                // afterwards so it is not repeated on the next update, and it stays pending while
                // no appointment is selected.
                FocusAppointment(this.SelectedAppointment, _needEditSelectedApp);
                _needFocusSelectedAppointment = false;
                _needEditSelectedApp = false;
            }
        }

        #region



        /// <summary>Calls the <see cref="UIElement.OnKeyDown"/> method and updates appointment.</summary>
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            base.OnKeyDown(e);

            // Also skips keys that another handler already marked handled.
            if (e.Handled || e.OriginalSource is TextBox)
            {
                // e.g. editing the text of an appointment:
                // text editing events are routed to this event handler via the bubbling strategy 
                // which is used by these events; so when pressing Del to delete selected text, 
                // we don't want the scheduler to delete the whole appointment

                return;
            }

            switch (e.Key)
            {
                case VirtualKey.Enter:
                    {
                        if (e.OriginalSource is FrameworkElement element)
                        {
                            // A key on an appointment element edits that appointment, even when it
                            // is not the selected one.
                            if (element.DataContext is IntervalAppointment)
                            {
                                var adata = ((IntervalAppointment)element.DataContext).Appointment;
                                EditAppointmentDialog(adata);
                                return;
                            }
                            // A key on an empty interval, or with nothing selected, falls through
                            // and does nothing.
                            if (element.DataContext is VisualInterval || SelectedAppointment == null)
                            {
                                break;
                            }
                            EditAppointmentDialog(SelectedAppointment);
                            return;
                        }
                        break;
                    }
                case VirtualKey.F2:
                    {
                        if (e.OriginalSource is FrameworkElement element)
                        {
                            // F2 on an appointment element focuses it and starts editing in place,
                            // not in a dialog.
                            if (element.DataContext is IntervalAppointment)
                            {
                                var adata = ((IntervalAppointment)element.DataContext).Appointment;
                                FocusAppointment(adata, true);
                                return;
                            }
                            // With no DataContext the selected appointment, if any, is edited in
                            // place. Any other DataContext ignores F2.
                            if (element.DataContext == null)
                            {
                                if (SelectedAppointment != null)
                                {
                                    FocusAppointment(SelectedAppointment, true);
                                }
                                break;
                            }
                        }
                        return;
                    }
                case VirtualKey.Escape:
                    {
                        // Cancels the current view's pending data action, then refreshes the panes
                        // to redraw whatever that action had changed.
                        _currView.CancelDataObjectAction();
                        UpdateCoverPanes();
                        return;
                    }
                case VirtualKey.Delete:
                    DeleteAppointment();
                    return;
                case VirtualKey.D:
                    // D deletes only while Ctrl is held. Without it the key is still consumed by
                    // this handler.
                    if (KeyboardUtil.Ctrl) DeleteAppointment();
                    return;
                case VirtualKey.Tab:
                    {
                        // Tab steps forward and Shift+Tab steps back through appointments.
                        var next = !KeyboardUtil.Shift;

                        // When no further appointment can be selected, Handled stays false and the
                        // key is left for normal focus movement.
                        if (!SelectAppointment(next))
                            break; // lost appointment selection: move focus to others

                        e.Handled = true;
                        return;
                    }
                case VirtualKey.PageDown:
                    {
                        IncrementStartTimeLarge();
                        // Focus is set back on the control after scrolling so later keys still
                        // reach this handler.
                        Focus(FocusState.Programmatic);
                        e.Handled = true;
                        return;
                    }
                case VirtualKey.PageUp:
                    {
                        DecrementStartTimeLarge();
                        Focus(FocusState.Programmatic);
                        e.Handled = true;
                        return;
                    }
                case VirtualKey.Home:
                    // Home is marked handled but leaves the switch through break, which ends the
                    // method the same way return would.
                    SelectedDateTime = DateTime.Today;
                    e.Handled = true;
                    break;
                case VirtualKey.End:
                default:
                    break;
            }
        }

        /// <summary>
        /// Picks the next or previous appointment in the selected group within the visible range
        /// and focuses it without editing. Returns false when nothing is left to select, which lets
        /// Tab move focus on.
        /// </summary>
        internal bool SelectAppointment(bool next)
        {
            var selectedApp = this.SelectedAppointment;
            // A selection outside the selected group is treated as no selection, so stepping
            // starts from the range edge.
            if (selectedApp != null && this.SelectedGroupItem != null && !selectedApp.IsGroupMember(this.SelectedGroupItem.Owner, this.GroupBy))
            {
                selectedApp = null;
            }
            DateTime start = VisualStartTime;
            DateTime end = VisualEndTime;
            // Only one edge of the search window moves. Forward searches from the selected
            // appointment's start, or the selected interval's start, to VisualEndTime. Backward
            // searches from VisualStartTime to the selected end.
            if (next)
            {
                start = selectedApp == null
                    ? (SelectedVisualInterval == null ? start : SelectedVisualInterval.StartTime)
                    : selectedApp.Start;
            }
            else
            {
                end = selectedApp == null
                    ? (SelectedVisualInterval == null ? end : SelectedVisualInterval.EndTime)
                    : selectedApp.End;
            }


            Appointment app = null;

            if (this.SelectedGroupItem == null)
            {
                // Without a selected group, the first visible group becomes selected and is used
                // for the search.
                this.SelectedGroupItem = VisibleGroupItems[0];
            }
            var apsList = _appCollection.GetOccurrences(SelectedGroupItem.Owner, _groupBy, start, end, true);
            if (apsList.Count > 0)
            {
                // With sub-day scales, occurrences starting outside the window are dropped. With a
                // 30-minute scale and a window of 9:00 to 17:00, an appointment starting at 8:00
                // is removed even if it runs past 9:00.
                if (VisualIntervalScale.TotalHours < 24) // if scale is one day selection can escape bounds
                {
                    for (int i = apsList.Count - 1; i >= 0; i--)
                    {
                        if (apsList[i].Start < start || apsList[i].Start > end) apsList.RemoveAt(i);
                    }
                }
                // Everything may have been filtered out above, so the list is checked again before
                // indexing.
                if (apsList.Count == 0) return false;

                apsList.Sort(AppointmentComparison);

                if (selectedApp == null)
                {
                    // Without a selection, forward picks the earliest appointment and backward the
                    // latest.
                    app = next ? apsList[0] : apsList[apsList.Count - 1];
                }
                else
                {
                    // With one appointment, which is likely the selected one, app stays null and
                    // the method returns false.
                    if (apsList.Count > 1)
                    {
                        if (next)
                        {
                            for (int i = 0; i < apsList.Count; i++)
                            {
                                // Forward selection stops at the last appointment instead of
                                // wrapping, so Tab there returns false.
                                if (apsList[i] == selectedApp && i < apsList.Count - 1)
                                {
                                    app = apsList[i + 1];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int i = apsList.Count - 1; i >= 0; i--)
                            {
                                // Backward selection stops at the first appointment, so Shift+Tab
                                // there returns false.
                                if (apsList[i] == selectedApp && i > 0)
                                {
                                    app = apsList[i - 1];
                                    break;
                                }
                            }
                        }
                    }

                }
            }

            if (app != null)
            {
                SelectedAppointment = app;
                // Selection is set before focusing, so the view focuses the appointment the
                // control now reports as selected.
                FocusAppointment(app, false);
                return true;
            }
            return false;
        }

        internal void FocusAppointment(Appointment app, bool startEditing)
        {
            // Passed straight to the current view, so appointments shown only by another view are
            // not focused from here.
            _currView.FocusAppointment(app, startEditing);
        }

        #endregion // MisaViar code

#endregion
    }
}
