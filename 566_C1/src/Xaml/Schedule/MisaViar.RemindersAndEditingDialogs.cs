/*
 * Covers several parts of the MisaViar schedule control: time-format handling, appointment
 * ordering, behavior flags, reminders, the appointment edit dialog, recurrence choice flyouts,
 * cleanup on unload, and loading calendar files. Reminders appear in one of two ways. If a
 * ToastNotifier is assigned, reminders are scheduled as toasts keyed by a hash of the appointment
 * Id, and the in-app reminders flyout is suppressed. Otherwise they appear in a lazily built
 * flyout. Editing always works on a copy whose Tag holds the original, and appWindow_Closed writes
 * the copy back only when the dialog result is OK. The reminders flyout and the edit dialog are
 * kept in fields so they can be reused, and ClearWindows releases both when the control leaves the
 * visual tree.
 */
using System;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Shapes;
using System.Linq;
using Windows.UI.Xaml.Input;
using C1.MisaVia;
using System.IO;
using C1.Xaml.Calendar;
using C1.Util.Localization;
using C1.Util;

namespace C1.Xaml.Schedule
{
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
	{
		/// <summary>
		/// Uses TimeFormat, or the culture's short time pattern when it is empty, and returns early
		/// if that matches the cached value. It then takes the span from the first to the last 'h'
		/// (either case) as the hour format. For example, "h:mm tt" yields "h", which becomes "%h",
		/// and "HH:mm" yields "HH". A format with no 'h' keeps "hh".
		/// </summary>
		private void OnTimeFormatChanged() 
		{
			var timeFormat = TimeFormat;
			if (string.IsNullOrEmpty(timeFormat))
			{
				timeFormat = DateTimeUtils.GetCurrentDateTimeFormat(this).ShortTimePattern;
			}
			if (TimeFormatInternal == timeFormat)
			{
				return;
			}
			TimeFormatInternal = timeFormat;

			// Creating an hour format, e.g. hh, h, HH, %h.
			var hourFormat = "hh";
			var index = timeFormat.IndexOf("h", 0, StringComparison.OrdinalIgnoreCase);
			// Searching backward from the last character finds the final 'h', so repeated letters
			// like "hh" are captured whole.
			var lastIndex = timeFormat.LastIndexOf("h", timeFormat.Length - 1, StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				hourFormat = timeFormat.Substring(index, lastIndex - index + 1);
			}
			// A one-character .NET format string is read as a standard format specifier, so the
			// '%' prefix forces "h" or "H" to be treated as a custom hour pattern.
			if (hourFormat.Length == 1)
			{
				hourFormat = "%" + hourFormat;
			}
			HourFormatInternal = hourFormat;

			// shortcut in MonthView and YearView visual intervals customization
			if (VisualIntervalScale.TotalHours < 24)
			{
				// rebuild time slots with new time format
				RebuildVisualIntervals(false);
			}
		}

		/// <summary>
		/// Caches the resolved format so OnTimeFormatChanged can skip rebuilding when nothing
		/// effectively changed.
		/// </summary>
		internal string TimeFormatInternal { get; private set; }
		internal string HourFormatInternal { get; private set; }

		/// <summary>
		/// Gets or sets a custom comparer for sorting appointments.
		/// </summary>
		public Comparison<Appointment> AppointmentComparison
		{
			get
			{
				// A null value, whether never set or assigned, falls back to Compare, so the
				// getter never returns null.
				if (_appointmentComparison == null)
				{
					_appointmentComparison = Compare;
				}
				return _appointmentComparison;
			}
			set
			{
				_appointmentComparison = value;
			}
		}

		/// <summary>
		/// Copares two appointments.
		/// </summary>
		/// <param name="x">First appointment.</param>
		/// <param name="y">Second appointment.</param>
		/// <returns>Returns an integer that indicates the relative order of the first appointment and the second.</returns>
		public int Compare(Appointment x, Appointment y)
		{
			// Orders by Start first and breaks ties by Subject, case-insensitive in the current
			// culture. Two appointments at 9:00 named "b" and "A" sort "A" first, and equal start
			// and subject give 0.
			var c = x.Start.CompareTo(y.Start);
			if (c == 0)
			{
				c = String.Compare(x.Subject, y.Subject, StringComparison.CurrentCultureIgnoreCase);
			}
			return c;
		}

		/// <summary>
		/// Gets or sets whether drag and drop is enabled for appointments and links.
		/// </summary>
		[C1Description("MisaViar.IsDragDropDisabled", "Disables drag and drop operations.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool IsDragDropDisabled
		{
			get { return (bool)GetValue(IsDragDropDisabledProperty); }
			set { SetValue(IsDragDropDisabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether appointments can be edited in place or only through edit form.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("MisaViar.IsInPlaceEditingDisabled", "Disables in-place editing.")]
		public bool IsInPlaceEditingDisabled
		{
			get { return (bool)GetValue(IsInPlaceEditingDisabledProperty); }
			set { SetValue(IsInPlaceEditingDisabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets wheter to show work time only in <see cref="DayView"/> and <see cref="WeekView"/>.
		/// </summary>
		[C1Description("MisaViar.ShowWorkTimeOnly", "Determines whether control shows working time only.")]
		[C1Category("Behavior")]
		public bool ShowWorkTimeOnly
		{
			get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
			set { SetValue(ShowWorkTimeOnlyProperty, value); }
		}

		/// <summary>
		/// Dependency property callback that forwards the change to the instance.
		/// </summary>
		private static void OnShowWorkTimeOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnShowWorkTimeChanged();
		}

		private void OnShowWorkTimeChanged()
		{
			// While _isUpdating is set no rebuild happens here, and only intervals shorter than a
			// day show hours that work time could trim.
			if (!_isUpdating)
			{
				if (VisualIntervalScale.Days < 1)
				{
					RebuildVisualIntervals(false);
				}
			}
		}

		/// <summary>
		/// LayoutUpdated is detached at once, but the remaining teardown is deferred and runs only
		/// if the control is still outside the visual tree. A control that is re-added before the
		/// callback runs therefore keeps its storage and subscriptions.
		/// </summary>
		void MisaViar_Unloaded(object sender, RoutedEventArgs e)
		{
			LayoutUpdated -= MisaViar_LayoutUpdated;
			PlatformIndependent.C1BeginInvoke(this, delegate()
			{
				if (!PlatformIndependent.IsInVisualTree(this))
				{
					_attached = false;
					DetachFromStorage();
					_visibleDates.CollectionChanged -= _visibleDates_CollectionChanged;
					_activeRemindersInternal.CollectionChanged -= _activeRemindersInternal_CollectionChanged;
					CalendarHelper.PropertyChanged -= CalendarHelper_PropertyChanged;
					ClearWindows();
				}
			});
		}

		/// <summary>
		/// Handles the DoubleTapped event when on the control.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnDoubleTapped(DoubleTappedRoutedEventArgs e)
		{
			base.OnDoubleTapped(e);
			// Only a tap whose source element is bound to a VisualInterval opens the
			// new-appointment dialog. Taps on other elements do nothing here.
			var src = e.OriginalSource as FrameworkElement;
			if (src != null)
			{
				var interval = src.DataContext as VisualInterval;
				if (interval != null)
				{
					NewAppointmentDialog(interval);
				}
			}
		}

		internal bool IsLoaded
		{
			get { return _isLoaded; }
		}

		internal bool IsInitialized
		{
			get { return _isLoaded; }
		}

		/// <summary>
		/// Hides the reminders flyout once the last active reminder is removed.
		/// </summary>
		void _activeRemindersInternal_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (_activeRemindersInternal.Count == 0 && _remindersWindow != null)
			{
				_remindersWindow.Hide();
			}
		}

		private void ShowReminder(Reminder reminder)
		{
			// Nothing is shown before load, after disposal, or when the settings turn the reminder
			// dialog off.
			if (!IsLoaded || _isDisposed || !Settings.ShowReminderDialog)
			{
				return;
			}

			// With a ToastNotifier assigned, reminders are delivered as toasts instead, so the
			// flyout is never used.
			if (_notifier != null)
			{
				return;
			}

			// An existing flyout is reused: only the content's Tag is switched to the new reminder
			// before showing it again.
			if (_remindersWindow != null)
			{
				((FrameworkElement)((ContentControl)_remindersWindow.Content)).Tag = reminder;
				_remindersWindow.ShowAt(this);
				return;
			}

			// First use builds the flyout: a presenter style with minimum width 640 and no
			// padding, and a 480-high content bound to this control through ShowRemindersTemplate.
			_remindersWindow = new Flyout();
			var content = new ContentControl();

			var style = new Windows.UI.Xaml.Style();
			style.TargetType = typeof(FlyoutPresenter);
			style.Setters.Add(new Setter(MinWidthProperty, 640));
			style.Setters.Add(new Setter(PaddingProperty, 0));

			content.ContentTemplate = ShowRemindersTemplate;
			content.DataContext = this;
			content.Height = 480;
			content.VerticalContentAlignment = VerticalAlignment.Stretch;
			content.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			content.ApplyTemplate();
			content.Tag = reminder;
			_remindersWindow.Content = content;
			_remindersWindow.Placement = FlyoutPlacementMode.Right;
			_remindersWindow.FlyoutPresenterStyle = style;
			((FrameworkElement)content).RequestedTheme = GetThemeForFlyout();
			// The first show is deferred and anchored to the window's root content. The delegate
			// rechecks disposal and the field because ClearWindows may run before it executes.
			PlatformIndependent.C1BeginInvoke(this, delegate()
			{
				if (!_isDisposed && _remindersWindow != null)
				{
					_remindersWindow.ShowAt(Window.Current.Content as FrameworkElement);
				}
			});
		}
        #region reminders

		/// <summary>
		/// Gets or sets the ToastNotifier instance to use for displaying reminders.
		/// </summary>
		public Windows.UI.Notifications.ToastNotifier ToastNotifier
		{
			get { return _notifier; }
			set
			{
				// Assigning the same notifier does nothing. Otherwise every toast scheduled on the
				// old notifier is removed, and each reminder in the collection is scheduled on the
				// new one. Assigning null only clears.
				if (_notifier != value)
				{
					if (_notifier != null)
					{
						// cancel currently scheduled reminders
						var currentSchedule = _notifier.GetScheduledToastNotifications();
						for (var i = 0; i < currentSchedule.Count; i++)
						{
							_notifier.RemoveFromSchedule(currentSchedule[i]);
						}
					}
					_notifier = value;
					if (_notifier != null)
					{
						foreach (var rem in _appCollection.Reminders)
						{
							ScheduleReminder(rem);
						}
					}
				}
			}
		}

		private void ScheduleReminder(Reminder rem)
		{
			// Toasts are scheduled only when the notifier reports notifications as enabled.
			if (_notifier != null && _notifier.Setting == Windows.UI.Notifications.NotificationSetting.Enabled)
			{
				var app = rem.ParentAppointment;

				// Appointments that have already started get no toast.
				if (app.Start < DateTime.Now)
				{
					return;
				}
				TimeSpan timeout;
				var time = app.Start - app.ReminderTimeBeforeStart;

				var tag = app.Id.GetHashCode().ToString();

				// If the reminder time has already passed, the toast fires 10 seconds from now.
				// For example, with a 10:00 start, a 15-minute lead and the time now 9:50, the
				// reminder time is 9:45, so the 10-second delay is used. At 9:00 the delay would
				// be 45 minutes.
				if (time <= DateTime.Now)
				{
					timeout = new TimeSpan(0, 0, 10);
				}
				else
				{
					timeout = time - DateTime.Now;
				}

				// The toast Id is the hash of the appointment Id, so at most one toast per
				// appointment is scheduled and an existing one blocks a new one.
				var currentSchedule = _notifier.GetScheduledToastNotifications();
				for (var i = 0; i < currentSchedule.Count; i++)
				{
					if (currentSchedule[i].Id == tag)
					{
						return;
					}
				}

				// Uses the ToastText04 template: the first text node holds the subject and the
				// second holds the start and end in short time format.
				var template = Windows.UI.Notifications.ToastNotificationManager.GetTemplateContent(Windows.UI.Notifications.ToastTemplateType.ToastText04);
				template.GetElementsByTagName("text")[0].AppendChild(template.CreateTextNode(app.Subject));
				template.GetElementsByTagName("text")[1].AppendChild(template.CreateTextNode(app.Start.ToString("t") + " - " + app.End.ToString("t")));
				var scheduledRem = new Windows.UI.Notifications.ScheduledToastNotification(template, DateTimeOffset.Now.Add(timeout));
				scheduledRem.Id = tag;

				var toastNode = template.SelectSingleNode("/toast");
				((Windows.Data.Xml.Dom.XmlElement)toastNode).SetAttribute("launch", "{\"type\":\"toast\",\"param1\":\"" + scheduledRem.Id + "\"}");
				((Windows.Data.Xml.Dom.XmlElement)toastNode).SetAttribute("duration", "long");

				_notifier.AddToSchedule(scheduledRem);
			}
		}

		/// <summary>
		/// Removing first is required, because ScheduleReminder returns without changes when a
		/// toast with the same Id already exists. Without it, an edited time would keep the old
		/// toast.
		/// </summary>
		private void ChangeScheduledReminder(Reminder rem)
		{
			if (_notifier != null)
			{
				RemoveScheduledReminder(rem);
				ScheduleReminder(rem);
			}
		}

		/// <summary>
		/// Removes every scheduled toast whose Id matches the appointment's hashed Id.
		/// </summary>
		private void RemoveScheduledReminder(Reminder rem)
		{
			if (_notifier != null)
			{
				var app = rem.ParentAppointment;

				var currentSchedule = _notifier.GetScheduledToastNotifications();
				var tag = app.Id.GetHashCode().ToString();

				for (var i = 0; i < currentSchedule.Count; i++)
				{
					if (currentSchedule[i].Id == tag)
					{
						_notifier.RemoveFromSchedule(currentSchedule[i]);
					}
				}
			}
		}

		#endregion

        #region appointment editing dialog window

		/// <summary>
		/// Closes the edit dialog if it shows this appointment or a copy whose Tag points to it.
		/// </summary>
		private void CloseAppointmentForms(Appointment app)
		{
			if (_appointmentWindow != null)
			{
				var appF = _appointmentWindow.DataContext as Appointment;
				if (appF != null)
				{
					if (appF == app || appF.Tag == app)
					{
						_appointmentWindow.Close();
					}
				}
			}
		}

		/// <summary>
		/// Only one edit dialog may be open at a time.
		/// </summary>
		private bool CanShowAppointment()
		{
			if (_appointmentWindow != null && _appointmentWindow.IsOpen)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The dialog edits a copy held inside BeginEdit, and its Tag holds the original. The
		/// original changes only when appWindow_Closed copies the values back after OK, so a cancel
		/// leaves it untouched.
		/// </summary>
		private void EditAppointmentInternal(Appointment appointment)
		{
			if (appointment == null || !CanShowAppointment())
			{
				return;
			}

			var copy = appointment.Copy();
			copy.BeginEdit();
			copy.Tag = appointment;

			var dialog = new C1FullscreenDialog();
			dialog.RequestedTheme = GetThemeForFlyout();
			PropagatePropsToDialog(dialog);
			dialog.DataContext = copy;
			dialog.Content = copy;
			dialog.ContentTemplate = EditAppointmentTemplate;
			dialog.Closed += appWindow_Closed;
			_appointmentWindow = dialog;
			dialog.Show();
		}

		private void PropagatePropsToDialog(FrameworkElement window)
		{
			window.FlowDirection = FlowDirection;
		}

		private void appWindow_Closed(object sender, EventArgs e)
		{
			var win = sender as C1FullscreenDialog;
			var app = (Appointment)win.Content;

			// Unhooking and clearing the bindings releases the edited copy from the dialog
			// instance.
			win.Closed -= appWindow_Closed;
			win.DataContext = null;
			win.Content = null;
			win.ContentTemplate = null;

			if (_appointmentWindow != null)
			{
				_appointmentWindow = null;
				_needFocusSelectedAppointment = true;
				this.Focus();
			}
			// On any result other than OK, the Tag is used to map back to the original, listeners
			// are told through UserClosingAppointment, and the original is reselected.
			if (win.DialogResult != MessageBoxResult.OK)
			{
				if (app != null && app.Tag is Appointment)
				{
					app = app.Tag as Appointment;
				}
				var args = new AppointmentActionEventArgs(app);
				OnUserClosingAppointment(args);
				SelectedAppointment = app;
				return;
			}

			if (app != null)
			{
				// The flag stays set while an occurrence or exception is saved. It is cleared on
				// every path that follows, including the cancel through Handled.
				if (app.RecurrenceState == RecurrenceStateEnum.Occurrence || app.RecurrenceState == RecurrenceStateEnum.Exception)
				{
					_skipAppChangedEvent = true;
				}
				// With no original in Tag, the dialog edited the appointment itself, so ending its
				// edit commits the changes.
				if (app.Tag == null || !(app.Tag is Appointment))
				{
					// assume that IsRecurring == false
					app.EndEdit();
					SelectedAppointment = app;
				}
				else
				{
					// copying the app from copy form to proper original
					var original = (Appointment)app.Tag;
					// The copy's Tag held the original, so the original's own Tag is restored onto
					// the copy before the values are copied across.
					app.Tag = original.Tag;

					original.BeginEdit();

					original.CopyFrom(app, false);

					// Recurring originals are flagged as changed explicitly after the copy.
					if(original.IsRecurring)
					{
						original.MarkChanged();
					}

					var args = new AppointmentActionEventArgs(original);
					OnBeforeAppointmentSave(args);
					// A BeforeAppointmentSave handler that sets Handled vetoes the save, and
					// CancelEdit reverts the original.
					if (args.Handled)
					{
						original.CancelEdit();
						_skipAppChangedEvent = false;
						SelectedAppointment = original;
						return;
					}

					original.EndEdit();

					if (original.ParentRecurrence != null)
					{
						// raising Changed event explicitly because exception doesn't do this by himself
						_skipAppChangedEvent = false;
						// BeginEdit is called only when the master is not already editing, so the
						// MarkChanged and EndEdit pair that follows stays balanced.
						if(!original.ParentRecurrence.IsEdit)
						{
						    original.ParentRecurrence.BeginEdit();
						}
                        original.ParentRecurrence.MarkChanged();
						original.ParentRecurrence.EndEdit();
					}

					// An original missing from the collection is added only if it is non-recurring
					// or a master. Occurrences and exceptions are not added directly.
					if (!_appCollection.Contains(original))
					{
						if (original.RecurrenceState == RecurrenceStateEnum.NotRecurring ||
							original.RecurrenceState == RecurrenceStateEnum.Master)
						{
							_appCollection.Add(original);
						}
					}
					SelectedAppointment = original;
				} 
				_skipAppChangedEvent = false;
			}
		}

		/// <summary>
		/// Returns the appointment shown in the edit dialog when it is the given appointment or a
		/// copy of it. Otherwise returns null.
		/// </summary>
		private Appointment FindAppointmentInAppointmentWindow(Appointment originalAppointment)
		{
			if (_appointmentWindow != null)
			{
				var appF = _appointmentWindow.DataContext as Appointment;
				if (appF != null)
				{
					if (appF == originalAppointment || appF.Tag == originalAppointment)
					{
						return appF;
					}
				}
			}
			return null;
		}

		#endregion

		#region Recurrence choice

		internal ElementTheme GetThemeForFlyout()
		{
			// An explicit theme on the control wins, and Default is also returned when there is no
			// application. Otherwise the application theme maps Dark to Dark and anything else to
			// Light.
			if (RequestedTheme != ElementTheme.Default || Application.Current == null)
			{
				return RequestedTheme;
			}
			var theme = Application.Current.RequestedTheme;
			return (theme == ApplicationTheme.Dark ? ElementTheme.Dark : ElementTheme.Light);
		}

		private bool CanShowDialog()
		{
			return true;
		}

		private void ShowRecChoiceDialog(Appointment appointment, bool remove)
		{
			// Anchors the flyout at the focused appointment presenter or its nearest presenter
			// ancestor, and falls back to the control when neither exists.
			var trg = FocusManager.GetFocusedElement() as FrameworkElement;
			if (!(trg is IntervalAppointmentPresenter))
			{
				var par = VTreeHelper.GetParentOfType(trg, typeof(IntervalAppointmentPresenter), this);
				trg = par as FrameworkElement;
			}

			var content = new RecChoiceControl(appointment, remove);
			var style = new Windows.UI.Xaml.Style();
			style.TargetType = typeof(FlyoutPresenter);
			style.Setters.Add(new Setter(PaddingProperty, 0));

			var flyout = new Flyout();
			flyout.Content = content;
            flyout.Placement = FlyoutPlacementMode.Top;
			flyout.FlyoutPresenterStyle = style;

			((FrameworkElement)content).RequestedTheme = GetThemeForFlyout();

			// The same flyout type serves both edit and delete. The closing handler decides which
			// action follows, and the content keeps a reference to the flyout so it can close it.
			if (remove)
			{
				flyout.Closed += deleteChoice_Closed;
			}
			else
			{
				flyout.Closed += editChoice_Closed;
			}
			content.Flyout = flyout;

			flyout.ShowAt(trg ?? this);
		}

		void editChoice_Closed(object sender, object e)
		{
			var win = sender as Flyout;
			var control = win.Content as RecChoiceControl;
			// A null IsOccurrence means the flyout closed without a choice, so nothing happens.
			// False means the whole series is edited through ParentRecurrence.
			if (control != null && control.IsOccurrence != null)
			{
				var app = control.Appointment;
				if (!control.IsOccurrence.Value)
				{
					app = app.ParentRecurrence;
				}
				EditAppointmentInternal(app);
			}
		}

		void deleteChoice_Closed(object sender, object e)
		{
			var win = sender as Flyout;
			var control = win.Content as RecChoiceControl;
			if (control != null && control.IsOccurrence != null)
			{
				var o = control.Appointment;

				// Any dialog open on the chosen occurrence is closed before deletion.
				CloseAppointmentForms(o);

				if (!control.IsOccurrence.Value)
				{
					o = o.ParentRecurrence;

					// When the whole series is deleted, a dialog showing the master, a copy of it,
					// or any occurrence of the series is also closed.
					if (_appointmentWindow != null)
					{
						var fo = (Appointment)_appointmentWindow.DataContext;
						if (fo == o || fo.Tag == o || fo.ParentRecurrence == o ||
							(fo.Tag is Appointment && ((Appointment)fo.Tag).ParentRecurrence == o))
						{
							_appointmentWindow.Close();
							_appointmentWindow = null;
						}
					}
				}

				o.Delete();
			}
		}

		#endregion

		/// <summary>
		/// Hides and unbinds the reminders flyout and closes the edit dialog. Both fields are
		/// nulled so the next use builds fresh instances.
		/// </summary>
		private void ClearWindows()
		{
			if (_remindersWindow != null)
			{
				_remindersWindow.Hide();
				var c = _remindersWindow.Content as ContentControl;
				if (c != null)
				{
					c.DataContext = null;
					c.ContentTemplate = null;
					c.Tag = null;
				}
				_remindersWindow.Content = null;
				_remindersWindow = null;
			}
			if (_appointmentWindow != null)
			{
				_appointmentWindow.Close();
				_appointmentWindow = null;
			}
		}

		private static void ShowMessageDialog(string content, string title, Windows.UI.Core.CoreDispatcher dispatcher = null)
		{
			// With no dispatcher given, the main view's dispatcher is used.
			var dRef = dispatcher;
			if (ReferenceEquals(dRef, null))
			{
				dRef = Windows.ApplicationModel.Core.CoreApplication.MainView.CoreWindow.Dispatcher;
			}
			// The work item hops onto the thread pool and then dispatches the dialog creation back
			// to the UI thread. The method returns without waiting for the dialog to show.
			Windows.System.Threading.WorkItemHandler action = null;
			action = (op) =>
				{
					dRef.RunAsync(
						Windows.UI.Core.CoreDispatcherPriority.Normal,
						() =>
						{
							var dialog = new Windows.UI.Popups.MessageDialog(content, title);
							dialog.ShowAsync();
						}).AsTask();
				};

			Windows.System.Threading.ThreadPool.RunAsync(action);
		}

		private async void LoadFile()
		{
			// The picker starts in the Documents library and offers only .ics and .xml files. A
			// cancelled pick returns null and loads nothing.
			var filePicker = new Windows.Storage.Pickers.FileOpenPicker();
			filePicker.SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary;
			filePicker.FileTypeFilter.Add(".ics");
			filePicker.FileTypeFilter.Add(".xml");

			var file = await filePicker.PickSingleFileAsync();
			if (file != null)
			{
				var t = file.ContentType;
				// A content type of "text/calendar" selects iCalendar parsing, and any other type
				// is read as the XML calendar format.
				var fileFormat = (t == "text/calendar") ? FileFormatEnum.ICalendar : FileFormatEnum.ICalendarXml;
				Stream s = await file.OpenStreamForReadAsync();

				// read the file in backgound thread
				await Windows.System.Threading.ThreadPool.RunAsync((o) =>
				{
					var w = new CalendarStorageProvider(file.Name, s, FileOperationMode.Read, fileFormat);
					AttachToStorage(w);
				});
			}
		}
	}
}
