/*
 * Provides the edit form for one Appointment shown in a full-screen dialog, and keeps the form's
 * controls and the appointment in step in both directions. Setting the data context or the
 * Appointment property loads the appointment into the header, recurrence picker, reminder and date
 * pickers. The change handlers write edits back to the appointment and, for a recurrence master,
 * to its recurrence pattern, then reload the pickers from it. Two flags stop handlers from acting
 * on changes the code itself makes: one while the recurrence picker is refreshed, one while the
 * end-date limit is moved. Save, back, the phone back button, Escape and Ctrl+S close the dialog
 * by setting its result to OK or Cancel.
 */
#region Using directives
using System;
using System.Collections.Generic;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.Phone.UI.Input;

using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using C1.MisaVia;
using C1.Util.Licensing;
using C1.Xaml.DateTimeEditors;
using Windows.UI.Xaml.Media.Imaging;
using C1.Silverlight.Schedule.Resources;
#endregion

namespace C1.Xaml.Schedule
{
	#region EditAppointmentControl
	public sealed partial class EditAppointmentControl : UserControl
	{
		/// <summary>
		/// Found on the first Loaded by walking up the visual tree. Save, back and the hardware
		/// back button write DialogResult to it, so they depend on it having been found.
		/// </summary>
		private C1FullscreenDialog _parentWindow;
		private Appointment _appointment = null;
		/// <summary>
		/// Taken from the appointment's parent collection and storage chain. It stays null for an
		/// appointment outside a collection, and then Ctrl+D does nothing.
		/// </summary>
		private MisaViar _scheduler;
		/// <summary>
		/// Set once the parent dialog is found, so Loaded subscribes to the dialog's Unloaded only
		/// once.
		/// </summary>
		private bool _isLoaded = false;
		/// <summary>
		/// Time of day and duration that chkAllDay_Unchecked restores. For an all-day appointment
		/// they come from the scheduler's start-of-day time and time scale. Without a scheduler
		/// they are 8:00 and 30 minutes.
		/// </summary>
		private TimeSpan _defaultStart;
		private TimeSpan _defaultDuration;

		/// <summary>
		/// Set while the code changes the recurrence picker. howOften_SelectionChanged and nested
		/// refreshes return early instead of rewriting the pattern.
		/// </summary>
		private bool _updatingRecurrence = false;
		/// <summary>
		/// Set while the code moves recEndDate's limits or value, so recEndDate_DateTimeChanged
		/// does not copy that value into the pattern end date.
		/// </summary>
		private bool _validatingRecStart = false;

		private static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(string), typeof(EditAppointmentControl),
			new PropertyMetadata(string.Empty));

		// Constructor.
		public EditAppointmentControl()
		{
			this.InitializeComponent();

			// The order of these entries fixes the SelectedIndex values that UpdateRecurrenceState
			// and howOften_SelectionChanged map to recurrence types. Inserting or moving an entry
			// means changing both switches.
			List<string> list = new List<string>();
			list.Add(MisaVia_EditAppointment.recOnce);
			list.Add(MisaVia_EditAppointment.recDaily);
			list.Add(MisaVia_EditAppointment.recWeekdays);
			list.Add(MisaVia_EditAppointment.recMonday);
			list.Add(MisaVia_EditAppointment.recTuesday);
			list.Add(MisaVia_EditAppointment.recWeekly);
			list.Add(MisaVia_EditAppointment.recMonthly);
			list.Add(MisaVia_EditAppointment.recYearly);
			howOften.ItemsSource = list;
		}

