/*
 * Connects the scheduler control to its load and unload lifecycle and to its data storage, and
 * manages the pop-up windows it opens. Loaded attaches storage and collection handlers once,
 * guarded by _attached, and also wires a double-click detector that opens a new-appointment
 * dialog. Unloaded defers a check and tears everything down only if the control has really left
 * the visual tree. Appointment editors work on a copy whose Tag holds the original, and the copy's
 * values are merged back only when the window closes with OK. Reminders share one reminders
 * window, recurrence choices and patterns use modal dialogs from CreateC1Dialog, and dropped files
 * are imported into DataStorage.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Input;
using System.Linq;
using C1.MisaVia;
using System.Windows.Automation.Peers;
using C1.Util.Localization;
using System.Collections.Specialized;
using RecurrenceInfo = C1.MisaVia.RecurrenceInfo;
using System.ComponentModel;
using System.Windows.Media.Animation;

#endregion

namespace C1.Silverlight.Schedule
{
    #region MisaViar

	/// <summary>
	/// Represents a control with hierarchical scheduler supporting appointment recurrences and reminders.
	/// </summary>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region ** events

        /// <summary>
        /// Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.
        /// </summary>
        [C1Category("Data")]
        [C1Description("MisaViar.DataSourceItemSynchronized", "Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.")]
        public event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;
        /// <summary>
        /// Raises the DataSourceItemSynchronized event.
        /// </summary>
        /// <param name="e">Provides information about a data item that has been fully synchronized with the data source.</param>
        protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
        {
            // The null check lets the event be raised safely when nobody has subscribed.
            if (DataSourceItemSynchronized != null)
                DataSourceItemSynchronized(this, e);
        }
        /// <summary>
        /// Forwards the arguments through the virtual raiser, so an override of
        /// OnDataSourceItemSynchronized sees every notification passed to this handler.
        /// </summary>
        private void DataSourceItemSynchronized_EH(object sender, ItemSynchronizedEventArgs e)
        {
            OnDataSourceItemSynchronized(e);
        }

        /// <summary>
        /// Fired before the range of visible days or the view type is changed.
        /// </summary>
        [C1Category("UI")]
        [C1Description("MisaViar.BeforeViewChange", "Fired before the range of visible days or the view type is changed.")]
        public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;        
        /// <summary>
		/// Raises the BeforeViewChange event.
		/// </summary>
		/// <param name="e">Provides information about the BeforeViewChange operation, which can be cancelled.</param>
        protected virtual void OnBeforeViewChange(BeforeViewChangeEventArgs e)
        {
            if (BeforeViewChange != null)
                BeforeViewChange(this, e);
        }
        #endregion

        #region ** object model

        // Extracts the appointment/interval from the control data context.
        private static Appointment GetAppointmentFromContext(object element)
        {
            // Anything that is not a FrameworkElement, including null, yields null.
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null)
            {
                object o = fe.DataContext;
                // The DataContext may be the Appointment itself or an IntervalAppointment wrapper,
                // whose Appointment is unwrapped. Any other context returns null.
                Appointment app = o as Appointment;
                if (app == null)
                {
                    IntervalAppointment isa = o as IntervalAppointment;
                    if (isa != null)
                        app = isa.Appointment;
                }
                return app;
            }
            return null;
        }

        // Extracts the appointment/interval from the control data context.
        private static VisualInterval GetIntervalFromContext(object element)
        {
            // Returns null for non-FrameworkElement input or when the DataContext is not a
            // VisualInterval.
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null)
                return fe.DataContext as VisualInterval;
            return null;
        }

        private void ShiftStartTime(TimeSpan amount)
        {
            // A negative amount moves the visible start earlier.
            VisualStartTime += amount;
        }


        /// <summary>
        /// Snoozes reminder for the specified period of time.
        /// </summary>
        /// <param name="delay">The specified period of time</param>
        /// <param name="parameter">The parameter is a reminders information.</param>
        private void Snooze(TimeSpan delay, object parameter)
        {
            int i;
            // A null parameter means every active reminder.
            if (parameter == null)
            {
                // Iterates from the last index down. If ClearActiveReminder removes the current
                // reminder from _activeReminders, the lower indexes still point at reminders not
                // yet visited.
                for (i = _activeReminders.Count - 1; i >= 0; i--)
                    SnoozeReminder(_activeReminders[i], delay);
            }
            else
            {
                Reminder r = parameter as Reminder;
                if (r != null)
                    SnoozeReminder(r, delay);
                else
                {
                    // A list is treated as a batch of reminders. Entries that are not Reminder are
                    // skipped, and any other parameter type does nothing.
                    IList il = parameter as IList;
                    if (il != null)
                        for (i = il.Count - 1; i >= 0; i--)
                        {
                            r = il[i] as Reminder;
                            if (r != null)
                                SnoozeReminder(r, delay);
                        }
                }
            }
        }

        /// <summary>
        /// Dismisses the specified reminders.
        /// </summary>
        /// <param name="parameter">The parameter is a reminders information.</param>
        private void Dismiss(object parameter)
        {
            int i;
            // Same dispatch as Snooze: null means all active reminders, otherwise a single
            // Reminder or an IList of them.
            if (parameter == null)
            {
                // Walks backward for the same reason as in Snooze, since each call clears the
                // reminder from the active set first.
                for (i = _activeReminders.Count - 1; i >= 0; i--)
                    DismissReminder(_activeReminders[i]);
            }
            else
            {
                Reminder r = parameter as Reminder;
                if (r != null) 
                    DismissReminder(r);
                else
                {
                    IList il = parameter as IList;
                    if (il != null) 
                        for (i = il.Count - 1; i >= 0; i--)
                        {
                            r = il[i] as Reminder;
                            if (r != null)
                                DismissReminder(r);
                        }
                } 
            }
        }

        private void DismissReminder(Reminder rem)
        {
            // The reminder leaves the active set before Reminder.Dismiss runs. Snoozing passes
            // false here instead of true.
            ClearActiveReminder(rem, true);
            rem.Dismiss();
        }

        private void SnoozeReminder(Reminder rem, TimeSpan delay)
        {
            ClearActiveReminder(rem, false);
            rem.Snooze(delay);
        }

        #endregion

        #region ** control management

        private void MisaViar_Loaded(object sender, RoutedEventArgs e)
        {
            // LayoutUpdated is subscribed on every load because Unloaded removes it every time.
            this.LayoutUpdated += new EventHandler(this.MisaViar_LayoutUpdated);
            // Full attachment happens only on the first load, or after a deferred unload has
            // detached everything and reset _attached.
            if (!_attached)
            {
                _attached = true;
                // attach to storage events
                AttachToStorage();
                // handle collection changes
                _visibleDates.CollectionChanged -= _visibleDates_CollectionChanged;
                // Removing before adding keeps exactly one subscription even if a handler was left
                // from an earlier attach.
                _visibleDates.CollectionChanged += _visibleDates_CollectionChanged;
                _activeRemindersInternal.CollectionChanged -= _activeRemindersInternal_CollectionChanged;
                _activeRemindersInternal.CollectionChanged += _activeRemindersInternal_CollectionChanged;

                // watch calendar properties
                CalendarHelper.PropertyChanged -= CalendarHelper_PropertyChanged;
                CalendarHelper.PropertyChanged += CalendarHelper_PropertyChanged;

                _appCollection.RefreshData(true);

                // Falls back to the default theme only when none was assigned before loading.
                if (Theme == null)
                    SetValue(ThemeProperty, MisaViarResources.DefaultTheme);
                // ReadLocalValue sees only a locally set Style. Any other source of style does not
                // stop MonthStyle from being applied.
                object lv = ReadLocalValue(StyleProperty);
                if (lv == null || lv == DependencyProperty.UnsetValue)
                {
                    Style = MonthStyle;
                }
                // Groups are rebuilt when there is no grouping or at most one group item.
                if (string.IsNullOrEmpty(_groupBy) || _currView.GroupItems.Count <= 1)
                {
                    UpdateGroups();
                }
                // EndUpdate runs only after storage, theme, style and groups are in place.
                EndUpdate();
                SynchScrollBarWithScheduler();

                // Passing true registers the handler for handled events too, so double clicks are
                // detected even when a child element marks the mouse press handled.
                AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(DoubleClickMouseLeftButtonDown), true);
            }
            else
            {
                // On a reload while still attached, EndUpdate is queued to the dispatcher rather
                // than run inside the Loaded handler.
                Dispatcher.BeginInvoke(new Action(EndUpdate));
            }
        }

        private void MisaViar_Unloaded(object sender, RoutedEventArgs e)
        {
            this.LayoutUpdated -= new EventHandler(this.MisaViar_LayoutUpdated);
            // Teardown is deferred because Unloaded can fire while the control is only being
            // moved. By the time the dispatcher runs it, the control may be back in the tree, and
            // then nothing is detached.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // check if we are still in the visual tree; if not, dispose everything
                if (!PlatformIndependent.IsInVisualTree(this) && !this.IsInAlivePage())
                {
                    // Resetting the flag makes the next Loaded perform the full attach again.
                    this._attached = false;
                    DetachFromStorage();
                    _visibleDates.CollectionChanged -= _visibleDates_CollectionChanged;
                    _activeRemindersInternal.CollectionChanged -= _activeRemindersInternal_CollectionChanged;
                    this.CalendarHelper.PropertyChanged -= this.CalendarHelper_PropertyChanged;
                    // ClearWindows also removes the double-click handler that Loaded added.
                    ClearWindows();
                }
            }));
        }

        private void Initialize()
        {
            if (Theme == null)
                SetValue(ThemeProperty, C1.Silverlight.Schedule.MisaViarResources.DefaultTheme);
            // Only Unloaded is hooked here; the storage and collection wiring waits for Loaded.
            Unloaded += new RoutedEventHandler(MisaViar_Unloaded);
        }

        /// <summary>
        /// Handles double click event.
        /// </summary>
        private void DoubleClickMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Counts as a double click when the second press comes within 400 ms and within 2
            // pixels of the first, measured as squared distance of at most 4. Example: (100,100)
            // then (101,101) gives 1+1=2, a double click; (102,101) gives 4+1=5, not one.
            DateTime now = DateTime.Now;
            Point mousePos = e.GetPosition(this);
            if (now.Subtract(_lastTime).TotalMilliseconds <= 400)
            {
                double x = _lastPos.X - mousePos.X;
                double y = _lastPos.Y - mousePos.Y;
                if ((x * x + y * y) <= 4)
                {
                    FrameworkElement fe = e.OriginalSource as FrameworkElement;
                    if (fe != null)
                    {
                        var interval = fe.DataContext as VisualInterval;
                        if (interval != null)
                        {
                            // A dialog opens only when the pressed element's DataContext is a
                            // VisualInterval. Presses on other elements still consume the click
                            // pair.
                            NewAppointmentDialog(interval);
                        }
                    }
                    // Returning without updating _lastTime keeps the first press as reference, so
                    // a third quick press near it also counts as a double click.
                    return;
                }
            }
            _lastTime = now;
            _lastPos = mousePos;
        }

        internal bool IsLoaded { get { return _isLoaded; } }

        /// <summary>
        /// Reports the same flag as IsLoaded.
        /// </summary>
        internal bool IsInitialized { get { return _isLoaded; } }

        #endregion

        #region ** notifications from the datastorage

        // When collection of active reminders is updated
        //  (ex. something is added to collection or removed from collection)
        private void _activeRemindersInternal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When the last active reminder goes away, the reminders window closes. Its wnd_Closed
            // handler then clears _remindersWindow.
            if (_activeRemindersInternal.Count == 0 && _remindersWindow != null)
            {
                _remindersWindow.Close();
            }
        }

        private void ShowReminder(Reminder reminder)
        {
            // Reminders are not shown before the control has loaded or after it is disposed.
            if (!IsLoaded || _isDisposed)
                return;

            ShowReminderWindow(reminder);
        }

        // Actually update the UI.
        private void ShowReminderWindow(Reminder reminder)
        {
            // Only one reminders window exists. A new reminder just retargets its Tag and makes it
            // visible again.
            if (_remindersWindow != null)
            {
                _remindersWindow.Tag = reminder;
                _remindersWindow.Visibility = Visibility.Visible;
            }
            else
            {
                _remindersWindow = CreateC1Dialog();
                // Reenables the minimize button that CreateC1Dialog turns off.
                _remindersWindow.ShowMinimizeButton = true;
                _remindersWindow.MaxHeight = 500;
                _remindersWindow.MaxWidth = 800;
                _remindersWindow.ContentTemplate = ShowRemindersTemplate;
                // The hash code keeps names distinct when several schedulers share a page.
                _remindersWindow.Name = this.Name + "Reminders" + this.GetHashCode();
                // The template binds against the scheduler itself.
                _remindersWindow.DataContext = this;
                _remindersWindow.ApplyTemplate();

                _remindersWindow.Tag = reminder;
                // wnd_Closed nulls the field, so the next reminder builds a fresh window.
                _remindersWindow.Closed += new EventHandler(wnd_Closed);

                _remindersWindow.Show();
            }
        }
        #endregion

        #region ** dialogs

        private bool CanShowAppointment()
        {
            return true;
        }

        private void EditAppointmentInternal(Appointment appointment)
        {
            // A null appointment opens nothing.
            if (appointment == null)
                return;


            EditAppointmentInternalWindow(appointment);
        }

        private void EditAppointmentInternalWindow(Appointment appointment)
        {
            // Only one editor per appointment. An existing one, matched by the copy or by its
            // original, is restored from minimized and brought to front.
            C1Window wnd = FindAppointmentWindow(appointment);
            if (wnd != null)
            {
                if (wnd.WindowState == C1WindowState.Minimized)
                    wnd.WindowState = C1WindowState.Normal;
                wnd.BringToFront();
                return;
            }

            // Edits go to a copy whose Tag holds the original. The original stays untouched until
            // appWindow_Closed merges an OK result back.
            Appointment app = appointment.Copy();

            app.BeginEdit();
            app.Tag = appointment;

            C1Window wd = CreateAppointmentWindow();
            wd.DataContext = app;
            wd.Content = app;
            wd.ContentTemplate = EditAppointmentTemplate;
            wd.Closed += new EventHandler(appWindow_Closed);
            // Registering the window lets FindAppointmentWindow, CloseSeriesWindows and
            // ClearWindows locate it later.
            _appointmentWindows.Add(wd);

            wd.Show();
        }

        private void PropagatePropsToDialog(FrameworkElement window)
        {
            // Uses the control's language when one is found, otherwise the current culture's name.
            // Flow direction is copied so dialogs match the scheduler.
            XmlLanguage lang = DateTimeUtils.GetLanguage(this);
            if (lang != null)
                window.Language = lang;
            else
                window.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.Name);
            window.FlowDirection = this.FlowDirection;
        }

        private C1Window CreateAppointmentWindow()
        {
            var cw = new C1Window();
            PropagatePropsToDialog(cw);

            // Sizes come from Settings, which appWindow_Closed updates, so each editor reopens at
            // the size the last one closed with.
            cw.MinHeight = Settings.AppointmentDialogMinSize.Height;
            cw.MinWidth = Settings.AppointmentDialogMinSize.Width;
            cw.Height = Settings.AppointmentDialogSize.Height;
            cw.Width = Settings.AppointmentDialogSize.Width;
            cw.CenterOnScreen();
            Style windowStyle = GetC1WindowStyle(Theme);
            if (windowStyle != null)
                cw.Style = windowStyle;
            return cw;
        }

        private void appWindow_Closed(object sender, EventArgs e)
        {
            // Set on every close, whatever the dialog result.
            _needFocusSelectedAppointment = true;
            C1Window wnd = sender as C1Window;

            // Prefers the rendered size and falls back to the requested size. If both are zero the
            // stored size is unchanged.
            if (wnd.ActualHeight > 0 && wnd.ActualWidth > 0)
            {
                this.Settings.AppointmentDialogSize = new Size(wnd.ActualWidth, wnd.ActualHeight);
            }
            else if (wnd.Height > 0 && wnd.Width > 0)
            {
                this.Settings.AppointmentDialogSize = new Size(wnd.Width, wnd.Height);
            }

            
            Appointment app = (Appointment)wnd.Content;
            
            // The window is unhooked and unregistered before its result is processed, so a later
            // FindAppointmentWindow will not find it.
            wnd.Closed -= new EventHandler(appWindow_Closed);
            if (_appointmentWindows.Contains(wnd))
                _appointmentWindows.Remove(wnd); 
            if (wnd.DialogResult != MessageBoxResult.OK)
            {
                // On cancel, the event receives the original appointment rather than the discarded
                // copy, when the copy carries one in Tag.
                if (app != null && app.Tag is Appointment)
                    app = app.Tag as Appointment;

                var e2 = new AppointmentActionEventArgs(app);
                this.OnUserClosingAppointment(e2);
            }
            else
            {
                if (app != null)
                {
                    // Appointment-changed notifications are suppressed while an occurrence or
                    // exception is merged. Every path below resets the flag.
                    if (app.RecurrenceState == RecurrenceStateEnum.Occurrence || app.RecurrenceState == RecurrenceStateEnum.Exception)
                        _skipAppChangedEvent = true;
                    // Content with no original in Tag is committed directly with EndEdit.
                    if (!(app.Tag is Appointment))
                        app.EndEdit();
                    else
                    {
                        var org = (Appointment)app.Tag;
                        // The copy takes back the original's own Tag, dropping its reference to
                        // the original.
                        app.Tag = org.Tag;



                        org.BeginEdit();
                        org.CopyFrom(app, false);

                        // A recurring original is also marked dirty after the copy.
                        if (org.IsRecurring)
                            org.SetDirty();


                        var ee = new AppointmentActionEventArgs(org);
                        // Handlers see the original already holding the new values. Setting
                        // Handled rolls them back through CancelEdit.
                        this.OnBeforeAppointmentSave(ee);

                        if (ee.Handled)
                        {
                            // Cancel appointment changes if form submit handled
                            org.CancelEdit();
                            this._skipAppChangedEvent = false;
                            return;
                        }

                        

                        org.EndEdit();

                        // An edited occurrence also marks its parent recurrence dirty. It starts
                        // an edit on the parent only when one is not already open.
                        if (org.ParentRecurrence != null)
                        {
                            _skipAppChangedEvent = false;
                            if (!org.ParentRecurrence.IsEdit)
                                org.ParentRecurrence.BeginEdit();
                            org.ParentRecurrence.SetDirty();
                            org.ParentRecurrence.EndEdit();
                        }


                        // Only standalone appointments and masters are added to the collection,
                        // and only once. Occurrences and exceptions never are.
                        if (!_appCollection.Contains(org) && (org.RecurrenceState == RecurrenceStateEnum.NotRecurring || org.RecurrenceState == RecurrenceStateEnum.Master))
                            _appCollection.Add(org); 
                    }
                    _skipAppChangedEvent = false; 
                }


            }

        }
        private void CloseAppointmentForms(Appointment app)
        {
            // Closes the editor whose copy or original is app, if one is open.
            var form = FindAppointmentWindow(app);
            if (form != null)
            {
                form.Close();
                _appointmentWindows.Remove(form);
            }
        }
        private void wnd_Closed(object sender, EventArgs e)
        {
            var wnd = sender as C1Window;
            // Only the reminders window resets _remindersWindow. Any other window closed here only
            // loses this handler.
            if (wnd == _remindersWindow)
            {
                _remindersWindow = null;
            }
            wnd.Closed -= new EventHandler(this.wnd_Closed);
        }

        private C1Window FindAppointmentWindow(Appointment app)
        {
            // Returns the first registered window whose content is app or whose copy has app in
            // Tag. Every registered window's Content is expected to be an Appointment.
            foreach (C1Window wnd in _appointmentWindows)
            {
                Appointment appointment = (Appointment)wnd.Content;
                if (appointment == app || appointment.Tag == app)
                    return wnd;
            }
            return null;
        }

        private Appointment FindAppointmentInAppointmentWindow(Appointment originalAppointment)
        {
            C1Window appointmentWindow = FindAppointmentWindow(originalAppointment);
            if (appointmentWindow != null)
            {
                // Returns the copy being edited, not the original.
                return (Appointment)appointmentWindow.Content;
            }
            return null;
        }

        public void EditRecurrenceDialog(Appointment appointment)
        {
            if (appointment == null || !CanShowDialog())
                return;
            // True when the appointment has no recurrence yet, so the pattern below is given
            // defaults taken from its start.
            bool changesRecurrrence = appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring;

            // An occurrence or exception is replaced by its master, so the whole series pattern is
            // edited.
            if (appointment.ParentRecurrence != null)
                appointment = appointment.ParentRecurrence;

            // The pattern is edited on a copy whose Tag points to the master or standalone
            // appointment. recur_Closed applies it back on OK.
            var app = new Appointment();
            app.CopyFrom(appointment, true);
            app.Tag = appointment;
            app.ParentCollection = appointment.ParentCollection;
            var recInfo = app.GetRecurrencePattern();
            recInfo.Info = this.DataStorage.Info;

            if (changesRecurrrence)
            {
                DateTime start = app.Start;

                recInfo.DayOfWeekMask = DateTimeUtils.ToWeekDaysEnum(appointment.Start.DayOfWeek);
                recInfo.DayOfMonth = start.Day;
                recInfo.MonthOfYear = start.Month;



                DayOfWeek dow = appointment.Start.DayOfWeek;
                // Counts earlier days in the month that share the start's weekday to get the
                // instance. Example: a start on Wednesday the 15th, in a month beginning on a
                // Wednesday, passes Wednesdays on the 1st and 8th, giving 3, the third Wednesday.
                // Values run from 1 to 5.
                int index = 1; // When Index equals 1 we need 1st occurrence.
                var dat = new DateTime(start.Year, start.Month, 1);
                for (int i = 1; i < recInfo.DayOfMonth; i++)
                {
                    if (dat.DayOfWeek == dow)
                        index++;
                    dat = dat.AddDays(1);
                }
                recInfo.Instance = (WeekOfMonthEnum)index; // There is a direct conversion from WeekOfMonthEnum to int.
            }
            C1Window wnd = CreateC1Dialog();

            wnd.Content = recInfo;
            wnd.MaxHeight = 480;
            wnd.MaxWidth = 640;
            wnd.MinHeight = 440;
            wnd.MinWidth = 560;
            wnd.Tag = appointment;
            wnd.Header = C1.Silverlight.Schedule.Resources.MisaVia_EditRecurrence.Title;
            wnd.ContentTemplate = EditRecurrenceTemplate;
            // Tells the template whether the appointment already had a recurrence.
            wnd.Resources.Add("IsOld", !changesRecurrrence);
            wnd.Closed += new EventHandler(recur_Closed);

            wnd.ShowModal();
        }
        private void recur_Closed(object sender, EventArgs e)
        {
            var wnd = sender as C1Window;
            // Any result other than OK discards the edited pattern.
            if (wnd != null && wnd.DialogResult == MessageBoxResult.OK)
            {
                var recInfo = wnd.Content as RecurrencePattern;
                if (recInfo != null)
                {
                    // The pattern's parent is the copy made in EditRecurrenceDialog, and its Tag
                    // is the real appointment.
                    var app = recInfo.ParentAppointment;
                    var org = app.Tag as Appointment;
                    if (org != null)
                    {
                        app.Tag = org.Tag;

                        // New recurrence pattern should be applied to original recurring appointment just after
                        // CopyPatternFrom() method call and not when appointment saved.
                        org.CopyPatternFrom(app);
                        // When the appointment is still recurring, its start and duration follow
                        // the edited pattern, and its own pattern is then marked dirty.
                        if (org.IsRecurring)
                        {
                            org.Duration = recInfo.Duration;
                            org.Start = recInfo.StartTime;
                            recInfo = org.GetRecurrencePattern();
                            recInfo.SetDirty(true);
                        }
                    }
                }
            }
        }

        public void SelectFromListDialog(IList sourceList, IList targetList, Type itemType, Appointment app, string windowTitle)
        {
            // Edit and multi-select permissions come from Settings for contacts, resources and
            // categories. Any other item type allows both.
            if (itemType == typeof(Contact))
            {
                SelectFromListDialog(sourceList, targetList, itemType, app, windowTitle, Settings.AllowContactsEditing, Settings.AllowContactsMultiSelection);
            }
            else if (itemType == typeof(Resource))
            {
                SelectFromListDialog(sourceList, targetList, itemType, app, windowTitle, Settings.AllowResourcesEditing, Settings.AllowResourcesMultiSelection);
            }
            else if (itemType == typeof(Category))
            {
                SelectFromListDialog(sourceList, targetList, itemType, app, windowTitle, Settings.AllowCategoriesEditing, Settings.AllowCategoriesMultiSelection);
            }
            else
            {
                SelectFromListDialog(sourceList, targetList, itemType, app, windowTitle, true, true);
            }
        }

        public void SelectFromListDialog(IList sourceList, IList targetList, Type itemType, Appointment app, string windowTitle, bool allowEdit, bool allowMultipleSelection)
        {
            if (!CanShowDialog())
                return;

            C1Window wnd = CreateC1Dialog();
            wnd.DataContext = this;
            wnd.ContentTemplate = SelectFromListTemplate;
            // The lists and flags travel to the template through the window's resources under
            // these keys.
            wnd.Resources.Add("SourceCollection", sourceList);
            wnd.Resources.Add("TargetCollection", targetList);
            wnd.Resources.Add("ItemType", itemType);
            wnd.Resources.Add("AllowEdit", allowEdit);   
            wnd.Resources.Add("AllowMultipleSelection", allowMultipleSelection);

            // The three known titles are swapped for localized headers. Any other string is used
            // as the header unchanged.
            switch (windowTitle)
            {
                case "Resources":
                    wnd.Header = C1.Silverlight.Schedule.Resources.MisaVia_SelectFromListScene.Resources;
                    break;
                case "Contacts":
                    wnd.Header = C1.Silverlight.Schedule.Resources.MisaVia_SelectFromListScene.Contacts;
                    break;
                case "Categories":
                    wnd.Header = C1.Silverlight.Schedule.Resources.MisaVia_SelectFromListScene.Categories;
                    break;
                default:
                    wnd.Header = windowTitle;
                    break;
            }

            wnd.ShowModal();
        }

        private C1Window CreateC1Dialog()
        {
            var cw = new C1Window();
            PropagatePropsToDialog(cw);
            Style windowStyle = GetC1WindowStyle(Theme);
            if (windowStyle != null)
                cw.Style = windowStyle;
			// Dialogs from here are fixed-size and centered, with no maximize or minimize buttons
			// unless a caller turns one back on.
			cw.ShowMaximizeButton = false;
			cw.ShowMinimizeButton = false;
			cw.IsResizable = false;
            cw.CenterOnScreen();
            return cw;
        }
        private bool CanShowDialog()
        {
            return true;
        }

        private void ShowRecChoiceDialog(Appointment appointment, bool remove)
        {
            var recChoiceControl = new RecChoiceControl(this, appointment, remove);

            C1Window wnd = CreateC1Dialog();
            wnd.Header = recChoiceControl.Title;
            wnd.Name = "RecChoice";
            wnd.Content = recChoiceControl;

            // The mode decides which Closed handler acts on the user's choice.
            if (remove)
                wnd.Closed += new EventHandler(deleteChoice_Closed);
            else
                wnd.Closed += new EventHandler(editChoice_Closed);

           
            wnd.ShowModal();
        }
        private void editChoice_Closed(object sender, EventArgs e)
        {
            var wnd = sender as C1Window;
            if (wnd.DialogResult == MessageBoxResult.OK)
            {
                var recChoice = wnd.Content as RecChoiceControl;
                if (recChoice != null)
                {
                    var app = recChoice.Appointment;
                    // Choosing the series rather than the single occurrence edits the master. A
                    // null master opens nothing, because EditAppointmentInternal ignores null.
                    if (!recChoice.IsOccurrence)
                        app = app.ParentRecurrence;
                    EditAppointmentInternal(app);
                }
            }
        }

        private void deleteChoice_Closed(object sender, EventArgs e)
        {
            var wnd = sender as C1Window;
            if (wnd.DialogResult == MessageBoxResult.OK)
            {
                var recChoice = wnd.Content as RecChoiceControl;
                if (recChoice != null)
                {
                    var app = recChoice.Appointment;
                    // The occurrence's own editor is closed first.
                    CloseAppointmentForms(app);

                    if (!recChoice.IsOccurrence)
                    {
                        // For a series, every editor tied to the master is closed before the
                        // master itself is deleted.
                        app = app.ParentRecurrence;
                        CloseSeriesWindows(app);
                    }
                    app.Delete();
                }
            }
        }

        private void CloseSeriesWindows(Appointment app)
        {
            // Walks backward because matched windows are removed from the list during the loop.
            for (int i = this._appointmentWindows.Count - 1; i >= 0; i--)
            {
                var wnd = this._appointmentWindows[i];
                var appointment = (Appointment)wnd.Content;
                // Matches editors of the master, of its copy, of any occurrence, and of copies of
                // occurrences.
                if (appointment == app || appointment.Tag == app || appointment.ParentRecurrence == app || (appointment.Tag is Appointment && ((Appointment)appointment.Tag).ParentRecurrence == app))
                {
                    wnd.Close();
                    _appointmentWindows.Remove(wnd);
                }
            }
        }

        private void ClearWindows()
        {
            // Undoes the handler added in Loaded, so the next attach does not register it twice.
            this.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.DoubleClickMouseLeftButtonDown));
            if (_remindersWindow != null)
            {
                _remindersWindow.Close();
                _remindersWindow = null;
            }
            // Closes from the end so list changes made by close handlers do not skip windows. The
            // final Clear drops any entries that remain.
            for (int i = _appointmentWindows.Count - 1; i >= 0; i--)
            {
                _appointmentWindows[i].Close();
            }
            _appointmentWindows.Clear();  
        }

        #region ** data import/export
        // move items from xml/ical
        protected override void OnDrop(DragEventArgs e)
        {
            IDataObject data = e.Data;
            object fl = data.GetData(DataFormats.FileDrop);
            if (fl != null)
            {
                FileInfo[] files = (FileInfo[])fl;
                foreach (FileInfo file in files)
                {
                    // Only an exact ".ics" extension selects iCal. Every other file, including
                    // ".ICS", is read as XML.
                    FileFormatEnum iformat = FileFormatEnum.XML;
                    if (file.Extension == ".ics")
                        iformat = FileFormatEnum.iCal;
                    // Each file has its own try block, so one failed import shows an error and the
                    // loop goes on. Handled is set once any file imports.
                    try
                    {
                        using (Stream s = file.OpenRead())
                        {
                            this.DataStorage.Import(s, iformat);
                        }
                        e.Handled = true;
                    } catch
                    {
                        ShowErrorMessage(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.ImportError);
                    }
                }
            }
            // The base handler runs whether or not any import succeeded.
            base.OnDrop(e);
        }
        #endregion
        #endregion

    }
    #endregion
}
