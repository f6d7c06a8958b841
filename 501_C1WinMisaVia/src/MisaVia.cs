/*
 * Hosts a schedule grid and a title panel over one shared data storage of appointments, reminders
 * and lookup collections, and keeps the control's selection, grouping, theme and context menu in
 * step with them. Storage events reach private handlers that update the view, the selection and
 * the location list unless a batch is active, and are then raised again as the public events.
 * Reminder and custom-action events are moved to the UI thread first. Setup follows
 * ISupportInitialize: BeginInit clears _initialized and starts a batch, and EndInit subscribes the
 * storage events once, rebuilds groups and data and builds the view; OnHandleCreated calls EndInit
 * itself if it has not run yet. Selection state lives here: current date, selection end, the
 * derived interval, selected dates and selected appointments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.MisaVia;
using C1.MisaVia.Printing;
using C1.Framework;
using C1.Win.C1SuperTooltip;
using C1.Win.MisaVia.Design;
using C1.Win.MisaVia.Forms;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia.UI;
using C1.Win.C1Themes.Shared;
using C1.Util.Licensing;
using System.Diagnostics;
using _SM = SmartAssembly.Attributes;

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Represents a fully-functional Outlook-style schedule.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(MisaVia), "MisaVia.png")]
	[C1Description("MisaVia", "Represents a fully-functional Outlook-style schedule.")]
	[Docking(DockingBehavior.Ask)]
	[Designer("C1.Win.MisaVia.Design.MisaViaDesigner, C1.Win.MisaVia.4.Design")]
	public class MisaVia : UserControl, ISite, IServiceProvider, ISupportInitialize, IC1ThemeControl
	{

		#region Events
		/// <summary>
		/// Occurs after the list of available days is changed.
		/// </summary>
		internal event EventHandler BoldedDatesChanged;
		/// <summary>
		/// Raised only after initialization has finished and while no BeginUpdate batch is open, so
		/// bolded-date edits made during designer setup or bulk loading produce no notifications.
		/// The event is passed null arguments, not EventArgs.Empty, so handlers must not read from
		/// e.
		/// </summary>
		private void OnBoldedDatesChanged()
		{
			if (_initialized && !_isInBatch)
			{
				if (BoldedDatesChanged != null)
					BoldedDatesChanged(this, null);
			}
		}

		/// <summary>
		/// Occurs before the view type is changed.
		/// </summary>
		[C1Description("BeforeViewChange", "Fired before the view type is changed.")]
		[C1Category("UI")]
		public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;
		internal void OnBeforeViewChange(BeforeViewChangeEventArgs args)
		{
			if (BeforeViewChange != null)
				BeforeViewChange(this, args);
		}

		/// <summary>
		/// Occurs before the appointment tooltip is shown.
		/// </summary>
		[C1Description("BeforeAppointmentTooltipShow", "Fired before the appointment tooltip is shown.")]
		[C1Category("UI")]
		public event EventHandler<BeforeAppointmentTooltipShowEventArgs> BeforeAppointmentTooltipShow;
		internal void OnBeforeAppointmentTooltipShow(BeforeAppointmentTooltipShowEventArgs args)
		{
			if (BeforeAppointmentTooltipShow != null)
				BeforeAppointmentTooltipShow(this, args);
		}

		/// <summary>
		/// Occurs before the appointment content is formatted.
		/// </summary>
		[C1Description("BeforeAppointmentFormat", "Fired before the appointment content is formatted.")]
		[C1Category("UI")]
		public event EventHandler<BeforeAppointmentFormatEventArgs> BeforeAppointmentFormat;
		/// <summary>
		/// Appointments in in-place edit mode (IsEdit) skip the format event, so handlers cannot
		/// restyle the text while the user is typing into it.
		/// </summary>
		internal void OnBeforeAppointmentFormat(BeforeAppointmentFormatEventArgs args)
		{
			if (!args.Appointment.IsEdit)
				if (BeforeAppointmentFormat != null)
					BeforeAppointmentFormat(this, args);
		}

		/// <summary>
		/// Occurs before the time interval is formatted.
		/// </summary>
		[C1Description("BeforeTimeFormat", "Fired before the time interval is formatted.")]
		[C1Category("UI")]
		public event EventHandler<BeforeTimeFormatEventArgs> BeforeTimeFormat;
		internal void OnBeforeTimeFormat(BeforeTimeFormatEventArgs args)
		{
			if (BeforeTimeFormat != null)
				BeforeTimeFormat(this, args);
		}

		/// <summary>
		/// Occurs before the group header is formatted.
		/// </summary>
		[C1Description("BeforeGroupHeaderFormat", "Fired before the group header is formatted.")]
		[C1Category("UI")]
		public event EventHandler<BeforeGroupHeaderFormatEventArgs> BeforeGroupHeaderFormat;
		internal void OnBeforeGroupHeaderFormat(BeforeGroupHeaderFormatEventArgs args)
		{
			if (BeforeGroupHeaderFormat != null)
				BeforeGroupHeaderFormat(this, args);
		}

		/// <summary>
		/// Occurs when user clicks hyperlink within the appointment element.
		/// </summary>
		[C1Description("AppointmentLinkClicked", "Fired when user clicks hyperlink within the appointment element.")]
		[C1Category("UI")]
		public event EventHandler<AppointmentLinkClickedEventArgs> AppointmentLinkClicked;
		internal void OnAppointmentLinkClicked(AppointmentLinkClickedEventArgs args)
		{
			if (AppointmentLinkClicked != null)
				AppointmentLinkClicked(this, args);
		}

		/// <summary>
		/// Occurs before the context menu is shown.
		/// </summary>
		[C1Description("BeforeContextMenuShow", "Fired before the context menu is shown.")]
		[C1Category("UI")]
		public event EventHandler<BeforeContextMenuShowEventArgs> BeforeContextMenuShow;
		internal void OnBeforeContextMenuShow(BeforeContextMenuShowEventArgs args)
		{
			if (BeforeContextMenuShow != null)
				BeforeContextMenuShow(this, args);
		}

		/// <summary>
		/// Occurs when the range of visible days is changed.
		/// </summary>
		[C1Description("SelectionChanged", "Fired when the range of visible days is changed.")]
		[C1Category("Selection")]
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
		/// <summary>
		/// Keeps _selectedDates as a sorted copy of the view's selection with no duplicates, and
		/// raises SelectionChanged only when that copy actually changes. The title panel is
		/// refreshed on every call, whether or not anything changed.
		/// </summary>
		internal void OnSelectionChanged(SelectionChangedEventArgs args)
		{
			bool changed = false;
			// A null or empty selection empties the list; this counts as a change only if there
			// were dates before.
			if (args.Selection == null || args.Selection.Length == 0)
			{
				changed = _selectedDates.Count > 0;
				_selectedDates.Clear();
			}
			else
			{
				// Sorting a new list leaves the caller's array as it is; sorted order lets the
				// steps below drop duplicates and compare dates position by position.
				var dates = new List<DateTime>(args.Selection);
				dates.Sort();
				// When the counts differ the list is rebuilt, and a date is added only if it
				// differs from the last one added. For example [Mar 3, Mar 1, Mar 1] sorts to [Mar
				// 1, Mar 1, Mar 3] and is stored as [Mar 1, Mar 3].
				if (_selectedDates.Count != dates.Count)
				{
					changed = true;
					_selectedDates.Clear();
					_selectedDates.Add(dates[0]);
					for (int i = 1; i < dates.Count; i++)
						if (_selectedDates[_selectedDates.Count - 1] != dates[i]) _selectedDates.Add(dates[i]);
				}
				else
				{
					// With equal counts both lists are sorted and compared position by position;
					// each differing entry is replaced by the date part of the new value, and one
					// difference is enough to raise the event.
					_selectedDates.Sort();
					for (int i = _selectedDates.Count - 1; i >= 0; i--)
					{
						if (_selectedDates[i] != dates[i].Date)
						{
							_selectedDates[i] = dates[i].Date;
							changed = true;
						}
					}
				}
			}

			if (changed && SelectionChanged != null)
				SelectionChanged(this, args);
			_panel.Refresh();
		}

		/// <summary>
		/// Occurs when selected time interval is changed.
		/// </summary>
		[C1Description("SelectedIntervalChanged", "Fired when selected time interval is changed.")]
		[C1Category("Selection")]
		public event EventHandler<SelectedIntervalChangedEventArgs> SelectedIntervalChanged;
		internal void OnSelectedIntervalChanged(SelectedIntervalChangedEventArgs args)
		{
			if (SelectedIntervalChanged != null)
				SelectedIntervalChanged(this, args);
		}

		/// <summary>
		/// Occurs when the list of selected appointments is changed.
		/// </summary>
		[C1Description("SelectedAppointmentsChanged", "Fired when the list of selected appointments is changed.")]
		[C1Category("Selection")]
		public event EventHandler<SelectedAppointmentsChangedEventArgs> SelectedAppointmentsChanged;
		internal void OnSelectedAppointmentsChanged(SelectedAppointmentsChangedEventArgs args)
		{
			if (SelectedAppointmentsChanged != null)
				SelectedAppointmentsChanged(this, args);
		}

		/// <summary>
		/// Occurs when the range of available days is changed.
		/// </summary>
		[C1Description("SelectedDaysChanged", "Fired when the range of available days is changed.")]
		[C1Category("Selection")]
		public event EventHandler SelectedDaysChanged;
		/// <summary>
		/// Pulls CurrentDate back inside the calendar's FirstDate..LastTime range and keeps its
		/// time of day. For example, a current date two days after LastDate at 09:30 becomes
		/// LastDate at 09:30. Outside a batch it then reloads appointments, locations and view data
		/// and rebuilds the view with the same view type. SelectedDaysChanged is raised even inside
		/// a batch.
		/// </summary>
		private void OnSelectedDaysChanged()
		{
			if (CurrentDate > CalendarInfo.LastTime)
				CurrentDate = CalendarInfo.LastDate.Add(CurrentDate.TimeOfDay);
			else if (CurrentDate < CalendarInfo.FirstDate)
				CurrentDate = CalendarInfo.FirstDate.Add(CurrentDate.TimeOfDay);
			if (!_isInBatch)
			{
				_appointments.RefreshData(true);
				UpdateLocations();
				View.RefreshData(true);
				View.InitializeView(null, View.ViewType, true);
			}
			if (SelectedDaysChanged != null)
				SelectedDaysChanged(this, null);
		}

		/// <summary>
		/// Occurs before the Reminder dialog box is displayed.
		/// </summary>
		[C1Description("BeforeReminderShow", "Fired before the Reminder dialog box is displayed.")]
		[C1Category("UI")]
		public event CancelReminderEventHandler BeforeReminderShow;
		/// <summary>
		/// When called from a thread other than the one that owns the handle, this re-enters itself
		/// on the UI thread through the blocking Invoke and returns. Handlers therefore run on the
		/// UI thread, and any Cancel they set is visible to the original caller.
		/// </summary>
		void OnBeforeReminderShow(object sender, CancelReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new CancelReminderEventHandler(OnBeforeReminderShow), new object[] { sender, e });
				return;
			}
			if (BeforeReminderShow != null)
				BeforeReminderShow(sender, e);
		}

		/// <summary>
		/// Occurs before the Appointment dialog box is displayed.
		/// </summary>
		[C1Description("BeforeAppointmentShow", "Fired before the Appointment dialog box is displayed.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentShow;
		/// <summary>
		/// Handlers run even when editing is switched off. The result is true only when no handler
		/// cancelled and EditOptions includes AllowAppointmentEdit. The form-opening paths below
		/// (new appointment, EditAppointment, EditRecurrence) all go through this gate.
		/// </summary>
		internal bool OnBeforeAppointmentShow(object sender, Appointment appointment)
		{
			var args = new CancelAppointmentEventArgs(appointment);
			if (BeforeAppointmentShow != null)
				BeforeAppointmentShow(sender, args);
			return (!args.Cancel) && (EditOptions & EditOptions.AllowAppointmentEdit) != 0;
		}

		/// <summary>
		/// Occurs before the new Appointment object is created.
		/// </summary>
		[C1Description("BeforeAppointmentCreate", "Fired before the new Appointment object is created.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentCreate;
		/// <summary>
		/// Same gate as above for creation: true only when no handler cancelled and
		/// AllowAppointmentCreate is set. CreateDefaultAppointment and ShowNewAppointmentForm both
		/// stop when it returns false.
		/// </summary>
		bool OnBeforeAppointmentCreate(Appointment app)
		{
			var args = new CancelAppointmentEventArgs(app);
			if (BeforeAppointmentCreate != null)
				BeforeAppointmentCreate(this, args);
			return (!args.Cancel) && (EditOptions & EditOptions.AllowAppointmentCreate) != 0;
		}

		/// <summary>
		/// Occurs before Appointment is deleted.
		/// </summary>
		[C1Description("BeforeAppointmentDelete", "Fired before Appointment is deleted.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentDelete;
		/// <summary>
		/// Deletion gate used by RemoveAppointmentInternal: true only when no handler cancelled and
		/// AllowAppointmentDelete is set.
		/// </summary>
		internal bool OnBeforeAppointmentDelete(object sender, Appointment app)
		{
			var args = new CancelAppointmentEventArgs(app);
			if (BeforeAppointmentDelete != null)
				BeforeAppointmentDelete(sender, args);
			return (!args.Cancel) && (EditOptions & EditOptions.AllowAppointmentDelete) != 0;
		}

		/// <summary>
		/// Occurs before Appointment is dropped.
		/// </summary>
		[C1Description("BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentDrop;
		/// <summary>
		/// When grouping is on and the drop should set the owner, the appointment leaves its
		/// current group and joins newGroupOwner before the handlers run, so they see the new
		/// owner. This method does not undo that change on cancel; the caller handles cancellation.
		/// If nothing cancelled, the target group becomes selected. GroupItems is indexed here by
		/// the owner object.
		/// </summary>
		internal void OnBeforeAppointmentDrop(object sender, CancelAppointmentEventArgs e, BaseObject newGroupOwner, bool keepGroupOwner, bool setAppOwner)
		{
			if (IsGrouped && setAppOwner && !keepGroupOwner)
			{
				Appointment app = e.Appointment;
				foreach (var group in GroupItems)
				{
					// Only the first group whose owner the appointment belongs to is cleared; the
					// loop stops there.
					if (app.IsGroupMember(group.Owner, _groupBy))
					{
						app.ReplaceGroupOwner(null, group.Owner, _groupBy);
						break;
					}
				}
				app.ReplaceGroupOwner(newGroupOwner, null, _groupBy);
			}
			if (BeforeAppointmentDrop != null)
				BeforeAppointmentDrop(sender, e);
			if (IsGrouped && !keepGroupOwner && !e.Cancel)
				GroupItems[newGroupOwner].IsSelected = true;
		}

		/// <summary>
		/// Occurs before Appointment is resized by end-user.
		/// </summary>
		[C1Description("BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentResize;
		internal void OnBeforeAppointmentResize(object sender, CancelAppointmentEventArgs e)
		{
			if (BeforeAppointmentResize != null)
				BeforeAppointmentResize(sender, e);
		}

		/// <summary>
		/// Occurs before Appointment is edited in-place.
		/// </summary>
		[C1Description("BeforeAppointmentEdit", "Fired before Appointment is edited in-place.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentEdit;
		/// <summary>
		/// Unlike the show, create and delete gates, this checks AllowInplaceEdit first, so
		/// BeforeAppointmentEdit is not raised at all when in-place editing is disabled.
		/// </summary>
		internal bool OnBeforeAppointmentEdit(Appointment app)
		{
			if ((EditOptions & EditOptions.AllowInplaceEdit) == 0)
				return false; ;
			var args = new CancelAppointmentEventArgs(app);
			if (BeforeAppointmentEdit != null)
				BeforeAppointmentEdit(this, args);
			return !args.Cancel;
		}

		/// <summary>
		/// Occurs when AppointmentCollection has been loaded.
		/// </summary>
		[C1Description("AppointmentsLoaded", "Fired when AppointmentCollection has been loaded.")]
		[C1Category("Data")]
		public event EventHandler AppointmentsLoaded;
		internal void OnAppointmentsLoaded(object sender, EventArgs args)
		{
			if (AppointmentsLoaded != null)
				AppointmentsLoaded(this, null);
		}

		/// <summary>
		/// Occurs before performing export operation.
		/// </summary>
		[C1Description("BeforeExport", "Fired before performing export operation.")]
		[C1Category("Data")]
		public event EventHandler<ExchangeEventArgs> BeforeExport;
		internal void OnBeforeExport(object sender, ExchangeEventArgs args)
		{
			if (BeforeExport != null)
				BeforeExport(this, args);
		}

		/// <summary>
		/// Occurs before Appointment is saved by end-user.
		/// </summary>
		[C1Description("BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
		[C1Category("UI")]
		public event CancelAppointmentEventHandler BeforeAppointmentSave;
		/// <summary>
		/// As with in-place edit, the AllowAppointmentEdit check comes before the event, so no
		/// handler is asked when editing is switched off.
		/// </summary>
		internal bool OnBeforeAppointmentSave(Appointment app)
		{
			if ((EditOptions & EditOptions.AllowAppointmentEdit) == 0)
				return false; ;
			var args = new CancelAppointmentEventArgs(app);
			if (BeforeAppointmentSave != null)
				BeforeAppointmentSave(this, args);
			return !args.Cancel;
		}

		/// <summary>
		/// Occurs when Appointment.RecurrenceState is changed.
		/// </summary>
		[C1Description("AppointmentRecurrenceStateChanged", "Fired when Appointment.RecurrenceState is changed.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentEventArgs> AppointmentRecurrenceStateChanged;
		/// <summary>
		/// Outside a batch, the appointment leaves the selection and the view. It is put back as a
		/// single item only if it is now non-recurring; a recurring master is left out of the view
		/// here.
		/// </summary>
		void OnAppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
		{
			if (!_isInBatch)
			{
				var app = e.Appointment;
				RemoveFromSelection(app);
				View.RemoveAppointment(app);
				if (!app.IsRecurring)
					View.AddAppointment(app);
			}
			if (AppointmentRecurrenceStateChanged != null)
				AppointmentRecurrenceStateChanged(sender, e);
		}
		/// <summary>
		/// For a recurring master, every selected occurrence whose ParentRecurrence is that master
		/// is removed; the loop runs backwards so RemoveAt does not shift items it has not checked
		/// yet. For any other appointment the change flag is set even if it was not selected. The
		/// event is withheld while _needAppsChangedEvent is false, so batch removals raise it once
		/// at the end.
		/// </summary>
		void RemoveFromSelection(Appointment app)
		{
			var changed = false;
			if (app.IsRecurring)
			{
				for (int i = _selectedApps.Count - 1; i >= 0; i--)
				{
					if (_selectedApps[i].ParentRecurrence == app)
					{
						changed = true;
						_selectedApps.RemoveAt(i);
					}
				}
			}
			else
			{
				changed = true;
				_selectedApps.Remove(app);
			}
			if (changed && _needAppsChangedEvent)
				OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(_selectedApps));
		}

		/// <summary>
		/// Occurs when a custom action of an Appointment executes.
		/// </summary>
		[C1Description("AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
		[C1Category("Appointment")]
		public event CancelAppointmentEventHandler AppointmentCustomAction;
		/// <summary>
		/// Unlike the reminder relays, this uses BeginInvoke, so a cross-thread caller returns at
		/// once and does not see any Cancel a handler sets. If no handler cancels, the action's
		/// Command is started as a process. Parameters are passed only for ActionType.OpenFile and
		/// only when not empty. Any exception from Process.Start is swallowed.
		/// </summary>
		void OnAppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new CancelAppointmentEventHandler(OnAppointmentCustomAction), new object[] { sender, e });
				return;
			}
			if (AppointmentCustomAction != null)
				AppointmentCustomAction(sender, e);
			if (e.Cancel) return;
			C1.MisaVia.Action action = e.Appointment.Action;
			string command = action.Command;
			if (string.IsNullOrEmpty(command))
				return;
			string arguments = null;
			if (action.Type == ActionType.OpenFile)
			{
				if (!string.IsNullOrEmpty(action.Parameters))
					arguments = action.Parameters;
			}
			try
			{
				if (arguments != null)
					Process.Start(command, arguments);
				else
					Process.Start(command);
			}
			catch { }
		}

		/// <summary>
		/// Occurs when Appointment is added.
		/// </summary>
		[C1Description("AppointmentAdded", "Fired when Appointment is added.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentEventArgs> AppointmentAdded;
		/// <summary>
		/// Outside a batch, each occurrence the collection returns for the appointment within
		/// FirstDate..LastTime is added to the view, and its location is recorded for the location
		/// list.
		/// </summary>
		void OnAppointmentAdded(object sender, AppointmentEventArgs e)
		{
			if (!_isInBatch)
			{
				Appointment app = e.Appointment;
				foreach (var occurrience in _appointments.GetOccurrences(app, CalendarInfo.FirstDate, CalendarInfo.LastTime))
				{
					AddLocation(occurrience.Location);
					View.AddAppointment(occurrience);
				}
			}
			if (AppointmentAdded != null)
				AppointmentAdded(sender, e);
		}

		/// <summary>
		/// Occurs when Appointment is removed.
		/// </summary>
		[C1Description("AppointmentDeleted", "Fired when Appointment is removed.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentEventArgs> AppointmentDeleted;
		void OnAppointmentDeleted(object sender, AppointmentEventArgs e)
		{
			if (!_isInBatch)
			{
				Appointment appointment = e.Appointment;
				RemoveFromSelection(appointment);
				View.RemoveAppointment(appointment);
			}
			if (AppointmentDeleted != null)
				AppointmentDeleted(sender, e);
		}

		/// <summary>
		/// Occurs when Appointment is changed.
		/// </summary>
		[C1Description("AppointmentChanged", "Fired when Appointment is changed.")]
		[C1Category("Appointment")]
		public event EventHandler<AppointmentEventArgs> AppointmentChanged;
		/// <summary>
		/// Inside a batch only the public event is raised; EndUpdate later refreshes everything in
		/// one pass.
		/// </summary>
		void OnAppointmentChanged(object sender, AppointmentEventArgs e)
		{
			if (!_isInBatch)
				InternalOnAppointmentChanged(sender, e);
			if (AppointmentChanged != null)
				AppointmentChanged(sender, e);
		}
		/// <summary>
		/// A recurring appointment is removed from selection and view and its occurrences in the
		/// calendar range are expanded again, since a change to the pattern can move or drop any of
		/// them. A single appointment is redrawn in place. PerformDragDrop also calls this to
		/// restore the display after a cancelled drop.
		/// </summary>
		internal void InternalOnAppointmentChanged(object sender, AppointmentEventArgs e)
		{
			Appointment appointment = e.Appointment;
			if (appointment.IsRecurring)
			{
				RemoveFromSelection(appointment);
				View.RemoveAppointment(appointment);
				foreach (var occurrience in _appointments.GetOccurrences(appointment, CalendarInfo.FirstDate, CalendarInfo.LastTime))
				{
					AddLocation(occurrience.Location);
					View.AddAppointment(occurrience);
				}
			}
			else
			{
				AddLocation(appointment.Location);
				View.RefreshAppointment(appointment);
			}
		}

		/// <summary>
		/// Occurs after Reminder is added.
		/// </summary>
		[C1Description("ReminderAdd", "Fired after Reminder is added.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderEventArgs> ReminderAdd;
		/// <summary>
		/// Reminder relays use the blocking Invoke, so handlers run on the UI thread before the
		/// reminder collection continues.
		/// </summary>
		void OnReminderAdd(object sender, ReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ReminderEventArgs>(OnReminderAdd), new object[] { sender, e });
				return;
			}
			if (ReminderAdd != null)
				ReminderAdd(sender, e);
		}

		/// <summary>
		/// Occurs after Reminder has been modified.
		/// </summary>
		[C1Description("ReminderChange", "Fired after Reminder has been modified.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderEventArgs> ReminderChange;
		void OnReminderChange(object sender, ReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ReminderEventArgs>(OnReminderChange), new object[] { sender, e });
				return;
			}
			if (ReminderChange != null)
				ReminderChange(sender, e);
		}

		/// <summary>
		/// Occurs before the Reminder is executed.
		/// </summary>
		[C1Description("ReminderFire", "Fired before the Reminder is executed.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderEventArgs> ReminderFire;
		/// <summary>
		/// BeforeReminderShow is asked first. If it cancels, the reminder is not marked active,
		/// ReminderFire is not raised and the reminder form is not told. Otherwise the reminder is
		/// marked active, ReminderFire runs, and the reminder goes to the reminder form when that
		/// form is enabled and exists.
		/// </summary>
		void OnReminderFire(object sender, ReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ReminderEventArgs>(OnReminderFire), new object[] { sender, e });
				return;
			}
			var args = new CancelReminderEventArgs(e.Reminder);
			OnBeforeReminderShow(this, args);
			if (args.Cancel)
				return;
			e.Reminder.IsActive = true;
			if (ReminderFire != null)
				ReminderFire(sender, e);
			if (_showReminderForm && _reminderForm != null)
				_reminderForm.ReminderFire(e.Reminder);
		}

		/// <summary>
		/// Occurs when Reminder is dismissed using the Snooze button.
		/// </summary>
		[C1Description("ReminderSnooze", "Fired when Reminder is dismissed using the Snooze button.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderEventArgs> ReminderSnooze;
		void OnReminderSnooze(object sender, ReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ReminderEventArgs>(OnReminderSnooze), new object[] { sender, e });
				return;
			}
			if (ReminderSnooze != null)
				ReminderSnooze(sender, e);
		}

		/// <summary>
		/// Occurs when Reminder has been removed.
		/// </summary>
		[C1Description("ReminderRemove", "Fired when Reminder has been removed.")]
		[C1Category("Reminder")]
		public event EventHandler<ReminderEventArgs> ReminderRemove;
		void OnReminderRemove(object sender, ReminderEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler<ReminderEventArgs>(OnReminderRemove), new object[] { sender, e });
				return;
			}
			if (ReminderRemove != null)
				ReminderRemove(sender, e);
		}

		/// <summary>
		/// Fired before showing print options form.
		/// </summary>
		[C1Description("Printing.BeforeOptionsFormShow", "Fired before showing print options form.")]
		[C1Category("Printing")]
		public event EventHandler<CancelEventArgs> BeforeOptionsFormShow;

		/// <summary>
		/// Fired before printing.
		/// </summary>
		[C1Description("Printing.BeforePrint", "Fired before printing.")]
		[C1Category("Printing")]
		public event EventHandler<CancelEventArgs> BeforePrint;

		/// <summary>
		/// Fired before showing print preview.
		/// </summary>
		[C1Description("Printing.BeforePrintPreview", "Fired before showing print preview.")]
		[C1Category("Printing")]
		public event EventHandler<CancelEventArgs> BeforePrintPreview;

		/// <summary>
		/// Fired when the print document building is started.
		/// </summary>
		[C1Description("Printing.PrintDocumentStarting", "Fired when the print document building is started.")]
		[C1Category("Printing")]
		public event EventHandler PrintDocumentStarting;

		internal void OnBeforeOptionsFormShow(object sender, CancelEventArgs args)
		{
			if (BeforeOptionsFormShow != null)
				BeforeOptionsFormShow(sender, args);
		}
		internal void OnBeforePrint(object sender, CancelEventArgs args)
		{
			if (BeforePrint != null)
				BeforePrint(sender, args);
		}
		internal void OnBeforePrintPreview(object sender, CancelEventArgs args)
		{
			if (BeforePrintPreview != null)
				BeforePrintPreview(sender, args);
		}
		internal void OnPrintDocumentStarting(object sender, EventArgs args)
		{
			if (PrintDocumentStarting != null)
				PrintDocumentStarting(sender, args);
		}
		#endregion

		#region Instance Variables
		/// <summary>
		/// The schedule grid docked to fill the control; hit testing, drawing, scrolling and most
		/// view-specific work go to it.
		/// </summary>
		ScheduleView _view;
		/// <summary>
		/// Title panel docked at the top; it is refreshed whenever selection, grouping or
		/// navigation state changes.
		/// </summary>
		InfoPanel _panel;
		/// <summary>
		/// Holds the VisualStyle value; the VisualStyle property reads it, and
		/// ShouldSerializeVisualStyle asks it whether the value must be saved.
		/// </summary>
		AmbientProperty<VisualStyle> _themeStyle;
		C1.Win.MisaVia.UI.ScheduleTheme _theme;
		bool _showWorkTimeOnly;
		WeekTabFormat _weekTabFormat;
		ReminderForm _reminderForm;
		AppointmentCollection _appointments;
		ReminderCollection _reminders;
		/// <summary>
		/// Sorted list with no duplicates, maintained by OnSelectionChanged; SelectedDates returns
		/// a copy.
		/// </summary>
		internal List<DateTime> _selectedDates;
		/// <summary>
		/// _currentDate and _selectionEnd are the two ends of the user's selection and may be in
		/// either order; UpdateSelectedInterval puts them in order into _selectedInterval.
		/// </summary>
		DateTime _currentDate;
		DateTime _selectionEnd;
		bool _useLargeIcons;
		ToolStripDropDownMenu _statusMenu;
		ToolStripDropDownMenu _labelMenu;
		bool _showContextMenu;
		bool _showReminderForm;
		/// <summary>
		/// Set by BeginUpdate and BeginInit; while true the storage event handlers skip view
		/// updates, and Refresh does nothing beyond the back color.
		/// </summary>
		internal bool _isInBatch;
		/// <summary>
		/// The strip the control created itself; ClearContextMenu compares ContextMenuStrip with it
		/// to decide between clearing everything and removing only the control's own items.
		/// </summary>
		ContextMenuStrip _internalStrip;
		/// <summary>
		/// Selected appointments; SelectAppointment, RemoveFromSelection and the context menu
		/// change it and raise SelectedAppointmentsChanged.
		/// </summary>
		AppointmentList _selectedApps;
		TimeInterval _selectedInterval;
		PrintInfo _printInfo;
		/// <summary>
		/// Static, so the licensing check result is shared by every instance in the process.
		/// </summary>
		static object _licInfo;
		MisaViaStorage _dataStorage;
		IContainer components;
		/// <summary>
		/// True while the theme comes from a theme passed to ThemeChanged; ShouldSerializeTheme
		/// then returns false, so that theme is not written into designer code.
		/// </summary>
		bool _themeControllerTheme;
		bool _showEmptyGroup;
		bool _showAllDayArea = true;
		bool _showWeekends = true;
		bool _showAppointmentStatus = true;
		List<string> _locations = new List<string>();
		/// <summary>
		/// The -1 values match the DefaultValue attributes on AppointmentHeight, MinSlotWidth,
		/// MinAppointmentWidth and MinDaySlotWidth.
		/// </summary>
		int _appHeight = -1;
		int _minSlotWidth = -1;
		int _minAppointmentWidth = -1;
		int _minDaySlotWidth = -1;
		bool _showTitle = true;
		/// <summary>
		/// When false, RemoveFromSelection does not raise SelectedAppointmentsChanged; the removal
		/// methods turn it off so the event fires once after the whole operation.
		/// </summary>
		bool _needAppsChangedEvent = true;
		/// <summary>
		/// Starts true so a control created in code works without BeginInit; BeginInit clears it
		/// and EndInit sets it again.
		/// </summary>
		bool _initialized = true;
		/// <summary>
		/// An empty string means no grouping: IsGrouped is false and only group item 0 is shown.
		/// </summary>
		string _groupBy = "";
		/// <summary>
		/// The number of checked group items shown at one time by UpdateGroups and
		/// UpdateVisibleGroups.
		/// </summary>
		int _groupPageSize = 2;
		bool _showGroupNavigation = true;
		MisaViaSettings _settings = new MisaViaSettings();

		#endregion

        ///<summary>
        /// Initializes a new instance of the <see cref="MisaVia"/> class.
        ///</summary>
		public MisaVia()
		{
			// Validation runs only while the static result is still null, so later instances skip
			// the call once a result is stored.
			if (_licInfo == null)
			{
				lock (typeof(MisaVia))
				{
					_licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(MisaVia), this);
				}
			}
			// A starting size only; InitializeComponent later sets 640 by 480.
			Size = new System.Drawing.Size(300, 300);
			this.BorderStyle = BorderStyle.FixedSingle;
			_selectedApps = new AppointmentList(_appointments);
			_printInfo = new PrintInfo(this);
			_showContextMenu = true;
			_showReminderForm = true;
			_themeStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.System);
			// Builds _theme before the child controls exist. The Refresh inside it only sets the
			// back color, because _view is still null.
			RefreshVisualStyle(_themeStyle.GetValue());

			// Creates _dataStorage, the panel and the view; every line below that reads
			// _dataStorage, View or CalendarInfo depends on this call.
			InitializeComponent();

			#region Initialize Fields and Events
			_showWorkTimeOnly = false;
			_dataStorage.Days.BoldedDatesChanged += Days_BoldedDatesChanged;
			_appointments = _dataStorage.AppointmentStorage.Appointments;
			_reminders = _dataStorage.Reminders;
			_selectedDates = new List<DateTime>();

			// The status and label drop-downs are created once and reused by FillAppointmentMenu.
			// Both use _labelMenu_Closing, which keeps the drop-down open after an item click so
			// that their MouseClick handlers apply the choice and close the menus.
			_statusMenu = new ToolStripDropDownMenu();
			_statusMenu.Closing += _labelMenu_Closing;
			_statusMenu.MouseClick += _statusMenu_MouseClick;

			_labelMenu = new ToolStripDropDownMenu();
			_labelMenu.Closing += _labelMenu_Closing;
			_labelMenu.MouseClick += _labelMenu_MouseClick;

			// Assigning through the overridden property attaches the Opening and ItemClicked
			// handlers. The separator gives the strip an item before its first opening; the
			// Opening handler rebuilds its contents every time.
			_internalStrip = ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.Add(new ToolStripSeparator());

			// The starting selection is today's midnight to tomorrow's midnight, one whole day.
			_currentDate = DateTime.Today;
			_selectionEnd = _currentDate.AddDays(1);
			_selectedInterval = new TimeInterval(_currentDate, _selectionEnd);

			CalendarInfo.SelectedDaysChanged += CalendarInfo_SelectedDaysChanged;
			CalendarInfo.PropertyChanged += CalendarInfo_PropertyChanged;
			DataStorage.SystemTimeChanged += DataStorage_SystemTimeChanged;

			// Group item 0 has a null owner and stands for the ungrouped calendar. UpdateGroups
			// never removes it, and it is the fallback whenever no other group is visible.
			_groupItems = new ScheduleGroupItemCollection();
			var group = new ScheduleGroupItem(this, null);
			_groupItems.Add(group);
			_visibleGroupItems = new ScheduleGroupItemCollection();
			_visibleGroupItems.Add(group);

			// The starting font size, used by OnFontChanged to scale the theme's base font.
			_curFont = this.Font;

			((System.Collections.Specialized.INotifyCollectionChanged)_visibleGroupItems).CollectionChanged += _visibleGroups_CollectionChanged;
			((System.Collections.Specialized.INotifyCollectionChanged)DataStorage.ContactStorage.Contacts).CollectionChanged += Contacts_CollectionChanged;
			((System.Collections.Specialized.INotifyCollectionChanged)DataStorage.OwnerStorage.Contacts).CollectionChanged += Owners_CollectionChanged;
			((System.Collections.Specialized.INotifyCollectionChanged)DataStorage.CategoryStorage.Categories).CollectionChanged += Categories_CollectionChanged;
			((System.Collections.Specialized.INotifyCollectionChanged)DataStorage.ResourceStorage.Resources).CollectionChanged += Resources_CollectionChanged;
			#endregion
		}

		/// <summary>
		/// Moves the call to the UI thread, then rebuilds the view data in full.
		/// </summary>
		void DataStorage_SystemTimeChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler(DataStorage_SystemTimeChanged), new object[] { sender, e });
				return;
			}
			_view.RefreshData(true);
		}

		/// <summary>
		/// Transparent marks the back color for InvalidateBackColor to take again from the theme on
		/// the next Refresh.
		/// </summary>
		void _theme_ThemeChanging(object sender, PropertyChangedEventArgs e)
		{
			BackColor = Color.Transparent;
		}
		/// <summary>
		/// Copies the theme's VisualStyle into the stored value when they differ, then redraws.
		/// </summary>
		void _theme_ThemeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (VisualStyle != _theme.VisualStyle)
				_themeStyle.SetValue(_theme.VisualStyle);
			this.Refresh();
		}

		#region Theme
		/// <summary>
		/// Gets or sets theme of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Theme", "The Theme object determining the control appearance.")]
		[ParenthesizePropertyName(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.MisaVia.Design.BaseThemeEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		public C1.Win.MisaVia.UI.ScheduleTheme Theme
		{
			get { return _theme; }
			// The old theme's handlers are removed before it is replaced, so it no longer redraws
			// this control. A non-null theme sets the stored VisualStyle from its own style; null
			// falls back to ResetVisualStyle.
			set
			{
				if (_theme != value)
				{
					_theme.ThemeChanged -= _theme_ThemeChanged;
					_theme.ThemeChanging -= _theme_ThemeChanging;
					BackColor = Color.Transparent;
					if (value != null)
					{
						_theme = value;
						_themeStyle.SetValue(_theme.VisualStyle);
						_theme.ThemeChanged += _theme_ThemeChanged;
						_theme.ThemeChanging += _theme_ThemeChanging;
						Refresh();
					}
					else
						ResetVisualStyle();
				}
			}
		}


		/// <summary>
		/// Determines whether the Theme property should be serialized to the InitializeComponent method.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[_SM.DoNotObfuscate()]
		protected internal bool ShouldSerializeTheme()
		{
			// Only a Custom style needs the theme object saved in designer code, and not when the
			// theme came from ThemeChanged.
			return VisualStyle == VisualStyle.Custom && !_themeControllerTheme;
		}

		/// <summary>
		/// Gets or sets a value that determines the visual style of control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("VisualStyle", "Determines the visual style of control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[RefreshProperties(RefreshProperties.All)]
		public VisualStyle VisualStyle
		{
			get { return _themeStyle.GetValue(); }
			// A changed style rebuilds _theme and then stores the theme's own VisualStyle. The
			// return after IsDisposed stops the step if the control was disposed during the
			// rebuild. For any style other than Custom, the scroll bar styles are reset and
			// applied again even when the value did not change.
			set
			{
				if (_themeStyle.GetValue() != value)
				{
					RefreshVisualStyle(value);
					if (IsDisposed) return;
					_themeStyle.SetValue(_theme.VisualStyle);
				}
				if (value != VisualStyle.Custom)
				{
					if (_view.ThemeScrollBars != null)
						_view.ThemeScrollBars.ResetScrollBarsStyle();
					_view.ScrollBarElementStyles.ClearScrollBarElementStyles();
					_view.ApplyScrollBarElementsStyles();
				}
			}
		}

		/// <summary>
		/// Determines whether the VisualStyle property should be serialized to the InitializeComponent method.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[_SM.DoNotObfuscate()]
		protected bool ShouldSerializeVisualStyle()
		{
			return _themeStyle.ShouldSerializeValue();
		}

		/// <summary>
		/// Resets the <see cref="P:C1.Win.MisaVia.MisaVia.VisualStyle"/> property to its default value.
		/// </summary>
		public void ResetVisualStyle()
		{
			// Resets the stored value to its default and rebuilds the theme for that style.
			_themeStyle.ResetValue();
			RefreshVisualStyle(_themeStyle.GetValue());
		}

		/// <summary>
		/// Invokes when the property is changed.
		/// </summary>
		protected void OnAmbientChangedVisualStyle()
		{
			// Rebuilds the theme only when there is none or its style differs from the stored
			// value, so an unchanged value costs no work.
			VisualStyle vs = _themeStyle.GetValue();
			if (_theme == null || vs != _theme.VisualStyle)
				RefreshVisualStyle(_themeStyle.GetValue());
		}

		/// <summary>
		/// Custom clones the current theme, so this style requires _theme to exist already; any
		/// other value gets its theme from ScheduleTheme.GetTheme. The handlers are moved from the
		/// old theme to the new one before the redraw.
		/// </summary>
		void RefreshVisualStyle(VisualStyle value)
		{
			BackColor = Color.Transparent;
			C1.Win.MisaVia.UI.ScheduleTheme value2 = _theme;
			if (value2 != null)
			{
				value2.ThemeChanged -= _theme_ThemeChanged;
				value2.ThemeChanging -= _theme_ThemeChanging;
			}
			if (value == VisualStyle.Custom)
				_theme = _theme.Clone();
			else
				_theme = UI.ScheduleTheme.GetTheme(value);
			_theme.ThemeChanged += _theme_ThemeChanged;
			_theme.ThemeChanging += _theme_ThemeChanging;
			Refresh();
		}
		#endregion

		#region Layout
		/// <summary>
		/// Determine whether control and embedded dialogs should use large icons and buttons.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("LargeButtons", "Determines whether control and embedded dialogs should use large icons and buttons.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool LargeButtons
		{
			get { return _useLargeIcons; }
			set {  _useLargeIcons = value; }
		}
		/// <summary>
		/// Determines appointment height in Month, TimeLine and Office 2003 Week View modes.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("AppointmentHeight", "Determines appointment height in Month, TimeLine and Office 2003 Week View modes.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(-1)]
		public int AppointmentHeight
		{
			// The view is redrawn only once initialization has finished; during designer setup the
			// value is just stored.
			get { return _appHeight; }
			set
			{
				if (_appHeight != value)
				{
					_appHeight = value;
					if (_initialized) View.Refresh();
				}
			}
		}

		/// <summary>
		/// Determines the minimal width of appointments in TimeLine view.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("MinAppointmentWidth", "Determines the minimal width of appointments in TimeLine view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(-1)]
		public int MinAppointmentWidth
		{
			get { return _minAppointmentWidth; }
			set
			{
				if (_minAppointmentWidth != value)
				{
					_minAppointmentWidth = value;
					// Only the TimeLine view uses this width, so other views are not redrawn;
					// MinSlotWidth and MinDaySlotWidth follow the same rule.
					if (_initialized && _view.ViewType == ScheduleViewEnum.TimeLineView) View.Refresh();
				}
			}
		}
		/// <summary>
		/// Determines the minimal width of slots in TimeLine view.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("MinSlotWidth", "Determines the minimal width of slots in TimeLine view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(-1)]
		public int MinSlotWidth
		{
			get { return _minSlotWidth; }
			set
			{
				if (_minSlotWidth != value)
				{
					_minSlotWidth = value;
					if (_initialized && _view.ViewType == ScheduleViewEnum.TimeLineView) View.Refresh();
				}
			}
		}
		/// <summary>
		/// Determines the minimal width of day slots in TimeLine view when TimeLineStyle is TimeLineStyleEnum.Days.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("MinDaySlotWidth", "Determines the minimal width of day slots in TimeLine view when TimeLineStyle is TimeLineStyleEnum.Days.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(-1)]
		public int MinDaySlotWidth
		{
			get { return _minDaySlotWidth; }
			set
			{
				if (_minDaySlotWidth != value)
				{
					_minDaySlotWidth = value;
					if (_initialized && _view.ViewType == ScheduleViewEnum.TimeLineView) View.Refresh();
				}
			}
		}
		/// <summary>
		/// Determines Week View style.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("WeekViewStyle", "Determines Week View style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(WeekViewStyleEnum.Office2007)]
		public WeekViewStyleEnum WeekViewStyle
		{
			get { return _view.WeekViewStyle; }
			set { _view.WeekViewStyle = value; }
		}

		/// <summary>
		/// Determines Time Line style.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("TimeLineStyle", "Determines Time Line style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(TimeLineStyleEnum.Hours)]
		public TimeLineStyleEnum TimeLineStyle
		{
			get { return _view.TimeLineStyle; }
			set { _view.TimeLineStyle = value; }
		}
		/// <summary>
		/// Determines whether control shows the title panel.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("ShowTitle", "Determines whether control shows the title panel.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get { return _showTitle; }
			set
			{
				if (_showTitle != value)
				{
					// Hiding the panel lets the fill-docked view take the freed space.
					_showTitle = value;
					_panel.Visible = value;
					_panel.Refresh();
				}
			}
		}
		/// <summary>
		/// Determines currently displayed view.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("ViewType", "Determines currently displayed view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(ScheduleViewEnum.DayView)]
		public ScheduleViewEnum ViewType
		{
			get { return _view.ViewType; }
			set { _view.ViewType = value; }
		}

		/// <summary>
		/// Determines whether the control shows only working hours in Day and TimeLine views.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("ShowWorkTimeOnly", "Determines whether the control shows only working hours in Day and TimeLine views.")]
		[DefaultValue(false)]
		public bool ShowWorkTimeOnly
		{
			get { return _showWorkTimeOnly; }
			// The value is kept here and also pushed to the view, which does the drawing;
			// ShowAllDayArea, ShowWeekends and WeekTabFormat follow the same pattern.
			set { _showWorkTimeOnly = value; View.ShowWorkTimeOnly = value; }
		}
		/// <summary>
		/// Determines whether the control shows All-Day area in a Day View.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("ShowAllDayArea", "Determines whether the control shows All-Day area in a Day View.")]
		[DefaultValue(true)]
		public bool ShowAllDayArea
		{
			get { return _showAllDayArea; }
			set { _showAllDayArea = value; View.ShowAllDayArea = value; }
		}
		/// <summary>
		/// Determines whether the control shows weekends in a Month View.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("ShowWeekends", "Determines whether the control shows weekends in a Month View.")]
		[DefaultValue(true)]
		public bool ShowWeekends
		{
			get { return _showWeekends; }
			set { _showWeekends = value; View.ShowWeekends = value; }
		}

		/// <summary>
		/// Determines the content of week tabs in the month view mode.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("WeekTabFormat", "Determines the content of week tabs in the month view mode.")]
		[DefaultValue(typeof(WeekTabFormat), "Floating")]
		public WeekTabFormat WeekTabFormat
		{
			get { return _weekTabFormat; }
			set { _weekTabFormat = value; View.WeekTabFormat = value; }
		}

		#endregion

		#region Behavior
		/// <summary>
		/// Determines which actions are allowed to the end-user.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("EditOptions", "Determines which actions are allowed to the end-user.")]
		[Editor("C1.Design.FlagsUITypeEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
		[DefaultValue(EditOptions.All)]
		public EditOptions EditOptions
		{
			// The value lives in the view, so every permission check in this class reads
			// View.EditOptions.
			get { return View.EditOptions; }
			set { View.EditOptions = value; }
		}

		/// <summary>
		/// Determines whether the control shows context menu.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ShowContextMenu", "Determines whether the control shows context menu.")]
		[DefaultValue(true)]
		public bool ShowContextMenu
		{
			get { return _showContextMenu; }
			set
			{
				// Turning it off clears the menu items at once; from then on the Opening handler
				// also cancels each opening.
				if (_showContextMenu != value)
				{
					_showContextMenu = value;
					if (!value) ClearContextMenu();
				}
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				// A null value is replaced by a new empty strip after the handlers are removed
				// from the old one, so the control always has a strip to hook; whichever strip
				// ends up assigned gets the Opening and ItemClicked handlers.
				if (value == null)
				{
					base.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
					base.ContextMenuStrip.ItemClicked -= ContextMenuStrip_ItemClicked;
					value = new ContextMenuStrip();
				}
				base.ContextMenuStrip = value;
				if (base.ContextMenuStrip != null)
				{
					base.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
					base.ContextMenuStrip.ItemClicked += ContextMenuStrip_ItemClicked;
				}
			}
		}

		/// <summary>
		/// Determines whether the control shows appointment tooltips.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ShowAppointmentToolTip", "Determines whether the control shows appointment tooltips.")]
		[DefaultValue(true)]
		public bool ShowAppointmentToolTip
		{
			get { return View.ShowToolTips; }
			set { View.ShowToolTips = value; }
		}

		/// <summary>
		/// Determines whether the control shows appointment status in Day, WorkingWeek, Week and TimeLine views.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ShowAppointmentStatus", "Determines whether the control shows appointment status in Day, WorkingWeek, Week and TimeLine views.")]
		[DefaultValue(true)]
		public bool ShowAppointmentStatus
		{
			get { return _showAppointmentStatus; }
			set { _showAppointmentStatus = value; }
		}

		/// <summary>
		/// Determines whether the control shows the reminder form.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ShowReminderForm", "Determines whether the control shows the reminder form.")]
		[DefaultValue(true)]
		public bool ShowReminderForm
		{
			get { return _showReminderForm; }
			// Turning it on creates the form only after initialization; before that,
			// OnHandleCreated creates it. Turning it off closes and disposes the form. Setting
			// true while already true shows the existing form again if it still holds reminders.
			set
			{
				if (_showReminderForm != value)
				{
					_showReminderForm = value;
					if (value && _initialized)
						CreateReminderForm();
					if (!value && _reminderForm != null)
					{
						_reminderForm.Close();
						_reminderForm.Dispose();
						_reminderForm = null;
					}
				}
				else if (value && _reminderForm != null && !_reminderForm.IsDisposed && _reminderForm._reminders.Count > 0)
					_reminderForm.Show();
			}
		}
		#endregion

		#region Data
		/// <summary>
		/// Provides access to CalendarInfo collection.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalendarInfo", "The CalendarInfo object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalendarInfo CalendarInfo
		{
			// CalendarInfo, BoldedDates, appointments and reminders all belong to the same storage
			// object created in InitializeComponent.
			get { return _dataStorage.Info; }
		}
		/// <summary>
		/// Provides access to DataStorage object.
		/// </summary>
		[C1Category("Data")]
		[C1Description("DataStorage", "The MisaViaStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MisaViaStorage DataStorage
		{
			get { return _dataStorage; }
		}

		/// <summary>
		/// Determines days that must be shown in bold in month views.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateList BoldedDates
		{
			get { return _dataStorage.Days.BoldedDates; }
		}
		/// <summary>
		/// Enables you to add your own locations in addition to those provided by the appointments from your Appointments collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<string> Locations
		{
			get { return _locations; }
		}
		/// <summary>
		/// Provides access to a collection of currently selected dates.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime[] SelectedDates
		{
			// Returns a new array, so changing it does not change the selection.
			get { return _selectedDates.ToArray(); }
		}
		/// <summary>
		/// Determines the currently selected date.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("CurrentDate", "The currently selected date.")]
		public DateTime CurrentDate
		{
			get { return _currentDate; }
			// Only internal code sets it; each change recomputes SelectedInterval.
			internal set
			{
				if (_currentDate != value)
				{
					_currentDate = value;
					UpdateSelectedInterval();
				}
			}
		}
		internal DateTime SelectionEnd
		{
			get { return _selectionEnd; }
			set
			{
				if (_selectionEnd != value)
				{
					_selectionEnd = value;
					UpdateSelectedInterval();
				}
			}
		}
		/// <summary>
		/// Puts the two selection ends in order. When _selectionEnd is after _currentDate they are
		/// used as they are. Otherwise the later end is pushed forward by one unit so that the
		/// anchor cell is included: a day outside slot views, or for whole-day values that differ,
		/// and one TimeScale in slot views. With a 30-minute scale, current 10:00 and end 09:00
		/// give 09:00-10:30; in month view, current Mar 5 and end Mar 3 give Mar 3 to Mar 6.
		/// </summary>
		void UpdateSelectedInterval()
		{
			DateTime start, end;
			if (_selectionEnd > _currentDate)
			{
				start = _currentDate;
				end = _selectionEnd;
			}
			else
			{
				start = _selectionEnd;
				end = _currentDate;
				if (!View.IsNoView)
				{
					if (!View.IsSlotsView || (start.Date == start && end.Date == end && end != start))
						end = end.AddDays(1);
					else end = end.Add(CalendarInfo.TimeScale);
				}
			}
			// SelectedIntervalChanged is raised only on a real change, after initialization and
			// outside a batch.
			if (_selectedInterval.Start != start || _selectedInterval.End != end)
			{
				_selectedInterval.Start = start;
				_selectedInterval.End = end;
				if (_initialized && !_isInBatch)
					OnSelectedIntervalChanged(new SelectedIntervalChangedEventArgs(_selectedInterval));
			}
		}
		/// <summary>
		/// Clamps a requested range to the calendar. A start before FirstDate moves to FirstDate,
		/// and if the end is then before it, the end becomes one time scale (slot views) or one day
		/// later. An end after LastTime is cut to LastTime, and a start beyond it moves one scale
		/// back or to LastDate. The fields are written directly so the interval is recomputed once,
		/// not once per property.
		/// </summary>
		internal void UpdateSelectedInterval(DateTime start, DateTime end)
		{
			if (start < CalendarInfo.FirstDate)
			{
				start = CalendarInfo.FirstDate;
				if (end < start)
				{
					end = View.IsSlotsView ? start.Add(CalendarInfo.TimeScale) : start.AddDays(1);
				}
			}
			else if (end > CalendarInfo.LastTime)
			{
				end = CalendarInfo.LastTime;
				if (end < start)
				{
					start = View.IsSlotsView ? end.Add(CalendarInfo.TimeScale.Negate()) : CalendarInfo.LastDate;
				}
			}
			_currentDate = start;
			_selectionEnd = end;
			UpdateSelectedInterval();
		}
		/// <summary>
		/// Determines the currently selected time interval.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("SelectedInterval", "The currently selected time interval.")]
		public TimeInterval SelectedInterval
		{
			get { return _selectedInterval; }
		}
		/// <summary>
		/// Gets a collection of selected appointments.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("SelectedAppointments", "The list of currently selected appointments.")]
		public AppointmentList SelectedAppointments
		{
			get { return _selectedApps; }
		}
		#endregion

		#region Other Properties
		/// <summary>
		/// Determines whether the control accepts dropped data.
		/// </summary>
		[C1Description("AllowDrop", "Determines whether the control accepts dropped data.")]
		[C1Category("Behavior")]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			// The view gets the same value, so drops onto the grid are accepted or refused along
			// with the control.
			set { View.AllowDrop = base.AllowDrop = value; }
		}

		/// <summary>
		/// Gets PrintInfo object containing information used in printing the schedule.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Printing.PrintInfo", "Information related to printing the schedule.")]
		[C1Category("Printing")]
		public PrintInfo PrintInfo
		{
			get { return _printInfo; }
		}

		internal ScheduleView View
		{
			get { return _view; }
		}

		/// <summary>
		/// Returns the DateTime object corresponding to the specified point.
		/// </summary>
		public DateTime GetDateTimeAtPoint(Point location)
		{
			// The location is in screen coordinates. DateTime.MinValue from the helper means the
			// point is outside the view, and CurrentDate is returned instead.
			DateTime dateTime = GetDateTimeAtPointInternal(location);
			if (dateTime != DateTime.MinValue)
				return dateTime;
			return CurrentDate;
		}
		internal DateTime GetDateTimeAtPointInternal(Point location)
		{
			// The view's date lookup is used only when the point falls inside the view's bounds.
			// The point is converted to view coordinates and offset by the vertical scroll
			// position before the lookup.
			Point pt = PointToClient(location);
			if (View.Bounds.IntersectsWith(new Rectangle(pt, new System.Drawing.Size(1, 1))))
			{
				pt = View.PointToClient(location);
				pt.Y -= View.ScrollPosition.Y;
				return View.GetDateTime(pt);
			}
			return DateTime.MinValue;
		}
		/// <summary>
		/// Returns the Appointment object corresponding to the specified point.
		/// Returns null if no appointments are found.
		/// </summary>
		public Appointment GetAppointmentAtPoint(Point location)
		{
			// Any part of an appointment counts, because GetCurrentElement moves up to the
			// enclosing AppElement; the location is in screen coordinates.
			var el = GetCurrentElement(location);
			if (el is AppElement)
				return ((AppElement)el).Appointment as Appointment;
			return null;
		}
		/// <summary>
		/// Sets the specifies date as current date, determines the selected day in day view, selected week in month view etc...
		/// </summary>
		/// <param name="date">Specifies new current date.</param>
		public void GoToDate(DateTime date)
		{
			// Ignored before initialization. A date after LastTime moves to LastDate, a date
			// before FirstDate moves to FirstDate, and any date in range is cut to midnight.
			if (!_initialized) return;
			if (date > CalendarInfo.LastTime)
				date = CalendarInfo.LastDate;
			else if (date < CalendarInfo.FirstDate)
				date = CalendarInfo.FirstDate;
			else date = date.Date;

			View.GoToDate(date);
			_panel.Refresh();
		}
		/// <summary>
		/// Specifies part of day that should be visible in day and timeline views.
		/// </summary>
		/// <param name="time">Specifies the time.</param>
		public void EnsureVisibleTime(TimeSpan time)
		{
			View.EnsureVisibleTime(time);
		}

		/// <summary>
		/// Shows the specified dates, days in day view mode, weeks in week view mode etc...
		/// </summary>
		/// <param name="dates">An array of specified dates.</param>
		public void ShowDates(DateTime[] dates)
		{
			ShowDates(dates, null);
		}
		/// <summary>
		/// Shows the specified dates in view mode.
		/// </summary>
		/// <param name="dates">An array of specified dates.</param>
		/// <param name="view">View mode. New view mode. Null value means preserve current view mode.</param>
		public void ShowDates(DateTime[] dates, ScheduleViewEnum? view)
		{
			// Ignored before initialization; a null view keeps the current view type.
			if (!_initialized) return;
			View.InitializeView(dates, view, true);
		}

		#endregion

		#region Export and Import
		/// <summary>
		/// Performs export operation using save file dialog.
		/// </summary>
		/// <param name="parameter">Appointment, IList&lt;Appointment&gt; or null references.</param>
		/// <param name="dialogTitle">Dialog title.</param>
		public void Export(object parameter, string dialogTitle)
		{
			// The file name defaults to the appointment's subject when a single appointment is
			// exported, and the filter starts on the format from Settings.DefaultFileFormat.
			using (SaveFileDialog fileDialog = new SaveFileDialog())
			{
				fileDialog.DereferenceLinks = true;
				fileDialog.Title = dialogTitle;
				fileDialog.RestoreDirectory = true;
				fileDialog.FileName = "MisaVia";

				var app = parameter as Appointment;
				if (app != null)
					fileDialog.FileName = app.GetFileNameFromSubject();
				fileDialog.AddExtension = true;
				fileDialog.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat";
				switch (Settings.DefaultFileFormat)
				{
					case FileFormatEnum.iCal:
						fileDialog.FilterIndex = 2;
						break;
					case FileFormatEnum.Binary:
						fileDialog.FilterIndex = 3;
						break;
					default:
						fileDialog.FilterIndex = 1;
						break;
				}
				fileDialog.SupportMultiDottedExtensions = true;
				if (fileDialog.ShowDialog() != DialogResult.OK)
					return;
				FileFormatEnum format = FileFormatEnum.XML;
				string ext = Path.GetExtension(fileDialog.FileName).ToLower();
				string filePath = fileDialog.FileName;
				// A typed .xml, .ics or .dat extension decides the format. Any other extension
				// uses the chosen filter and gets that extension appended; for example "notes.txt"
				// with the iCal filter becomes "notes.txt.ics".
				switch (ext)
				{
					case ".xml":
						format = FileFormatEnum.XML;
						break;
					case ".ics":
						format = FileFormatEnum.iCal;
						break;
					case ".dat":
						format = FileFormatEnum.Binary;
						break;
					default:
						switch (fileDialog.FilterIndex)
						{
							case 1:
								format = FileFormatEnum.XML;
								if (!filePath.EndsWith(".xml")) filePath += ".xml";
								break;
							case 2:
								format = FileFormatEnum.iCal;
								if (!filePath.EndsWith(".ics")) filePath += ".ics";
								break;
							case 3:
								format = FileFormatEnum.Binary;
								if (!filePath.EndsWith(".dat")) filePath += ".dat";
								break;
						}
						break;
				}
				// Handlers may cancel the export or replace Data. A single Appointment is wrapped
				// in a list. A list exports only those appointments, and anything else, including
				// null, exports the whole storage.
				var args = new ExchangeEventArgs(parameter, format);
				OnBeforeExport(this, args);
				if (args.Cancel)
					return;
				app = args.Data as Appointment;
				if (app != null)
				{
					var apps = new List<Appointment>();
					apps.Add(app);
					args.Data = apps;
				}
				var list = args.Data as IList<Appointment>;
				if (list != null)
					_dataStorage.Export(filePath, list, format);
				else
					_dataStorage.Export(filePath, format);
			}
		}
		/// <summary>
		/// Performs import operation using open file dialog.
		/// </summary>
		/// <param name="dialogTitle">Dialog title.</param>
		public void Import(string dialogTitle)
		{
			using (OpenFileDialog fileDialog = new OpenFileDialog())
			{
				fileDialog.RestoreDirectory = true;
				fileDialog.DereferenceLinks = true;
				fileDialog.Title = dialogTitle;
				fileDialog.Filter = "Xml (*.xml)|*.xml|iCal (*.ics)|*.ics|Binary (*.dat)|*.dat|All Files (*.*)|*.*";
				switch (Settings.DefaultFileFormat)
				{
					case FileFormatEnum.iCal:
						fileDialog.FilterIndex = 2;
						break;
					case FileFormatEnum.Binary:
						fileDialog.FilterIndex = 3;
						break;
					default:
						fileDialog.FilterIndex = 1;
						break;
				}
				if (fileDialog.ShowDialog() != DialogResult.OK)
					return;
				// Files with an unknown extension, such as ones picked under "All Files", are read
				// as XML.
				string ext = Path.GetExtension(fileDialog.FileName).ToLower();
				FileFormatEnum format = FileFormatEnum.XML; ;
				switch (ext)
				{
					case ".xml":
						format = FileFormatEnum.XML;
						break;
					case ".ics":
						format = FileFormatEnum.iCal;
						break;
					case ".dat":
						format = FileFormatEnum.Binary;
						break;

				}
				// The import runs in a batch, and EndUpdate in finally ends it with one full
				// refresh even when the import fails. A failure shows a localized message box
				// without the exception's details.
				try
				{
					BeginUpdate();
					_dataStorage.Import(fileDialog.FileName, format);
				}
				catch
				{
					MessageBox.Show(Strings.MiscStrings.Item("ImportError", CalendarInfo.CultureInfo), System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				finally { EndUpdate(); }
			}
		}
		#endregion

		#region Appointment Commands

		/// <summary>
		/// When in-place editing is off this falls back to the appointment form. Otherwise the new
		/// appointment is added to the collection at once, selected alone and opened for in-place
		/// editing; this path skips BeforeAppointmentShow.
		/// </summary>
		internal void CreateDefaultAppointment(bool allDay)
		{
			if ((EditOptions & EditOptions.AllowInplaceEdit) == 0)
			{
				ShowNewAppointmentForm(allDay, false);
				return;
			}
			var app = new Appointment();
			InitializeAppointment(app, allDay);
			if (OnBeforeAppointmentCreate(app))
			{
				_appointments.Add(app);
				SelectAppointment(app, false);
				View.EnterEditMode(app);
			}
		}

		void InitializeAppointment(Appointment app, bool allDay)
		{
			// In non-slot views such as month view, a selection of one day or less becomes a
			// single time-scale slot at the calendar's StartDayTime. For example, selecting Mar 5
			// with StartDayTime 08:00 and a 30-minute scale gives 08:00-08:30. Longer selections
			// and slot-view selections keep their times.
			app.Start = _selectedInterval.Start;
			app.End = _selectedInterval.End;
			if (allDay)
				app.AllDayEvent = true;
			else if (!View.IsNoView && !View.IsSlotsView)
			{
				if (app.Duration.TotalDays <= 1)
				{
					app.Start = app.Start.Date.Add(CalendarInfo.StartDayTime);
					app.Duration = CalendarInfo.TimeScale;
				}
			}
			app.ParentCollection = _appointments;
			// A new appointment joins the selected group's owner, so it shows up in the group the
			// user is working in.
			if (SelectedGroupItem != null)
				app.ReplaceGroupOwner(SelectedGroupItem.Owner, null, GroupBy);

			#region Reminder
			app.ReminderSet = _settings.SetReminder;
			app.ReminderTimeBeforeStart = _settings.ReminderTimeBeforeStart;
			#endregion
		}

		/// <summary>
		/// Creates an appointment in edit mode.
		/// </summary>
		public void CreateAppointment()
		{
			ShowNewAppointmentForm(false, false);
		}

		/// <summary>
		/// Creates an all-day appointment in edit mode.
		/// </summary>
		public void CreateAllDayEvent()
		{
			ShowNewAppointmentForm(true, false);
		}

		/// <summary>
		/// Creates a recurrent all-day appointment in edit mode.
		/// </summary>
		public void CreateReccuringAllDayEvent()
		{
			ShowNewAppointmentForm(true, true);
		}

		/// <summary>
		/// Creates a recurrent appointment in edit mode.
		/// </summary>
		public void CreateReccuringAppointment()
		{
			ShowNewAppointmentForm(false, true);
		}

		/// <summary>
		/// Both the create gate and the show gate must allow it. The appointment is not added to
		/// the collection here; it is passed to a non-modal form.
		/// </summary>
		void ShowNewAppointmentForm(bool allDay, bool editRecurrence)
		{
			var app = new Appointment();
			InitializeAppointment(app, allDay);
			if (OnBeforeAppointmentCreate(app) && OnBeforeAppointmentShow(this, app))
			{
				var form = new AppointmentForm(this, app, editRecurrence, true);
				form.Show();
			}
		}

		/// <summary>
		/// Searches every open form in the application, not just this control's, and brings forward
		/// the first AppointmentForm whose starting appointment is this one, so one appointment
		/// never gets two editors.
		/// </summary>
		internal bool ActivateOpenedAppointmentForm(Appointment appointment)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form is AppointmentForm && ((AppointmentForm)form)._initialAppointment == appointment)
				{
					form.BringToFront();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Edits recurrent appointment.
		/// </summary>
		/// <param name="appointment">Appointment to be edited.</param>
		public void EditRecurrence(Appointment appointment)
		{
			// An occurrence or exception is swapped for its parent series before the open-form
			// check and the show gate.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Exception
				|| appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
				appointment = appointment.ParentRecurrence;
			if (ActivateOpenedAppointmentForm(appointment))
				return;

			if (!OnBeforeAppointmentShow(this, appointment))
				return;

			var form = new AppointmentForm(this, appointment, true);
			form.Show();
			form.BringToFront();
		}

		/// <summary>
		/// Edits appointment in edit mode.
		/// </summary>
		/// <param name="app">Appointment to be edited.</param>
		public void EditAppointment(Appointment app)
		{
			// The order is: an existing form for the appointment, then the show gate, then, for an
			// occurrence or exception, a question whether to open the one item or the series.
			// Subjects longer than 10 characters are cut to 7 plus "...", so "Weekly planning"
			// becomes "Weekly ...". Cancelling the question opens nothing. Choosing the series
			// checks again for a form already open on the parent.
			if (ActivateOpenedAppointmentForm(app))
				return;

			if (!OnBeforeAppointmentShow(this, app))
				return;

			if (app.RecurrenceState == RecurrenceStateEnum.Exception
				|| app.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				string subject = app.Subject.Length > 10 ? app.Subject.Substring(0, 7) + "..." : app.Subject;
				var dialog = new QEditForm(this,
					string.Format(Strings.MiscStrings.Item("OpenSeries", CalendarInfo.CultureInfo), subject));
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (dialog.All)
					{
						app = app.ParentRecurrence;
						if (ActivateOpenedAppointmentForm(app))
							return;
					}
				}
				else return;
			}
			var form = new AppointmentForm(this, app);
			form.Show();
			form.BringToFront();
		}

		/// <summary>
		/// Removes the specified appointment.
		/// </summary>
		public void RemoveAppointment(Appointment app)
		{
			// The per-removal event is turned off and SelectedAppointmentsChanged is raised once
			// with the remaining selection.
			_needAppsChangedEvent = false;
			RemoveAppointmentInternal(app);
			var args = new SelectedAppointmentsChangedEventArgs(_selectedApps);
			OnSelectedAppointmentsChanged(args);
			_needAppsChangedEvent = true;
		}
		/// <summary>
		/// The delete gate comes first. For an occurrence or exception the user chooses between the
		/// item and the whole series, and cancelling the question deletes nothing. Forms editing
		/// the target are closed before Delete.
		/// </summary>
		internal void RemoveAppointmentInternal(Appointment app)
		{
			if (!OnBeforeAppointmentDelete(this, app))
				return;
			if (app.RecurrenceState == RecurrenceStateEnum.Exception
				|| app.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				string subject = app.Subject.Length > 10 ? app.Subject.Substring(0, 7) + "..." : app.Subject;
				var dialog = new QRemoveForm(this,
					string.Format(Strings.MiscStrings.Item("RemoveSeries", CalendarInfo.CultureInfo), subject));
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					if (dialog.All)
					{
						app = app.ParentRecurrence;
					}
				}
				else return;
			}
			CloseAppointmentForms(app);
			app.Delete();
		}

		void CloseAppointmentForms(Appointment app)
		{
			// Runs backwards because closing a form removes it from Application.OpenForms. Only
			// this control's forms are closed: those editing the appointment or its parent series.
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
			{
				var child = Application.OpenForms[i];
				if (child is AppointmentForm)
				{
					var form = (AppointmentForm)child;
					if (form.Schedule == this)
					{
						var appointment = form._initialAppointment;
						if (appointment != null)
						{
							if (appointment == app || appointment == app.ParentRecurrence)
								form.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs backwards so that removals from _selectedApps during the loop do not skip items.
		/// One event with a null list follows the whole batch.
		/// </summary>
		internal void RemoveSelectedAppointments()
		{
			_needAppsChangedEvent = false;
			for (int i = _selectedApps.Count - 1; i >= 0; i--)
				RemoveAppointmentInternal(_selectedApps[i]);
			OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(null));
			_needAppsChangedEvent = true;
		}
		/// <summary>
		/// Selects the specified appointment.
		/// </summary>
		/// <param name="appointment">Specified appointment</param>
		/// <param name="extendSelection">true if an appointment is added to selection, otherwise false.</param>
		public void SelectAppointment(Appointment appointment, bool extendSelection)
		{
			SelectAppointment(appointment, true, extendSelection);
		}
		/// <summary>
		/// Moves selection to the next or previous appointment. The window covers the first to the
		/// last selected date plus one day. Moving forward, the window starts at the selected
		/// appointment's start or the interval start; moving back, it ends at the selected
		/// appointment's end or one time scale after the interval start. SelectedDates must not be
		/// empty. The first visible group is selected if none is.
		/// </summary>
		internal void SelectAppointment(bool next)
		{
			Appointment sel = SelectedAppointments.Count > 0 ? SelectedAppointments[0] : null;
			DateTime min = SelectedDates[0], max = SelectedDates[SelectedDates.Length - 1].AddDays(1);
			if (next)
				min = sel == null ? _selectedInterval.Start : sel.Start;
			else max = sel == null ? _selectedInterval.Start.Add(CalendarInfo.TimeScale) : sel.End;

			Appointment apptoselect = null;

			if (_selectedGroup == null)
				SelectedGroupItem = VisibleGroupItems[0];
			var apps = _appointments.GetOccurrences(_selectedGroup.Owner, _groupBy, min, max, true);
			if (apps.Count > 0)
			{
				// In slot views only appointments starting inside the window remain; ones that
				// merely overlap it are dropped.
				if (View.IsSlotsView)
				{
					for (int i = apps.Count - 1; i >= 0; i--)
						if (apps[i].Start < min || apps[i].Start > max)
							apps.RemoveAt(i);
				}
				if (apps.Count == 0)
					return;
				// Sorting with AppointmentComparison fixes the order. With nothing selected, the
				// first or last appointment is taken; otherwise its neighbour in that order. When
				// there is no neighbour, selection goes back to the time slots.
				apps.Sort(AppointmentComparison);
				if (sel == null)
					apptoselect = next ? apps[0] : apps[apps.Count - 1];
				else
				{
					if (apps.Count > 1)
					{
						if (next)
						{
							for (int i = 0; i < apps.Count; i++)
							{
								if (apps[i] == sel && i < apps.Count - 1)
								{
									apptoselect = apps[i + 1];
									break;
								}
							}
						}
						else
						{
							for (int i = apps.Count - 1; i >= 0; i--)
							{
								if (apps[i] == sel && i > 0)
								{
									apptoselect = apps[i - 1];
									break;
								}
							}
						}
					}
				}
			}
			if (apptoselect != null)
			{
				View.ClearSelectedSlots();
				View.ScrollAppointmentIntoView(apptoselect);
				SelectAppointment(apptoselect, true, false);
			}
			else
			{
				if (sel != null)
					View.MoveSelectionToSlots(null, sel);
			}
		}
		internal void SelectAppointment(Appointment appointment, bool select, bool extendSelection)
		{
			// The view's selection marks are cleared first and redrawn from _selectedApps
			// afterwards. When replacing the selection, the change flag is set unless the
			// appointment was already the only one selected.
			View.ClearSelectedAppointments();
			var changed = false;
			if (select)
			{
				if (extendSelection)
				{
					if (!_selectedApps.Contains(appointment))
					{
						changed = true;
						_selectedApps.Add(appointment);
					}
				}
				else
				{
					if (!_selectedApps.Contains(appointment))
						changed = true;
					else if (_selectedApps.Count > 1)
						changed = true;
					_selectedApps.Clear();
					_selectedApps.Add(appointment);
				}
			}
			else if (_selectedApps.Contains(appointment))
			{
				changed = true;
				_selectedApps.Remove(appointment);
			}
			View.UpdateSelectedAppointments();
			if (changed)
				OnSelectedAppointmentsChanged(new SelectedAppointmentsChangedEventArgs(_selectedApps));
		}
		#endregion

		#region Events and Updates


		/// <summary>
		/// Suspends updates to the control during system processing.
		/// </summary>
		public void BeginUpdate()
		{
			// Only a flag, not a counter: one EndUpdate ends the batch however many BeginUpdate
			// calls came before.
			_isInBatch = true;
		}
		/// <summary>
		/// Resumes updates during system processing.
		/// </summary>
		public void EndUpdate()
		{
			// Ending a batch always does a full refresh, including the group rebuild.
			_isInBatch = false; 
			RefreshData(true);
		}

		bool _endInitCalled;
		/// <summary>
		/// Causes the control to redraw the entire control.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			// Runs EndInit when the designer's BeginInit/EndInit pair was not used, so a control
			// created in code still subscribes to its storage and builds its view; the guard keeps
			// the subscriptions from being added twice.
			if (!_endInitCalled) ((ISupportInitialize)this).EndInit();
			if (ShowReminderForm)
				CreateReminderForm();
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// Gets or sets the type of border around the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("BorderStyle", "Gets or sets the type of border around the control.")]
		[DefaultValue(BorderStyle.FixedSingle)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}
		bool _customCursor;

		/// <summary>
		/// Gets or sets the cursor to use inside the control.
		/// </summary>
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set
			{
				if (base.Cursor != value)
				{
					// Remembers whether a non-null cursor was set, so that child controls created
					// later can take it through SetChildCursor.
					_customCursor = value != null;
					base.Cursor = value;
					View.Cursor = value;
					_panel.Cursor = value;
				}
			}
		}

		internal void SetChildCursor(Control control)
		{
			if (_customCursor)
				control.Cursor = Cursor;
		}
		Font _curFont;
		/// <summary>
		/// Called when the value of a property is changed.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			// Scales the theme's base font by the ratio of the new font size to the previous one,
			// for example from 9 to 12 points, then records the new font as the next baseline.
			if (_curFont != null && Font != null)
			{
				Theme.ScaleBaseFont(_curFont.Size, Font.Size);
			}
			_curFont = Font;
			base.OnFontChanged(e);
			Refresh();
		}

		#region Hidden Features

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		/// <summary>
		/// Gets or sets the layout of the background image displayed in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { base.BackgroundImageLayout = value; }
		}
		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		/// <summary>
		/// These explicit ISite members let the control act as the site of its own data storage
		/// (InitializeComponent sets _dataStorage.Site = this), passing on its DesignMode and
		/// Container. The name is always null, and GetService returns null for every type.
		/// </summary>
		[Browsable(false)]
		IComponent ISite.Component
		{
			get { return this; }
		}
		IContainer ISite.Container
		{
			get { return Container; }
		}
		bool ISite.DesignMode
		{
			get { return DesignMode; }
		}
		internal bool IsDesignMode
		{
			get { return DesignMode; }
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		string ISite.Name
		{
			set { }
			get { return null; }
		}
		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}
		#endregion


		/// <summary>
		/// Forces the control to exactly refresh all display.
		/// </summary>
		public override void Refresh()
		{
			// Does not call base.Refresh. It only restores a transparent back color from the
			// theme, and redraws the view and panel once initialization is done, outside a batch
			// and after the view exists.
			InvalidateBackColor();
			if (_initialized && !_isInBatch && _view != null)
			{
				_view.Refresh();
				_panel.Refresh();
			}
		}

		/// <summary>
		/// Names of every item the control adds to the context menu; ClearContextMenu removes these
		/// from a user-supplied strip. The numeric names are time-scale lengths in minutes; "1440"
		/// is one day, from TimeSpan.FromDays(1).TotalMinutes.
		/// </summary>
		static readonly string[] ContextMenuKeys = new string[] 
		{ 
			"NewRecurringAppointment", "NewRecurringEvent", "NewAppointment", "NewEvent", 
			"1440", "120", "60", "30", "20", "15", "10", "6", "5", 
			"GoToThisDate", "Today", "Next7Days", "GoToDate", "BackgroundColor",
			"Import", "Export",
			"Open", "SaveAs", "ShowTimeAs", "Label", "Remove", "Categories", "Contacts", "Resources",
			"Print", "PrintPreview"
		};

		#region ContextMenu
		void ClearContextMenu()
		{
			// For a user-supplied strip, only the control's own items are removed, together with
			// any trailing separators, so the user's items stay. Separators have no name, so only
			// those left at the end are trimmed. The control's own strip is simply emptied.
			if (_internalStrip != ContextMenuStrip)
			{
				var items = ContextMenuStrip.Items;
				foreach (var key in ContextMenuKeys)
					items.RemoveByKey(key);
				while (items.Count > 0
					&& items[items.Count - 1] is ToolStripSeparator)
					items.RemoveAt(items.Count - 1);
			}
			else
				ContextMenuStrip.Items.Clear();
		}

		void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
            // The menu opens only when the view has focus and something lies under the mouse.
            if (!_view.Focused)
            {
                e.Cancel = true;
                return;
            }
			var el = GetCurrentElement(Control.MousePosition);
			if (el == null)
			{
				e.Cancel = true;
				return;
			}
			// Right-clicking an appointment that is not selected selects it alone, so that the
			// menu acts on it.
			var app = el is AppElement ? ((AppElement)el).Appointment as Appointment : null;
			if (app != null && !_selectedApps.Contains(app))
				SelectAppointment(app, false);
			var args = new BeforeContextMenuShowEventArgs(app);
			// Without an appointment, the element type picks the selection type. Any other element
			// starts cancelled, though a handler may clear Cancel; a calendar title is reported as
			// a group header.
			if (app == null)
			{
				if (el is CoveredElement)
					args.SelectionType = SelectionType.TimeInterval;
				else if (el is TimeRulerBase)
					args.SelectionType = SelectionType.TimeRuler;
				else if (el is DayTitle)
					args.SelectionType = SelectionType.DayTitle;
				else
				{
					args.Cancel = true;
					if (el is CalendarTitle)
						args.SelectionType = SelectionType.GroupHeader;
				}
			}
			OnBeforeContextMenuShow(args);
			if (!_showContextMenu || args.Cancel)
			{
				e.Cancel = true;
				return;
			}
			// Clearing Tag tells ItemClicked this is not an appointment menu; FillAppointmentMenu
			// sets it again.
			ContextMenuStrip.Tag = null;
			ClearContextMenu();
			// A separator is added only after the user's own items, between them and the
			// control's.
			if (_internalStrip != ContextMenuStrip && ContextMenuStrip.Items.Count > 0)
				ContextMenuStrip.Items.Add(new ToolStripSeparator());
			if (app != null)
				FillAppointmentMenu(app);
			else
			{
				var cul = CalendarInfo.CultureInfo;
				if ((EditOptions & EditOptions.AllowAppointmentCreate) != 0)
				{
					AddToolStripItem(Strings.ContextMenu.Item("NewAppointment", cul), "NewAppointment", Utils.GetImage("newApp.png"));
					AddToolStripItem(Strings.ContextMenu.Item("NewEvent", cul), "NewEvent", null);

					ContextMenuStrip.Items.Add(new ToolStripSeparator());
					AddToolStripItem(Strings.ContextMenu.Item("NewRecurringAppointment", cul), "NewRecurringAppointment", Utils.GetImage("cycling.png"));
					AddToolStripItem(Strings.ContextMenu.Item("NewRecurringEvent", cul), "NewRecurringEvent", null);
					ContextMenuStrip.Items.Add(new ToolStripSeparator());
				}
				// A time ruler offers scale choices, with one day only on a horizontal ruler. The
				// item named with the current scale in minutes gets a check mark, and a TimeLine
				// view in Days style marks the 1440 item.
				if (el is TimeRulerBase)
				{
					if (el is HorizontalRuler)
						AddToolStripItem(string.Format(Strings.TimeSpanStrings.Item("OneDay", cul), (int)TimeSpan.FromDays(1).TotalMinutes), ((int)TimeSpan.FromDays(1).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.TimeSpanStrings.Item("NHours", cul), (int)TimeSpan.FromHours(2).TotalHours), ((int)TimeSpan.FromHours(2).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(60).TotalMinutes), ((int)TimeSpan.FromMinutes(60).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(30).TotalMinutes), ((int)TimeSpan.FromMinutes(30).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(20).TotalMinutes), ((int)TimeSpan.FromMinutes(20).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(15).TotalMinutes), ((int)TimeSpan.FromMinutes(15).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(10).TotalMinutes), ((int)TimeSpan.FromMinutes(10).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(6).TotalMinutes), ((int)TimeSpan.FromMinutes(6).TotalMinutes).ToString(), null);
					AddToolStripItem(string.Format(Strings.ContextMenu.Item("TimeScale", cul), (int)TimeSpan.FromMinutes(5).TotalMinutes), ((int)TimeSpan.FromMinutes(5).TotalMinutes).ToString(), null);

					int minutes = (int)(CalendarInfo.TimeScale).TotalMinutes;
					if (ViewType == ScheduleViewEnum.TimeLineView && TimeLineStyle == TimeLineStyleEnum.Days)
						minutes = (int)TimeSpan.FromDays(1).TotalMinutes;
					var found = ContextMenuStrip.Items.Find(minutes.ToString(), false);
					if (found.Length > 0)
						found[0].Image = Utils.GetImage("v.png");
				}
				else
				{
					// "Go to this date" appears only in non-slot views, on a day cell or day
					// title, and carries that date in Tag.
					if (!_view.IsSlotsView && (el is DayElement || el is DayTitle))
					{
						DateTime start = el is DayElement ? ((DayElement)el).Start : ((DayTitle)el).Date;
						AddToolStripItem(Strings.ContextMenu.Item("GoToThisDate", cul), "GoToThisDate", Utils.GetImage("dayview.png"), start);
					}
					AddToolStripItem(Strings.ContextMenu.Item("Today", cul), "Today", Utils.GetImage("today.png"));
					AddToolStripItem(Strings.ContextMenu.Item("GoToDate", cul), "GoToDate", null);
					AddToolStripItem(Strings.ContextMenu.Item("Next7Days", cul), "Next7Days", Utils.GetImage("NextSevenDays.png"));
					ContextMenuStrip.Items.Add(new ToolStripSeparator());
					AddToolStripItem(Strings.ContextMenu.Item("BackgroundColor", cul), "BackgroundColor", Utils.GetImage("color.png"));
				}
				ContextMenuStrip.Items.Add(new ToolStripSeparator());
				if (_printInfo.IsPrintingEnabled)
				{
					AddToolStripItem(Strings.ContextMenu.Item("Print", cul), "Print", Utils.GetImage("print.png"));
					if (_printInfo.IsPreviewEnabled)
						AddToolStripItem(Strings.ContextMenu.Item("PrintPreview", cul), "PrintPreview", Utils.GetImage("Preview.png"));
					ContextMenuStrip.Items.Add(new ToolStripSeparator());
				}

				AddToolStripItem(Strings.ContextMenu.Item("Import", cul), "Import", null);
				AddToolStripItem(Strings.ContextMenu.Item("Export", cul), "Export", null);
			}
		}
		/// <summary>
		/// The key becomes the item's Name, which ItemClicked switches on and ClearContextMenu
		/// removes by.
		/// </summary>
		void AddToolStripItem(string text, string key, Image image, object tag)
		{
			ToolStripItem item;
			if (image != null)
				item = new ToolStripMenuItem(text, image);
			else
				item = new ToolStripMenuItem(text);
			item.Name = key;
			item.Tag = tag;
			ContextMenuStrip.Items.Add(item);
		}
		void AddToolStripItem(string text, string key, Image image)
		{
			AddToolStripItem(text, key, image, null);
		}

		void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			var item = e.ClickedItem;
			// Items with a drop-down, ShowTimeAs and Label, are ignored here; their choices are
			// handled by the drop-downs' MouseClick handlers.
			if ((item is ToolStripMenuItem) && ((ToolStripMenuItem)item).DropDown != null &&
				((ToolStripMenuItem)item).DropDown.Items.Count > 0)
				return;
			ContextMenuStrip.Close();
			// An appointment in the owning strip's Tag marks an appointment menu, which is handled
			// separately.
			if (item.Owner.Tag != null && item.Owner.Tag is Appointment)
			{
				var app = (Appointment)item.Owner.Tag;
				AppointmentMenu_ItemClicked(app, item);
				return;
			}
			DateTime time;
			switch (item.Name)
			{
				case "NewAppointment":
					CreateAppointment();
					break;
				case "NewEvent":
					CreateAllDayEvent();
					break;
				case "NewRecurringAppointment":
					CreateReccuringAppointment();
					break;
				case "NewRecurringEvent":
					CreateReccuringAllDayEvent();
					break;
				case "GoToThisDate":
					if (item.Tag != null)
						ShowDates(new DateTime[] {(DateTime)item.Tag});
					else
						ShowDates(new DateTime[] { _currentDate });
					break;
				case "Today":
					time = DateTime.Today;
					GoToDate(time.Date);
					break;
				// Shows today and the next six days; a TimeLine view stays a TimeLine view, and
				// every other view switches to DayView.
				case "Next7Days":
					var days = new List<DateTime>();
					for (int i = 0; i < 7; i++)
						days.Add(DateTime.Today.AddDays(i));
					ShowDates(days.ToArray(), ViewType == ScheduleViewEnum.TimeLineView ?
						ScheduleViewEnum.TimeLineView : ScheduleViewEnum.DayView);
					break;
				case "GoToDate":
					// The dialog is limited to the calendar's date range, and both its view type
					// and its date are applied on OK.
					GoToDate form = new GoToDate(this, CalendarInfo.DateFormatString, _currentDate);
					form.ViewType = ViewType;
					form.MinDate = CalendarInfo.FirstDate;
					form.MaxDate = CalendarInfo.LastDate;
					if (form.ShowDialog(this) == DialogResult.OK)
					{
						ViewType = form.ViewType;
						GoToDate(form.Date);
					}
					break;
				case "Print":
					_printInfo.Print();
					break;
				case "PrintPreview":
					_printInfo.Preview();
					break;
				case "BackgroundColor":
					PaletteForm dialog = new PaletteForm(this);
					dialog.ShowDialog(this);
					break;
				case "Import":
					Import(Strings.MiscStrings.Item("Import", CalendarInfo.CultureInfo));
					break;
				case "Export":
					Export(null, Strings.MiscStrings.Item("Export", CalendarInfo.CultureInfo));
					break;
				default:
					// Numeric names are time scales in minutes. 1440 switches the timeline to its
					// Days style without touching TimeScale. Any other value becomes the new
					// TimeScale, puts a TimeLine view back into Hours style and does a light data
					// refresh.
					int minutes = -1;
					if (int.TryParse(item.Name, out minutes))
					{
						if (minutes == (int)TimeSpan.FromDays(1).TotalMinutes)
						{
							TimeLineStyle = TimeLineStyleEnum.Days;
						}
						else
						{
							CalendarInfo.TimeScale = TimeSpan.FromMinutes(minutes);
							if (ViewType == ScheduleViewEnum.TimeLineView)
								TimeLineStyle = TimeLineStyleEnum.Hours;
							View.RefreshData(false);
						}
					}
					break;
			}
		}

		void FillAppointmentMenu(Appointment app)
		{
			// The appointment in Tag sends ItemClicked to AppointmentMenu_ItemClicked.
			ContextMenuStrip.Tag = app;
			var cul = CalendarInfo.CultureInfo;
			if ((EditOptions & EditOptions.AllowAppointmentEdit) != 0)
				AddToolStripItem(Strings.ContextMenu.Item("Open", cul), "Open", Utils.GetImage("Open.png"));
			AddToolStripItem(Strings.ContextMenu.Item("SaveAs", cul), "SaveAs", Utils.GetImage("save.png"));
			// Status and label choices apply to one appointment, so they appear only with edit
			// permission and a single selection.
			if ((EditOptions & EditOptions.AllowAppointmentEdit) != 0 && _selectedApps.Count == 1)
			{
				ContextMenuStrip.Items.Add(new ToolStripSeparator());

				var mitem = new ToolStripMenuItem(Strings.ContextMenu.Item("ShowTimeAs", cul));
				mitem.Name = "ShowTimeAs";
				// The shared drop-downs are refilled each time, and their Tag names the
				// appointment that the click handlers change.
				mitem.DropDown = _statusMenu;
				mitem.DropDown.Tag = app;
				var buildItems = mitem.DropDown.Items;
				buildItems.Clear();
				foreach (var status in _dataStorage.StatusStorage.Statuses)
				{
					var item = buildItems.Add(status.Text);
					item.Tag = status;
					if (app.BusyStatus == status)
						item.Image = Utils.GetImage("v.png");
				}
				ContextMenuStrip.Items.Add(mitem);

				mitem = new ToolStripMenuItem(Strings.ContextMenu.Item("Label", cul));
				mitem.Name = "Label";
				mitem.DropDown = _labelMenu;
				mitem.DropDown.Tag = app;
				buildItems = mitem.DropDown.Items;
				buildItems.Clear();
				foreach (var label in _dataStorage.LabelStorage.Labels)
				{
					// Each label gets an 18-by-18 swatch filled with its brush and outlined in the
					// highlight color; the current label is shown selected.
					Bitmap icon = new Bitmap(18, 18);
					using (Graphics g = Graphics.FromImage(icon))
					{
						g.FillRectangle(label.Brush.Brush, 0, 0, 17, 17);
						g.DrawRectangle(SystemPens.Highlight, 0, 0, 17, 17);
					}
					var item = buildItems.Add(label.Text, icon);
					item.Tag = label;
					if (app.Label == label)
						item.Select();
				}
				ContextMenuStrip.Items.Add(mitem);
				ContextMenuStrip.Items.Add(new ToolStripSeparator());
				AddToolStripItem(Strings.ContextMenu.Item("Categories", cul), "Categories", null);
				AddToolStripItem(Strings.ContextMenu.Item("Contacts", cul), "Contacts", null);
				AddToolStripItem(Strings.ContextMenu.Item("Resources", cul), "Resources", null);
			}
			if ((EditOptions & EditOptions.AllowAppointmentDelete) != 0)
			{
				ContextMenuStrip.Items.Add(new ToolStripSeparator());
				AddToolStripItem(Strings.ContextMenu.Item("Remove", cul), "Remove", Utils.GetImage("delete.png"));
			}
			if (_printInfo.IsPrintingEnabled)
			{
				ContextMenuStrip.Items.Add(new ToolStripSeparator());
				AddToolStripItem(Strings.ContextMenu.Item("Print", cul), "Print", Utils.GetImage("print.png"));
				if (_printInfo.IsPreviewEnabled)
					AddToolStripItem(Strings.ContextMenu.Item("PrintPreview", cul), "PrintPreview", Utils.GetImage("Preview.png"));
			}
		}
		void _labelMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			// Cancelling the automatic close on an item click lets the MouseClick handler apply
			// the choice before it closes the menus itself.
			if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
				e.Cancel = true;
		}
		void _labelMenu_MouseClick(object sender, MouseEventArgs e)
		{
			// Only a left click applies a choice. Both menus are closed and the item under the
			// mouse sets the label on the appointment held in the drop-down's Tag.
			if (e.Button == MouseButtons.Left)
			{
				_labelMenu.Close();
				ContextMenuStrip.Close();
				var item = _labelMenu.GetItemAt(e.Location);
				((Appointment)(item.Owner.Tag)).Label = (C1.MisaVia.Label)item.Tag;
			}
		}

		void _statusMenu_MouseClick(object sender, MouseEventArgs e)
		{
			// Same as the label handler, for BusyStatus.
			if (e.Button == MouseButtons.Left)
			{
				_statusMenu.Close();
				ContextMenuStrip.Close();
				var item = _statusMenu.GetItemAt(e.Location);
				((Appointment)(item.Owner.Tag)).BusyStatus = (C1.MisaVia.Status)item.Tag;
			}
		}

		void AppointmentMenu_ItemClicked(Appointment app, ToolStripItem item)
		{
			// Open and Remove act on the whole selection, while SaveAs and the list editors act
			// only on the appointment the menu opened on.
			switch (item.Name)
			{
				case "Open":
					for (int i = _selectedApps.Count - 1; i >= 0; i--)
						EditAppointment(_selectedApps[i]);
					break;
				case "Print":
					_printInfo.Print();
					break;
				case "PrintPreview":
					_printInfo.Preview();
					break;
				case "SaveAs":
					Export(app, Strings.AppointmentFormStrings.Item("SaveAppointment", CalendarInfo.CultureInfo));
					break;
				case "Remove":
					RemoveSelectedAppointments();
					break;
				case "Categories":
					EditApplicationCategories(app);
					break;
				case "Contacts":
					EditApplicationContacts(app);
					break;
				case "Resources":
					EditApplicationResources(app);
					break;
			}
		}

		internal void EditApplicationResources(Appointment app)
		{
			// The edit is wrapped in BeginEdit/EndEdit, and the appointment is marked changed only
			// when the dialog returns OK. The contact and category editors below follow the same
			// pattern.
			app.BeginEdit();
			ResourceListForm dialog = new ResourceListForm(this, app.Resources);
			if (dialog.ShowDialog() == DialogResult.OK)
				app.MarkChanged();
			app.EndEdit();
		}
		internal void EditApplicationContacts(Appointment app)
		{
			app.BeginEdit();
			ContactListForm dialog = new ContactListForm(this, app.Links);
			if (dialog.ShowDialog() == DialogResult.OK)
				app.MarkChanged();
			app.EndEdit();
		}
		internal void EditApplicationCategories(Appointment app)
		{
			app.BeginEdit();
			CategoryListForm dialog = new CategoryListForm(this, app.Categories);
			if (dialog.ShowDialog() == DialogResult.OK)
				app.MarkChanged();
			app.EndEdit();
		}
		#endregion

		#region Drag&Drop
		bool IsAllDayArea(Point location)
		{
			// The location is in screen coordinates; a hit inside a day element or day title, or
			// anywhere beneath one, counts.
			var el = GetCurrentElement(location);
			if (el != null)
			{
				// return true if mouse is inside the allday area
				if (el is DayElement || el is DayTitle)
					return true;
				var parent = (el as Element).GetParentOfType(typeof(DayElement));
				if (parent == null)
					parent = (el as Element).GetParentOfType(typeof(DayTitle));
				return parent != null;
			}
			return false;
		}

		internal void PerformDragDrop(DragEventArgs drgevent)
		{
			IDataObject data = drgevent.Data;
			// Only copy or move effects with a string, a file drop or an acceptable appointment
			// are handled; anything else sets the effect to None.
			if ((drgevent.Effect != DragDropEffects.Copy && drgevent.Effect != DragDropEffects.Move) ||
				!IsValidData(data))
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}

			#region create appointment from external data
			string text = "";
			Appointment app = null;
			// When several formats are present, text wins over an Appointment and an Appointment
			// wins over files.
			if (data.GetDataPresent(typeof(string)))
				text = (string)data.GetData(typeof(string));
			else if (data.GetDataPresent(typeof(Appointment)))
				app = (Appointment)data.GetData(typeof(Appointment));
			else if (data.GetDataPresent(DataFormats.FileDrop))
			{
				// Each dropped file is imported in turn, .ics as iCal, .dat as binary and anything
				// else as XML. A failure shows a message for that file and the loop goes on. The
				// base DragDrop is then raised with the original arguments.
				string[] files = (string[])data.GetData(DataFormats.FileDrop);
				foreach (string file in files)
				{
					string ext = Path.GetExtension(file).ToLower();
					FileFormatEnum format = FileFormatEnum.XML;
					switch (ext)
					{
						case ".ics":
							format = FileFormatEnum.iCal;
							break;
						case ".dat":
							format = FileFormatEnum.Binary;
							break;
					}
					try
					{
						_dataStorage.Import(file, format);
					}
					catch
					{
						MessageBox.Show(Strings.MiscStrings.Item("ImportError", CalendarInfo.CultureInfo), System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
				base.OnDragDrop(drgevent);
				return;
			}
			#endregion

			// The drop point gives the start time; a point outside the view refuses the drop.
			Point pt = new Point(drgevent.X, drgevent.Y);
			DateTime start = GetDateTimeAtPointInternal(pt);
			if (start == DateTime.MinValue)
			{
				drgevent.Effect = DragDropEffects.None;
				return;
			}
			TimeSpan duration = CalendarInfo.TimeScale;
			bool allDay = false;
			// A drop on the all-day area makes a one-day all-day appointment; elsewhere the length
			// is one time scale.
			if (IsAllDayArea(pt))
			{
				duration = TimeSpan.FromDays(1);
				allDay = true;
			}
			bool externalApp = true;
			// Text creates a new appointment with the text as its body and the reminder defaults
			// from Settings.
			if (app == null)
			{
				app = new Appointment(start, duration);
				app.ReminderSet = _settings.SetReminder;
				app.ReminderTimeBeforeStart = _settings.ReminderTimeBeforeStart;
				app.Body = text;
				app.AllDayEvent = allDay;
			}
			else
			{
				// A dragged appointment counts as internal when it, or its parent series, is
				// already in this collection.
				externalApp = !_appointments.Contains(app);
				if (app.ParentRecurrence != null
					&& _appointments.Contains(app.ParentRecurrence))
					externalApp = false;

				app.BeginEdit();
				// In slot views the appointment starts at the drop time, and switching between
				// all-day and timed resets its length. Other views keep its time of day on the new
				// date, so a 14:30 appointment dropped on Mar 9 starts Mar 9 at 14:30.
				if (!View.IsNoView && View.IsSlotsView)
				{
					if (app.AllDayEvent != allDay)
					{
						app.Duration = duration;
						app.AllDayEvent = allDay;
					}
					app.Start = start;
				}
				else app.Start = start.Add(app.Start.TimeOfDay);
			}
			var owner = _view.GetOwner(pt);
			// The previous collection is kept for a cancel, and the appointment points at this
			// collection before BeforeAppointmentDrop so handlers see it in place.
			var coll = app.ParentCollection;
			if (app.ParentCollection != null)
				app.ResetTransientState();
			app.ParentCollection = _appointments;
			var e = new CancelAppointmentEventArgs(app);
			OnBeforeAppointmentDrop(this, e, owner, false, true);
			// A cancel restores the previous collection, calls CancelEdit and, for an internal
			// appointment, redraws it where it was.
			if (e.Cancel)
			{
				app.ParentCollection = coll;
				app.CancelEdit();
				if (!externalApp)
					InternalOnAppointmentChanged(this, new AppointmentEventArgs(app));
				drgevent.Effect = DragDropEffects.None;
				return;
			}
			// An external appointment leaves its old collection and is added here, which raises
			// AppointmentAdded. An internal one ends editing and lets the view finish the drag.
			if (externalApp)
			{
				if (coll != null)
					coll.Remove(app);
				app.EndEdit();
				_appointments.Add(app);
			}
			else
			{
				app.EndEdit();
				View.FinishDraggingAppointment(app);
			}
			// The base DragDrop is raised with a new data object holding the appointment and the
			// original text, so DragDrop handlers on the control receive the appointment.
			drgevent = new DragEventArgs(new DataObject(app), drgevent.KeyState, drgevent.X, drgevent.Y, drgevent.AllowedEffect, drgevent.Effect);
			drgevent.Data.SetData(text);
			base.OnDragDrop(drgevent);
		}

		internal bool IsValidData(IDataObject data)
		{
			// Accepts a string, a file drop, or an appointment that passes IsValidAppointment.
			return data.GetDataPresent(typeof(string)) ||
				   data.GetDataPresent(DataFormats.FileDrop) ||
				   IsValidAppointment(data);
		}

		internal bool IsValidAppointment(IDataObject data)
		{
			if (data.GetDataPresent(typeof(Appointment)))
			{
				Appointment app = (Appointment)data.GetData(typeof(Appointment));
				// A recurring appointment, occurrence or exception is accepted only from this
				// control's own collection; a non-recurring one is accepted from anywhere.
				if (app.RecurrenceState != RecurrenceStateEnum.NotRecurring &&
					app.ParentCollection != _appointments)
					return false;
				return true;
			}
			return false;
		}
		#endregion

        #region Helpers

        private void InitializeNewAppointmentTimes(out DateTime start, out DateTime end)
		{
			// Same rule as InitializeAppointment: in non-slot views a selection of one day or less
			// becomes one time-scale slot at StartDayTime on the start date.
			start = _selectedInterval.Start;
			end = _selectedInterval.End;
			if (!View.IsNoView && !View.IsSlotsView)
			{
				if (end.Subtract(start).TotalDays <= 1)
				{
					start = start.Date.Add(CalendarInfo.StartDayTime);
					end = start.Add(CalendarInfo.TimeScale);
				}
			}
		}

		void CreateReminderForm()
		{
			// Not created in design mode, so the designer never shows a reminder window.
			if (!DesignMode)
			{
				_reminderForm = new ReminderForm(this);
				_reminderForm.Initialize();
			}
		}

		/// <summary>
		/// These handlers hand storage events to the On* methods, which do the thread change and
		/// the view updates.
		/// </summary>
		void Reminders_ReminderSnooze(object sender, ReminderEventArgs e)
		{
			OnReminderSnooze(sender, e);
		}

		void Reminders_ReminderRemove(object sender, ReminderEventArgs e)
		{
			OnReminderRemove(sender, e);
		}

		void Reminders_ReminderFire(object sender, ReminderEventArgs e)
		{
			OnReminderFire(sender, e);
		}

		void Reminders_ReminderChange(object sender, ReminderEventArgs e)
		{
			OnReminderChange(sender, e);
		}

		void Reminders_ReminderAdd(object sender, ReminderEventArgs e)
		{
			OnReminderAdd(sender, e);
		}
		void Appointments_AppointmentRemoved(object sender, AppointmentEventArgs e)
		{
			OnAppointmentDeleted(sender, e);
		}

		void Appointments_AppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
		{
			OnAppointmentRecurrenceStateChanged(sender, e);
		}

		void Appointments_AppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
		{
			OnAppointmentCustomAction(sender, e);
		}

		void Appointments_AppointmentChanged(object sender, AppointmentEventArgs e)
		{
			OnAppointmentChanged(sender, e);
		}

		void Appointments_AppointmentAdded(object sender, AppointmentEventArgs e)
		{
			OnAppointmentAdded(sender, e);
		}

		void CalendarInfo_SelectedDaysChanged(object sender, EventArgs e)
		{
			OnSelectedDaysChanged();
		}

		void Labels_ItemChanged(object sender, BaseCollectionEventArgs<C1.MisaVia.Label> e)
		{
			// Redraws every appointment that uses the changed label.
			foreach (var app in _appointments)
				if (app.Label == e.Item)
					_view.RefreshAppointment(app);
		}

		void CalendarInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A culture change reloads the default category, label and status entries in the new
			// language.
			if (e.PropertyName == "CultureInfo")
			{
				_dataStorage.CategoryStorage.Categories.RefreshDefaults();
				_dataStorage.LabelStorage.Labels.RefreshDefaults();
				_dataStorage.StatusStorage.Statuses.RefreshDefaults();
			}
			if (e.PropertyName == "TimeScale" || e.PropertyName == "TimeInterval")
			{
				// update display only if current view is slot-based. 
				// Other views do not use time scale/interval
				if (View.IsSlotsView)
					RefreshData(false);
			}
			else if (e.PropertyName != "FirstDate" && e.PropertyName != "LastDate")
				RefreshData(false);
		}

		void Days_BoldedDatesChanged(object sender, EventArgs e)
		{
			OnBoldedDatesChanged();
		}

		/// <summary>
		/// Does nothing inside a batch. A full refresh rebuilds the groups with _fullRefresh set,
		/// so the visible-groups handler skips its redraw while the list is being refilled. The
		/// view data is rebuilt in full in both cases.
		/// </summary>
		void RefreshData(bool full)
		{
			if (!_isInBatch)
			{
				if (full)
				{
					_fullRefresh = true;
					UpdateGroups();
					_fullRefresh = false;
				}
				_appointments.RefreshData(full);
				UpdateLocations();
				_view.RefreshData(true);
			}
		}

		/// <summary>
		/// Only adds: locations whose appointments are gone stay in the list, and so do entries
		/// added through Locations.
		/// </summary>
		void UpdateLocations()
		{
			foreach (var app in _appointments)
				AddLocation(app.Location);
		}

		/// <summary>
		/// Skips null and empty values; the duplicate check is exact and case-sensitive.
		/// </summary>
		internal void AddLocation(string location)
		{
			if (!string.IsNullOrEmpty(location) && !_locations.Contains(location))
				_locations.Add(location);
		}

		/// <summary>
		/// Lets a child control raise this control's DragOver with its arguments.
		/// </summary>
		internal void FireDragOver(Control sender, DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
		}

		#region Event Propagation
		/// <summary>
		/// Forwards the child's mouse, key and click events, so handlers on this control receive
		/// input from the view and the panel.
		/// </summary>
		void InitializeEvents(XView child)
		{
			child.MouseHover += child_MouseHover;
			child.MouseEnter += child_MouseEnter;
			child.Click += child_Click;
			child.DoubleClick += child_DoubleClick;
			child.KeyDown += child_KeyDown;
			child.KeyPress += child_KeyPress;
			child.KeyUp += child_KeyUp;
			child.MouseWheel += child_MouseWheel;
			child.MouseMove += child_MouseMove;
			child.MouseDown += child_MouseDown;
			child.MouseUp += child_MouseUp;
			child.MouseClick += child_MouseClick;
			child.MouseDoubleClick += child_MouseDoubleClick;
		}

		void child_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			OnMouseDoubleClick(GetAdjustedMouseArgs(sender, e));
		}

		void child_MouseClick(object sender, MouseEventArgs e)
		{
			OnMouseClick(GetAdjustedMouseArgs(sender, e));
		}

		void child_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(GetAdjustedMouseArgs(sender, e));
		}

		void child_MouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(GetAdjustedMouseArgs(sender, e));
		}

		void child_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(GetAdjustedMouseArgs(sender, e));
		}

		internal void child_MouseWheel(object sender, MouseEventArgs e)
		{
			// A time ruler under the wheel handles the scroll first; the event is then raised on
			// the control as well.
			var el = GetCurrentElement(sender is Control ? ((Control)sender).PointToScreen(e.Location) : e.Location);
			if (el is TimeRulerBase)
				((TimeRulerBase)el).OnMouseWheel(e);
			OnMouseWheel(GetAdjustedMouseArgs(sender, e));
		}

		/// <summary>
		/// Converts a child-relative point to this control's coordinates through the screen. For
		/// example, a point at (10, 5) in the view, which sits below the 30-pixel title panel,
		/// becomes about (10, 35).
		/// </summary>
		MouseEventArgs GetAdjustedMouseArgs(object sender, MouseEventArgs e)
		{
			if (sender is Control)
			{
				Point pt = PointToClient(((Control)sender).PointToScreen(e.Location));
				return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
			}
			return e;
		}

		/// <summary>
		/// Key events pass through unchanged, since they carry no coordinates.
		/// </summary>
		void child_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		void child_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		void child_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		void child_DoubleClick(object sender, EventArgs e)
		{
			if (e is MouseEventArgs)
				OnDoubleClick(GetAdjustedMouseArgs(sender, (MouseEventArgs)e));
			else
				OnDoubleClick(e);
		}

		void child_Click(object sender, EventArgs e)
		{
			if (e is MouseEventArgs)
				OnClick(GetAdjustedMouseArgs(sender, (MouseEventArgs)e));
			else
				OnClick(e);
		}

		void child_MouseEnter(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		void child_MouseHover(object sender, EventArgs e)
		{
			OnMouseHover(e);
		}
		#endregion

		/// <summary>
		/// The location is in screen coordinates. A hit on any part of an appointment is moved up
		/// to the enclosing AppElement, so callers treat it as the appointment itself.
		/// </summary>
		Element GetCurrentElement(Point location)
		{
			var el = View.HitTest(_view.PointToClient(location));
			if (el != null)
			{
				var ae = (el as AppElement) ?? (AppElement)el.GetParentOfType(typeof(AppElement));
				if (ae != null)
					return ae;
			}
			return el;
		}

		#region Scrolling

		/// <summary>
		/// Gets or sets a vertical/horizontal scroll position.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Point ScrollPosition
		{
			// Scroll state belongs to the view; these properties pass it through.
			get { return View.ViewScrollPosition; }
			set { View.ViewScrollPosition = value; }
		}

		/// <summary>
		/// Gets a vertical/horizontal scroll size.
		/// </summary>
		[Browsable(false)]
		public Size ScrollSize
		{
			get { return View.ViewScrollSize; }
		}

		/// <summary>
		/// Gets virtual scrollable rectangle: view position and display size.
		/// </summary>
		[Browsable(false)]
		public Rectangle ScrollableRectangle
		{
			get { return View.ViewScrollableRectangle; }
		}
		#endregion
		#endregion
		#endregion

		#region ISupportInitialize
		internal bool IsInitialized { get { return _initialized; } }
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/>.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Cleanup runs only when disposing and components exists, and components is created in
			// InitializeComponent. The control unsubscribes from the storage collections, closes
			// the reminder form and this control's appointment forms, and detaches the context
			// menu. The storage is disposed only outside design mode.
			if (disposing && components != null)
			{
				((System.Collections.Specialized.INotifyCollectionChanged)this.DataStorage.ContactStorage.Contacts).CollectionChanged -= Contacts_CollectionChanged;
				((System.Collections.Specialized.INotifyCollectionChanged)this.DataStorage.OwnerStorage.Contacts).CollectionChanged -= Owners_CollectionChanged;
				((System.Collections.Specialized.INotifyCollectionChanged)this.DataStorage.CategoryStorage.Categories).CollectionChanged -= Categories_CollectionChanged;
				((System.Collections.Specialized.INotifyCollectionChanged)this.DataStorage.ResourceStorage.Resources).CollectionChanged -= Resources_CollectionChanged;
				((System.Collections.Specialized.INotifyCollectionChanged)_visibleGroupItems).CollectionChanged -= _visibleGroups_CollectionChanged;
				if (_reminderForm != null)
				{
					_reminderForm.Close();
					_reminderForm.Dispose();
					_reminderForm = null;
				}

				// Runs backwards because closing a form removes it from Application.OpenForms.
				for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				{
					var child = Application.OpenForms[i];
					if (child is AppointmentForm)
					{
						var form = (AppointmentForm)child;
						if (form.Schedule == this)
							form.Close();
					}
				}
				if (base.ContextMenuStrip != null)
				{
					base.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
					base.ContextMenuStrip.ItemClicked -= ContextMenuStrip_ItemClicked;
					base.ContextMenuStrip = null;
				}
				if (_theme != null)
				{
					_theme.ThemeChanged -= _theme_ThemeChanged;
					_theme.ThemeChanging -= _theme_ThemeChanging;
				}
				CalendarInfo.SelectedDaysChanged -= CalendarInfo_SelectedDaysChanged;
				CalendarInfo.PropertyChanged -= CalendarInfo_PropertyChanged;
				_dataStorage.LabelStorage.Labels.ItemChanged -= Labels_ItemChanged;
				_dataStorage.AppointmentStorage.Appointments.AppointmentAdded -= Appointments_AppointmentAdded;
				_dataStorage.AppointmentStorage.Appointments.AppointmentChanged -= Appointments_AppointmentChanged;
				_dataStorage.AppointmentStorage.Appointments.AppointmentCustomAction -= Appointments_AppointmentCustomAction;
				_dataStorage.AppointmentStorage.Appointments.AppointmentRecurrenceStateChanged -= Appointments_AppointmentRecurrenceStateChanged;
				_dataStorage.AppointmentStorage.Appointments.AppointmentRemoved -= Appointments_AppointmentRemoved;
				_dataStorage.Reminders.ReminderAdd -= Reminders_ReminderAdd;
				_dataStorage.Reminders.ReminderChange -= Reminders_ReminderChange;
				_dataStorage.Reminders.ReminderFire -= Reminders_ReminderFire;
				_dataStorage.Reminders.ReminderRemove -= Reminders_ReminderRemove;
				_dataStorage.Reminders.ReminderSnooze -= Reminders_ReminderSnooze;
				if (!IsDesignMode)
					_dataStorage.Dispose();
				_printInfo.PreviewHelper.Dispose();
				_printInfo.PrintDocumentHelper.Dispose();
				_visibleGroupItems.Clear();
				foreach (var group in _groupItems)
					group.Dispose();
				_groupItems.Clear();
				_theme = null;
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates the storage and sites it on this control, then adds the view before the panel.
		/// The panel, added last, docks first and takes the top 30 pixels, and the fill-docked view
		/// takes what is left.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._dataStorage = new MisaViaStorage();
			this._dataStorage.Site = this;
			this._dataStorage.AppointmentsLoaded += new EventHandler(OnAppointmentsLoaded);
			this.SuspendLayout();
			this._panel = new InfoPanel();
			this._panel.Location = new System.Drawing.Point(0, 0);
			this._panel.Size = new System.Drawing.Size(300, 30);
			this._panel.BorderStyle = BorderStyle.None;
			this._panel.Dock = DockStyle.Top;
			this._panel.Schedule = this;
			this._view = new ScheduleView();
			this._view.BorderStyle = BorderStyle.None;
			this._view.Schedule = this;
			this._view.Location = new System.Drawing.Point(0, 30);
			this._view.Size = new System.Drawing.Size(300, 600);
			this._view.Dock = DockStyle.Fill;
			this.Controls.Add(_view);
			this.Controls.Add(_panel);
			InitializeEvents(_view);
			InitializeEvents(_panel);
			this.Size = new System.Drawing.Size(640, 480);
			this.Name = "MisaVia";
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Clears _initialized, puts every sub-storage into its initialization phase and opens a
		/// batch, so designer-set properties and data cause no redraws until EndInit.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initialized = false;
			((ISupportInitialize)this.DataStorage.AppointmentStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.CategoryStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.ContactStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.LabelStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.OwnerStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.ResourceStorage).BeginInit();
			((ISupportInitialize)this.DataStorage.StatusStorage).BeginInit();
			BeginUpdate();
		}
		/// <summary>
		/// Ends initialization on every sub-storage. Only the first call sets the flags, localizes
		/// the print style names and subscribes to appointment, reminder and label events, so
		/// repeated calls never subscribe twice. Every call then clears the batch flag, rebuilds
		/// groups and data, clamps CurrentDate into range keeping its time of day, builds the view
		/// and refreshes the panel.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			((ISupportInitialize)this.DataStorage.AppointmentStorage).EndInit();
			((ISupportInitialize)this.DataStorage.CategoryStorage).EndInit();
			((ISupportInitialize)this.DataStorage.ContactStorage).EndInit();
			((ISupportInitialize)this.DataStorage.LabelStorage).EndInit();
			((ISupportInitialize)this.DataStorage.OwnerStorage).EndInit();
			((ISupportInitialize)this.DataStorage.ResourceStorage).EndInit();
			((ISupportInitialize)this.DataStorage.StatusStorage).EndInit();
			InvalidateBackColor();
			if (!_endInitCalled)
			{
				_initialized = true;
				_endInitCalled = true;
				foreach (var style in PrintInfo.PrintStyles)
					style.DisplayName = Strings.PrintingStrings.TryFindValue(style.Description, CalendarInfo.CultureInfo);
				_appointments.AppointmentAdded += Appointments_AppointmentAdded;
				_appointments.AppointmentChanged += Appointments_AppointmentChanged;
				_appointments.AppointmentCustomAction += Appointments_AppointmentCustomAction;
				_appointments.AppointmentRecurrenceStateChanged += Appointments_AppointmentRecurrenceStateChanged;
				_appointments.AppointmentRemoved += Appointments_AppointmentRemoved;
				_reminders.ReminderAdd += Reminders_ReminderAdd;
				_reminders.ReminderChange += Reminders_ReminderChange;
				_reminders.ReminderFire += Reminders_ReminderFire;
				_reminders.ReminderRemove += Reminders_ReminderRemove;
				_reminders.ReminderSnooze += Reminders_ReminderSnooze;
				_dataStorage.LabelStorage.Labels.ItemChanged += Labels_ItemChanged;
			}
			_isInBatch = false;
			UpdateGroups();
			_appointments.RefreshData(true);
			UpdateLocations();
			DateTime time;
			if (CurrentDate > CalendarInfo.LastTime)
			{
				time = CalendarInfo.LastDate;
				CurrentDate = time.Add(CurrentDate.TimeOfDay);
			}
			else if (CurrentDate < CalendarInfo.FirstDate)
			{
				time = CalendarInfo.FirstDate;
				CurrentDate = time.Add(CurrentDate.TimeOfDay);
			}
			_view.InitializeView(null, ViewType, false);
			_panel.Refresh();
		}

		/// <summary>
		/// A transparent back color means "take it from the theme": the month-grid header color is
		/// used. Several places set Transparent before a redraw to cause this.
		/// </summary>
		void InvalidateBackColor()
		{
			if (BackColor == Color.Transparent)
				BackColor = _theme.MonthViewGridHeader.BackColor;
		}
		#endregion

		#region IC1ThemeControl
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			_themeControllerTheme = false;
			_view.ScrollBarElementStyles.ClearScrollBarElementStyles();
			BackColor = Color.Transparent;
			if (newTheme == null)
			{
				if (_view.ThemeScrollBars != null)
					_view.ThemeScrollBars.ResetScrollBarsStyle();
				_view.ApplyScrollBarElementsStyles();
				SetVisualStyle(VisualStyle.Office2010Blue);
				return;
			}
			C1ThemeProxy proxy = new C1ThemeProxy(newTheme);
			string path;
			path = "MisaVia\\MisaVia\\";
			if (proxy.HasValue(path + "VisualStyle"))
			{
				var vs = proxy.GetEnum(path + "VisualStyle", VisualStyle.Custom);
				if (vs != VisualStyle.Custom)
				{
					SetVisualStyle(vs);
					return;
				}
			}
			_themeControllerTheme = true;
			BeginUpdate();
			VisualStyle = VisualStyle.Office2010Blue;
			VisualStyle = VisualStyle.Custom;
			var itm = Theme;
			itm.Name = "Custom";
			path = "MisaVia\\MisaVia\\Common\\";
			// Without a BaseFont entry the control's font is reset and used as the theme's base
			// font.
			if (proxy.HasValue(path + "BaseFont"))
				itm.BaseFont = proxy.GetFont(path + "BaseFont");
			else
			{
				ResetFont();
				itm.BaseFont = Font;
			}
			itm.PaletteType = proxy.GetEnum("MisaVia\\MisaVia\\Palette\\PaletteType", PaletteType.Office2010);
			itm.ToolTipBackgroundGradient = proxy.GetEnum(path + "ToolTipBackgroundGradient", BackgroundGradient.None);
			itm.ToolTipRoundedCorners = proxy.GetBool(path + "ToolTipRoundedCorners", false);
			BackColor = proxy.GetColor(path + "BackColor");
			C1FrameworkHelper.ApplyStyle(proxy, itm.Common, path + "Common\\");
			itm.HighlightDayStatus = proxy.GetBool(path + "HighlightDayStatus", true);
			// An Office2007GroupTabs flag, when present, picks the group tab style; a
			// GroupTabStyle entry, read afterwards, wins when both are present.
			if (proxy.HasValue(path + "Office2007GroupTabs"))
			{
				bool gt = proxy.GetBool(path + "Office2007GroupTabs", true);
				itm.GroupTabStyle = gt ? GroupTabStyle.Office2007 : GroupTabStyle.Office2003;
			}
			if (proxy.HasValue(path + "GroupTabStyle"))
				itm.GroupTabStyle = proxy.GetEnum(path + "GroupTabStyle", GroupTabStyle.Office2007);
			path = "MisaVia\\MisaVia\\Title\\";
			itm.TitleImage = proxy.GetImage(path + "TitleImage");
			itm.TitleText = proxy.GetString(path + "TitleText");
			itm.ShowBrowseButtons = proxy.GetBool(path + "ShowBrowseButtons", true);
			C1FrameworkHelper.ApplyStyle(proxy, itm.Header, path + "Header\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.Title, path + "Title\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.Info, path + "Info\\");

			path = "MisaVia\\MisaVia\\NavButtons\\";
			itm.ImagePrevious = proxy.GetImage(path + "ImagePrevious");
			itm.ImageNext = proxy.GetImage(path + "ImageNext");
			var c = Utils.GetCharFromString(proxy.GetString(path + "SymbolPrevious"));
			if (c != null)
				itm.SymbolPrevious = c.Value;
			c = Utils.GetCharFromString(proxy.GetString(path + "SymbolNext"));
			if (c != null)
				itm.SymbolNext = c.Value;
			itm.RoundBrowseButtons = proxy.GetBool(path + "RoundBrowseButtons");
			C1FrameworkHelper.ApplyStyle(proxy, itm.Button, path + "Button\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.Button, path + "Button\\Hot\\");
			path = "MisaVia\\MisaVia\\Appointment\\";
			itm.AppointmentCornerRadius = proxy.GetInt(path + "AppointmentCornerRadius");
			C1FrameworkHelper.ApplyStyle(proxy, itm.Appointment, path + "Appointment\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.Appointment, path + "Appointment\\Hot\\");
			path = "MisaVia\\MisaVia\\NavigationPanels\\";
			itm.ShowNavigationPanels = proxy.GetBool(path + "ShowNavigationPanels", true);
			C1FrameworkHelper.ApplyStyle(proxy, itm.NavigationPane, path + "NavigationPane\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.NavigationPane, path + "NavigationPane\\Hot\\");

			path = "MisaVia\\MisaVia\\CurrentDate\\";
			itm.ShowTodayBorder = proxy.GetBool(path + "ShowTodayBorder", true);
			C1FrameworkHelper.ApplyStyle(proxy, itm.Today, path + "Today\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.Today, path + "Today\\Hot\\");

			path = "MisaVia\\MisaVia\\TimeRuler\\";
			if (proxy.HasValue(path + "TimeRulerMinutesFont"))
				itm.TimeRulerMinutesFont = proxy.GetFont(path + "TimeRulerMinutesFont");
			if (proxy.HasValue(path + "TimeRulerFormat2"))
				itm.TimeRulerFormat2 = proxy.GetString(path + "TimeRulerFormat2");
			itm.ShowMinuteLine = proxy.GetBool(path + "ShowMinuteLine", false);

			path = "MisaVia\\MisaVia\\DayView\\";
			C1FrameworkHelper.ApplyStyle(proxy, itm.CurrentTime, path + "CurrentTime\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.DayViewHeader, path + "DayViewHeader\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.DayViewHeaderSelected, path + "DayViewHeaderSelected\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.DayViewDayName, path + "DayViewDayName\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.DayViewDayName, path + "DayViewDayName\\Hot\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.TimeRuler, path + "TimeRuler\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.WorkHour, path + "WorkHour\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.FreeHour, path + "FreeHour\\");

			path = "MisaVia\\MisaVia\\WeekView\\";
			itm.ShowEndTimeWeekView = proxy.GetBool(path + "ShowEndTimeWeekView", true);
			C1FrameworkHelper.ApplyStyle(proxy, itm.WeekDayHeader, path + "WeekDayHeader\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.WeekDayHeader, path + "WeekDayHeader\\Hot\\");

			path = "MisaVia\\MisaVia\\MonthView\\";
			itm.ShowWeekTabs = proxy.GetBool(path + "ShowWeekTabs", true);
			if (proxy.HasValue(path + "WeekTabStyle"))
				itm.WeekTabStyle = proxy.GetEnum<WeekTabStyle>(path + "WeekTabStyle", WeekTabStyle.Office2007);
			itm.ShowTimeMonthView = proxy.GetBool(path + "ShowTimeMonthView", true);
			itm.ShowEndTimeMonthView = proxy.GetBool(path + "ShowEndTimeMonthView", true);
			C1FrameworkHelper.ApplyStyle(proxy, itm.MonthDayHeader, path + "MonthDayHeader\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.MonthDayHeader, path + "MonthDayHeader\\Hot\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.WeekTab, path + "WeekTab\\");
			C1FrameworkHelper.ApplyHotStyle(proxy, itm.WeekTab, path + "WeekTab\\Hot\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.MonthViewGridHeader, path + "MonthViewGridHeader\\");

			path = "MisaVia\\MisaVia\\TimeLineView\\";
			C1FrameworkHelper.ApplyStyle(proxy, itm.TimeLine, path + "TimeLine\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.CurrentTimeVertical, path + "CurrentTimeVertical\\");
			C1FrameworkHelper.ApplyStyle(proxy, itm.TimeLineRuler, path + "TimeLineRuler\\");

			path = "MisaVia\\MisaVia\\Palette\\";
			itm.Palette.AlternateMonth = proxy.GetColor(path + "AlternateMonth");
			itm.Palette.Border = proxy.GetColor(path + "Border");
			itm.Palette.FreeHour = proxy.GetColor(path + "FreeHour");
			itm.Palette.FreeHourBorder = proxy.GetColor(path + "FreeHourBorder");
			itm.Palette.FreeHourLightBorder = proxy.GetColor(path + "FreeHourLightBorder");
			itm.Palette.WorkHour = proxy.GetColor(path + "WorkHour");
			itm.Palette.WorkHourBorder = proxy.GetColor(path + "WorkHourBorder");
			itm.Palette.WorkHourLightBorder = proxy.GetColor(path + "WorkHourLightBorder");
			itm.Palette.DayHeaderBorder = proxy.GetColor(path + "DayHeaderBorder");
			itm.Palette.DayHeaderBackground = proxy.GetColor(path + "DayHeaderBackground");
			itm.Palette.DayHeaderBackground2 = proxy.GetColor(path + "DayHeaderBackground2");
			itm.Palette.SelectedSlot = proxy.GetColor(path + "SelectedSlot");
			itm.Palette.MonthGridBorder = proxy.GetColor(path + "MonthGridBorder");
			itm.Palette.MonthGridText = proxy.GetColor(path + "MonthGridText");
			itm.Palette.SelectedDay = proxy.GetColor(path + "SelectedDay");
			// An Office 2016 palette also reads its accent and today colors.
			PaletteOffice2016 palette2016 = itm.Palette as PaletteOffice2016;
			if (palette2016 != null)
			{
				palette2016.AccentColor = proxy.GetColor(path + "AccentColor");
				palette2016.TodayColor = proxy.GetColor(path + "TodayColor");
			}
			
			// The palette cache is cleared and rebuilt, so the new colors take effect.
			itm.Palettes.Clear();
			itm.UpdatePalette();

			// The scroll bars take their styles from the same incoming theme.
			if (_view.ThemeScrollBars != null)
				_view.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars");
			_view.ScrollBarElementStyles.StoreScrollBarElementStyles(newTheme, "BaseThemeProperties\\ScrollBars");
			_view.ApplyScrollBarElementsStyles();

			EndUpdate();
		}

		/// <summary>
		/// Applies a predefined style in a batch and picks the alternate-month color to use.
		/// Office2007 Black and Silver both use the Office2007 black palette, and styles not listed
		/// use Office2010 blue. The color goes to the theme when no group is selected, and
		/// otherwise to the selected group only.
		/// </summary>
		void SetVisualStyle(VisualStyle style)
		{
			BeginUpdate();
			VisualStyle = style;
			Theme.Palettes.Clear();
			var pl = Palettes.Office2010DefaultBlue.AlternateMonth;
			switch (VisualStyle)
			{
				case VisualStyle.Office2007Black:
				case VisualStyle.Office2007Silver:
					pl = Palettes.Office2007DefaultBlack.AlternateMonth;
					break;
				case VisualStyle.Office2007Blue:
					pl = Palettes.Office2007DefaultBlue.AlternateMonth;
					break;
				case VisualStyle.Office2010Black:
					pl = Palettes.Office2010DefaultBlack.AlternateMonth;
					break;
			}
			if (SelectedGroupItem == null)
				Theme.CurrentPalette = pl;
			else SelectedGroupItem.PaletteColor = pl;
			EndUpdate();
		}
		#endregion

		#region Grouping
		/// <summary>
		/// Determines display mode: grouped or not grouped.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsGrouped { get; private set; }

		/// <summary>
		/// Gets or sets currently selected group item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleGroupItem SelectedGroupItem
		{
			get
			{
				return _selectedGroup;
			}
			// The view updates its group display on every change. Selecting a non-null group after
			// initialization and outside a batch raises SelectedIntervalChanged again with the
			// unchanged interval.
			internal set
			{
				if (_selectedGroup != value)
				{
					_selectedGroup = value;
					_view.UpdateGroups();
					if (_initialized && !_isInBatch && value != null)
					{
						if (_selectedInterval != null)
						{
							OnSelectedIntervalChanged(
							new SelectedIntervalChangedEventArgs(_selectedInterval));
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of GroupItems displayed in UI.
		/// </summary>
		[C1Description("MisaVia.GroupPageSize", "Determines the maximum number of GroupItems displayed in UI.")]
		[C1Category("Behavior")]
		public int GroupPageSize
		{
			get
			{
				return _groupPageSize;
			}
			set
			{
				_groupPageSize = value;
				UpdateVisibleGroups(0, null);
			}
		}

		/// <summary>
		/// Gets or sets the type of grouping. Supported values: Resource, Contact, Category and Owner. Default value: string.Empty - disables grouping.
		/// </summary>
		[C1Description("MisaVia.GroupBy", "Gets or sets the type of grouping.")]
		[C1Category("Behavior")]
		[DefaultValue("")]
		public string GroupBy
		{
			get { return _groupBy; }
			// Accepts only the names in _supportedGroupNames, compared exactly; anything else
			// throws NotSupportedException. An empty string turns grouping off, and a real change
			// rebuilds the groups.
			set
			{
				if (!_supportedGroupNames.Contains(value))
					throw new NotSupportedException("In the current version supported grouping by Resource, Contact, Category or Owner only.");
				if (_groupBy != value)
				{
					_groupBy = value;
					UpdateGroups();
				}
			}
		}

		/// <summary>
		/// Determines whether to show an empty group item.
		/// </summary>
		[C1Description("MisaVia.ShowEmptyGroupItem", "Determines whether to show an empty group item.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ShowEmptyGroupItem
		{
			get { return _showEmptyGroup; }
			set
			{
				if (_showEmptyGroup != value)
				{
					_showEmptyGroup = value;
					UpdateGroups();
				}
			}
		}

		/// <summary>
		/// Determines whether to show group navigation buttons.
		/// </summary>
		[C1Description("MisaVia.ShowGroupNavigation", "Determines whether to show group navigation buttons.")]
		[C1Category("Layout")]
		[DefaultValue(true)]
		public bool ShowGroupNavigation
		{
			get { return _showGroupNavigation; }
			set
			{
				if (_showGroupNavigation != value)
				{
					_showGroupNavigation = value;
					_panel.Refresh();
				}
			}
		}

		/// <summary>
		/// Determines the default value for the SchedulerGroupItem.Name property.
		/// </summary>
		[C1Description("MisaVia.EmptyGroupName", "Gets or sets the default value for the SchedulerGroupItem.Name property.")]
		[C1Category("Appearance")]
		[DefaultValue("Calendar")]
		public string EmptyGroupName
		{
			// An empty or null name is replaced by "Calendar" and stored when read. The setter
			// renames group item 0, and rebuilds the groups only when that item is visible and
			// grouping is on.
			get
			{
				if (string.IsNullOrEmpty(_emptyGroupName))
					_emptyGroupName = "Calendar";
				return _emptyGroupName;
			}
			set
			{
				if (_emptyGroupName != value)
				{
					_emptyGroupName = value;
					var group = _groupItems[0];
					group.DisplayName = EmptyGroupName;
					if (_visibleGroupItems.Contains(group) && IsGrouped)
						UpdateGroups();
				}
			}
		}

		string _emptyGroupName;

		/// <summary>
		/// Gets SchedulerGroupItemCollection containing all group items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleGroupItemCollection GroupItems
		{
			get { return _groupItems; }
		}

		/// <summary>
		/// Gets SchedulerGroupItemCollection containing all visible group items.
		/// Note that the collection is used to filter data in all views that organize contents
		/// on the schedule grid. Therefore, to group by required parameters, you must
		/// add group items in the GroupItems collection and configure the group according to
		/// your data. Once the grouping is configured, add the required group items
		/// in the VisibleGroupItems collection (which, by default, contains the single group).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleGroupItemCollection VisibleGroupItems
		{
			get { return _visibleGroupItems; }
		}

		/// <summary>
		/// Navigates between groups.
		/// </summary>
		/// <param name="increment">Determines the number of the first visible group in GroupItems collection.
		/// If increment is a negative value then the behavior is as if the SchedulerGroupItems.HomeGroup() method is invoked.
		/// Else if increment value is greater than GroupItems content, then the behavior is as if the SchedulerGroupItems.EndGroup() method is invoked.</param>
		public void NavigateToScheduleGroup(int increment)
		{
			UpdateVisibleGroups(increment, null);
		}

		/// <summary>
		/// Static list of accepted GroupBy values; string.Empty stands for no grouping.
		/// </summary>
		static List<string> _supportedGroupNames = new List<string>() { "Category", "Contact", "Owner", "Resource", string.Empty };
		/// <summary>
		/// _fullRefresh, _updatingGroups and _updatingVisibleGroups stop redraws and re-entry while
		/// the group lists are being rebuilt.
		/// </summary>
		bool _fullRefresh;
		bool _updatingGroups;
		bool _updatingVisibleGroups;
		ScheduleGroupItemCollection _groupItems;
		ScheduleGroupItemCollection _visibleGroupItems;
		ScheduleGroupItem _selectedGroup;

		/// <summary>
		/// Skipped during rebuilds, inside a batch and when no group is visible. UpdateGroups and
		/// UpdateVisibleGroups call it with null arguments after they finish, for one redraw.
		/// </summary>
		private void _visibleGroups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (!_fullRefresh && !_updatingGroups && !_updatingVisibleGroups && !_isInBatch && _visibleGroupItems.Count > 0)
			{
				_view.Refresh();
				UpdateCanNavigate();
			}
		}

		/// <summary>
		/// A change to the category, contact, owner or resource collection rebuilds the groups only
		/// when grouping is by that kind.
		/// </summary>
		private void Categories_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this._groupBy == "Category")
				UpdateGroups();
		}

		private void Contacts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this._groupBy == "Contact")
				UpdateGroups();
		}

		private void Owners_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this._groupBy == "Owner")
				UpdateGroups();
		}

		private void Resources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (this._groupBy == "Resource")
				UpdateGroups();
		}

		/// <summary>
		/// Pages through the checked groups. The new first index is the current first visible index
		/// plus increment, or 0 or the last index when home is given, clamped to the list. For
		/// example, with groups [empty, A, B, C, D], page size 2 and [A, B] visible, +1 shows [B,
		/// C]; +10 clamps to D and fills back to [C, D].
		/// </summary>
		internal void UpdateVisibleGroups(int increment, bool? home = null)
		{
			if (string.IsNullOrEmpty(GroupBy) || _updatingVisibleGroups)
			{
				return;
			}
			_updatingVisibleGroups = true;
			int start = 0, stop = _groupItems.Count - 1;
			if (_visibleGroupItems.Count > 0)
				start = _groupItems.IndexOf(_visibleGroupItems[0]);
			if (home != null)
				start = home.Value ? 0 : stop;
			else
				start += increment;
			start = Math.Max(0, start);
			start = Math.Min(start, stop);

			_visibleGroupItems.Clear();
			int first = start;
			// When moving backwards from an unchecked group, the start walks back to the nearest
			// checked one, so the page still moves.
			for (; first > 0 && increment < 0; first--)
				if (_groupItems[first].IsChecked)
					break;
			for (int i = first; i <= stop && _visibleGroupItems.Count < GroupPageSize; i++)
			{
				var group = _groupItems[i];
				if (group.IsChecked)
					_visibleGroupItems.Add(group);
			}
			// A short page is filled from the groups before the start, inserted at the front so
			// the order is kept.
			if (_visibleGroupItems.Count < GroupPageSize && start >= 0)
			{
				for (int i = start - 1; i >= 0 && _visibleGroupItems.Count < GroupPageSize; i--)
				{
					var group = _groupItems[i];
					if (group.IsChecked)
						_visibleGroupItems.Insert(0, group);
				}
			}
			// An empty page falls back to group item 0, and a selected group that left the page is
			// deselected.
			if (_visibleGroupItems.Count == 0)
				_visibleGroupItems.Add(_groupItems[0]);
			if (this.SelectedGroupItem != null && !_visibleGroupItems.Contains(this.SelectedGroupItem))
			{
				SelectedGroupItem.IsSelected = false;
				this.SelectedGroupItem = null;
			}
			_updatingVisibleGroups = false;
			_visibleGroups_CollectionChanged(null, null);
		}

		/// <summary>
		/// Rebuilds every group item except item 0, whose checked state follows ShowEmptyGroupItem.
		/// Removed items are disposed. Without grouping, only item 0 is visible. Otherwise one item
		/// is made for each entry of the chosen storage, in storage order, and the first
		/// GroupPageSize checked items become visible, with item 0 as the fallback.
		/// </summary>
		private void UpdateGroups()
		{
			if (_updatingGroups)
			{
				return;
			}
			_updatingGroups = true;
			IsGrouped = !string.IsNullOrEmpty(GroupBy);
			_groupItems[0].IsChecked = ShowEmptyGroupItem;
			for (int i = _groupItems.Count - 1; i >= 1; i--)
			{
				_groupItems[i].Dispose();
				_groupItems.RemoveAt(i);
			}
			_visibleGroupItems.Clear();
			if (string.IsNullOrEmpty(GroupBy))
				_visibleGroupItems.Add(_groupItems[0]);
			else
			{
				switch (GroupBy)
				{
					case "Category":
						foreach (Category category in this.DataStorage.CategoryStorage.Categories)
						{
							ScheduleGroupItem item = new ScheduleGroupItem(this, category);
							_groupItems.Add(item);
						}
						break;
					case "Contact":
						foreach (Contact contact in this.DataStorage.ContactStorage.Contacts)
						{
							ScheduleGroupItem item = new ScheduleGroupItem(this, contact);
							_groupItems.Add(item);
						}
						break;
					case "Owner":
						foreach (Contact owner in this.DataStorage.OwnerStorage.Contacts)
						{
							ScheduleGroupItem item = new ScheduleGroupItem(this, owner);
							_groupItems.Add(item);
						}
						break;
					case "Resource":
						foreach (Resource resource in this.DataStorage.ResourceStorage.Resources)
						{
							ScheduleGroupItem item = new ScheduleGroupItem(this, resource);
							_groupItems.Add(item);
						}
						break;
				}
				for (int i = 0; i < _groupItems.Count && _visibleGroupItems.Count < GroupPageSize; i++)
				{
					ScheduleGroupItem group = _groupItems[i];
					if (group.IsChecked)
						_visibleGroupItems.Add(group);
				}
				if (_visibleGroupItems.Count == 0)
					_visibleGroupItems.Add(_groupItems[0]);
			}
			if (this.SelectedGroupItem != null && !_visibleGroupItems.Contains(this.SelectedGroupItem))
			{
				SelectedGroupItem.IsSelected = false;
				this.SelectedGroupItem = null;
			}
			_updatingGroups = false;
			_visibleGroups_CollectionChanged(null, null);
		}

		/// <summary>
		/// The panel is redrawn, so its navigation buttons match the visible groups.
		/// </summary>
		internal void UpdateCanNavigate()
		{
			_panel.Refresh();
		}
		#endregion

		#region Settings
		/// <summary>
		/// Provides access to settings for the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MisaViaSettings", "The MisaViaSettings object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MisaViaSettings Settings
		{
			get { return _settings; }
		}
		#endregion

		#region Appointment Comparison
		/// <summary>
		/// Gets or sets the function that compares appointments.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Comparison<Appointment> AppointmentComparison
		{
			// Created on first use from Compare; setting null brings back the default on the next
			// read.
			get
			{
				if (_appointmentComparison == null)
					_appointmentComparison = new Comparison<Appointment>(Compare);
				return _appointmentComparison;
			}
			set
			{
				_appointmentComparison = value;
			}
		}

		Comparison<Appointment> _appointmentComparison;
		/// <summary>
		/// The default comparison function.
		/// Appointments are compared by the Start, Subject and GetHashCode values.
		/// </summary>
		/// <param name="x">The first appointment to compare.</param>
		/// <param name="y">The second appointment to compare.</param>
		/// <returns>
		/// Less than zero if <paramref name="x"/> precedes <paramref name="y"/>;
		/// zero if they are equal; greater than zero if <paramref name="x"/> follows <paramref name="y"/>.
		/// </returns>
		public int Compare(Appointment x, Appointment y)
		{
			// Orders by Start, then by Subject ignoring case in the calendar culture, then by hash
			// code, so two different appointments with the same start and subject still get an
			// order. For example, two 09:00 items "Budget" and "agenda" sort with "agenda" first.
			// Equal hash codes give 0.
			int res = x.Start.CompareTo(y.Start);
			if (res == 0)
				res = string.Compare(x.Subject, y.Subject, true, CalendarInfo.CultureInfo);
			if (res == 0)
				res = x.GetHashCode().CompareTo(y.GetHashCode());
			return res;
		}
		#endregion
	}
}
