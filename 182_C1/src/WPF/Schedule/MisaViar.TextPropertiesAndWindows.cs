using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using C1.MisaVia;
using C1.WPF.Schedule;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Markup;
using C1.Util.Localization;
using C1.WPF;
#if c1singleasm
using C1.WPF.DateTimeEditors;

#endif

namespace C1.WPF.Schedule
{
    public partial class MisaViar : Control, 
        ICoverPaneHostControl,
        IDisposable,
        ICalendarHelperOwner,
        IWeakEventListener
    {
        #region Public Properties

        #region PreviousAppointmentText

        /// <summary>
        /// Gets or sets the 'Previous Appointment' navigation pane text.
        /// </summary>
        [C1Description("MisaViar.PreviousAppointmentText", "The 'Previous Appointment' navigation pane text.")]
        [C1Category("Appearance")]
        public string PreviousAppointmentText
        {
            get { return (string)GetValue(PreviousAppointmentTextProperty); }
            set { SetValue(PreviousAppointmentTextProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the PreviousAppointmentText property should be serialized at design time.
        /// This member supports the internal infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [Obfuscation(Exclude = true)]
        protected internal bool ShouldSerializePreviousAppointmentText()
        {
            if (ReadLocalValue(PreviousAppointmentTextProperty) == DependencyProperty.UnsetValue)
            {
                return false;
            }
            return (!string.IsNullOrEmpty(PreviousAppointmentText));
        }

        private static void OnPrevNextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar ctrl = d as MisaViar;
            if (string.IsNullOrEmpty((string)e.NewValue))
            {
                if (object.ReferenceEquals(e.Property, PreviousAppointmentTextProperty))
                {
                    ctrl.InvalidateProperty(PreviousAppointmentTextProperty);
                }
                else
                {
                    ctrl.InvalidateProperty(NextAppointmentTextProperty);
                }
            }
        }

        private static object CoercePreviousAppointmentText(DependencyObject d, object baseValue)
        {
            if ((baseValue == null) || (baseValue == DependencyProperty.UnsetValue) || string.IsNullOrEmpty((string)baseValue))
            {
                return C1.WPF.Localization.C1Localizer.GetString("MiscStrings", "PreviousAppointment", "Previous Appointment");
            }
            return baseValue;
        }

        #endregion PreviousAppointmentText

        #region NextAppointmentText

        /// <summary>
        /// Gets or sets the 'Next Appointment' navigation pane text.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MisaViar.NextAppointmentText", "The 'Next Appointment' navigation pane text.")]
        public string NextAppointmentText
        {
            get { return (string)GetValue(NextAppointmentTextProperty); }
            set { SetValue(NextAppointmentTextProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the NextAppointmentText property should be serialized at design time.
        /// This member supports the internal infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [Obfuscation(Exclude = true)]
        protected internal bool ShouldSerializeNextAppointmentText()
        {
            if (ReadLocalValue(NextAppointmentTextProperty) == DependencyProperty.UnsetValue)
            {
                return false;
            }
            return (!string.IsNullOrEmpty(NextAppointmentText));
        }
        
        private static object CoerceNextAppointmentText(DependencyObject d, object baseValue)
        {
            if ((baseValue == null) || (baseValue == DependencyProperty.UnsetValue) || string.IsNullOrEmpty((string)baseValue))
            {
                return C1.WPF.Localization.C1Localizer.GetString("MiscStrings", "NextAppointment", "Next Appointment");
            }
            return baseValue;
        }

        #endregion NextAppointmentText

        #region EmptyGroupName

        /// <summary>
        /// Gets or sets the default value for the SchedulerGroupItem.Name property.
        /// </summary>
        [C1Description("MisaViar.EmptyGroupName", "Gets or sets the default value for the SchedulerGroupItem.Name property.")]
        [C1Category("Appearance")]
        public string EmptyGroupName
        {
            get { return (string)GetValue(EmptyGroupNameProperty); }
            set { SetValue(EmptyGroupNameProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the EmptyGroupName property should be serialized at design time.
        /// This member supports the internal infrastructure and is not intended to be used directly from your code.
        /// </summary>
        [Obfuscation(Exclude = true)]
        protected internal bool ShouldSerializeEmptyGroupName()
        {
            if (ReadLocalValue(EmptyGroupNameProperty) == DependencyProperty.UnsetValue)
            {
                return false;
            }
            return (!string.IsNullOrEmpty(EmptyGroupName));
        }

        private static void OnEmptyGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MisaViar ctrl = d as MisaViar;
            if (string.IsNullOrEmpty((string)e.NewValue))
            {
                ctrl.InvalidateProperty(EmptyGroupNameProperty);
            }
        }

        private static object CoerceEmptyGroupName(DependencyObject d, object baseValue)
        {
            if ((baseValue == null) || (baseValue == DependencyProperty.UnsetValue) || string.IsNullOrEmpty((string)baseValue))
            {
                return C1.WPF.Localization.C1Localizer.GetString("MiscStrings", "EmptyGroupName", "Calendar");
            }
            return baseValue;
        }
        
        #endregion EmptyGroupName

        #region AppointmentComparison

        /// <summary>
        /// Gets or sets an instance of a <see cref="Comparison{Appointment}"/> used to 
        /// compare appointments in <see cref="AppointmentIntervalControl"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Comparison<Appointment> AppointmentComparison
        {
            get
            {
                if (_appointmentComparison == null)
                {
                    _appointmentComparison = new Comparison<Appointment>(Compare);
                }
                return _appointmentComparison;
            }
            set
            {
                this._appointmentComparison = value;
            }
        }

        /// <summary>
        /// Compares two appointments.
        /// </summary>
        /// <param name="x">The first appointment to compare.</param>
        /// <param name="y">The second appointment to compare.</param>
        /// <returns>Zero, if appointments are the same, -1 if first argument
        /// is less then the second, otherwise 1.</returns>
        public int Compare(Appointment x, Appointment y)
        {
            int compare = x.Start.CompareTo(y.Start);
            if (compare == 0)
            {
                compare = string.Compare(x.Subject, y.Subject, CalendarHelper.Culture, System.Globalization.CompareOptions.IgnoreCase);
            }
            return compare;
        }

        #endregion AppointmentComparison

        #region StatusComparison

        /// <summary>
        /// Gets or sets an instance of a <see cref="Comparison{Status}"/> used 
        /// to compare statuses in <see cref="AppointmentIntervalControl"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Comparison<Status> StatusComparison
        {
            get
            {
                if (_statusComparison == null)
                {
                    _statusComparison = new Comparison<Status>(Compare);
                }
                return _statusComparison;
            }
            set
            {
                this._statusComparison = value;
            }
        }

        /// <summary>
        /// Compares two statuses.
        /// </summary>
        /// <param name="x">The first status to compare.</param>
        /// <param name="y">The second status to compare.</param>
        /// <returns>Integer value.</returns>
        public int Compare(Status x, Status y)
        {
            int statusType = (x == null) ? (int)StatusTypeEnum.Free : (int)x.StatusType;
            int xStatusType = (y == null) ? (int)StatusTypeEnum.Free : (int)y.StatusType;
            return statusType.CompareTo(xStatusType);
        }

        #endregion StatusComparison

        #region IsDragDropDisabled

        /// <summary>
        /// Gets or sets whether drag-and-drop mode for appoointments is turned on or off.
		/// <para>Set the <see cref="IsDragDropDisabled"/> property to true to disable drag and drop mode. 
		/// This property is set to false by default.</para>
        /// </summary>
        [DefaultValue(false)]
        [C1Description("MisaViar.IsDragDropDisabled", "Disables drag and drop operations.")]
        [C1Category("Behavior")]
        public bool IsDragDropDisabled
        {
            get { return (bool)GetValue(IsDragDropDisabledProperty); }
            set { SetValue(IsDragDropDisabledProperty, value); }
        }

        #endregion

        #region IsInPlaceEditingDisabled

        /// <summary>
        /// Gets or sets whether in-place-editing mode for appointments is turned on or off.
		/// <para>Set <see cref="IsInPlaceEditingDisabled"/> to true to disable the ability 
		/// to edit appointments directly in MisaViar.</para>
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("MisaViar.IsInPlaceEditingDisabled", "Disables in-place editing.")]
        public bool IsInPlaceEditingDisabled
        {
            get { return (bool)GetValue(IsInPlaceEditingDisabledProperty); }
            set { SetValue(IsInPlaceEditingDisabledProperty, value); }
        }

        #endregion

        #region ShowWorkTimeOnly

        /// <summary>
        /// Determines whether control shows working time only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("MisaViar.ShowWorkTimeOnly", "Determines whether control shows working time only.")]
        [C1Category("Behavior")]
        public bool ShowWorkTimeOnly
        {
            get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
            set { SetValue(ShowWorkTimeOnlyProperty, value); }
        }

        private static void OnShowWorkTimeOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MisaViar).OnShowWorkTimeChanged();
        }

        private void OnShowWorkTimeChanged()
        {
            if (_isUpdating) return;
            if (VisualIntervalScale.Days < 1)
            {
                RebuildVisualIntervals(false);
            }
        }

        #endregion

        #endregion

        #region Code

        private void MisaViar_Loaded(object sender, RoutedEventArgs e)
        {
            AttachToStorage();

            CollectionChangedEventManager.RemoveListener(_visibleDates, this);
            CollectionChangedEventManager.AddListener(_visibleDates, this);

            CollectionChangedEventManager.RemoveListener(_activeRemindersInternal, this);
            CollectionChangedEventManager.AddListener(_activeRemindersInternal, this);

            PropertyChangedEventManager.RemoveListener(CalendarHelper, this, string.Empty);
            PropertyChangedEventManager.AddListener(CalendarHelper, this, string.Empty);

            FindParentWindow();

            _appCollection.RefreshData(true);

            InvalidateProperty(ThemeProperty);

            OnViewTypeChanged();

            if (this.Style == null)
            {
                this.Style = this.MonthStyle;
            }

            if (string.IsNullOrEmpty(_groupBy) || (GroupItems.Count <= 1))
            {
                UpdateGroups();
            }

            EndUpdate();

            SynchScrollBarWithScheduler();
        }

        private void MisaViar_Unloaded(object sender, RoutedEventArgs e)
        {
            DetachFromStorage();

            PropertyChangedEventManager.RemoveListener(CalendarHelper, this, string.Empty);
            CollectionChangedEventManager.RemoveListener(_visibleDates, this);
            CollectionChangedEventManager.RemoveListener(_activeRemindersInternal, this);

            ClearWindows();
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            FindParentWindow();
            base.OnVisualParentChanged(oldParent);
        }



        private void Initialize()
        {
            this.Unloaded += MisaViar_Unloaded;
        }

        private void _activeRemindersInternal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_activeRemindersInternal.Count == 0)
            {
                if (WPFUtils.HostedInBrowser)
                {
                    HideReminderC1Window();
                }
                else
                {
                    HideReminderWindow();
                }
            }
        }

        private void HideReminderC1Window()
        {
            if (_remindersC1Window != null)
            {
                _remindersC1Window.Hide();
            }
        }

        private void HideReminderWindow()
        {
            if (_remindersWindow != null)
            {
                _remindersWindow.Hide();
            }
        }

        /// <summary>
        /// Shows specified reminder.
        /// </summary>
        /// <param name="reminder"></param>
        private void ShowReminder(Reminder reminder)
        {
            if (!IsLoaded || _isDisposed)
            {
                return;
            }

            // create reminders window if needed
            ContentControl wnd;
            if (_remindersC1Window != null)
            {
                ((FrameworkElement)_remindersC1Window).Tag = reminder;
                _remindersC1Window.Show();
            }
            else if (_remindersWindow != null)
            {
                _remindersWindow.Show();
                _remindersWindow.Tag = reminder;
            }
            else
            {
                wnd = null;
                if (WPFUtils.HostedInBrowser)
                {
                    _remindersC1Window = CreateC1Dialog();
                    _remindersC1Window.ShowMinimizeButton = true;
                    _remindersC1Window.MaxHeight = 500;
                    _remindersC1Window.MaxWidth = 800;
                    _remindersC1Window.Closed += new EventHandler(c1Wnd_Closed);
                    wnd = _remindersC1Window;
                }
                else
                {
                    var uri = new Uri("pack://application:,,,/C1.WPF.Schedule.4;component/Resources/bell.ico");
                    _remindersWindow = CreateDialog(uri);
                    _remindersWindow.ShowInTaskbar = true;
                    _remindersWindow.Closed += new EventHandler(wnd_Closed);
                    _remindersWindow.ResizeMode = System.Windows.ResizeMode.CanMinimize;
                    _remindersWindow.Owner = _parentWindow;
                    wnd = _remindersWindow;
                }
                wnd.Name = this.Name + "Reminders" + this.GetHashCode();
                wnd.Content = ActiveReminders;
                wnd.ContentTemplate = this.ShowRemindersTemplate;
                wnd.DataContext = this;
                wnd.ApplyTemplate();
                wnd.Tag = reminder;
                this.Focus();
                if (wnd is C1Window)
                {
                    ((C1Window)wnd).Show();
                }
                else
                {
                    ((Window)wnd).Owner = _parentWindow;
                    ((Window)wnd).Show();
                }
            }

            // reproduce the sound associated with this reminder
            System.Media.SoundPlayer player;
            if (reminder.ParentAppointment.ReminderPlaySound)
            {
                player = new System.Media.SoundPlayer();
                if (reminder.ParentAppointment.ReminderOverrideDefault
                    && (reminder.ParentAppointment.ReminderSoundFile.Length > 0))
                    player.SoundLocation = reminder.ParentAppointment.ReminderSoundFile;
                try
                {
                    player.Play();
                }
                catch
                {
                    player = new System.Media.SoundPlayer();
                    player.Play();
                }
            }
        }

        private void wnd_Closed(object sender, EventArgs e)
        {
            Window wnd = sender as Window;
            if (wnd == _remindersWindow)
            {
                _remindersWindow = null;
            }
            wnd.Closed -= new EventHandler(wnd_Closed);
        }

        private void c1Wnd_Closed(object sender, EventArgs e)
        {
            C1Window wnd = sender as C1Window;
            if (wnd == _remindersC1Window)
            {
                _remindersC1Window = null;
            }
            wnd.Closed -= new EventHandler(c1Wnd_Closed);
        }

        private bool CanShowAppointment()
        {
            return true;
        }

        private void EditAppointmentInternal(C1.MisaVia.Appointment appointment)
        {
            if (appointment == null) return;

            if (WPFUtils.HostedInBrowser)
            {
                // bring appointment window to front.
                C1Window wnd = FindAppointmentC1Window(appointment);
                if (wnd != null)
                {
                    if (wnd.WindowState == C1WindowState.Hidden)
                    {
                        wnd.WindowState = C1WindowState.Normal;
                    }
                    wnd.BringToFront();
                    return;
                }
            }
            else
            {
                // bring appointment window to front.
                Window w = FindAppointmentWindow(appointment);
                if (w != null)
                {
                    if (w.WindowState == WindowState.Minimized)
                    {
                        w.WindowState = WindowState.Normal;
                    }
                    w.Activate();
                    return;
                }
            }

            Appointment copy = appointment.Copy();
            copy.BeginEdit();
            copy.Tag = appointment;

            // create dialog
            ContentControl cc = null;
            if (WPFUtils.HostedInBrowser)
            {
                C1Window newWindow = CreateAppointmentC1Window();
                _appointmentWindows.Add(newWindow);
                newWindow.Closed += new EventHandler(appWindow_Closed);
                cc = newWindow;
            }
            else
            {
                Window dialog = CreateAppointmentWindow();
                dialog.Closed += new EventHandler(appWindow_Closed);
                cc = dialog;
            }

            // show window
            cc.DataContext = copy;
            cc.Content = copy;
            cc.ContentTemplate = this.EditAppointmentTemplate;

            this.Focus();
            if (cc is C1Window)
            {
                ((C1Window)cc).Show();
            }
            else
            {
                ((Window)cc).Owner = _parentWindow;
                ((Window)cc).Show();
                ((Window)cc).Activate();
            }
        }

        private void appWindow_Closed(object sender, EventArgs e)
        {
            // activate parent window if needed
            if (!WPFUtils.HostedInBrowser && _parentWindow != null)
            {
                _parentWindow.Activate();
            }

            ContentControl dialog = (sender as ContentControl);
            // save window bounds
            if (dialog.ActualHeight > 0 && dialog.ActualWidth > 0)
            {
                Settings.AppointmentDialogSize = new Size(dialog.ActualWidth, dialog.ActualHeight);
            }
            else if (dialog.Height > 0 && dialog.Width > 0)
            {
                Settings.AppointmentDialogSize = new Size(dialog.Width, dialog.Height);
            }
            // get a ref to the appointment
            Appointment savedApp = (Appointment)dialog.Content;
            // determine if user save or cancel appointment
            bool cancel = false;
            if (dialog is C1Window)
            {
                C1Window w = (C1Window)dialog;
                _appointmentWindows.Remove(w);
                w.Closed -= new EventHandler(appWindow_Closed);
                cancel = (w.DialogResult != MessageBoxResult.OK);
            }
            else if (dialog is Window)
            {
                Window w = (Window)dialog;
                w.Closed -= new EventHandler(appWindow_Closed);
                cancel = !(w.Tag != null && w.Tag.Equals("true"));
            }
            if (cancel)
            { // user cancelled by clicking on [x] or pressing [esc], or chose to cancel
                if (savedApp != null && savedApp.Tag is Appointment)
                {
                    savedApp = savedApp.Tag as Appointment;
                }
                AppointmentActionEventArgs ea =
                    new AppointmentActionEventArgs(UserClosingAppointmentEvent, savedApp);
                OnUserClosingAppointment(ea);
            }
            else
            { // user saved
                if (savedApp != null)
                {
                    if (savedApp.RecurrenceState == RecurrenceStateEnum.Occurrence || savedApp.RecurrenceState == RecurrenceStateEnum.Exception)
                    {
                        _skipAppChangedEvent = true;
                    }

                    if (savedApp.Tag == null || !(savedApp.Tag is Appointment))
                    {
                        savedApp.EndEdit();
                    }
                    else
                    {
                        // find original app
                        Appointment origApp = (Appointment)savedApp.Tag;
                        savedApp.Tag = origApp.Tag;

                        // modify original appointment
                        // 1. get original app in edit mode
                        origApp.BeginEdit();
                        // 2. copy edited properties from copy
                        origApp.CopyFrom(savedApp, false);
                        if (origApp.IsRecurring)
                        {
                            origApp.SetDirty();
                        }

                        AppointmentActionEventArgs e2 =
                            new AppointmentActionEventArgs(BeforeAppointmentSaveEvent, origApp);
                        OnBeforeAppointmentSave(e2);
                        if (e2.Handled)
                        {
                            origApp.CancelEdit();
                            _skipAppChangedEvent = false;
                            return;
                        }

                        // 3. close original recurrent
                        origApp.EndEdit();

                        // 4. mark parent as changed if needed
                        if (origApp.ParentRecurrence != null)
                        {
                            _skipAppChangedEvent = false;
                            if (!origApp.ParentRecurrence.IsEdit)
                            {
                                origApp.ParentRecurrence.BeginEdit();
                            }
                            origApp.ParentRecurrence.SetDirty();                            
                            origApp.ParentRecurrence.EndEdit();
                        }
                        if (!_appCollection.Contains(origApp))
                        {
                            // 5. add to collection
                            if (origApp.RecurrenceState == RecurrenceStateEnum.NotRecurring ||
                                origApp.RecurrenceState == RecurrenceStateEnum.Master)
                            {
                                _appCollection.Add(origApp);
                            }
                        }

                    }
                    _skipAppChangedEvent = false;
                }
            }
        }

        private void CloseAppointmentForms(Appointment app)
        {
            if (WPFUtils.HostedInBrowser)
            {
                C1Window wnd = FindAppointmentC1Window(app);
                if (wnd != null)
                {
                    wnd.Close();
                    _appointmentWindows.Remove(wnd);
                }
            }
            else
            {
                Window wnd = FindAppointmentWindow(app);
                if (wnd != null)
                {
                    wnd.Close();
                }
            }
        }

        private C1Window FindAppointmentC1Window(Appointment app)
        {
            foreach (C1Window w in _appointmentWindows)
            {
                Appointment container = (Appointment)w.Content;
                if (container == app || container.Tag == app)
                {
                    return w;
                }
            }
            return null;
        }

        private static Window FindAppointmentWindow(Appointment appointment)
        {
            if (Application.Current == null)
            {
                return null;
            }
            WindowCollection windows = Application.Current.Windows;
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                Window window = windows[i];
                if (window.Content is Appointment)
                {
                    Appointment container = (Appointment)window.Content;
                    if (container == appointment || container.Tag == appointment)
                    {
                        return window;
                    }
                }
            }

            return null;
        }

        private Appointment FindAppointmentInAppointmentWindow(Appointment originalAppointment)
        {
            ContentControl w = null;
            if (WPFUtils.HostedInBrowser)
            {
                w = FindAppointmentC1Window(originalAppointment);
            }
            else
            {
                w = FindAppointmentWindow(originalAppointment);
            }

            if (w != null)
            {
                return (Appointment)w.Content;
            }

            return null;
        }


        private void PropagatePropsToDialog(FrameworkElement window)
        {
            XmlLanguage xmlLang = DateTimeUtils.GetLanguage(this);
            if (xmlLang != null)
                window.Language = xmlLang;
            else
                window.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.Name);
            window.FlowDirection = this.FlowDirection;
        }

        private Window CreateAppointmentWindow()
        {
            DialogWindow result = new DialogWindow(this);
            PropagatePropsToDialog(result);
            result.MinHeight = Settings.AppointmentDialogMinSize.Height;
            result.MinWidth = Settings.AppointmentDialogMinSize.Width;
            result.Height = Settings.AppointmentDialogSize.Height;
            result.Width = Settings.AppointmentDialogSize.Width;
            result.ShowInTaskbar = true;
            result.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
            result.ResizeMode = System.Windows.ResizeMode.CanResize;
            result.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            result.Owner = _parentWindow;

            var uri = new Uri("pack://application:,,,/C1.WPF.Schedule.4;component/Resources/appointment.ico");
            result.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(uri);
            return result;
        }

        private C1Window CreateAppointmentC1Window()
        {
            C1Window result = new C1Window();
            PropagatePropsToDialog(result);
            result.MinHeight = Settings.AppointmentDialogMinSize.Height;
            result.MinWidth = Settings.AppointmentDialogMinSize.Width;
            result.Height = Settings.AppointmentDialogSize.Height;
            result.Width = Settings.AppointmentDialogSize.Width;
            result.CenterOnScreen();

            Style themeResourceStyle = GetC1WindowStyle(Theme);
            if (themeResourceStyle != null)
            {
                result.Style = themeResourceStyle;
            }

            return result;
        }


        /// <summary>
        /// Shows the recurrence dialog.
        /// </summary>
        /// <param name="appointment">The appointment instance to be edited.</param>
        /// <remarks>
        /// This method is used internally and typically should not
        /// be called directly from the code.
        /// </remarks>
        public void EditRecurrenceDialog(Appointment appointment)
        {
            if (appointment == null) return;
            bool isNew = (appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring);
            if (appointment.ParentRecurrence != null)
            { // recurring appointment
                appointment = appointment.ParentRecurrence;
            }

            Appointment copy = new Appointment();
            copy.CopyFrom(appointment, true);
            copy.Tag = appointment; // cash to reference
            copy.ParentCollection = appointment.ParentCollection;

            RecurrencePattern pattern = copy.GetRecurrencePattern();
            pattern.Info = DataStorage.Info;

            if (isNew)
            {
                DateTime start = copy.Start;
                DayOfWeek dOW = appointment.Start.DayOfWeek;
                pattern.DayOfWeekMask = dOW.ToWeekDaysEnum();
                pattern.DayOfMonth = start.Day;
                pattern.MonthOfYear = start.Month;
                int instance = 1;
                DateTime date = new DateTime(start.Year, start.Month, 1);
                for (int i = 1; i < pattern.DayOfMonth; i++)
                {
                    if (date.DayOfWeek == dOW)
                    {
                        instance++;
                    }
                    date = date.AddDays(1);
                }
                pattern.Instance = (WeekOfMonthEnum)instance;
            }

            ContentControl cc = null;
            if (WPFUtils.HostedInBrowser)
            {
                C1Window dialog = CreateC1Dialog();
                dialog.CenterOnScreen();
                dialog.Closed += new EventHandler(recur_Closed);
                dialog.MaxHeight = 480;
                dialog.MaxWidth = 640;
                dialog.MinHeight = 440;
                dialog.MinWidth = 560;
                cc = dialog;
                dialog.Header = C1.WPF.Localization.C1Localizer.GetString("EditRecurrence", "Title", "Appointment Recurrence");
            }
            else
            {
                var uri = new Uri("pack://application:,,,/C1.WPF.Schedule.4;component/Resources/appointment.ico");
                Window dialog = CreateDialog(uri);
                dialog.Title = C1.WPF.Localization.C1Localizer.GetString("EditRecurrence", "Title", "Appointment Recurrence");
                dialog.Owner = dialog.Owner ?? FindAppointmentWindow(appointment) ?? _parentWindow;
                dialog.Closed += new EventHandler(recur_Closed);
                cc = dialog;
            }

            cc.Content = pattern;
            cc.Tag = appointment;
            cc.ContentTemplate = this.EditRecurrenceTemplate;
            cc.Resources.Add("IsOld", !isNew);
            if (cc is C1Window)
            {
                C1Window dialog = cc as C1Window;
                dialog.ShowModal();
            }
            else
            {
                this.ShowDialog(cc as Window);
            }
        }

        private void recur_Closed(object sender, EventArgs e)
        {
            ContentControl cc = sender as ContentControl;
            if (cc is C1Window)
            {
                C1Window dialog = (C1Window)cc;
                dialog.Closed -= new EventHandler(recur_Closed);
                if (dialog.DialogResult != MessageBoxResult.OK)
                    return;
            }
            else if (cc is Window)
            {
                Window dialog = (Window)cc;
                dialog.Closed -= new EventHandler(recur_Closed);
                if (dialog.DialogResult == null || !(bool)dialog.DialogResult)
                    return;
            }
            else
            {
                // fail safe
                return;
            }

            RecurrencePattern pattern = cc.Content as RecurrencePattern;
            if (pattern != null)
            {
                Appointment copy = pattern.ParentAppointment;
                Appointment original = copy.Tag as Appointment;
                if (original != null)
                {
                    copy.Tag = original.Tag;
                    // update original
                    original.CopyPatternFrom(copy);
                    if (original.IsRecurring)
                    {
                        original.Duration = pattern.Duration;
                        original.Start = pattern.StartTime;
                        pattern = original.GetRecurrencePattern();
                        pattern.SetDirty(true);
                    }                  
                }
            }
        }

        /// <summary>
        /// Shows a dialog with a list of resources, statuses or categories that user can select or edit.
        /// </summary>
        /// <param name="sourceList">List of available to select items.</param>
        /// <param name="targetList">List of selected items.</param>
        /// <param name="itemType">Type of an item to be selected.</param>
        /// <param name="app">Appointment to select items for.</param>
        /// <param name="windowTitle">Title of the dialog window.</param>
        /// <remarks>
        /// This method is used internally and typically should not
        /// be called directly from the code.
        /// </remarks>
        public void SelectFromListDialog(System.Collections.IList sourceList, System.Collections.IList targetList, Type itemType, Appointment app, string windowTitle)
        {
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
            { // status object
                SelectFromListDialog(sourceList, targetList, itemType, app, windowTitle, true, true);
            }
        }

        internal string TimeFormatInternal { get; private set; }
        internal string HourFormatInternal { get; private set; }

        #endregion
    }
}
