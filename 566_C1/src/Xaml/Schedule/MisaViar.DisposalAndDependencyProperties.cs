/*
 * Keeps the scheduler's visible dates, display style and attached views in step.
 * InvalidateRepresentation either rebuilds `_visibleDates` from the current style and visual time
 * range, or, when the dates were changed elsewhere, infers a style, clamps the range to the
 * calendar limits and offers the result through `OnBeforeViewChange`, where handlers may cancel or
 * replace it. UpdateVisibleDatesInViews then copies the dates into the current view, gives the
 * other views the neighbouring ranges and sets the loop panel's navigation flags. The file also
 * routes appointments to every view, mirrors storage events and bolded dates, tears the control
 * down in Dispose, and maps the Theme and ViewType properties onto the four built-in styles.
 * Shared flags (`_isUpdating`, `_updatingStyle`, `_themeChanging`, `_visibleDatesChanged`) guard
 * against re-entry and suspend layout work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using C1.MisaVia;
using C1.Util.Localization;
using C1.Xaml.Calendar;
using DateList = C1.Xaml.Calendar.DateList;

// ReSharper disable once CheckNamespace
namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents the main part of the <see cref="MisaViar" /> control, 
	/// which is a scheduler component for the Universal application.
	/// </summary>
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
	{
		/// <summary>
		/// Works in one of two modes. A forced rebuild, or an empty list, regenerates the dates
		/// from the style and VisualStartTime/VisualEndTime. Otherwise, if `_visibleDatesChanged`
		/// is set, the existing list is reinterpreted. When neither holds, nothing happens.
		/// </summary>
		private void InvalidateRepresentation(bool rebuildVisibleDates)
		{
			if (rebuildVisibleDates || _visibleDates.Count == 0)
			{
				// The list is about to be regenerated, so any pending external change is dropped
				// along with its flag.
				_visibleDatesChanged = false;
				_visibleDates.Clear();

				// associate style with span (weak relation):
				if (_selStartDateInitiator == null && Style != OneDayStyle)
				{
					// The start is aligned with GetFirstWeekDate and the calendar's week start,
					// but only when no selection initiated the range and the style is not the
					// one-day style.
					VisualStartTime = DateTimeUtils.GetFirstWeekDate(VisualStartTime, CalendarHelper.WeekStart);
				}

				if (Style == WorkingWeekStyle)
				{
					var visualStartTimeDate = VisualStartTime.Date;
					var pos = visualStartTimeDate;
					// Scans exactly seven consecutive days from the start date and keeps those
					// that IsWorkingDay accepts, so the list may hold fewer than seven dates.
					// Inserting at Count appends.
					for (int i = 0; i < 7; i++, pos = pos + TimeSpan.FromDays(1))
					{
						if (CalendarHelper.Info.IsWorkingDay(pos))
							_visibleDates.Insert(_visibleDates.Count, pos);
					}
				}
				else
				{
					var endTime = VisualEndTime;
					var timeSpanVis = TimeSpan.FromDays(1);
					// Adds one date per day from the start date up to, but not including,
					// VisualEndTime. For example, a start of Mon 10:00 and an end of Thu 00:00
					// give Mon, Tue and Wed, because `.Date` drops the time.
					for (var date = VisualStartTime.Date;
						date < endTime;
						date += timeSpanVis)
					{
						_visibleDates.Insert(_visibleDates.Count, date);
					}
					// If the end is not after the start date, the loop adds nothing. One date is
					// added as a fallback because callers index `_visibleDates[0]`.
					if (_visibleDates.Count == 0)
					{
						_visibleDates.Add(VisualStartTime.Date);
					}
				}
			}
			else if (_visibleDatesChanged)
			{
				_visibleDatesChanged = false;
				// Works on a copy so the range can be reshaped freely while `_visibleDates` stays
				// untouched until the event is known not to be handled.
				var newDates = new List<DateTime>();
				newDates.AddRange(_visibleDates);
				var args = new BeforeViewChangeEventArgs();
				DateTime startDateTime = newDates[0];
				DateTime endDateTime = newDates[newDates.Count - 1];
				int count = newDates.Count;
				// dateRangeDays is the inclusive calendar span, while count is the number of
				// listed dates; they differ when the list has gaps. For example, Mon, Wed and Fri
				// give count 3 and range 5.
				int dateRangeDays = (int)(endDateTime.Subtract(startDateTime).Days + 1);

				var weekStart = CalendarHelper.WeekStart;
				var firstDate = CalendarHelper.FirstDate;
				var firstWeekDate = DateTimeUtils.GetFirstWeekDate(firstDate, weekStart);
				var lastDate = CalendarHelper.LastDate;
				var ignoreBasicStyles = false;

				if (ViewStyleSelector != null)
				{
					args.Style = ViewStyleSelector.SelectStyle(this, this);
					// With a selector, the selector alone picks the style. Whole-week alignment
					// only switches on week-based clamping, and contiguity is not checked here.
					ignoreBasicStyles = newDates[0].DayOfWeek == weekStart && dateRangeDays % 7 == 0;
				}
				else
				{
					// A contiguous range that starts on the week start and covers whole weeks
					// counts as a week view when it is exactly 7 days, and as a month view for 14,
					// 21 and so on.
					if (startDateTime.DayOfWeek == weekStart && count == dateRangeDays && dateRangeDays % 7 == 0)
					{
						if (dateRangeDays == 7)
						{
							args.Style = WeekStyle;
						}
						else
						{
							args.Style = MonthStyle;
						}
						ignoreBasicStyles = true;
					}
					else if (count >= 14)
					{
						// Any other list of 14 or more dates becomes a month view padded to whole
						// weeks. For example, 16 contiguous days whose start moves back two days
						// give a range of 18, leaving 4 spare days; the end is pushed 3 days later
						// and count becomes 21.
						args.Style = MonthStyle;
						startDateTime = DateTimeUtils.GetFirstWeekDate(startDateTime, weekStart);
						dateRangeDays = (int)(endDateTime.Subtract(startDateTime).Days + 1);
						int restDays = dateRangeDays % 7;
						if (restDays != 0)
							endDateTime = endDateTime.AddDays(7 - restDays);
						count = (endDateTime - startDateTime).Days + 1;
						ignoreBasicStyles = true;
					}
					else
						args.Style = OneDayStyle;
				}

				// apply lastdate and firstdate!
				if (endDateTime > lastDate)
				{
					// In week-based mode the end is placed on the day before the week start
					// computed from lastDate plus seven days. The start is then set count-1 days
					// earlier, so the length stays the same.
					if (ignoreBasicStyles)
					{
						var lastWeekDate = DateTimeUtils.GetFirstWeekDate(lastDate.AddDays(7), weekStart);
						endDateTime = lastWeekDate.AddDays(-1);
						startDateTime = endDateTime.AddDays(-count + 1);
					}
					else
					{
						// shiftDays is negative here. For example, an end 3 days past lastDate
						// moves both ends back by 3 days.
						int shiftDays = (int)(lastDate - endDateTime).Days;
						startDateTime = startDateTime.AddDays(shiftDays);
						endDateTime = endDateTime.AddDays(shiftDays);
					}
				}
				if (startDateTime < firstDate)
				{
					// In week-based mode the range restarts at the week start of FirstDate and
					// keeps its length, unless the new end would reach LastDate. Otherwise only
					// the start is clamped, which shortens the range.
					if (ignoreBasicStyles)
					{
						startDateTime = firstWeekDate;
						var newEnd = startDateTime.AddDays(count - 1);
						if (newEnd < lastDate)
							endDateTime = newEnd;
					}
					else
					{
						startDateTime = firstDate;
					}
				}
				// Makes sure the range spans at least two days. For example, if clamping leaves
				// start and end on the same day, the end becomes the next day.
				if (startDateTime >= endDateTime)
				{
					endDateTime = startDateTime.AddDays(1);
				}
				// The length check comes first, so `newDates[count - 1]` is only read when count
				// matches the list size.
				if (newDates.Count != count || newDates[0] != startDateTime || newDates[count - 1] != endDateTime)
				{
					var list = new List<DateTime>();
					if (ignoreBasicStyles)
					{
						// Week-based mode fills every day from start to end inclusive, with no
						// gaps.
						while (startDateTime <= endDateTime)
						{
							list.Add(startDateTime);
							startDateTime = startDateTime.AddDays(1);
						}
					}
					else
					{
						// Other modes shift each original date by the start offset, keeping the
						// gaps, and drop any date that lands past the clamped end.
						var shiftDays = (startDateTime - newDates[0]).Days;
						foreach (var date in newDates)
						{
							var newDate = date.AddDays(shiftDays);
							if (newDate <= endDateTime)
								list.Add(newDate);
						}
					}
					newDates = list;
				}
				var array = new DateTime[newDates.Count];
				newDates.CopyTo(array, 0);
				args.Dates = array;
				// Handlers see the proposed style and dates. Setting Handled leaves
				// `_visibleDates` as it was, even though the change flag is already cleared;
				// otherwise whatever Style and Dates the handler leaves behind are applied.
				OnBeforeViewChange(args);
				if (args.Handled)
					return;

				// change ranges;
				_visibleDates.Clear();
				ChangeStyle(args.Style);
				array = args.Dates;
				var n = array.Length;
				// The lines below index the first and last entries, so the handler must leave at
				// least one date.
				for (var i = 0; i < n; _visibleDates.Add(array[i++]));

				// adjust start time;
				VisualStartTime = _visibleDates[0];

				// The span runs to the end of the last day. For example, Mon through Sun gives
				// exactly 7 days.
				VisualTimeSpan = _visibleDates[_visibleDates.Count - 1].AddDays(1) - VisualStartTime;
			}
		}

		/// <summary>
		/// Copies `_visibleDates` into the current view, then fills every other view with the range
		/// before it (Previous) or after it (any other type), so the adjacent pages are ready for
		/// swiping.
		/// </summary>
		private void UpdateVisibleDatesInViews()
		{
			CopyDateList(_currView.VisibleDates, _visibleDates);
			VisualStartTime = _visibleDates[0];

			foreach (var view in _views)
				if (view != _currView)
				{
					var days = new DateList();
					// In the working-week style the neighbour scans the seven days a week earlier
					// or later and keeps the working days, just as InvalidateRepresentation does.
					if (Style == WorkingWeekStyle)
					{
						var visualStartTimeDate = VisualStartTime.Date;
						var pos = visualStartTimeDate;
						if (view.ViewType == MisaViarViewModel.ViewModelType.Previous)
							pos = pos.AddDays(-7);
						else
							pos = pos.AddDays(7);
						for (int i = 0; i < 7; i++, pos = pos + TimeSpan.FromDays(1))
						{
							if (CalendarHelper.Info.IsWorkingDay(pos))
								days.Add(pos);
						}
					}
					else if (Style == MonthStyle)
					{
						// The middle date identifies the displayed month, because a month grid
						// also shows the tail of the previous month and the head of the next. That
						// month is shifted by one, reduced to its first day, aligned to the week
						// start, and then VisualTimeSpan.TotalDays consecutive days are listed.
						var start = _visibleDates[_visibleDates.Count / 2];
						start = start.AddMonths(view.ViewType == MisaViarViewModel.ViewModelType.Previous ? -1 : 1);
						start = new DateTime(start.Year, start.Month, 1);
						start = DateTimeUtils.GetFirstWeekDate(start, CalendarHelper.WeekStart);
						for (var i = 0; i < VisualTimeSpan.TotalDays; i++)
							days.Add(start.AddDays(i));
					}
					else
					{
						// Other styles move every date by the whole span. For example, with a
						// 3-day span the next view shows each date plus 3 and the previous view
						// each date minus 3.
						var delta = view.ViewType == MisaViarViewModel.ViewModelType.Previous ? -VisualTimeSpan.TotalDays : (int)VisualTimeSpan.TotalDays;
						foreach (var item in _visibleDates)
							days.Add(item.AddDays((int)delta));
					}
					CopyDateList(view.VisibleDates, days);
				}

			if (_loopPanel != null)
			{
				// In right-to-left layout the back and next gestures are mirrored, so the limit
				// checks are swapped.
				if (FlowDirection == FlowDirection.RightToLeft)
				{
					_loopPanel.CanMoveBack = _visibleDates[_visibleDates.Count - 1] < End;
					_loopPanel.CanMoveNext = _visibleDates[0] > Start;
				}
				else
				{
					_loopPanel.CanMoveBack = _visibleDates[0] > Start;
					_loopPanel.CanMoveNext = _visibleDates[_visibleDates.Count - 1] < End;
				}
			}
		}

		/// <summary>
		/// Replaces the target's contents in one batch. It opens and closes the batch only if the
		/// target was not already updating, so an outer batch is not ended early.
		/// </summary>
		private void CopyDateList(DateList target, DateList source)
		{
			var wasInsideUpdate = target.InUpdate;
			if (!wasInsideUpdate)
			{
				target.BeginUpdate();
			}
			target.Clear();
			foreach (var date in source)
			{
				target.Add(date);
			}
			if (!wasInsideUpdate)
			{
				target.EndUpdate();
			}
		}

		/// <summary>
		/// Uses `|=` rather than `||` so every view gets the appointment. The result is true if at
		/// least one view accepted it.
		/// </summary>
		private bool AddAppointmentToIntervals(Appointment app)
		{
			bool addedToSomeInterval = false;
			foreach (var view in _views)
			{
				addedToSomeInterval |= view.AddAppointmentToIntervals(app);
			}
			return addedToSomeInterval;
		}

		private bool RemoveAppointmentFromIntervals(Appointment app)
		{
			bool removedFromSomeInterval = false;
			foreach (var view in _views)
			{
				removedFromSomeInterval |= view.RemoveAppointmentFromIntervals(app);
			}
			return removedFromSomeInterval;
		}

		private bool RefreshAppointmentInIntervals(Appointment app)
		{
			bool removedFromSomeInterval = RemoveAppointmentFromIntervals(app);
			bool addedToSomeInterval = AddAppointmentToIntervals(app);
			// The result is true if either the removal or the re-add touched an interval.
			removedFromSomeInterval = addedToSomeInterval ? true : removedFromSomeInterval;
			return removedFromSomeInterval;
		}

		/// <summary>
		/// Rebuilds the control's bolded-date list from storage inside one update batch, so the
		/// replacement is applied as a single change rather than as per-item edits.
		/// </summary>
		private void Days_BoldedDatesChanged(object sender, EventArgs e)
		{
			_boldedDates.BeginUpdate();

			_boldedDates.Clear();
			var boldedDates = _dataStorage.Days.BoldedDates.Items;
			var count = boldedDates.Count;
			for (var i = 0; i < count; i++)
			{
				_boldedDates.Add(boldedDates[i]);
			}

			_boldedDates.EndUpdate();
		}

		/// <summary>
		/// Always marks the cover panes for redraw. An arrange pass is requested only when forced
		/// and layout is not suspended; otherwise the flag waits for a later layout pass.
		/// </summary>
		internal void CoverPanesDirty(bool forceLayoutProcess)
		{
			_coverPanesNeedRedraw = true;
			if (forceLayoutProcess && !IsLayoutSuspended)
			{
				InvalidateArrange();
			}
		}

		internal bool IsLayoutSuspended
		{
			get
			{
				// Layout counts as suspended during an update batch or an interval rebuild.
				return _isUpdating || _rebuildingIntervals;
			}
		}

		/// <summary>
		/// Sets the control's flag to true when any visible date is bolded. Then, for each
		/// appointment on those dates, every visible group item the appointment belongs to is
		/// marked true and removed from the working list so it is checked only once. The backward
		/// loop keeps RemoveAt from skipping items. Items never matched are set to false.
		/// </summary>
		private void UpdateHasVisibleAppointments()
		{
			if (!IsInitialized || IsLayoutSuspended)
				return;

			var days = _dataStorage.Days;
			var boldedDays = days.BoldedDates.Items;
			var visibleDatesCount = _visibleDates.Count;
			var hasVisibleAppointments = false;
			var visibleGroupItems = new List<SchedulerGroupItem>(VisibleGroupItems);
			for (var i = 0; i < visibleDatesCount; i++)
			{
				var currentDate = _visibleDates[i];
				if (boldedDays.Contains(currentDate))
				{
					hasVisibleAppointments = true;

					var appointments = days[currentDate].Appointments;
					foreach (var app in appointments)
					{
						for (var visibleItemsIndex = visibleGroupItems.Count - 1;
							 visibleItemsIndex >= 0;
							 visibleItemsIndex--)
						{
							var visibleItem = visibleGroupItems[visibleItemsIndex];
							if (app.IsGroupMember(visibleItem.Owner, _groupBy))
							{
								visibleItem.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, true);
								visibleGroupItems.RemoveAt(visibleItemsIndex);
							}
						}
					}
				}
			}
			foreach (var invisibleItem in visibleGroupItems)
			{
				invisibleItem.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, false);
			}
			SetValue(HasVisibleAppointmentsProperty, hasVisibleAppointments);
		}

		private void AttachToStorage()
		{
			// Detaching first keeps repeated calls from subscribing the same handlers twice;
			// removing a handler that was never added has no effect.
			DetachFromStorage();
			_dataStorage.Reminders.ReminderAdd += Reminders_ReminderAdd;
			_dataStorage.Reminders.ReminderFire += Reminders_ReminderFire;
			_dataStorage.Reminders.ReminderChange += Reminders_ReminderChange;
			_dataStorage.Reminders.ReminderSnooze += Reminders_ReminderSnooze;
			_dataStorage.Reminders.ReminderRemove += Reminders_ReminderRemove;
			_appCollection.AppointmentAdded += Appointments_AppointmentAdded;
			_appCollection.AppointmentChanged += Appointments_AppointmentChanged;
			_appCollection.AppointmentRemoved += Appointments_AppointmentRemoved;
			_appCollection.AppointmentCustomAction += Appointments_AppointmentCustomAction;
			_appCollection.AppointmentRecurrenceStateChanged += Appointments_AppointmentRecurrenceStateChanged;
			_dataStorage.Days.BoldedDatesChanged += Days_BoldedDatesChanged;
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.CategoryStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.ContactStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.OwnerStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.LabelStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.ResourceStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
			_dataStorage.StatusStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
		}

		private void DetachFromStorage()
		{
			_dataStorage.Reminders.ReminderAdd -= Reminders_ReminderAdd;
			_dataStorage.Reminders.ReminderFire -= Reminders_ReminderFire;
			_dataStorage.Reminders.ReminderChange -= Reminders_ReminderChange;
			_dataStorage.Reminders.ReminderSnooze -= Reminders_ReminderSnooze;
			_dataStorage.Reminders.ReminderRemove -= Reminders_ReminderRemove;
			_dataStorage.Days.BoldedDatesChanged -= Days_BoldedDatesChanged;
			_appCollection.AppointmentAdded -= Appointments_AppointmentAdded;
			_appCollection.AppointmentChanged -= Appointments_AppointmentChanged;
			_appCollection.AppointmentRemoved -= Appointments_AppointmentRemoved;
			_appCollection.AppointmentCustomAction -= Appointments_AppointmentCustomAction;
			_appCollection.AppointmentRecurrenceStateChanged -= Appointments_AppointmentRecurrenceStateChanged;
			_dataStorage.AppointmentStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.CategoryStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.ContactStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.OwnerStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.LabelStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.ResourceStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
			_dataStorage.StatusStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
		}

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by the <see cref="MisaViar" /> class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="MisaViar" /> class and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag is set even when only unmanaged cleanup runs.
			_isDisposed = true;
			if (disposing)
			{
				if (_dataStorage != null)
				{
					LayoutUpdated -= MisaViar_LayoutUpdated;
					_groupBy = string.Empty;
					// Setting `_isUpdating` makes IsLayoutSuspended true, so teardown does not
					// trigger cover-pane arranges or group-item updates.
					_isUpdating = true;
					DisposeScrolling(true);
					CleanUpSetters();
					VisualIntervalPanel = null;
					// Storage events are detached before the storage collections are cleared
					// below, so those clears do not reach this control's handlers.
					DetachFromStorage();
					DataContext = null;

					_dataStorage.Days.BoldedDates.Clear();
					_dataStorage.Days.Clear();
					foreach (Status status in _dataStorage.StatusStorage.Statuses)
					{
						status.Brush.DisposeBrush();
					}
					foreach (Label label in _dataStorage.LabelStorage.Labels)
					{
						label.Brush.DisposeBrush();
					}

					foreach (MisaViarViewModel view in _views)
						view.Dispose();
					_views.Clear();

					((ObservableCollection<Reminder>)_activeRemindersInternal).Clear();
					_dataStorage.Dispose();
					
					schedulerResources = null;
					
					ClearWindows();
					// Opens an update batch on `_visibleDates` if none is active, before clearing
					// it; the batch is not ended here.
					if (!_visibleDates.InUpdate)
					{
						_visibleDates.BeginUpdate();
					}
					_visibleDates.Clear();
					ClearValue(SelectedVisualIntervalProperty);
					ClearValue(SelectedIntervalAppointmentProperty);
				}
			}
		}
		#endregion

		#region MisaViar properties

		#region DependencyProperties

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used to display grid lines in the control.
		/// </summary>
		[C1Category("Brushes")]
		public Brush GridLinesBrush
		{
			get { return (Brush)GetValue(GridLinesBrushProperty); }
			set { SetValue(GridLinesBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used to color current day.
		/// </summary>
		[C1Category("Brushes")]
		[C1Description("MisaViar.TodayBackground", "Gets or sets a Brush object used to color current day.")]
		public Brush TodayBackground
		{
			get { return (Brush)GetValue(TodayBackgroundProperty); }
			set { SetValue(TodayBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used to color the current time.
		/// </summary>
		[C1Description("MisaViar.CurrentTimeBrush", "Gets or sets a Brush object used to color the current time.")]
		[C1Category("Brushes")]
		public Brush CurrentTimeBrush
		{
			get { return (Brush)GetValue(CurrentTimeBrushProperty); }
			set { SetValue(CurrentTimeBrushProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object that is the face color of a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[C1Category("Brushes")]
		[C1Description("MisaViar.ControlBackground", "Gets or sets a Brush object that is the face color of a control (Time Ruler, Month View header, etc.).")]
		public Brush ControlBackground
		{
			get { return (Brush)GetValue(ControlBackgroundProperty); }
			set { SetValue(ControlBackgroundProperty, value); }
		}


		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object that is the text color in a control (Time Ruler, Month View header, etc.).
		/// </summary>
		[C1Description("MisaViar.ControlForeground", "Gets or sets a Brush object that is the text color in a control (Time Ruler, Month View header, etc.).")]
		[C1Category("Brushes")]
		public Brush ControlForeground
		{
			get { return (Brush)GetValue(ControlForegroundProperty); }
			set { SetValue(ControlForegroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used as a foreground for appointment elements.
		/// </summary>
		[C1Description("MisaViar.AppointmentForeground", "Gets or sets a Brush object used as a foreground for appointment elements.")]
		[C1Category("Brushes")]
		public Brush AppointmentForeground
		{
			get { return (Brush)GetValue(AppointmentForegroundProperty); }
			set { SetValue(AppointmentForegroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used as background for working hours and days of alternating months.
		/// </summary>
		[C1Description("MisaViar.AlternatingBackground", "Gets or sets a Brush object used as background for working hours and days of alternating months.")]
		[C1Category("Brushes")]
		public Brush AlternatingBackground
		{
			get { return (Brush)GetValue(AlternatingBackgroundProperty); }
			set { SetValue(AlternatingBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> object used to highlight currently selected day.
		/// </summary>
		[C1Category("Brushes")]
		[C1Description("MisaViar.SelectedBackground", "Gets or sets a Brush object used to highlight currently selected day.")]
		public Brush SelectedBackground
		{
			get { return (Brush)GetValue(SelectedBackgroundProperty); }
			set { SetValue(SelectedBackgroundProperty, value); }
		}

		/// <summary>
		/// Gets or sets a <see cref="ResourceDictionary"/> containing Scheduler theme resources.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MisaViar.Theme", "Gets or sets a ResourceDictionary object containing Scheduler theme resources.")]
		internal ResourceDictionary Theme
		{
			get { return (ResourceDictionary)GetValue(ThemeProperty); }
			set { SetValue(ThemeProperty, value); }
		}

		/// <summary>
		/// This static callback forwards to the instance overload below.
		/// </summary>
		private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnThemeChanged(e);
		}

		/// <summary>
		/// Handles changes of the Theme property.
		/// </summary>
		/// <param name="e">Arguments of the event.</param>
		private void OnThemeChanged(DependencyPropertyChangedEventArgs e)
		{
			// wasUpdating is true only when this method itself opened the update batch. In that
			// case EndUpdate closes it; otherwise the visual intervals are rebuilt directly at the
			// end.
			var wasUpdating = false;
			var styleType = -1;
			_themeChanging = true;
			if (!_isUpdating)
			{
				wasUpdating = true;
				BeginUpdate();
			}
			TimeSpan? visualIntervalScale = null;
			// A locally set VisualIntervalScale is saved because ClearValue below resets it, and
			// it is restored after the style is reapplied.
			if (ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
			{
				visualIntervalScale = VisualIntervalScale;
			}
			// Records by reference which built-in style is active before InvalidateStyles replaces
			// the style objects. A custom style leaves -1, and no style is reapplied.
			if (Theme != null && Style != null)
			{
				if (Style == MonthStyle)
				{
					styleType = 0;
				}
				else if (Style == WeekStyle)
				{
					styleType = 1;
				}
				else if (Style == WorkingWeekStyle)
				{
					styleType = 2;
				}
				else if (Style == OneDayStyle)
				{
					styleType = 3;
				}
			}
			if (Theme == null)
			{
				SetValue(ThemeProperty, MisaViarResources.DefaultTheme);
			}
			InvalidateStyles();
			ClearValue(VisualIntervalScaleProperty);
			switch (styleType)
			{
				case 0:
					ChangeStyle(MonthStyle);
					break;
				case 1:
					ChangeStyle(WeekStyle);
					break;
				case 2:
					ChangeStyle(WorkingWeekStyle);
					break;
				case 3:
					ChangeStyle(OneDayStyle);
					break;
			}
			if (visualIntervalScale.HasValue)
			{
				VisualIntervalScale = visualIntervalScale.Value;
			}
			_themeChanging = false;
			if (wasUpdating)
			{
				EndUpdate();
			}
			else
			{
				RebuildVisualIntervals(true);
			}
		}

		/// <summary>
		/// Reloads the four built-in styles from the theme. The edit and reminders templates are
		/// filled only when null, so user-set templates survive. The interval appointment template
		/// is cleared and reloaded whenever it came from the defaults.
		/// </summary>
		private void InvalidateStyles()
		{
			if (_defaultIntervalAppointmentTemplate)
			{
				ClearValue(IntervalAppointmentTemplateProperty);
			}
			schedulerResources.Theme = Theme;
			MonthStyle = schedulerResources.MonthStyle;
			WorkingWeekStyle = schedulerResources.WorkingWeekStyle;
			WeekStyle = schedulerResources.WeekStyle;
			OneDayStyle = schedulerResources.OneDayStyle;
			if (EditAppointmentTemplate == null)
			{
				EditAppointmentTemplate = schedulerResources.EditAppointmentTemplate;
			}
			if (ShowRemindersTemplate == null)
			{
				ShowRemindersTemplate = schedulerResources.ShowRemindersTemplate;
			}
			if (_defaultIntervalAppointmentTemplate || IntervalAppointmentTemplate == null)
			{
				IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;
			}
		}

		/// <summary>
		/// Gets or sets a view mode.
		/// </summary>
		/// <remarks>
		/// Following are the possible values:
		/// Day: Displays visual intervals arranged horizontaly in one row, one day per visual interval, time ruler, 
		///		 time slots and a possibility to add and edit appointments in the UI.
		/// Week: Displays visual intervals arranged horizontaly in one row, one day per visual interval, time ruler, 
		///		 time slots and a possibility to add and edit appointments in the UI.
		/// WorkingWeek: Displays visual intervals arranged horizontaly in one row, every visual interval represents one working day with 
		///			 customized work weeks, time ruler, time slots and a possibility to add and edit appointments in the UI. Weekends are ignored.
		/// Month: Displays visual intervals arranged as a monthly calendar in Time View mode and a possibility to add and edit appointments in the UI.
		/// Custom: Any other view style set on the control.
		/// </remarks>
		public ViewType ViewType
		{
			get { return (ViewType)GetValue(ViewTypeProperty); }
			set { SetValue(ViewTypeProperty, value); }
		}

		/// <summary>
		/// This static callback forwards to the instance overload below.
		/// </summary>
		private static void OnViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnViewTypeChanged();
		}

		private void OnViewTypeChanged()
		{
			// `_updatingStyle` is set by UpdateViewType; it stops the ViewType write made there
			// from starting another style change.
			if (!_updatingStyle)
			{
				Style style = null;
				switch (ViewType)
				{
					case ViewType.Day:
						style = OneDayStyle;
						break;
					case ViewType.Month:
						style = MonthStyle;
						break;
					case ViewType.Week:
						style = WeekStyle;
						break;
					case ViewType.WorkingWeek:
						style = WorkingWeekStyle;
						break;
					// Custom and any other values are ignored.
					default:
						return;
				}
				if (Style != style)
				{
					var args = new BeforeViewChangeEventArgs();
					args.Style = style;
					// The event proposes only the selected date; the new style is expected to
					// build its own range around it.
					args.Dates = new[] { SelectedDateTime };
					OnBeforeViewChange(args);
					if (args.Handled)
					{
						// The change was cancelled, so ViewType is set back to match the style
						// still applied.
						UpdateViewType();
						return;
					}
					ChangeStyle(args.Style);
				}
			}
		}

		private void UpdateViewType()
		{
			_updatingStyle = true;
			// A null Style is reported as Month, like MonthStyle.
			if (Style == MonthStyle || Style == null)
			{
				ViewType = ViewType.Month;
			}
			else if (Style == WeekStyle)
			{
				ViewType = ViewType.Week;
			}
			else if (Style == WorkingWeekStyle)
			{
				ViewType = ViewType.WorkingWeek;
			}
			else if (Style == OneDayStyle)
			{
				ViewType = ViewType.Day;
			}
			else
			{
				ViewType = ViewType.Custom;
			}
			_updatingStyle = false;
		}

		/// <summary>
		/// Gets or sets a <see cref="Windows.UI.Xaml.Style" /> object that defines a UI representation of the control in a Day View mode.
		/// </summary>
		[C1Description("MisaViar.OneDayStyle", "Gets or sets a Style object that defines a UI representation of the control in a Day View mode.")]
		[C1Category("View")]
		public Style OneDayStyle
		{
			get { return (Style)GetValue(OneDayStyleProperty); }
			set { SetValue(OneDayStyleProperty, value); }
		}
		#endregion
		#endregion
	}
}