		private void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
		{
			if (DataContext != null)
			{
				_appointment = DataContext as Appointment;

				// For a timed appointment at 10:30 lasting one hour, the defaults become 10:30 and
				// one hour. Turning all-day on and off then restores that slot.
				_defaultStart = _appointment.AllDayEvent
				                	? TimeSpan.FromHours(8)
				                	: _appointment.Start.TimeOfDay;
				_defaultDuration =
					_appointment.AllDayEvent ? TimeSpan.FromMinutes(30) : _appointment.Duration;

				if (_appointment != null)
				{
					if (_appointment.ParentCollection != null)
					{
						_scheduler = _appointment.ParentCollection.ParentStorage.ScheduleStorage.Scheduler;
						if (_appointment.AllDayEvent)
						{
							_defaultStart = _scheduler.CalendarHelper.StartDayTime;
							_defaultDuration = _scheduler.CalendarHelper.Info.TimeScale;
						}
					}
					UpdateWindowHeader();
					UpdateRecurrenceState();
					reminderTime.Value = _appointment.ReminderTimeBeforeStart;

					UpdateCalendars();

					// An all-day appointment is edited by date only. Otherwise both pickers also
					// show the time.
					if (_appointment.AllDayEvent)
						startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.Date;
					else
						startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.DateTime;
				}
			}
		}

		private void EditAppointmentControl_Loaded(object sender, RoutedEventArgs e)
		{
			// If no dialog ancestor is found yet, the lookup runs again on the next Loaded.
			if (!_isLoaded && _appointment != null)
			{
				_parentWindow = VTreeHelper.GetParentOfType(this, typeof(C1FullscreenDialog)) as C1FullscreenDialog;
				if (_parentWindow != null)
				{
					_parentWindow.Unloaded += _parentWindow_Unloaded;
					_isLoaded = true;
				}
			}

			subject.Focus();

			// The back-button hook is only attached on a phone.
			if (PlatformIndependent.IsWindowsPhoneDevice)
			{
				HardwareButtons.BackPressed += HardwareButtons_BackPressed;
			}
		}

		private void HardwareButtons_BackPressed(object sender, Windows.Phone.UI.Input.BackPressedEventArgs e)
		{
			// Marking the press handled keeps the platform from also navigating back. The dialog
			// closes with Cancel.
			e.Handled = true;
			_parentWindow.DialogResult = MessageBoxResult.Cancel;
		}

