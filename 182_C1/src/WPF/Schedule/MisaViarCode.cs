using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Input;
using C1.MisaVia;
using C1.Util.Localization;
using C1.WPF.Localization;

namespace C1.WPF.Schedule
{
	#region ** scheduler control

	/// <summary>
	/// Displays appointments and views them as a work week, week, month or timeline.
	/// </summary>
	public partial class MisaViar : System.Windows.Controls.Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, System.Windows.IWeakEventListener
	{
		#region ** commands

		private static void OnCommand(object target, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			// The command target can be an element inside the template, so the owning scheduler is
			// found by walking up the visual tree. Targets outside any scheduler are ignored.
			MisaViar schedule = target is MisaViar ? target as MisaViar : 
				VTreeHelper.GetParentOfType(target as System.Windows.DependencyObject, typeof(MisaViar)) as MisaViar;				
			if (schedule == null)
				return;
			ICommand command = args.Command;
			object parameter = args.Parameter;
			if (command == MisaViar.SetRelativeStartTimeCommand)
			{
				// TryConvertToType reports success by returning null, and converts the value in
				// place through the ref argument, so the cast to double below only runs after a
				// successful conversion. A null parameter leaves the start time unchanged.
				if (parameter != null && DataValueUtils.TryConvertToType(ref parameter, typeof(double), CultureInfo.InvariantCulture) == null)
				{
					schedule.SetRelativeStartTime((double)parameter);
				}
			}
			else if (command == MisaViar.EditAppointmentDialogCommand)
			{
				Appointment app = parameter as Appointment;
				// Appointments reached through a reminder are opened with the silent editor.
				// Inside the list loop the flag is never reset, so after the first reminder item
				// every later appointment in the list also opens silently.
				bool silent = false;
				if (app == null)
				{
					Reminder rem = parameter as Reminder;
					if (rem != null)
					{
						app = rem.ParentAppointment;
						silent = true;
					}
					else
					{
						IList articles = parameter as IList;
						if (articles != null)
						{
							foreach (object article in articles)
							{
								Appointment app1 = article as Appointment;
								if (app1 == null)
								{
									Reminder rem1 = article as Reminder;
									if (rem1 != null)
									{
										app1 = rem1.ParentAppointment;
										silent = true;
									}
								}
								if (app1 != null)
								{
									if (silent)
										schedule.EditSilentAppointmentDialog(app1);
									else
										schedule.EditAppointmentDialog(app1);
								}
							}
							// A list parameter is handled completely here, even when it is empty,
							// and the DataContext fallback below is never used.
							return;
						}
					}
				}
				if (app == null)
					app = GetAppointmentFromContext(args.OriginalSource);
				if (app != null)
				{
					if (silent)
						schedule.EditSilentAppointmentDialog(app);
					else
						schedule.EditAppointmentDialog(app);
				}
			}
			else if (command == MisaViar.NewAppointmentDialogCommand)
			{
				schedule.NewAppointmentCommand(parameter);
			}
			else if (command == MisaViar.DeleteAppointmentCommand)
			{
				// With no parameter, the parameterless overload deletes without a specific
				// appointment being given.
				if (parameter == null)
				{
					schedule.DeleteAppointment();
					return;
				}
				
				Appointment app = parameter as Appointment;
				// Non-Appointment items in a list are skipped; a parameter that is neither an
				// Appointment nor a list deletes nothing.
				if (app == null)
				{
					IList articles = parameter as IList;
					if (articles != null)
					{
						foreach (object article in articles)
						{
							Appointment app1 = article as Appointment;
							if (app1 != null)
								schedule.DeleteAppointment(app1);
						}
						return;
					}
				}
				
				if (app != null)
					schedule.DeleteAppointment(app);
			}
			else if (command == MisaViar.EditRecurrenceDialogCommand)
			{
				Appointment recapp = null;
				System.Windows.Controls.Control con = parameter as System.Windows.Controls.Control;
				if (con != null)
				{
					// The dialog is looked up by reflection for a public property named
					// "Appointment" of type Appointment. Controls without one fall back to their
					// DataContext.
					PropertyInfo info = con.GetType().GetProperty("Appointment", typeof(Appointment));
					if (info != null)
					{
						recapp = info.GetValue(con, null) as Appointment;
						if (recapp != null && (recapp.RecurrenceState == RecurrenceStateEnum.Occurrence 
							|| recapp.RecurrenceState == RecurrenceStateEnum.Exception))
						{
							// An occurrence or exception cannot carry the recurrence pattern, so
							// its pending edit is dropped and the series master is edited instead.
							// When Tag holds an appointment, the control was editing a copy. In
							// that case a fresh copy of the original's master is put into edit
							// mode, with Tag pointing back at that master, which keeps the same
							// copy-and-Tag pairing.
							recapp.CancelEdit();
							if (recapp.Tag != null && recapp.Tag is Appointment)
							{
								Appointment app = (recapp.Tag as Appointment).ParentRecurrence;
								recapp = recapp.ParentRecurrence;
								if (app != null)
								{
									Appointment r = app.Copy();
									r.BeginEdit();
									r.Tag = app;
									recapp = r;
								}
							}
							else
								recapp = recapp.ParentRecurrence;
							// Writes the master or its copy back into the dialog, so the dialog
							// and the recurrence editor work on the same object.
							info.SetValue(con, recapp, null);
						}
					}
					else
					{
						recapp = con.DataContext as Appointment;
						if (recapp != null && (recapp.RecurrenceState == RecurrenceStateEnum.Occurrence
							|| recapp.RecurrenceState == RecurrenceStateEnum.Exception))
						{
							recapp.CancelEdit();
							if (recapp.Tag != null && recapp.Tag is Appointment)
							{
								Appointment app = (recapp.Tag as Appointment).ParentRecurrence;
								recapp = recapp.ParentRecurrence;
								if (app != null)
								{
									Appointment r = app.Copy();
									r.BeginEdit();
									r.Tag = app;
									recapp = r;
								}
							}
							else
								recapp = recapp.ParentRecurrence;
							con.DataContext = recapp;
						}
					}
				}
				// Fallback order is the dialog control, then the parameter itself, then the
				// DataContext of the element that raised the command. recapp may still be null
				// when EditRecurrenceDialog is called.
				if (recapp == null)
					recapp = parameter as Appointment;
				if (recapp == null)
					recapp = GetAppointmentFromContext(args.OriginalSource);
				
				schedule.EditRecurrenceDialog(recapp);
			}
			else if (command == MisaViar.SelectFromListDialogCommand)
			{
				IList articles = parameter as IList;
				string categoryString = null;
				Appointment app = null;
				// Expected layout: [0] the item list, [1] the selected items, [2] the item Type,
				// [3] an Appointment or null, and optionally [4] a category string. A list with
				// fewer than four entries, or with wrong types in the first three, is ignored.
				if (articles != null && articles.Count >= 4)
				{
					IList list = articles[0] as IList;
					if (list != null)
					{
						IList selected = articles[1] as IList;
						if (selected != null)
						{
							Type type = articles[2] as Type;
							if (type != null)
							{
								// Already guaranteed by the outer Count >= 4 check.
								if (articles.Count >= 4)
									app = articles[3] as Appointment;
								if (articles.Count >= 5)
									categoryString = articles[4] as string;
								schedule.SelectFromListDialog(list, selected, type, app, categoryString);
							}
						}
					}
				}
			}
			else if (command == MisaViar.ExportCommand)
			{
				schedule.Export(parameter);
			}
		}

