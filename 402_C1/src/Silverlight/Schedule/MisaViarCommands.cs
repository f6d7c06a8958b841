/*
 * Registers class-wide command bindings for the scheduler and routes each executed command to
 * instance methods. Each static handler uses the target if it is the scheduler, else the nearest
 * scheduler ancestor. It ignores the command when neither exists, then dispatches by comparing
 * command references. Loosely typed parameters are unpacked: a single item, a list of items, a
 * reminder that stands in for its appointment, or values converted with the invariant culture.
 * Import and export read and write DataStorage through file dialogs and report failures in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.MisaVia;
using C1.Silverlight.Data;
using System.Collections;
using System.Windows.Controls.Primitives;
using System.Reflection;
using C1.Util.Localization;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Interop;

namespace C1.Silverlight.Schedule
{
#region Commands

	public partial class MisaViar
	{
		#region Private methods

		/// <summary>
		/// Class bindings apply to every MisaViar instance. Only the group navigation commands
		/// have CanExecute handlers.
		/// </summary>
		private static void RegisterCommands()
		{
			// Non-dialog commands
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(DecrementStartTimeSmallCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(DecrementStartTimeLargeCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(IncrementStartTimeSmallCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(IncrementStartTimeLargeCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(NavigateToPreviousAppointmentCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(NavigateToNextAppointmentCommand, OnSimpleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(ImportCommand, OnSimpleCommand));

			// Dialog commands
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(SetRelativeStartTimeCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(EditAppointmentDialogCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(DeleteAppointmentCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(NewAppointmentDialogCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(ExportCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(ChangeStyleCommand, OnChangeStyleCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(DismissCommand, OnReminderCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(SnoozeCommand, OnReminderCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(EditRecurrenceDialogCommand, OnCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(SelectFromListDialogCommand, OnCommand));

			// Group commands
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(NavigateToPreviousGroupCommand, OnGroupCommand, OnCanExecutePreviousGroupCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(NavigateToNextGroupCommand, OnGroupCommand, OnCanExecuteNextGroupCommand));
			CommandManager.RegisterClassCommandBinding(typeof(MisaViar),
				new CommandBinding(HideGroupCommand, OnGroupCommand));
		}
		
		private static void OnSimpleCommand(object target, ExecutedRoutedEventArgs args)
		{
			// The command can come from a child element, so the scheduler is found by walking up
			// the visual tree.
			var s = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target, typeof(MisaViar)) as MisaViar;
			if (s == null)
			{
				return;
			}

			var cmd = args.Command;
			
			// Commands not listed here are ignored.
			if (cmd == DecrementStartTimeSmallCommand)
			{
				s.DecrementStartTimeSmall();
			}
			else if (cmd == DecrementStartTimeLargeCommand)
			{
				s.DecrementStartTimeLarge();
			}
			else if (cmd == IncrementStartTimeSmallCommand)
			{
				s.IncrementStartTimeSmall();
			}
			else if (cmd == IncrementStartTimeLargeCommand)
			{
				s.IncrementStartTimeLarge();
			}
			else if (cmd == NavigateToPreviousAppointmentCommand)
			{
				// A parameter that is not a BaseObject becomes null. The search then covers every
				// group, unless ShowEmptyGroupItem is set.
				s.NavigateToPreviousAppointment(args.Parameter as BaseObject);
			}
			else if (cmd == NavigateToNextAppointmentCommand)
			{
				s.NavigateToNextAppointment(args.Parameter as BaseObject);
			}
			else if (cmd == ImportCommand)
			{
				s.Import();
			}
		}

		private static void OnCommand(object target, ExecutedRoutedEventArgs args)
		{
			var s = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target, typeof(MisaViar)) as MisaViar;
			if (s == null)
			{
				return;
			}

			var cmd = args.Command;
			var param = args.Parameter;

			if (cmd == SetRelativeStartTimeCommand)
			{
				// A null result is taken as a successful conversion, after which param holds a
				// double. A null parameter or a failed conversion does nothing.
				if (param != null && DataValueUtils.TryConvertToType(ref param, typeof(double), CultureInfo.InvariantCulture) == null)
				{
					s.SetRelativeStartTime((double)param);
				}
			}
			else if (cmd == EditAppointmentDialogCommand)
			{
				// An appointment is used directly. A reminder gives its parent appointment and
				// switches to the silent edit dialog. A list is handled item by item.
				bool reminderService = false;
				var app = param as Appointment;
				if (app == null)
				{
					var rem = param as Reminder;
					if (rem != null)
					{
						app = rem.ParentAppointment;
						reminderService = true;
					}
					else
					{
						var apts = param as IList;
						if (apts != null)
						{
							foreach (var o in apts)
							{
								var apt = o as Appointment;
								if (apt == null)
								{
									var r = o as Reminder;
									if (r != null)
									{
										apt = r.ParentAppointment;
										reminderService = true;
									}
								}
								if (apt != null)
								{
									if (reminderService)
										s.EditSilentAppointmentDialog(apt);
									else
										s.EditAppointmentDialog(apt);
								}
							}
							// The list branch returns here, so the DataContext fallback below
							// applies only to parameters that are not lists.
							return;
						}
					}
				}

				// get the Appointment from source DataContext
				if (app == null)
				{
					// When no appointment came from the parameter, the DataContext of the source
					// element is used.
					app = GetAppointmentFromContext(args.OriginalSource); // get from DataContext (e.g. reminder's Appointment)
				}

				if (app != null)
				{
					if (reminderService)
						s.EditSilentAppointmentDialog(app);
					else
						s.EditAppointmentDialog(app);
				}
			}
			else if (cmd == NewAppointmentDialogCommand)
			{
				s.NewAppointmentCommand(param);
			}
			else if (cmd == DeleteAppointmentCommand)
			{
				// A null parameter calls the overload with no arguments. List items that are not
				// appointments are skipped.
				if (param == null)
				{
					s.DeleteAppointment();
				}
				else
				{
					var app = param as Appointment;
					if (app == null)
					{
						var apps = param as IList;
						if (apps != null)
						{
							foreach (var o in apps)
							{
								var a = o as Appointment;
								if (a != null)
								{
									s.DeleteAppointment(a);
								}
							}
							return;
						}
					}
					if (app != null)
					{
						s.DeleteAppointment(app);
					}
				}
			}
			else if (cmd == EditRecurrenceDialogCommand)
			{
				Appointment app = null;
				// An occurrence or exception shown by the control is replaced by its series, and
				// its pending edits are cancelled. If its Tag holds an appointment with a parent
				// recurrence, an editable copy of that recurrence is used, with its Tag pointing
				// back to the recurrence. The replacement is written back to the control.
				var control = param as Control;
				if (control != null)
				{
					PropertyInfo pi = control.GetType().GetProperty("Appointment", typeof(Appointment));
					if (pi != null)
					{
						app = pi.GetValue(control, null) as Appointment;

						if (app != null && (app.RecurrenceState == RecurrenceStateEnum.Occurrence || app.RecurrenceState == RecurrenceStateEnum.Exception))
						{
							app.CancelEdit();
							if (app.Tag != null && app.Tag is Appointment)
							{
								var oldRecurrence = (app.Tag as Appointment).ParentRecurrence;
								app = app.ParentRecurrence;
								if (oldRecurrence != null)
								{
									var copiedAppointment = oldRecurrence.Copy();
									copiedAppointment.BeginEdit();
									copiedAppointment.Tag = oldRecurrence;
									app = copiedAppointment;
								}
							}
							else
							{
								app = app.ParentRecurrence;
							}
							pi.SetValue(control, app, null);
						}
					}
					else
					{
						// A control without an Appointment property of that type gets the same
						// swap through its DataContext.
						app = control.DataContext as Appointment;
						if (app != null)
						{
							if (app.RecurrenceState == RecurrenceStateEnum.Occurrence || app.RecurrenceState == RecurrenceStateEnum.Exception)
							{
								app.CancelEdit();
								if (app.Tag != null && app.Tag is Appointment)
								{
									var oldRecurrence = (app.Tag as Appointment).ParentRecurrence;
									app = app.ParentRecurrence;
									if (oldRecurrence != null)
									{
										var copiedAppointment = oldRecurrence.Copy();
										copiedAppointment.BeginEdit();
										copiedAppointment.Tag = oldRecurrence;
										app = copiedAppointment;
									}
								}
								else
								{
									app = app.ParentRecurrence;
								}
								control.DataContext = app;
							}
						}
					}
				}

				if (app == null)
				{
					app = param as Appointment;
				}

				if (app == null)
				{
					app = GetAppointmentFromContext(args.OriginalSource);
				}

				// The dialog is called even when every fallback left app null.
				s.EditRecurrenceDialog(app);
			}
			else if (cmd == SelectFromListDialogCommand)
			{
				var p = param as IList;
				string buttonName = null;
				Appointment app = null;
				// The expected list is a source IList, a destination IList, an item Type, an
				// Appointment, and an optional button-name string at index 4. Fewer than four
				// items, or a wrong type in the first three, does nothing.
				if (p != null && p.Count >= 4)
				{
					var source = p[0] as IList;
					if (source != null)
					{
						var destination = p[1] as IList;
						if (destination != null)
						{
							var type = p[2] as Type;
							if (type != null)
							{
								if (p.Count >= 4)
								{
									app = p[3] as Appointment;
								}
								if (p.Count >= 5)
								{
									buttonName = p[4] as string;
								}
								s.SelectFromListDialog(source, destination, type, app, buttonName);
							}
						}
					}
				}
			}
			else if (cmd == ExportCommand)
			{
				s.Export(param);
			}
		}

		private static void OnChangeStyleCommand(object target, ExecutedRoutedEventArgs args)
		{
			var s = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target, typeof(MisaViar)) as MisaViar;
			if (s != null)
				s.OnChangeStyleCommand(args);
		}

		/// <summary>
		/// Occurs when the ChangeStyleCommand command was invoked. 
		/// </summary>
		protected virtual void OnChangeStyleCommand(ExecutedRoutedEventArgs args)
		{
			// A button bound to a VisualInterval supplies that interval's start as the new date
			// and selects the interval's group.
			var btn = args.OriginalSource as Button;

			if (Extensions.HasFocus(this))
			{
				Focus();
			}

			DateTime newDateTime = SelectedDateTime;
			if (btn != null)
			{
				var vi = btn.DataContext as VisualInterval;
				if (vi != null)
				{
					newDateTime = vi.StartTime;
					vi.OwnerGroup.IsSelected = true;
				}
			}
			
			Style schedStyle = GetStyle(args.Parameter);

			var ec = new BeforeViewChangeEventArgs();
			ec.Style = schedStyle;
			ec.Dates = new DateTime[] {newDateTime};

			// Handlers can cancel the change or replace the style and dates. Only the first date
			// is used, and null Dates falls back to the computed date.
			OnBeforeViewChange(ec);
			if (ec.Handled)
			{
				return;
			}

			ChangeStyle(ec.Style, (ec.Dates != null) ? ec.Dates[0] : newDateTime);
		}

		private static void OnReminderCommand(object target, ExecutedRoutedEventArgs args)
		{
			var s = target is MisaViar ? target as MisaViar : VTreeHelper.GetParentOfType(target, typeof(MisaViar)) as MisaViar;
			if (s == null)
			{
				return;
			}

			var cmd = args.Command;
			if (cmd == DismissCommand)
			{
				s.Dismiss(args.Parameter);
			}
			else if (cmd == SnoozeCommand)
			{
				// The list must start with a value that converts to a TimeSpan. An optional second
				// item is passed along, and a failed conversion does nothing.
				var snoozeTools = args.Parameter as IList;
				if (snoozeTools != null && snoozeTools.Count > 0)
				{
					var snoozeParam = snoozeTools[0];
					if (DataValueUtils.TryConvertToType(ref snoozeParam, typeof(TimeSpan), CultureInfo.InvariantCulture) == null)
					{
						if (snoozeTools.Count > 1)
						{
							s.Snooze((TimeSpan)snoozeParam, snoozeTools[1]);
						}
						else
						{
							s.Snooze((TimeSpan)snoozeParam, null);
						}
					}
				}
			}
		}

		private void Import()
		{
			// Filter index 1 selects XML, and several files can be picked.
			var oFD = new OpenFileDialog();
				oFD.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|All Files (*.*)|*.*";
				oFD.Multiselect = true;
				oFD.FilterIndex = 1;

			bool? dlgResult = oFD.ShowDialog();
			if (!(dlgResult ?? false))
			{
				return;
			}
			foreach (FileInfo file in oFD.Files)
			{
				string fileExt = file.Extension;
				FileFormatEnum fileFormat = FileFormatEnum.XML;
				// The extension match is exact and case-sensitive. Any other extension is imported
				// as XML.
				switch (fileExt)
				{
					case ".xml":
						fileFormat = FileFormatEnum.XML;
						break;
					case ".ics":
						fileFormat = FileFormatEnum.iCal;
						break;
				}
				// Each file is imported and reports its errors on its own, so one failure does not
				// stop the rest. A missing file shows its own message, and other errors show the
				// localized import error.
				try
				{
					using (Stream stream = file.OpenRead())
					{
						DataStorage.Import(stream, fileFormat);
					}
				}
				catch (FileNotFoundException exc)
				{
					ShowErrorMessage(exc.Message);
				}
				catch (Exception)
				{
					ShowErrorMessage(Resources.MisaVia_Exceptions.ImportError);
				}
			}
		}

		private void Export(object parameter)
		{
			var sFD = new SaveFileDialog();
			sFD.DefaultExt = "xml";
			var a = parameter as Appointment;
			if (a != null)
			{
				// A single appointment is wrapped in a list so that only it is exported.
				parameter = new List<Appointment>{ a };
			}
				sFD.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics";
				sFD.FilterIndex = 1;

			{
				bool? dlgResult2 = sFD.ShowDialog();
				if (!(dlgResult2 ?? false))
				{
					return;
				}
				var fileFormat = FileFormatEnum.XML;
				string dlgExt = string.Empty;
				string exportFileName = sFD.SafeFileName;
				// A dot at position 0 is not treated as an extension. The extension is lower-cased
				// before matching.
				int dotPos = exportFileName.LastIndexOf(".");
				if (dotPos > 0)
				{
					dlgExt = exportFileName.Substring(dotPos).ToLower();
				}
				switch (dlgExt)
				{
					case ".xml":
						fileFormat = FileFormatEnum.XML;
						break;
					case ".ics":
						fileFormat = FileFormatEnum.iCal;
						break;
				}
				// When the typed name has neither extension, the chosen filter decides the format:
				// index 1 is XML and index 2 is iCal.
				if (dlgExt != ".xml" && dlgExt != ".ics")
				switch (sFD.FilterIndex)
				{
					case 1:
						fileFormat = FileFormatEnum.XML;
						if (!exportFileName.EndsWith(".xml"))
						{
							exportFileName += ".xml";
						}
						break;
					case 2:
						fileFormat = FileFormatEnum.iCal;
						if (!exportFileName.EndsWith(".ics"))
						{
							exportFileName += ".ics";
						}
						break;
				}
				// A parameter that is not a list of appointments exports the whole storage.
				var apps = parameter as IList<Appointment>;
	
				using (var stream = sFD.OpenFile())
				{
					if (apps != null)
					{
						_dataStorage.Export(stream, apps, fileFormat);
					}
					else
					{
						_dataStorage.Export(stream, fileFormat);
					}
				}
			}
		}

		private void ShowErrorMessage(string message)
		{
			// Errors show in a message box with an OK button and the control's name as caption.
			C1.Silverlight.C1MessageBox.Show(message, "MisaViar", C1MessageBoxButton.OK);
		}

		#endregion Private methods
	}

#endregion Commands
}