		public Appointment Appointment
		{
			get { return _appointment; }
			set
			{
				_appointment = value;

				if (_parentWindow != null)
				{
					// The dialog's content and data context follow the new appointment. Setting
					// this control's DataContext also triggers OnDataContextChanged.
					_parentWindow.Content = _parentWindow.DataContext = value;
				}
				DataContext = value;

				if (_appointment != null)
				{
					UpdateWindowHeader();
					UpdateRecurrenceState();
				}
			}
		}

		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			private set { SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Selects the picker entry that matches the appointment's pattern, then shows or hides the
		/// end-date panel. The flag makes the picker change ignored by its own handler.
		/// </summary>
		private void UpdateRecurrenceState()
		{
			if (_appointment == null || _updatingRecurrence)
				return;
			_updatingRecurrence = true;

			if (_appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring)
			{
				recPanel.Visibility = Visibility.Collapsed;
				howOften.IsEnabled = true;
				howOften.SelectedIndex = 0;
			}
			else
			{
				RecurrencePattern recurrencePattern = _appointment.GetRecurrencePattern();
				switch (recurrencePattern.RecurrenceType)
				{
					case RecurrenceTypeEnum.Daily:
						howOften.SelectedIndex = 1;
						break;

					case RecurrenceTypeEnum.Workdays:
						howOften.SelectedIndex = 2;
						break;

					case RecurrenceTypeEnum.Weekly:
						WeekDaysEnum dayOfWeekMask = recurrencePattern.DayOfWeekMask;
						// Monday, Wednesday and Friday without Tuesday selects entry 3. Tuesday
						// and Thursday select entry 4, even when other days are set too: Monday to
						// Friday fails the first test because Tuesday is set, then passes the
						// second. Any other weekly mask selects entry 5.
						if ((dayOfWeekMask & WeekDaysEnum.Monday) == WeekDaysEnum.Monday &&
						    (dayOfWeekMask & WeekDaysEnum.Wednesday) == WeekDaysEnum.Wednesday &&
						    (dayOfWeekMask & WeekDaysEnum.Friday) == WeekDaysEnum.Friday &&
						    (dayOfWeekMask & WeekDaysEnum.Tuesday) != WeekDaysEnum.Tuesday)
						{
							howOften.SelectedIndex = 3;
						}
						else if ((dayOfWeekMask & WeekDaysEnum.Tuesday) == WeekDaysEnum.Tuesday &&
						         (dayOfWeekMask & WeekDaysEnum.Thursday) == WeekDaysEnum.Thursday)
						{
							howOften.SelectedIndex = 4;
						}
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

				// Only a master shows the end-date panel and lets the frequency change. Other
				// recurring states show the type with the picker disabled.
				if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
				{
					recPanel.Visibility = Visibility.Visible;
					howOften.IsEnabled = true;
					_validatingRecStart = true;
					// The end date may not fall before the day after the start date. For example,
					// a start of 5 March 14:00 gives a minimum of 6 March 00:00.
					if (startCalendar.DateTime != null) recEndDate.MinDate = startCalendar.DateTime.Value.Date.AddDays(1);
					recEndDate.DateTime = recurrencePattern.PatternEndDate;
					_validatingRecStart = false;
					// The box is set after the date is loaded, so recEndDateSet_Checked copies the
					// pattern's own end date back.
					recEndDateSet.IsChecked = !recurrencePattern.NoEndDate;
				}
				else
				{
					recPanel.Visibility = Visibility.Collapsed;
					howOften.IsEnabled = false;
				}
			}
			_updatingRecurrence = false;
		}

		private void howOften_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_appointment == null || _updatingRecurrence)
				return;

			_updatingRecurrence = true;

			// Entry 0 removes the recurrence. Every other entry writes its type, plus the days or
			// dates it needs, into the appointment's pattern.
			if (howOften.SelectedIndex == 0)
			{
				_appointment.ClearRecurrencePattern();
			}
			else
			{
				RecurrencePattern recurrencePattern = _appointment.GetRecurrencePattern();
				switch (howOften.SelectedIndex)
				{
					case 1:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Daily;
						break;

					case 2:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Workdays;
						break;

					case 3:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
						recurrencePattern.DayOfWeekMask = WeekDaysEnum.Monday |
						                                  WeekDaysEnum.Wednesday |
						                                  WeekDaysEnum.Friday;
						break;

					case 4:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
						recurrencePattern.DayOfWeekMask = WeekDaysEnum.Tuesday | WeekDaysEnum.Thursday;
						break;

					case 5:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
						// The start's DayOfWeek name is parsed case-insensitively into the
						// matching WeekDaysEnum member. For example, a Thursday start recurs every
						// Thursday.
						recurrencePattern.DayOfWeekMask =
							(WeekDaysEnum) Enum.Parse(typeof (WeekDaysEnum), Enum.GetName(typeof (DayOfWeek), _appointment.Start.DayOfWeek), true);
						break;

					case 6:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Monthly;
						recurrencePattern.DayOfMonth = _appointment.Start.Day;
						break;

					case 7:
						recurrencePattern.RecurrenceType = RecurrenceTypeEnum.Yearly;
						recurrencePattern.DayOfMonth = _appointment.Start.Day;
						recurrencePattern.MonthOfYear = _appointment.Start.Month;
						break;
				}
			}
			// The flag is cleared before UpdateRecurrenceState, or that refresh would return at
			// once. The panel and pickers then reload from the changed pattern.
			_updatingRecurrence = false;

			UpdateRecurrenceState();
			UpdateCalendars();
		}

		private void recEndDateSet_Unchecked(object sender, RoutedEventArgs e)
		{
			if (_appointment != null && _appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				// Unchecking makes the series endless. Checking copies the picker's current date
				// into the pattern end.
				_appointment.GetRecurrencePattern().NoEndDate = true;
			}
		}