		private static void OnChangeStyleCommand(object target, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			MisaViar schedule = target is MisaViar ? target as MisaViar : 
				VTreeHelper.GetParentOfType(target as System.Windows.DependencyObject, typeof(MisaViar)) as MisaViar;
			if (schedule != null)
				schedule.OnChangeStyleCommand(args);
		}

		///<summary>Changes the scheduler view style – Day/Week/Month/Timeline.</summary>
		///<param name="args">A <b>ExecutedRoutedEventArgs</b> object, which contains the event information (such as sender, command, parameter, etc).</param>
		///<remarks>
		///The parameter of command event arguments indicates style that should be applied
		///as a result of executing the command.
		///</remarks>
		protected virtual void OnChangeStyleCommand(System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			System.Windows.Controls.Button button = args.OriginalSource as System.Windows.Controls.Button;
			// Focus is only taken back when it is already inside the control, so a style button
			// does not steal focus from elsewhere.
			if (IsKeyboardFocusWithin)
				Focus();

			DateTime date = SelectedDateTime;
			VisualInterval interval;
			if (button != null)
			{
				// A button bound to a VisualInterval switches the view to that interval's date and
				// selects its owner group. Any other source keeps the current selected date.
				interval = button.DataContext as VisualInterval;
				if (interval != null)
				{
					date = interval.StartTime;
					interval.OwnerGroup.IsSelected = true;
				}
			}
			
			System.Windows.Style style = GetStyle(args.Parameter);
			BeforeViewChangeEventArgs args2 = new BeforeViewChangeEventArgs(MisaViar.BeforeViewChangeEvent);
			args2.Style = style;
			args2.Dates = new DateTime[] { date };
			OnBeforeViewChange(args2);
			// A BeforeViewChange handler can cancel the switch or replace the style and dates. A
			// null Dates array falls back to the original date, and only the first date is used.
			if (args2.Handled) return;
			ChangeStyle(args2.Style, args2.Dates != null ? args2.Dates[0] : date);
		}

