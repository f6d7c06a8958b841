/*
 * Edits one Appointment inside a C1FullscreenDialog. The appointment arrives through DataContext
 * or the Appointment property, and OnDataContextChanged then derives the default start and
 * duration, header, recurrence selection, reminder and date pickers from it. Changes made in the
 * pickers, the all-day checkbox, the recurrence combo and the end-date controls are written back
 * to the appointment and, when it is a recurrence master, to its RecurrencePattern, after which
 * UpdateCalendars reloads the pickers. Two flags suppress handlers that would otherwise fire while
 * the code itself is changing controls. Save, cancel and the keyboard shortcuts end the edit by
 * setting the parent dialog's DialogResult, and the dialog's Unloaded event drops all references.
 */
using System;
using System.Collections.Generic;
using C1.MisaVia;
using C1.Xaml.DateTimeEditors;
using C1.Xaml;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
	public sealed partial class EditAppointmentControl : UserControl
	{
		#region Fields
		/// <summary>
		/// Found in the Loaded handler by walking up the visual tree; save and cancel set its
		/// DialogResult, and it is cleared when the dialog unloads.
		/// </summary>
		private C1FullscreenDialog _parentWindow;
		private C1.MisaVia.Appointment _appointment;
		/// <summary>
		/// Set only when the appointment has a ParentCollection; Ctrl+D deletes through it and does
		/// nothing while it is null.
		/// </summary>
		private MisaViar _scheduler;
		// helper flags to keep calendar and window behaviour consistent
		private bool _isLoaded;
        /// <summary>
        /// Has an empty-string default and is written only through the private Header setter, from
        /// UpdateWindowHeader.
        /// </summary>
        static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(EditAppointmentControl), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Time of day that chkAllDay_Unchecked adds to the start when an all-day appointment
        /// becomes a timed one.
        /// </summary>
        private TimeSpan _defaultStart;
        private TimeSpan _defaultDuration;
        /// <summary>
        /// Breaks the loop between UpdateRecurrenceState, which sets howOften.SelectedIndex, and
        /// howOften_SelectionChanged, which rebuilds the pattern and calls UpdateRecurrenceState
        /// again.
        /// </summary>
        private bool _updatingRecurrence;
        /// <summary>
        /// True while code changes recEndDate's MinDate or DateTime, so recEndDate_DateTimeChanged
        /// does not copy that value into the pattern.
        /// </summary>
        private bool _validatingRecStart;
        #endregion

		#region ** ctor
		public EditAppointmentControl()
		{
			InitializeComponent();

			// The order of this list is the index contract used by UpdateRecurrenceState and
			// howOften_SelectionChanged: 0 none, 1 daily, 2 workdays, 3 Monday/Wednesday/Friday, 4
			// Tuesday/Thursday, 5 weekly on the start weekday, 6 monthly, 7 yearly.
			var startWeek = new List<string>();
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recOnce);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recDaily);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recWeekdays);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recMonday);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recTuesday);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recWeekly);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recMonthly);
			startWeek.Add(C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.recYearly);
			howOften.ItemsSource = startWeek;
		}
		#endregion

        #region ** events handlers
        private void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            // activate edit dialog with appointment
            if (DataContext != null)
            {
                _appointment = DataContext as Appointment;

                if (_appointment != null)
                {
                    // use as Default arguments
                    _defaultStart = _appointment.AllDayEvent ? TimeSpan.FromHours(8) : _appointment.Start.TimeOfDay;
                    _defaultDuration = _appointment.AllDayEvent ? TimeSpan.FromMinutes(30) : _appointment.Duration;

                    if (_appointment.ParentCollection != null)
                    {
                        // for StartDayTime
                        _scheduler = ((MisaViaStorage)_appointment.ParentCollection.ParentStorage.ScheduleStorage).Scheduler;
                        if (_appointment.AllDayEvent)
                        {
                            _defaultStart = _scheduler.CalendarHelper.StartDayTime;
                            _defaultDuration = _scheduler.CalendarHelper.Info.TimeScale;
                        }
                    }
                    UpdateWindowHeader();
                    UpdateRecurrenceState();
                    // refresh reminder time
                    reminderTime.Value = _appointment.ReminderTimeBeforeStart;
                    UpdateCalendars();
                    // bind to calendar settings
                    if (_appointment.AllDayEvent)
                        startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.Date;
                    else
                        startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.DateTime;
                }
            }
        }

        private void EditAppointmentControl_Loaded(object sender, RoutedEventArgs e)
        {
            // activate edit dialog with appointment
            if (!_isLoaded)
            {
                // Loaded can run more than once; if the appointment is not yet set, a later Loaded
                // retries the lookup.
                _parentWindow = VTreeHelper.GetParentOfType(this, typeof(C1FullscreenDialog)) as C1FullscreenDialog;
                if (_parentWindow != null && _appointment != null)
                {
                    _parentWindow.Unloaded += new RoutedEventHandler(_parentWindow_Unloaded);
                    _isLoaded = true;
                }
            }
            // locate focus to subject - additional user comfort
            subject.Focus();
        }

        private void _parentWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            _parentWindow.Unloaded -= new RoutedEventHandler(_parentWindow_Unloaded);
            // The resulting DataContextChanged reaches OnDataContextChanged, which does nothing
            // for null.
            DataContext = null;
            _scheduler = null;
            _appointment = null;
            _parentWindow = null;
        }
        #endregion

		#region ** object model
        /// <summary>
        /// Gets or sets appointment content for the Editing Dialog
        /// </summary>
        public C1.MisaVia.Appointment Appointment
		{
			get { return _appointment; }
            set
            {
                _appointment = value;
                // The dialog is only known after Loaded, so a value set earlier reaches only this
                // control's DataContext.
                if (_parentWindow != null)
                {
                    _parentWindow.DataContext = value;
                    _parentWindow.Content = value;
                }
                DataContext = value;

                if (_appointment != null)
                {
                    // Header and recurrence state are refreshed here as well as in
                    // OnDataContextChanged, since that handler runs only when DataContext actually
                    // changes.
                    UpdateWindowHeader();
                    UpdateRecurrenceState();
                }
            }
		}
        /// <summary>
        /// Gets the Header of the EditDialog
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            private set { SetValue(HeaderProperty, value); }
        }
		#endregion

        #region ** tools properties
        private void UpdateRecurrenceState()
        {
            // Returns at once while a recurrence update is already running, which keeps
            // SelectionChanged from recursing.
            if (_appointment == null || _updatingRecurrence ) 
                return;
            _updatingRecurrence = true;

            // update how often
            if (_appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring)
            {
                // Non-recurring: the end-date panel is hidden and the combo is reset to the first
                // entry.
                recPanel.Visibility = Visibility.Collapsed;
                howOften.IsEnabled = true;
                howOften.SelectedIndex = 0;
            }
            else 
            {
                RecurrencePattern rp = _appointment.GetRecurrencePattern();
                switch (rp.RecurrenceType)
                {
                    case RecurrenceTypeEnum.Daily:
                        howOften.SelectedIndex = 1;
                        break;
                    case RecurrenceTypeEnum.Workdays:
                        howOften.SelectedIndex = 2;
                        break;
                    case RecurrenceTypeEnum.Weekly:
                        // detailed detection for WeekDayMask
                        WeekDaysEnum dom = rp.DayOfWeekMask;
                        // A weekly mask is matched against the fixed combo entries. Example:
                        // Monday through Friday fails the first test because Tuesday is set,
                        // passes the second, and gives index 4; Monday|Wednesday|Friday|Sunday
                        // gives index 3; Saturday alone gives 5.
                        if ((dom & WeekDaysEnum.Monday) == WeekDaysEnum.Monday &&
                            (dom & WeekDaysEnum.Wednesday) == WeekDaysEnum.Wednesday &&
                            (dom & WeekDaysEnum.Friday) == WeekDaysEnum.Friday &&
                            (dom & WeekDaysEnum.Tuesday) != WeekDaysEnum.Tuesday)
                                howOften.SelectedIndex = 3;
                        else if (
                            (dom & WeekDaysEnum.Tuesday) == WeekDaysEnum.Tuesday &&
                            (dom & WeekDaysEnum.Thursday) == WeekDaysEnum.Thursday)
                                howOften.SelectedIndex = 4;
                        else
                                howOften.SelectedIndex = 5;

                        break;
                    case RecurrenceTypeEnum.Monthly:
                        howOften.SelectedIndex = 6;
                        break;
                    case RecurrenceTypeEnum.Yearly:
                        howOften.SelectedIndex = 7;
                        break;
                }

                // Only a master exposes the end-date panel; any other recurring state, such as a
                // single occurrence, gets a disabled combo and a hidden panel.
                if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
                {
                    recPanel.Visibility = Visibility.Visible;
                    howOften.IsEnabled = true;

                    // validate datetime end CustomDateRange
                    _validatingRecStart = true;
                    if (startCalendar.DateTime != null)
                    {
                        // The pattern end must fall at least one day after the start date.
                        // Example: a start on the 10th at 15:00 gives a MinDate of the 11th at
                        // 00:00.
                        recEndDate.MinDate = startCalendar.DateTime.Value.Date.AddDays(1);
                    }
                    recEndDate.DateTime = rp.PatternEndDate;
                    _validatingRecStart = false;
                    // Setting IsChecked can raise the Checked or Unchecked handler, which writes
                    // NoEndDate and PatternEndDate back to the pattern.
                    recEndDateSet.IsChecked = !rp.NoEndDate;
                }
                else
                {
                    // block all controls for occurences
                    recPanel.Visibility = Visibility.Collapsed;
                    howOften.IsEnabled = false;
                }
            }
            _updatingRecurrence = false;
        }

		private void howOften_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// clear reccurence, if combo set to first index
			if (_appointment != null && !_updatingRecurrence)
			{
                _updatingRecurrence = true;
                // Index 0 removes the pattern. Every other index takes the pattern from
                // GetRecurrencePattern and sets its type and its day or month fields from the
                // appointment start.
                if (howOften.SelectedIndex == 0)
                    _appointment.ClearRecurrencePattern();
                else
                {
                    RecurrencePattern rp = _appointment.GetRecurrencePattern();
                    switch (howOften.SelectedIndex)
                    {
                        case 1:
                            rp.RecurrenceType = RecurrenceTypeEnum.Daily;
                            break;
                        case 2:
                            rp.RecurrenceType = RecurrenceTypeEnum.Workdays;
                            break;
                        case 3:
                            rp.RecurrenceType = RecurrenceTypeEnum.Weekly;
                            rp.DayOfWeekMask = WeekDaysEnum.Monday | WeekDaysEnum.Wednesday | WeekDaysEnum.Friday;
                            break;
                        case 4:
                            rp.RecurrenceType = RecurrenceTypeEnum.Weekly;
                            rp.DayOfWeekMask = WeekDaysEnum.Tuesday | WeekDaysEnum.Thursday;
                            break;
                        case 5:
                            rp.RecurrenceType = RecurrenceTypeEnum.Weekly;
                            // Converts the start's DayOfWeek to WeekDaysEnum by member name,
                            // ignoring case. Example: a Wednesday start gives
                            // WeekDaysEnum.Wednesday, so both enums must use the same names.
                            rp.DayOfWeekMask = (WeekDaysEnum)Enum.Parse(typeof(WeekDaysEnum),
                                Enum.GetName(typeof(DayOfWeek), _appointment.Start.DayOfWeek), true);
                            break;
                        case 6:
                            rp.RecurrenceType = RecurrenceTypeEnum.Monthly;
                            // Uses the start's day of month, so a start on the 31st stores
                            // DayOfMonth 31.
                            rp.DayOfMonth = _appointment.Start.Day;
                            break;
                        case 7:
                            rp.RecurrenceType = RecurrenceTypeEnum.Yearly;
                            rp.DayOfMonth = _appointment.Start.Day;
                            rp.MonthOfYear = _appointment.Start.Month;
                            break;
                    }
                }
                // The flag must be cleared first, because UpdateRecurrenceState returns
                // immediately while it is set.
                _updatingRecurrence = false;
                UpdateRecurrenceState();
				// refresh time calendars
				UpdateCalendars();
			}
		}

        private void recEndDateSet_Unchecked(object sender, RoutedEventArgs e)
        {
            // set NoEndDate property for reccuring task
            if (_appointment != null && _appointment.RecurrenceState == RecurrenceStateEnum.Master)
            {
                RecurrencePattern rp = _appointment.GetRecurrencePattern();
                // Only a master's pattern is changed; for other states the checkbox is ignored.
                rp.NoEndDate = true;
            }
        }

        private void recEndDateSet_Checked(object sender, RoutedEventArgs e)
        {
            // reset NoEndDate property for reccuring task
            if (_appointment != null && _appointment.RecurrenceState == RecurrenceStateEnum.Master)
            {
                RecurrencePattern rp = _appointment.GetRecurrencePattern();
                rp.NoEndDate = false;

                // sets an End Date of the event (can be set to the very far date with default setting)
                rp.PatternEndDate = recEndDate.DateTime.Value;
            }
        }

        /// <summary>
        /// Sets a custom date range of the recurring task
        /// </summary>
        private void recEndDate_DateTimeChanged(object sender, object e)
        {
            if (_appointment != null &&
                _appointment.RecurrenceState == RecurrenceStateEnum.Master &&
                !_validatingRecStart)
            {
                // sets an End Date of the event (can be set to the very far date with default setting)
                RecurrencePattern rp = _appointment.GetRecurrencePattern();
                // Skipped while _validatingRecStart is set, so MinDate clamping and values loaded
                // from the pattern are not written back.
                rp.PatternEndDate = recEndDate.DateTime.Value;
            }
        }

		private void startCalendar_DateTimeChanged(object sender, object e)
		{
			// just in case
			if (_appointment != null)
			{
				// The appointment start follows the picker at once; for a master, the pattern's
				// start date and start time follow too.
				_appointment.Start = startCalendar.DateTime.Value;
				if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
				{
					RecurrencePattern pattern = _appointment.GetRecurrencePattern();
                    _validatingRecStart = true;
                    // The guard is set because raising MinDate can move recEndDate's value and
                    // raise its change handler.
                    recEndDate.MinDate = startCalendar.DateTime.Value.Date.AddDays(1);
					_validatingRecStart = false;
					pattern.PatternStartDate = startCalendar.DateTime.Value;
					pattern.StartTime = _appointment.Start;
				}
				// activate time correctness monitoring in TimeCalendars
				UpdateCalendars();
			}
		}

        private void chkAllDay_Checked(object sender, RoutedEventArgs e)
        {
            if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
            {
                // update pattern for recurring master task
                var rp = _appointment.GetRecurrencePattern();
                // For a master, the pattern copies the appointment's current start and duration so
                // both stay in step.
                rp.StartTime = _appointment.Start;
                rp.Duration = _appointment.Duration;
            }
            // changing to DD editor interface
            startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.Date;
            UpdateWindowHeader();
            UpdateCalendars();
        }

        private void chkAllDay_Unchecked(object sender, RoutedEventArgs e)
        {
            // changing to TD editor interface
            _appointment.Start = _appointment.Start.Add(_defaultStart);
            _appointment.Duration = _defaultDuration;

            if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
            {
                // update pattern for recurring master task
                var rp = _appointment.GetRecurrencePattern();
                rp.StartTime = _appointment.Start;
                rp.Duration = _appointment.Duration;
            }
            startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.DateTime;
            UpdateWindowHeader();
            UpdateCalendars();
        }

		private void endCalendar_DateTimeChanged(object sender, object e)
		{
			// just in case
			if (_appointment != null)
			{
				// set initial value in days, not in datetime
				var rangeEnd = endCalendar.DateTime.Value;
				// The date-only picker shows the last included day, so one day is added to get the
				// exclusive end. Example: a picker value of the 5th sets End to the 6th at 00:00.
				if (_appointment.AllDayEvent)	// veeery specific calendar logic
					rangeEnd = rangeEnd.AddDays(1);

				// An end before the start is never stored. The picker turns red with a tooltip and
				// Save is disabled until a valid end or UpdateCalendars restores it.
				if (rangeEnd < Appointment.Start)
				{
					endCalendar.Foreground = endCalendar.BorderBrush = new SolidColorBrush(Windows.UI.Colors.Red);
					endCalendar.BorderThickness = new Thickness(2);
					ToolTipService.SetToolTip(endCalendar, C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.StartEndValidationFailed);
					saveButton.IsEnabled = false;
				}
				else
				{
					// Because the highlight is cleared only when Save was disabled, a valid value
					// after an invalid one undoes the error styling.
					_appointment.End = rangeEnd;
					if (!saveButton.IsEnabled)
					{
						saveButton.IsEnabled = true;
						endCalendar.ClearValue(ForegroundProperty);
						endCalendar.ClearValue(BorderBrushProperty);
						endCalendar.ClearValue(BorderThicknessProperty);
						endCalendar.ClearValue(ToolTipService.ToolTipProperty);
					}
				}
				// update recurring master task
				if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
				{
					// After any end change, a master's pattern takes its start time and duration
					// from the appointment.
					var pattern = _appointment.GetRecurrencePattern();
					pattern.StartTime = _appointment.Start;
					pattern.Duration = _appointment.Duration;
				}
			}
		}

		/// <summary>
		/// sets the calendars from the appointment values
		/// </summary>
		private void UpdateCalendars()
		{
			// set initial values from Appointment to calendars
			if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				// A master shows its pattern's StartTime and EndTime; any other appointment shows
				// its own Start and End.
				var pattern = _appointment.GetRecurrencePattern();
                startCalendar.DateTime = pattern.StartTime;
				var rangeEnd = pattern.EndTime;
				if (_appointment.AllDayEvent)
					rangeEnd = rangeEnd.AddDays(-1);
                endCalendar.DateTime = rangeEnd;
			}
			else
			{
                startCalendar.DateTime = _appointment.Start;
				var rangeEnd = _appointment.End;
				if (_appointment.AllDayEvent)
					rangeEnd = rangeEnd.AddDays(-1);
				endCalendar.DateTime = rangeEnd;
			}
			// clear any message or highlight
			if (!saveButton.IsEnabled)
			{
				saveButton.IsEnabled = true;
				endCalendar.ClearValue(BackgroundProperty);
				endCalendar.ClearValue(ForegroundProperty);
				endCalendar.ClearValue(BorderBrushProperty);
				endCalendar.ClearValue(BorderThicknessProperty);
				endCalendar.ClearValue(ToolTipService.ToolTipProperty);
			}
		}

		private void UpdateWindowHeader()
		{
			string hdr;
			var subj = string.Empty;
			var isall = false;
			if (_appointment != null)
			{
				subj = _appointment.Subject;
				// Reads the checkbox instead of AllDayEvent, so the header follows the checkbox as
				// soon as it is toggled.
				isall = chkAllDay.IsChecked.Value;
			}
			if (string.IsNullOrEmpty(subj))
				subj = C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.Untitled;
			// The result is the Event or Appointment resource text, then " - ", then the subject,
			// or the Untitled text when the subject is empty.
			if (isall)
				hdr = C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.Event + " - " + subj;
			else
				hdr = C1.Silverlight.Schedule.Resources.MisaVia_EditAppointment.Appointment + " - " + subj;

			Header = hdr;
		}

		private void subject_TextChanged(object sender, TextChangedEventArgs e)
		{
			// update header binding
			subject.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			UpdateWindowHeader();
		}
		#endregion

		#region ** control buttons
        private void saveButton_Click(object sender, RoutedEventArgs e)
		{
			// The reminder is copied only on save; location and body are pushed to their sources
			// explicitly before the dialog closes with OK.
			_appointment.ReminderTimeBeforeStart = reminderTime.Value.Value;
			subject.Focus();// push focus to save bindings
			location.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			body.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			_parentWindow.DialogResult = MessageBoxResult.OK;
		}

		private void backButton_Click(object sender, RoutedEventArgs e)
		{
			// Cancel only sets the result; nothing changed here is rolled back.
			_parentWindow.DialogResult = MessageBoxResult.Cancel;
		}
        #endregion

        #region ** key handling
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            // Escape acts as cancel, Ctrl+S as save and Ctrl+D as delete; base.OnKeyDown still
            // runs for every key.
            if (e.Key == VirtualKey.Escape)
            {
                backButton_Click(null, null);
            }
            else if (e.Key == VirtualKey.S && KeyboardUtil.Ctrl)
            {
                saveButton_Click(null, null);
            }
            else if (e.Key == VirtualKey.D && KeyboardUtil.Ctrl)
            {
                if (_scheduler != null)
                    _scheduler.DeleteAppointment(_appointment.Tag as Appointment);
            }
            base.OnKeyDown(e);
        }

        #endregion
    }
}