		private void recEndDateSet_Checked(object sender, RoutedEventArgs e)
		{
			if (_appointment != null && _appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				RecurrencePattern recurrencePattern = _appointment.GetRecurrencePattern();
				recurrencePattern.NoEndDate = false;
				recurrencePattern.PatternEndDate = recEndDate.DateTime.Value;
			}
		}

		private void recEndDate_DateTimeChanged(object sender, object e)
		{
			// Changes made by the code while the flag is set are not written back.
			if (_appointment != null &&
			    _appointment.RecurrenceState == RecurrenceStateEnum.Master && !_validatingRecStart)
			{
				_appointment.GetRecurrencePattern().PatternEndDate = recEndDate.DateTime.Value;
			}
		}

		private void startCalendar_DateTimeChanged(object sender, object e)
		{
			if (_appointment != null)
			{
				// For a master, the end-date minimum moves with the new start, and the start is
				// copied into the pattern's start date and start time. The pickers are then
				// reloaded.
				_appointment.Start = startCalendar.DateTime.Value;

				if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
				{
					RecurrencePattern pattern = _appointment.GetRecurrencePattern();
					_validatingRecStart = true;
					recEndDate.MinDate = startCalendar.DateTime.Value.Date.AddDays(1);
					_validatingRecStart = false;
					pattern.PatternStartDate = startCalendar.DateTime.Value;
					pattern.StartTime = _appointment.Start;
				}

				UpdateCalendars();
			}
		}

		private void chkAllDay_Checked(object sender, RoutedEventArgs e)
		{
			// The appointment's current start and duration are copied into a master's pattern, and
			// the pickers switch to date-only.
			if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				RecurrencePattern pattern = _appointment.GetRecurrencePattern();
				pattern.StartTime = _appointment.Start;
				pattern.Duration = _appointment.Duration;
			}
			startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.Date;