		private static void OnReminderCommand(object target, System.Windows.Input.ExecutedRoutedEventArgs args)
		{
			MisaViar schedule = target is MisaViar ? target as MisaViar :
				VTreeHelper.GetParentOfType(target as System.Windows.DependencyObject, typeof(MisaViar)) as MisaViar;
			if (schedule == null)
				return;
			ICommand command = args.Command;
			if (command == MisaViar.DismissCommand)
			{
				schedule.Dismiss(args.Parameter);
			}
			else if (command == MisaViar.SnoozeCommand)
			{
				IList articles = args.Parameter as IList;
				// An empty or non-list parameter does nothing.
				if (articles != null && articles.Count > 0)
				{
					object parameter = articles[0];
					// As with the relative start time, a null result means the first list item was
					// converted in place to a TimeSpan. The second item, if any, selects the
					// reminders: one Reminder, a list of them, or null for all active ones.
					if (DataValueUtils.TryConvertToType(ref parameter, typeof(TimeSpan), CultureInfo.InvariantCulture) == null)
					{
						if (articles.Count > 1)
							schedule.Snooze((TimeSpan)parameter, articles[1]);
						else
							schedule.Snooze((TimeSpan)parameter, null);
					}
				}
			}
		}

		private void Import()
		{
			// Without unrestricted file IO permission the dialog is never shown; the user only
			// gets a message.
			if (!MisaViaStorage.IsPermissionGranted(new FileIOPermission(PermissionState.Unrestricted)))
			{
				ShowErrorMessage(C1Localizer.GetString("Exceptions", "NoFileOpenPermission", "There is no permission to open files."));
				return;
			}

			Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.RestoreDirectory = true;
			dlg.DereferenceLinks = true;
			dlg.Title = "Import Data";
			dlg.DefaultExt = "xml";
			dlg.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat|All Files (*.*)|*.*";
			bool? result = dlg.ShowDialog();
			// ShowDialog returns null or false when the user cancels.
			if (result == null || result == false) return;
			string s = Path.GetExtension(dlg.FileName).ToLower();
			FileFormatEnum fileformat = FileFormatEnum.XML;
			// Any other extension, including files chosen under "All Files", is imported as XML.
			switch (s)
			{
				case ".xml":
					fileformat = FileFormatEnum.XML;
					break;
				case ".ics":
					fileformat = FileFormatEnum.iCal;
					break;
				case ".dat":
					fileformat = FileFormatEnum.Binary;
					break;
			}
			try
			{
				DataStorage.Import(dlg.FileName, fileformat);
			}
			catch (System.IO.FileNotFoundException ex)
			{
				ShowErrorMessage(ex.Message);
			}
			catch (ApplicationException)
			{
				ShowErrorMessage(C1Localizer.GetString("Exceptions", "ImportError", "Unable to import data. File is in incorrect format or damaged."));
			}
		}

