/*
 * Shows the modal dialogs used by the scheduler and handles drag-and-drop onto it. A dialog is a
 * C1Window when the app is hosted in a browser and a WPF DialogWindow otherwise; _parentWindow,
 * set by FindParentWindow, is its owner. The recurrence-choice dialog does no work while open: its
 * Closed handler reads the RecChoiceControl back from the window's content and then edits or
 * deletes the occurrence or the whole series. For drag-and-drop, OnDragEnter and OnDragOver run
 * GetDrgEvent to set the allowed effect. OnDrop either imports dropped files or creates or moves
 * an appointment into the time interval under the cursor, first raising BeforeAppointmentDrop so a
 * handler can cancel it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Security.Permissions;
using System.Windows.Documents;
using System.Text;
using C1.WPF;
using C1.WPF.Localization;
using C1.WPF.DateTimeEditors;

namespace C1.WPF.Schedule
{
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, IWeakEventListener
	{
		#region select from list
		/// <summary>
		/// Displays Select From List dialog with list of resources, contacts or categories. 
		/// </summary>
		/// <param name="sourceList">List to select from.</param>
		/// <param name="targetList">List of selected appointment references.</param>
		/// <param name="itemType">Type of item to get list for.</param>
		/// <param name="app">Appointment right clicked.</param>
		public void SelectFromListDialog(IList sourceList, IList targetList, Type itemType, 
			C1.MisaVia.Appointment app, string windowTitle, 
			bool allowEdit, bool allowMultipleSelection)
		{
			Uri baseUri = null;
			// The icon is chosen from the untranslated windowTitle. Any other title leaves baseUri
			// null, and CreateDialog then sets no icon.
			switch (windowTitle)
			{
				case "Resources":
					baseUri = new Uri( "pack://application:,,,/C1.WPF.Schedule.4;component/Resources/resources.ico", UriKind.Absolute);
					break;
				case "Categories":
					baseUri = new Uri("pack://application:,,,/C1.WPF.Schedule.4;component/Resources/color.ico", UriKind.Absolute);
					break;
				case "Contacts":
					baseUri = new Uri("pack://application:,,,/C1.WPF.Schedule.4;component/Resources/contacts.ico", UriKind.Absolute);
					break;
			}
			ContentControl control = null;

			// windowTitle serves as both the localization key and the fallback text, so an
			// untranslated title shows as given.
			var title = C1Localizer.GetString("SelectFromListScene", windowTitle, windowTitle);

			if (WPFUtils.HostedInBrowser)
			{
				var wnd = CreateC1Dialog();
				control = wnd;
				wnd.Header = title;
				wnd.CenterOnScreen();
			}
			else
			{
				Window wnd = CreateDialog(baseUri);

				// The owner is the first non-null of: the window's existing owner, the open window
				// for app, and the hosting window. ShowDialog later sets Owner to _parentWindow
				// again before showing.
				wnd.Owner = wnd.Owner ?? FindAppointmentWindow(app) ?? _parentWindow;

				wnd.Title = title;

				control = wnd;
			}
			// SelectFromListTemplate binds against this control. Its inputs are handed over as
			// resource entries on the fresh window, keyed by the names below.
			control.DataContext = this;
			control.ContentTemplate = SelectFromListTemplate;

			control.Resources.Add("SourceCollection", sourceList);
			control.Resources.Add("TargetCollection", targetList);
			control.Resources.Add("ItemType", itemType);
			control.Resources.Add("AllowEdit", allowEdit);
			control.Resources.Add("AllowMultipleSelection", allowMultipleSelection);

			if (control is C1Window)
			{
				(control as C1Window).ShowModal();
			}
			else
			{
				ShowDialog(control as Window);
			}
		}

		private C1Window CreateC1Dialog()
		{
			var wnd = new C1Window();
			PropagatePropsToDialog(wnd);
			// The theme-specific style is applied only when one is found; otherwise the C1Window
			// keeps its default look.
			var style = GetC1WindowStyle(Theme);
			if (style != null)
			{
				wnd.Style = style;
			}
			wnd.ShowMaximizeButton = false;
			wnd.ShowMinimizeButton = false;
			wnd.IsResizable = false;
			wnd.CenterOnScreen();
			return wnd;
		}

		private Window CreateDialog(Uri iconUri)
		{
			DialogWindow wnd = new DialogWindow(this);
			PropagatePropsToDialog(wnd);
			wnd.ShowInTaskbar = false;
			wnd.WindowStyle = WindowStyle.SingleBorderWindow;
			wnd.ResizeMode = ResizeMode.NoResize;
			// The window sizes itself to its content and cannot be resized, so the hosted control
			// decides its dimensions.
			wnd.SizeToContent = SizeToContent.WidthAndHeight;
			wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if (iconUri != null)
			{
				wnd.Icon = BitmapFrame.Create(iconUri);
			}

			return wnd;
		}

		private void ShowDialog(Window wnd)
		{
			Focus();
			wnd.Owner = _parentWindow;
			// ShowDialog blocks until the dialog closes, so the Focus call below runs after the
			// user has dismissed it.
			wnd.ShowDialog();
			wnd.Focus();
		}

		private bool CanShowDialog()
		{
			return true;
		}

		private void ShowRecChoiceDialog(C1.MisaVia.Appointment appointment, bool remove)
		{
			// The control carries the appointment and the remove flag. The Closed handler reads it
			// back from the window content to learn the user's choice.
			RecChoiceControl control = new RecChoiceControl(this, appointment, remove);
			if (!WPFUtils.HostedInBrowser)
			{
				var wnd = CreateDialog(null);
				wnd.Owner = _parentWindow;
				wnd.Title = control.Title;
				wnd.Name = "RecChoice";
				wnd.Content = control;
				// The remove flag picks which Closed handler acts on the result: the delete path
				// or the edit path.
				if (remove)
				{
					wnd.Closed += deleteChoice_Closed;
				}
				else
				{
					wnd.Closed += editChoice_Closed;
				}
				wnd.ShowDialog();
			}
			else
			{
				var wnd = CreateC1Dialog();
				wnd.Header = control.Title;
				wnd.Name = "RecChoice";
				wnd.Content = control;
				if (remove)
				{
					wnd.Closed += deleteChoice_Closed;
				}
				else
				{
					wnd.Closed += editChoice_Closed;
				}
				wnd.ShowModal();
			}
		}

		private void editChoice_Closed(object sender, EventArgs e)
		{
			// Returns unless the user confirmed. A C1Window needs DialogResult OK, and a Window
			// needs DialogResult true; a null DialogResult counts as cancel.
			if (sender is C1Window && ((C1Window)sender).DialogResult != MessageBoxResult.OK ||
				((sender is Window) && !(((Window)sender).DialogResult.HasValue && ((Window)sender).DialogResult.Value)))
			{
				return;
			}
			RecChoiceControl control = ((ContentControl)sender).Content as RecChoiceControl;

			if (control != null)
			{
				C1.MisaVia.Appointment app = control.Appointment;
				// When the user chose the series rather than this occurrence, the parent
				// recurrence (the series master) is edited instead.
				if (!control.IsOccurrence)
				{
					app = app.ParentRecurrence;
				}
				EditAppointmentInternal(app);
			}
		}

		private void deleteChoice_Closed(object sender, EventArgs e)
		{
			if (sender is C1Window && ((C1Window)sender).DialogResult != MessageBoxResult.OK ||
				((sender is Window) && !(((Window)sender).DialogResult.HasValue && ((Window)sender).DialogResult.Value)))
			{
				return;
			}
			RecChoiceControl control = ((ContentControl)sender).Content as RecChoiceControl;
			if (control != null)
			{
				C1.MisaVia.Appointment app = control.Appointment;
				// Forms showing the chosen appointment are closed first. When the series was
				// chosen, windows for every member of that series are closed before the master is
				// deleted.
				CloseAppointmentForms(app);
				if (!control.IsOccurrence)
				{
					app = app.ParentRecurrence;
					if (WPFUtils.HostedInBrowser)
					{
						CloseSeriesC1Windows(app);
					}
					else
					{
						CloseSeriesWindows(app);
					}
				}
				// Deletes either the single occurrence or, after the switch above, the series
				// master.
				app.Delete();
			}
		}

		private void CloseSeriesC1Windows(C1.MisaVia.Appointment app)
		{
			// The loop runs backwards because matching entries are removed from
			// _appointmentWindows while it runs.
			for (int i = _appointmentWindows.Count - 1; i >= 0; i--)
			{
				var achild = _appointmentWindows[i];
				var child = (C1.MisaVia.Appointment)achild.Content;
				// A window matches if it shows the master itself, an appointment tagged with the
				// master, an occurrence of the series, or an appointment whose Tag appointment
				// belongs to the series.
				if (child == app || (child.Tag == app) || (child.ParentRecurrence == app) ||
					(child.Tag is C1.MisaVia.Appointment && ((C1.MisaVia.Appointment)child.Tag).ParentRecurrence == app))
				{
					achild.Close();
					_appointmentWindows.Remove(achild);
				}
			}
		}

		private void CloseSeriesWindows(C1.MisaVia.Appointment app)
		{
			if (Application.Current != null)
			{
				var windowCollection = Application.Current.Windows;
				// The loop runs backwards because closing a window removes it from
				// Application.Current.Windows during the loop.
				for (int i = windowCollection.Count - 1; i >= 0; i--)
				{
					var child = windowCollection[i];
					if (child.Content is C1.MisaVia.Appointment)
					{
						var childApp = ((C1.MisaVia.Appointment)child.Content);
						if (childApp == app || (childApp.Tag == app) || (childApp.ParentRecurrence == app) ||
							(childApp.Tag is C1.MisaVia.Appointment && ((C1.MisaVia.Appointment)childApp.Tag).ParentRecurrence == app))
						{
							child.Close();
						}
					}
				}
			}
		}

		private void ClearWindows()
		{
			// Closes every reminder and appointment window: the tracked ones first, then any
			// application window whose appointment belongs to _appCollection.
			if (_remindersWindow != null)
			{
				_remindersWindow.Close();
				_remindersWindow = null;
			}
			if (_remindersC1Window != null)
			{
				_remindersC1Window.Close();
				_remindersC1Window = null;
			}
			for (int i = _appointmentWindows.Count - 1; i >= 0; i--)
			{
				_appointmentWindows[i].Close();
			}
			_appointmentWindows.Clear();

			if (Application.Current != null)
			{
				var windowCollection = Application.Current.Windows;
				for (int i = windowCollection.Count - 1; i >= 0; i--)
				{
					var child = windowCollection[i];
					if (child.Content is C1.MisaVia.Appointment)
					{
						var childApp = ((C1.MisaVia.Appointment)child.Content);
						if (childApp.ParentCollection == _appCollection)
						{
							child.Close();
						}
					}
				}
			}
		}

		private void FindParentWindow()
		{
			// Finds the nearest Window among the visual ancestors; it becomes the owner of the
			// dialogs shown above.
			_parentWindow = (Window)VTreeHelper.GetParentOfType(VisualParent, typeof(Window));
		}
		#endregion
		#region action menu

		void ExecuteAction(string command)
		{
			Process.Start(command);
		}
		#endregion
		#region drag and drop

		/// <summary template="doc">
		/// Occurs when a drop operation is completed in the <see cref="MisaViar"/>.
        /// </summary>
        /// <param name="e">Standard <see cref="DragEventArgs"/> event arguments, only containing information about the drop 
        /// event, which contains the drop data.</param>
		protected override void OnDrop(DragEventArgs e)
		{
			IDataObject data = e.Data;
			// Refuses the drop unless Copy or Move is set and the data is text, a file list or an
			// acceptable appointment.
			if (((e.Effects & DragDropEffects.Copy) != DragDropEffects.Copy && (e.Effects & DragDropEffects.Move) != DragDropEffects.Move) || !IsValidData(data))
			{
				e.Effects = DragDropEffects.None;
				return;
			}
			string newBody = "";

			C1.MisaVia.Appointment newApp = null;

			// Text takes precedence over an appointment, and both over files. A data object that
			// carries both text and an appointment is treated as text.
			if (data.GetDataPresent(typeof(string)))
			{
				newBody = (string)data.GetData(typeof(string));
			}

			else if (data.GetDataPresent(typeof(C1.MisaVia.Appointment)))
			{
				newApp = (C1.MisaVia.Appointment)data.GetData(typeof(C1.MisaVia.Appointment));
			}
			else if (data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = (string[])data.GetData(DataFormats.FileDrop);
				foreach (var f in files)
				{
					// The extension picks the import format: .ics is iCal, .dat is binary,
					// anything else is XML. For example, "Plan.ICS" lowercases to ".ics" and is
					// imported as iCal.
					var extension = System.IO.Path.GetExtension(f).ToLower();
					var fff = C1.MisaVia.FileFormatEnum.XML;
					switch (extension)
					{
						case ".ics":
							fff = C1.MisaVia.FileFormatEnum.iCal;
							break;
						case ".dat":
							fff = C1.MisaVia.FileFormatEnum.Binary;
							break;
					}
					try
					{
						// Each file is imported separately; a failing file shows an error message
						// and the loop moves on to the next file.
						_dataStorage.Import(f, fff);
					}
					catch
					{
						ShowErrorMessage(C1.WPF.Localization.C1Localizer.GetString("Exceptions", "ImportError", "Unable to import data. File is in incorrect format or damaged."));
					}
				}
				// File drops end here and do not depend on the pane or interval under the cursor.
				base.OnDrop(e);
				return;
			}
			Point p = e.GetPosition(this);

			if (_currView.GetActivePane(p, null) == null)
			{
				e.Effects = DragDropEffects.None;
				return;
			}

			// The element under the point must have a VisualInterval as its DataContext, which
			// supplies the target slot's start and length. Otherwise the drop is ignored and the
			// effects are left unchanged.
			var el = (FrameworkElement)_currView.GetProposedFrameworkElement(p);
			if (el == null)
			{
				return;
			}
			var vi = el.DataContext as VisualInterval;
			if (vi == null)
			{
				return;
			}
			DateTime start = vi.StartTime;
			TimeSpan scale = vi.TimeScale;

			bool allDay = false;
			// A slot is all-day only if it starts at midnight and spans exactly 24 hours. A
			// 30-minute slot at 00:00 does not qualify.
			if (start.TimeOfDay == TimeSpan.Zero && scale.TotalHours == 24)
			{
				allDay = true;
			}
			// Despite its name, exist is true when the appointment must still be added to
			// _appCollection. That is always the case for a new appointment; a dropped appointment
			// needs it only if neither it nor its parent recurrence is already there.
			bool exist = true;

			if (newApp == null)
			{
				// An appointment made from dropped text takes the slot's start and length, the
				// reminder defaults from Settings, and the text as its body.
				newApp = new C1.MisaVia.Appointment(start, scale);
				newApp.ReminderSet = Settings.SetReminder;
				newApp.ReminderTimeBeforeStart = Settings.ReminderTimeBeforeStart;
				newApp.Body = newBody;
				newApp.AllDayEvent = allDay;
			}
			else
			{
				exist = !_appCollection.Contains(newApp);
				if (newApp.ParentRecurrence != null && _appCollection.Contains(newApp.ParentRecurrence))
					exist = false;

				// BeginEdit lets CancelEdit roll back the move below if a BeforeAppointmentDrop
				// handler cancels it.
				newApp.BeginEdit();
				// In views whose slots are shorter than a day, the appointment moves to the slot
				// start, and switching between all-day and timed resets its duration to the slot
				// length. In day-or-longer views the time of day is kept: 14:30 dropped on a day
				// starting 00:00 becomes 14:30 on that day.
				if (VisualIntervalScale.TotalDays < 1)
				{
					if (newApp.AllDayEvent != allDay)
					{
						newApp.Duration = scale;
						newApp.AllDayEvent = allDay;
					}
					newApp.Start = start;
				}
				else
				{
					newApp.Start = start.Add(newApp.Start.TimeOfDay);
				}
			}

			AppointmentActionEventArgs cea = new AppointmentActionEventArgs(BeforeAppointmentDropEvent, newApp);
			// A handler cancels the drop by setting Handled. The edits are then rolled back and
			// the drop reports no effect.
			OnBeforeAppointmentDrop(cea);

			if (cea.Handled)
			{
				newApp.CancelEdit();
				e.Effects = DragDropEffects.None;
				return;
			}

			if (exist)
			{
				if (newApp.ParentCollection != null)
				{
					// The appointment is detached from its former collection before being attached
					// to this one, so it is never in two collections.
					newApp.ParentCollection.Remove(newApp);
					newApp.InvalidateProperties();
				}
				newApp.ParentCollection = _appCollection;
				// The owner comes from the target interval, grouped by _groupBy. EndEdit commits
				// the changes before the appointment is added to _appCollection.
				newApp.SetOwner(vi.Owner, null, _groupBy);
				newApp.EndEdit();
				_appCollection.Add(newApp);
			}
			else
			{
				newApp.SetOwner(vi.Owner, null, _groupBy);
				newApp.EndEdit();
			}
			// The drop data is written back only when clipboard permission is granted. It gets the
			// placed appointment and the text if they are absent, and an InvalidOperationException
			// while writing is ignored.
			if (C1.MisaVia.MisaViaStorage.IsPermissionGranted(new UIPermission(UIPermissionClipboard.AllClipboard)))
			{
				try
				{

					if (!IsValidAppointment(e.Data))
					{
						e.Data.SetData(typeof(C1.MisaVia.Appointment), newApp);
					}
					if (!(e.Data.GetDataPresent(DataFormats.StringFormat)))
					{
						e.Data.SetData(newBody);
					}
				}
				catch (System.InvalidOperationException)
				{
				}
			}

			base.OnDrop(e);
		}

		/// <summary template="doc">
		/// Occurs when an element is dragged within the bounds of <see cref="MisaViar"/>.
        /// </summary>
        /// <param name="e">Standard <see cref="DragEventArgs"/> event arguments, only containing information about the dragging
        /// event.</param>
		protected override void OnDragEnter(DragEventArgs e)
		{
			if (GetDrgEvent(e))
				base.OnDragEnter(e);
			return;
		}

		/// <summary template="doc">
		/// Occurs when an element is dragged over the <see cref="MisaViar"/>.
        /// </summary>
        /// <param name="e">Standard <see cref="DragEventArgs"/> event arguments, only containing information about the dragging
        /// event.</param>
		protected override void OnDragOver(DragEventArgs e)
		{

			if (GetDrgEvent(e))
				base.OnDragOver(e);
			return;
		}
		///<summary>
		/// Checks if Drag over event has correct origin(only from main canvas) 

		/// </summary>
		/// <param name="drgevent">Drag event</param>
		/// <returns>True if event has an origin coming from main canvas</returns>
		private bool GetDrgEvent(DragEventArgs drgevent)
		{
			// Effects starts at None, so an invalid source or a position outside any pane keeps
			// the drop disallowed.
			drgevent.Effects = DragDropEffects.None;

			if (IsValidData(drgevent.Data))
			{
				// Files are accepted anywhere over the control; other data must be over an active
				// pane.
				if (!drgevent.Data.GetDataPresent(DataFormats.FileDrop) && _currView.GetActivePane(drgevent.GetPosition(this), null) == null)
				{
					drgevent.Effects = DragDropEffects.None;
					return false;
				}
				else
				{
					// Copy is preferred over Move when the source allows both. If neither is
					// allowed, Effects stays None, yet the method still returns true.
					if ((drgevent.AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
					{
						drgevent.Effects = DragDropEffects.Copy;
					}
					else if ((drgevent.AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)
					{
						drgevent.Effects = DragDropEffects.Move;
					}
				}
				return true;
			}
			return false;
		}

		private bool IsValidData(IDataObject data)
		{
			// Text and file lists are always acceptable; anything else must pass the appointment
			// check.
			if (data.GetDataPresent(typeof(string)) || data.GetDataPresent(DataFormats.FileDrop))
				return true;
			return IsValidAppointment(data);
		}

		private bool IsValidAppointment(IDataObject data)
		{
			if (data.GetDataPresent(typeof(C1.MisaVia.Appointment)))
			{
				C1.MisaVia.Appointment appointment = (C1.MisaVia.Appointment)data.GetData(typeof(C1.MisaVia.Appointment));
				// A recurring appointment, whether occurrence or master, is accepted only from
				// this control's own collection. A non-recurring one is accepted from anywhere.
				if (appointment.RecurrenceState != C1.MisaVia.RecurrenceStateEnum.NotRecurring &&
					appointment.ParentCollection != _appCollection)
					return false;
				return true;
			}
			return false;
		}
		#endregion
	};
}