			UpdateWindowHeader();
			UpdateCalendars();
		}

		private void chkAllDay_Unchecked(object sender, RoutedEventArgs e)
		{
			// The default time of day is added to the start. For example, an all-day 5 March with
			// no scheduler becomes 5 March 08:00 lasting 30 minutes.
			_appointment.Start = _appointment.Start.Add(_defaultStart);
			_appointment.Duration = _defaultDuration;

			if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				RecurrencePattern pattern = _appointment.GetRecurrencePattern();
				pattern.StartTime = _appointment.Start;
				pattern.Duration = _appointment.Duration;
			}
			startCalendar.EditMode = endCalendar.EditMode = C1DateTimePickerEditMode.DateTime;

			UpdateWindowHeader();
			UpdateCalendars();
		}

		private void endCalendar_DateTimeChanged(object sender, object e)
		{
			if (_appointment != null)
			{
				DateTime newEnd = endCalendar.DateTime.Value;
				// An all-day end is shown as the last day but stored as the next midnight. For
				// example, a picked 7 March sets End to 8 March.
				if (_appointment.AllDayEvent)
				{
					newEnd = newEnd.AddDays(1);
				}
				// An end before the start is not stored. The picker is marked red with a tooltip
				// and save is disabled until a valid end is picked, which restores the default
				// look.
				if (newEnd < Appointment.Start)
				{
					endCalendar.Foreground = new SolidColorBrush(Colors.Red);
					endCalendar.BorderBrush = endCalendar.Foreground;
					endCalendar.BorderThickness = new Thickness(2);
					ToolTipService.SetToolTip(endCalendar, MisaVia_Exceptions.StartEndValidationFailed);
					saveButton.IsEnabled = false;
				}
				else
				{
					_appointment.End = newEnd;

					if (!saveButton.IsEnabled)
					{
						saveButton.IsEnabled = true;
						endCalendar.ClearValue(TextBox.ForegroundProperty);
						endCalendar.ClearValue(TextBox.BorderBrushProperty);
						endCalendar.ClearValue(TextBox.BorderThicknessProperty);
						endCalendar.ClearValue(ToolTipService.ToolTipProperty);
					}
				}
				if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
				{
					RecurrencePattern pattern = _appointment.GetRecurrencePattern();
					pattern.StartTime = _appointment.Start;
					pattern.Duration = _appointment.Duration;
				}
			}
		}

		/// <summary>
		/// Reloads both pickers from the stored values: from the pattern for a master, otherwise
		/// from the appointment. An all-day end is shown one day back, undoing the shift in
		/// endCalendar_DateTimeChanged. The stored range replaces any rejected end, so save is
		/// re-enabled and the error styling cleared.
		/// </summary>
		private void UpdateCalendars()
		{
			if (_appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				RecurrencePattern pattern = _appointment.GetRecurrencePattern();
				startCalendar.DateTime = pattern.StartTime;
				DateTime end = pattern.EndTime;
				if (_appointment.AllDayEvent) end = end.AddDays(-1);
				endCalendar.DateTime = end;
			}
			else
			{
				startCalendar.DateTime = _appointment.Start;
				DateTime end = _appointment.End;
				if (_appointment.AllDayEvent) end = end.AddDays(-1);
				endCalendar.DateTime = end;
			}

			if (!saveButton.IsEnabled)
			{
				saveButton.IsEnabled = true;
				endCalendar.ClearValue(TextBox.BackgroundProperty);
				endCalendar.ClearValue(TextBox.ForegroundProperty);
				endCalendar.ClearValue(TextBox.BorderBrushProperty);
				endCalendar.ClearValue(TextBox.BorderThicknessProperty);
				endCalendar.ClearValue(ToolTipService.ToolTipProperty);
			}
		}

		private void UpdateWindowHeader()
		{
			string subject = string.Empty;
			bool allDayEvent = false;
			if (_appointment != null)
			{
				subject = _appointment.Subject;
				// The checkbox is read rather than the appointment, so the header follows the box
				// even inside its own Checked handler.
				allDayEvent = (bool) chkAllDay.IsChecked;
			}

			if (string.IsNullOrEmpty(subject))
				subject = MisaVia_EditAppointment.Untitled;

			string header;
			// The result is the localized "event" or "appointment" label, a dash and the subject,
			// with the localized untitled text when the subject is empty.
			if (allDayEvent)
				header = MisaVia_EditAppointment.Event + " - " + subject;
			else
				header = MisaVia_EditAppointment.Appointment + " - " + subject;
			Header = header;
		}

		private void subject_TextChanged(object sender, TextChangedEventArgs e)
		{
            // The subject is pushed to the appointment on every keystroke so the header shows the
            // current text.
            subject.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			UpdateWindowHeader();
		}

		private void saveButton_Click(object sender, RoutedEventArgs e)
		{
			// The reminder and the location and body bindings are written to the appointment only
			// here, before the dialog closes with OK.
			_appointment.ReminderTimeBeforeStart = reminderTime.Value.Value;

			subject.Focus();
            location.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            body.GetBindingExpression(TextBox.TextProperty).UpdateSource();

			_parentWindow.DialogResult = MessageBoxResult.OK;
		}

		private void backButton_Click(object sender, RoutedEventArgs e)
		{
			_parentWindow.DialogResult = MessageBoxResult.Cancel;
		}

		protected override void OnKeyDown(KeyRoutedEventArgs e)
		{
			// Escape cancels and Ctrl+S saves. When a scheduler is known, Ctrl+D asks it to delete
			// the appointment's Tag cast to Appointment. Every key is still passed to the base
			// handler.
			if (e.Key == Windows.System.VirtualKey.Escape)
				backButton_Click(null, null);
			else if (e.Key == Windows.System.VirtualKey.S && KeyboardUtil.Ctrl)
				saveButton_Click(null, null);
			else if (e.Key == Windows.System.VirtualKey.D && KeyboardUtil.Ctrl && _scheduler != null)
				_scheduler.DeleteAppointment(_appointment.Tag as Appointment);

			base.OnKeyDown(e);
		}
	}
	#endregion
}