		private void Export(object parameter)
		{
			if (!MisaViaStorage.IsPermissionGranted(new FileIOPermission(PermissionState.Unrestricted)))
			{
				ShowErrorMessage(C1Localizer.GetString("Exceptions", "NoFileSavePermission", "There is no permission to save file."));
				return;
			}

			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.DereferenceLinks = true;
			dlg.RestoreDirectory = true;
			dlg.Title = "Export Data to File";
			dlg.FileName = "MisaVia";
			// A single appointment is wrapped in a one-item list so the list overload of Export is
			// used, and its own file name becomes the suggested name.
			Appointment app = parameter as Appointment;
			if (app != null)
			{
				List<Appointment> items = new List<Appointment>();
				items.Add(app);
				dlg.FileName = app.GetFileName();
				parameter = items;
			}
			dlg.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat"; 
			dlg.AddExtension = true;
			dlg.FilterIndex = 1;
			bool? result = dlg.ShowDialog();
			if (result == null || result == false) return;
			FileFormatEnum fileformat = FileFormatEnum.XML;
			string s = System.IO.Path.GetExtension(dlg.FileName).ToLower();
			string fa = dlg.FileName;
			switch (s)
			{ 
				case ".xml":
					fileformat = FileFormatEnum.XML;
					break;
				case ".ics":
					fileformat = FileFormatEnum.iCal;
					break;
				case ".dat":
					fileformat = FileFormatEnum.Binary;
					break;
				// Without a known extension, the chosen filter decides the format and its
				// extension is appended. FilterIndex is 1-based, so 1 is XML, 2 is iCal and 3 is
				// Binary. For example, "Team" saved with the iCal filter becomes "Team.ics".
				default:
					switch (dlg.FilterIndex)
					{
						case 1:
							fileformat = FileFormatEnum.XML;
							// EndsWith is case-sensitive, but an upper-case ".XML" already matched
							// above through the lower-cased extension.
							if (!fa.EndsWith(".xml")) fa += ".xml";
							break;
						case 2:
							fileformat = FileFormatEnum.iCal;
							if (!fa.EndsWith(".ics")) fa += ".ics";
							break;
						case 3:
							fileformat = FileFormatEnum.Binary;
							if (!fa.EndsWith(".dat")) fa += ".dat";
							break;
					}
					break;
			}
			IList<Appointment> olist = parameter as IList<Appointment>;
			if (olist != null)
				_dataStorage.Export(fa, olist, fileformat);
			else
				_dataStorage.Export(fa, fileformat);
		}
		
		private void ShowErrorMessage(string message)
		{
			// Without an application main window the control name is used as the caption.
			if (System.Windows.Application.Current == null || System.Windows.Application.Current.MainWindow == null)
			{
				System.Windows.MessageBox.Show(message, "MisaViar", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
			}
			else
			{
				System.Windows.MessageBox.Show(message, System.Windows.Application.Current.MainWindow.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
			}
		}
		#endregion
		#region ** common

		/// <summary>
		/// Items in interval views carry an IntervalAppointment wrapper as their DataContext, so
		/// the wrapped appointment is unwrapped here. Returns null for anything else.
		/// </summary>
		private static Appointment GetAppointmentFromContext(object element)
		{
			System.Windows.FrameworkElement frel = element as System.Windows.FrameworkElement;
			if (frel != null)
			{
				object obj = frel.DataContext;
				Appointment app = obj as Appointment;
				if (app == null)
				{
					IntervalAppointment intapp = obj as IntervalAppointment;
					if (intapp != null)
						app = intapp.Appointment;
				}
				return app;
			}
			return null;
		}

		private static VisualInterval GetIntervalFromContext(object element)
		{
			System.Windows.FrameworkElement frel = element as System.Windows.FrameworkElement;
			if (frel != null)
				return frel.DataContext as VisualInterval;
			return null;
		}

		private void ShiftStartTime(TimeSpan amount)
		{
			VisualStartTime += amount;
		}

		private void Snooze(TimeSpan delay, object parameter)
		{
			if (parameter == null)
			{
				int idx;
				// Walks the active reminders from the end. If ClearActiveReminder removes the
				// entry from this list, indices still to be visited stay valid.
				for (idx = _activeReminders.Count - 1; idx >= 0; idx--)
					SnoozeReminder(_activeReminders[idx], delay);
				return;
			}

			Reminder rem = parameter as Reminder;
			if (rem != null)
			{
				SnoozeReminder(rem, delay);
				return;
			}

			IList reminders = parameter as IList;
			if (reminders != null)
			{
				// Iterated backwards for the same reason as the active-reminder loop, in case the
				// caller passed the active reminder list itself.
				for (int i = reminders.Count - 1; i >= 0; i--)
				{
					Reminder reminder = reminders[i] as Reminder;
					if (reminder != null)
						SnoozeReminder(reminder, delay);
				}
			}
		}

		private void Dismiss(object parameter)
		{
			if (parameter == null)
			{
				int idx;
				// Backwards for the same reason as in Snooze, since dismissing clears the reminder
				// from the active list.
				for (idx = _activeReminders.Count - 1; idx >= 0; idx--)
					DismissReminder(_activeReminders[idx]);
				return;
			}

			Reminder rem = parameter as Reminder;
			if (rem != null)
			{
				DismissReminder(rem);
				return;
			}

			IList reminders = parameter as IList;
			if (reminders != null)
			{
				for (int i = reminders.Count - 1; i >= 0; i--)
				{
					Reminder reminder = reminders[i] as Reminder;
					if (reminder != null)
						DismissReminder(reminder);
				}
			}
		}

		private void DismissReminder(Reminder rem)
		{
			// The reminder is cleared from the active set before it is dismissed. The flag passed
			// here differs from the one used when snoozing.
			ClearActiveReminder(rem, true);
			rem.Dismiss();
		}

		private void SnoozeReminder(Reminder rem, TimeSpan delay)
		{
			ClearActiveReminder(rem, false);
			rem.Snooze(delay);
		}

		#region ** IWeakEventListener

		/// <summary>
		/// Receives events from the weak event managers the control is subscribed to.
		/// </summary>
		/// <param name="managerType">The type of the calling event manager.</param>
		/// <param name="sender">Object that originated the event.</param>
		/// <param name="e">Event data.</param>
		/// <returns>True if the event was handled; otherwise false.</returns>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Returning false for other manager types tells WPF the event was not handled by this
			// listener.
			if (managerType == typeof(System.Collections.Specialized.CollectionChangedEventManager))
			{
				if (VisibleDates.Equals(sender))
					_visibleDates_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
				else if (_activeRemindersInternal.Equals(sender))
					_activeRemindersInternal_CollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
			}
			else if (managerType == typeof(System.ComponentModel.PropertyChangedEventManager))
			{
				if (sender is CalendarHelper)
					CalendarHelper_PropertyChanged(sender, (PropertyChangedEventArgs)e);
			}
			else
				return false;
			return true;
		}

		#endregion

		#endregion

		#region ** Events

		/// <summary>Occurs when changes made to one of the <see cref="C1.MisaVia.DataStorage"/> collections has been fully reflected in the storage underlying data source.</summary>
		[C1Category("Data")]
		[C1Description("MisaViar.DataSourceItemSynchronized", "Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.")]
		public event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;
		
		/// <summary>
		/// Raises the <see cref="DataSourceItemSynchronized"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ItemSynchronizedEventArgs"/> that contains the event data.</param>
		protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
		{
			// Raises the event only when at least one handler is attached.
			if (DataSourceItemSynchronized != null)
				DataSourceItemSynchronized(this, e);
		}

		private void DataSourceItemSynchronized_EH(object sender, ItemSynchronizedEventArgs e)
		{
			OnDataSourceItemSynchronized(e);
		}

		/// <summary>Fired before the range of visible days or the view type is changed.</summary>
		[C1Category("UI")]
		[C1Description("MisaViar.BeforeViewChange", "Fired before the range of visible days or the view type is changed.")]
		public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange
		{
			add { AddHandler(BeforeViewChangeEvent, value); }
			remove { RemoveHandler(BeforeViewChangeEvent, value); }
		}

		/// <summary>
		/// Raises the <see cref="BeforeViewChange"/> routed event. 
		/// </summary>
		/// <param name="e">A <see cref="BeforeViewChangeEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeViewChange(BeforeViewChangeEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired after the control style has been changed.</summary>
		[C1Category("UI")]
		[C1Description("MisaViar.StyleChanged", "Fired after the control style has been changed.")]
		public event EventHandler<System.Windows.RoutedEventArgs> StyleChanged
		{
			add { AddHandler(StyleChangedEvent, value); }
			remove { RemoveHandler(StyleChangedEvent, value); }
		}

		/// <summary>
		/// Raises the <see cref="StyleChanged"/> routed event for style changed event. 
		/// </summary>
		protected virtual void OnStyleChanged()
		{
			// The view type is updated before the event is raised, so StyleChanged handlers see
			// the new view.
			UpdateViewType();
			System.Windows.RoutedEventArgs e = new System.Windows.RoutedEventArgs(MisaViar.StyleChangedEvent, this);
			RaiseEvent(e);
		}
		#endregion

		#region ** AppointmentElement Events

		/// <summary>Fired before Appointment is resized by end-user.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentResize
		{
			add { AddHandler(BeforeAppointmentResizeEvent, value); }
			remove { RemoveHandler(BeforeAppointmentResizeEvent, value); }
		}
		internal protected virtual void OnBeforeAppointmentResize(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired before Appointment is dropped.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentDrop
		{
			add { AddHandler(BeforeAppointmentDropEvent, value); }
			remove { RemoveHandler(BeforeAppointmentDropEvent, value); }
		}
		internal protected virtual void OnBeforeAppointmentDrop(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired before Appointment is saved by end-user.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
		public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentSave
		{
			add { AddHandler(BeforeAppointmentSaveEvent, value); }
			remove { RemoveHandler(BeforeAppointmentSaveEvent, value); }
		}
		/// <summary>
		/// Raises the <see cref="BeforeAppointmentSave"/> routed event for before Appointment save event. 
		/// </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeAppointmentSave(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserEditingAppointment", "Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.")]
		public event EventHandler<AppointmentActionEventArgs> UserEditingAppointment
		{
			add { AddHandler(UserEditingAppointmentEvent, value); }
			remove { RemoveHandler(UserEditingAppointmentEvent, value); }
		}
		/// <summary>
		/// Raises the <see cref="MisaViar.UserEditingAppointment"/> routed event.
		/// </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserEditingAppointment(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs when user closes Edit Appointment dialog without saving.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserClosingAppointment", "Occurs when user closes Edit Appointment dialog without saving.")]
		public event EventHandler<AppointmentActionEventArgs> UserClosingAppointment
		{
			add { AddHandler(UserClosingAppointmentEvent, value); }
			remove { RemoveHandler(UserClosingAppointmentEvent, value); }
		}
		/// <summary>
		/// Raises the <see cref="UserClosingAppointment"/> routed event. 
		/// </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserClosingAppointment(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserAddingAppointment", "Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.")]
		public event EventHandler<AddingAppointmentEventArgs> UserAddingAppointment
		{
			add { AddHandler(UserAddingAppointmentEvent, value); }
			remove { RemoveHandler(UserAddingAppointmentEvent, value); }
		}
		/// <summary>Raises the <see cref="UserAddingAppointment"/> routed event for user adding Appointment event. </summary>
		/// <param name="e">A <see cref="AddingAppointmentEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserAddingAppointment(AddingAppointmentEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs before the deleting an appointment by user.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.UserDeletingAppointment", "Occurs before the deleting an appointment by user.")]
		public event EventHandler<AppointmentActionEventArgs> UserDeletingAppointment
		{
			add { AddHandler(UserDeletingAppointmentEvent, value); }
			remove { RemoveHandler(UserDeletingAppointmentEvent, value); }
		}
		/// <summary>Raises the <see cref="UserDeletingAppointment"/> routed event for user deleting Appointment event. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnUserDeletingAppointment(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs when appointment is added.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentAdded", "Occurs when appointment is added.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentAdded
		{
			add { AddHandler(AppointmentAddedEvent, value); }
			remove { RemoveHandler(AppointmentAddedEvent, value); }
		}
		/// <summary>Raises the <see cref="AppointmentAdded"/> routed event for added Appointment event. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentAdded(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs when appointment is deleted.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentDeleted", "Occurs when appointment is deleted.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentDeleted
		{
			add { AddHandler(AppointmentDeletedEvent, value); }
			remove { RemoveHandler(AppointmentDeletedEvent, value); }
		}
		/// <summary>Raises the <see cref="AppointmentDeleted"/> routed event for deleted Appointment event. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentDeleted(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs when appointment is changed.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentChanged", "Occurs when appointment is changed.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentChanged
		{
			add { AddHandler(AppointmentChangedEvent, value); }
			remove { RemoveHandler(AppointmentChangedEvent, value); }
		}
		/// <summary>Raises the <see cref="AppointmentChanged"/> routed event for changed Appointment event. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentChanged(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Occurs when <see cref="Appointment.RecurrenceState"/> is changed.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentRecurrenceStateChanged", "Occurs when Appointment.RecurrenceState is changed.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentRecurrenceStateChanged
		{
			add { AddHandler(AppointmentRecurrenceStateChangedEvent, value); }
			remove { RemoveHandler(AppointmentRecurrenceStateChangedEvent, value); }
		}
		/// <summary>Raises the <see cref="AppointmentRecurrenceStateChanged"/> routed event for changed Appointment recurrence. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentRecurrenceStateChanged(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired when a custom action of an Appointment executes.</summary>
		[C1Category("Appointment")]
		[C1Description("MisaViar.AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
		public event EventHandler<AppointmentActionEventArgs> AppointmentCustomAction
		{
			add { AddHandler(AppointmentCustomActionEvent, value); }
			remove { RemoveHandler(AppointmentCustomActionEvent, value); }
		}
		/// <summary>Raises the <see cref="AppointmentCustomAction"/> routed event for custom action of an Appointment. </summary>
		/// <param name="e">A <see cref="AppointmentActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnAppointmentCustomAction(AppointmentActionEventArgs e)
		{
			RaiseEvent(e);
		}
		#endregion

		#region ** Reminder Events
		/// <summary>Fired before the Reminder is executed.</summary>
		[C1Category("Reminder")]
		[C1Description("MisaViar.ReminderFire", "Fired before the Reminder is executed.")]
		public event EventHandler<ReminderActionEventArgs> ReminderFire
		{
			add { AddHandler(ReminderFireEvent, value); }
			remove { RemoveHandler(ReminderFireEvent, value); }
		}
		/// <summary>Raises the <see cref="ReminderFire"/> routed event for Reminder fire event. </summary>
		/// <param name="e">A <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderFire(ReminderActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired after Reminder is added.</summary>
		[C1Category("Reminder")]
		[C1Description("MisaViar.ReminderAdded", "Fired after Reminder is added.")]
		public event EventHandler<ReminderActionEventArgs> ReminderAdded
		{
			add { AddHandler(ReminderAddedEvent, value); }
			remove { RemoveHandler(ReminderAddedEvent, value); }
		}
		/// <summary>Raises the <see cref="ReminderAdded"/> routed event for added Reminder event. </summary>
		/// <param name="e">A <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderAdded(ReminderActionEventArgs e)
		{
			RaiseEvent(e);
		}

		/// <summary>Fired after Reminder is changed.</summary>
		[C1Category("Reminder")]
		[C1Description("MisaViar.ReminderChanged", "Fired after Reminder is changed.")]
		public event EventHandler<ReminderActionEventArgs> ReminderChanged
		{
			add { AddHandler(ReminderChangedEvent, value); }
			remove { RemoveHandler(ReminderChangedEvent, value); }
		}
		/// <summary>Raises the <see cref="ReminderChanged"/> routed event for changed Reminder event. </summary>
		/// <param name="e">A <see cref="ReminderActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnReminderChanged(ReminderActionEventArgs e)
		{
			RaiseEvent(e);
		}

		#endregion
	}
	#endregion
}
