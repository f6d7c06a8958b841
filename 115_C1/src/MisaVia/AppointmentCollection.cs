using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of appointment objects.
	/// </summary>
	public class AppointmentCollection : BaseCollection<Appointment>
	{
		#region fields
		private EventHandler<AppointmentEventArgs> _appointmentRecurrenceStateChanged;
		private CancelAppointmentEventHandler _appointmentCustomAction;
		private EventHandler<AppointmentEventArgs> _appointmentAdded;
		private EventHandler<AppointmentEventArgs> _appointmentRemoved;
		private EventHandler<AppointmentEventArgs> _appointmentChanged;
		private ActionCollection _actions;
		private ContactCollection _contacts;
		private ContactCollection _owners;
		private ReminderCollection _reminders;
		private StatusCollection _statuses;
		private LabelCollection _labels;
		private CategoryCollection _categories;
		private ResourceCollection _resources;
		private CalendarInfo _info;
		private bool _doRecalc;
		private DayCollection _days;
		#endregion

		#region events
		#region AppointmentRecurrenceStateChanged
		internal event EventHandler<AppointmentEventArgs> AppointmentRecurrenceStateChanged
		{
			add { _appointmentRecurrenceStateChanged += value; }
			remove { _appointmentRecurrenceStateChanged -= value; }
		}
		/// <summary>
		/// Rebuilds the appointment's day entries from scratch: drops its old entries, re-expands
		/// occurrences over the calendar range, and re-adds it directly only when it is no longer
		/// recurring, since a recurring master never sits in the days itself.
		/// </summary>
		internal void OnAppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			_days.RemoveAppointment(apt, true);
			GetOccurrences(apt, _info.FirstDate, _info.LastTime);
			if (!apt.IsRecurring)
			{
				_days.AddAppointment(apt);
			}
			OnItemChanged(sender, new BaseCollectionEventArgs<Appointment>(apt));
			if (_appointmentRecurrenceStateChanged != null)
			{
				_appointmentRecurrenceStateChanged(sender, e);
			}
		}
		#endregion
		#region AppointmentCustomAction
		internal event CancelAppointmentEventHandler AppointmentCustomAction
		{
			add { _appointmentCustomAction += value; }
			remove { _appointmentCustomAction -= value; }
		}
		internal void OnAppointmentCustomAction(object sender, CancelAppointmentEventArgs e)
		{
			if (_appointmentCustomAction != null) _appointmentCustomAction(sender, e);
		}
		#endregion
		#region AppointmentAdded
		internal event EventHandler<AppointmentEventArgs> AppointmentAdded
		{
			add { _appointmentAdded += value; }
			remove { _appointmentAdded -= value; }
		}
		internal void OnAppointmentAdded(object sender, AppointmentEventArgs e)
		{
			if (_appointmentAdded != null) _appointmentAdded(sender, e);
		}
		#endregion
		#region AppointmentRemoved
		internal event EventHandler<AppointmentEventArgs> AppointmentRemoved
		{
			add { _appointmentRemoved += value; }
			remove { _appointmentRemoved -= value; }
		}
		/// <summary>
		/// Runs after the item has left the collection, so day data is cleaned up from the passed
		/// appointment rather than from the collection.
		/// </summary>
		internal void OnAppointmentRemoved(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			_days.RemoveAppointment(apt);
			// Removing an exception or occurrence alters its series, so the change is reported
			// against the parent recurrence.
			if (apt.RecurrenceState == RecurrenceStateEnum.Exception || apt.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				OnItemChanged(sender, new BaseCollectionEventArgs<Appointment>(apt.ParentRecurrence));
			}
			if (_appointmentRemoved != null) _appointmentRemoved(sender, e);
		}
		#endregion
		#region AppointmentChanged
		internal event EventHandler<AppointmentEventArgs> AppointmentChanged
		{
			add { _appointmentChanged += value; }
			remove { _appointmentChanged -= value; }
		}
		/// <summary>
		/// A recurring appointment has its pattern marked dirty and its occurrences regenerated; a
		/// plain one is only moved within the day data.
		/// </summary>
		internal void OnAppointmentChanged(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			if (apt.IsRecurring)
			{
				_days.RemoveAppointment(apt);
				apt.GetRecurrencePattern().SetDirty();
				GetOccurrences(apt, _info.FirstDate, _info.LastTime);
			}
			else
			{
				_days.ChangeAppointment(apt);
			}
			// Exceptions and occurrences report the change through their parent recurrence, other
			// appointments through themselves.
			if (apt.RecurrenceState == RecurrenceStateEnum.Exception || apt.RecurrenceState == RecurrenceStateEnum.Occurrence)
			{
				OnItemChanged(sender, new BaseCollectionEventArgs<Appointment>(apt.ParentRecurrence));
			}
			else
			{
				OnItemChanged(sender, new BaseCollectionEventArgs<Appointment>(apt));
			}
			if (_appointmentChanged != null) _appointmentChanged(sender, e);
		}
		#endregion
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="AppointmentCollection"/> class.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="reminders"></param>
		/// <param name="statuses"></param>
		/// <param name="labels"></param>
		/// <param name="categories"></param>
		/// <param name="resources"></param>
		/// <param name="contacts"></param>
		/// <param name="owners"></param>
		/// <param name="info"></param>
		/// <param name="actions"></param>
		internal AppointmentCollection(object owner, ReminderCollection reminders, StatusCollection statuses,
			LabelCollection labels, CategoryCollection categories, ResourceCollection resources,
			ContactCollection contacts, ContactCollection owners, CalendarInfo info, ActionCollection actions) : base(owner)
		{
			// Assumes the owner is an AppointmentStorage whose ScheduleStorage is a
			// MisaViaStorage; any other owner throws an InvalidCastException here.
			_days = ((MisaViaStorage)((AppointmentStorage)owner).ScheduleStorage).Days;
			_actions = actions;
			_reminders = reminders;
			_statuses = statuses;
			_labels = labels;
			_categories = categories;
			_resources = resources;
			_contacts = contacts;
			_owners = owners;
			_info = info;
			// Cleared only while AddRange runs, so bulk loads skip the per-item AppointmentAdded
			// notification.
			_doRecalc = true;
		}
		/// <summary>
		/// Gets the parent <see cref="AppointmentStorage"/> object.
		/// </summary>
		public AppointmentStorage ParentStorage
		{
			get { return this.OwnerInternal as AppointmentStorage; }
		}
		internal ActionCollection Actions
		{
			get { return _actions; }
		}
		internal StatusCollection Statuses
		{
			get { return _statuses; }
		}
		internal ContactCollection Contacts
		{
			get { return _contacts; }
		}
		internal ContactCollection Owners
		{
			get { return _owners; }
		}
		internal ReminderCollection Reminders
		{
			get { return _reminders; }
		}
		internal LabelCollection Labels
		{
			get { return _labels; }
		}
		internal CategoryCollection Categories
		{
			get { return _categories; }
		}
		internal ResourceCollection Resources
		{
			get { return _resources; }
		}
		internal CalendarInfo CalendarInfo
		{
			get { return _info; }
		}
		internal DayCollection Days
		{
			get { return _days; }
		}
		/// <summary>
		/// Creates a new <see cref="Appointment"/> object and adds it to the collection.
		/// </summary>
		/// <returns></returns>
		public Appointment Add()
		{
			Appointment apt = new Appointment();
			this.Add(apt);
			return apt;
		}
		/// <summary>
		/// Creates a new <see cref="Appointment"/> object and adds it to the collection.
		/// </summary>
		/// <param name="start">Appointment start time.</param>
		/// <param name="end">Appointment end time.</param>
		/// <returns></returns>
		public Appointment Add(DateTime start, DateTime end)
		{
			Appointment apt = new Appointment(start, end);
			this.Add(apt);
			return apt;
		}
		/// <summary>
		/// Creates a new <see cref="Appointment"/> object and adds it to the collection.
		/// </summary>
		/// <param name="start">Appointment start time.</param>
		/// <param name="duration">Appointment duration.</param>
		/// <returns></returns>
		public Appointment Add(DateTime start, TimeSpan duration)
		{
			Appointment apt = new Appointment(start, duration);
			this.Add(apt);
			return apt;
		}
		/// <summary>
		/// Creates a new <see cref="Appointment"/> object and adds it to the collection.
		/// </summary>
		/// <param name="start">Appointment start time.</param>
		/// <param name="end">Appointment end time.</param>
		/// <param name="subject">Appointment subject.</param>
		/// <returns></returns>
		public Appointment Add(DateTime start, DateTime end, string subject)
		{
			Appointment apt = new Appointment(start, end, subject);
			this.Add(apt);
			return apt;
		}
		/// <summary>
		/// Creates a new <see cref="Appointment"/> object and adds it to the collection.
		/// </summary>
		/// <param name="start">Appointment start time.</param>
		/// <param name="duration">Appointment duration.</param>
		/// <param name="subject">Appointment subject.</param>
		/// <returns></returns>
		public Appointment Add(DateTime start, TimeSpan duration, string subject)
		{
			Appointment apt = new Appointment(start, duration, subject);
			this.Add(apt);
			return apt;
		}
		#region occurrences
		internal static Appointment GetOccurrence(Appointment pattern, DateTime startDate, CalendarInfo info)
		{
			if (!pattern.IsRecurring) return null;
			return pattern.GetRecurrencePattern().GetOccurrence(startDate, info);
		}
		/// <summary>
		/// Returns the list of <see cref="Appointment"/> occurrences between <paramref name="start"/> and <paramref name="end"/> dates.
		/// </summary>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		/// <returns>A list of <see cref="Appointment"/> occurrences.</returns>
		public AppointmentList GetOccurrences(DateTime start, DateTime end)
		{
			AppointmentList list = new AppointmentList(this);
			for (int i = 0; i < Count; i++)
			{
				GetOccurrences(ref list, Items[i], start, end);
			}
			return list;
		}
		
		/// <summary>
		/// Returns the list of <see cref="Appointment"/> occurrences between <paramref name="start"/> and <paramref name="end"/> dates.
		/// Includes only <see cref="Appointment"/> that pass <paramref name="groupOwner"/> and <paramref name="groupBy"/> check.
		/// </summary>
		/// <param name="groupOwner">The owner object to check against.</param>
		/// <param name="groupBy">The property name to use.</param>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		/// <param name="includePrivateAppointments">Whether to include private appointments or not</param>
		/// <returns>A list of <see cref="Appointment"/> occurrences.</returns>
		public AppointmentList GetOccurrences(BaseObject groupOwner, string groupBy, DateTime start, DateTime end, bool includePrivateAppointments)
		{
			AppointmentList list = new AppointmentList(this);
			for (int i = 0; i < Count; i++)
			{
				GetOccurrences(ref list, Items[i], start, end);
			}
			if (!includePrivateAppointments)
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Private)
						list.RemoveAt(i);
				}
			}
			// A null, empty or whitespace groupBy turns group filtering off altogether.
			groupBy = groupBy == null ? null : groupBy.Trim();
			if (!string.IsNullOrEmpty(groupBy))
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (!list[i].IsGroupMember(groupOwner, groupBy))
						list.RemoveAt(i);
				}
			}
			return list;
		}
		/// <summary>
		/// Returns the list of occurrences of the specified <see cref="Appointment"/> between <paramref name="start"/> and <paramref name="end"/> dates.
		/// </summary>
		/// <param name="appointment">The appointment.</param>
		/// <param name="start">The start date.</param>
		/// <param name="end">The end date.</param>
		/// <returns>A list of <see cref="Appointment"/> occurrences.</returns>
		public AppointmentList GetOccurrences(Appointment appointment, DateTime start, DateTime end)
		{
			AppointmentList list = new AppointmentList(this);
			GetOccurrences(ref list, appointment, start, end);
			return list;
		}
		/// <summary>
		/// Adds to the list every occurrence of a recurring appointment, or the appointment itself,
		/// that overlaps [rangeStart, rangeEnd).
		/// </summary>
		void GetOccurrences(ref AppointmentList list, Appointment app, DateTime rangeStart, DateTime rangeEnd)
		{
			if (app.IsRecurring)
			{
				RecurrencePattern pat = app.GetRecurrencePattern();
				DateTime start = pat.PatternStartDate;
				// Scanning starts a week before the range, pulled back further by the duration, so
				// long occurrences that began earlier and still overlap are found. Example:
				// rangeStart of Mar 10 with a 2-day duration starts the scan at Mar 2.
				if (start < rangeStart)
				{
					start = rangeStart.Subtract(app.Duration).AddDays(-6).Date;
				}
				// Exceptions may have been moved before the pattern start, so the scan reaches
				// back to the earliest one.
				foreach (Appointment exc in pat.Exceptions)
				{
					if (exc.Start < start)
					{
						start = exc.Start.Date;
					}
				}
				if (!pat.NoEndDate)
				{
					// The scan is cut at the day after the pattern end, or after the latest
					// exception if that lies later.
					if (rangeEnd > pat.PatternEndDate.Date.AddDays(1))
					{
						rangeEnd = pat.PatternEndDate;
						foreach (Appointment exc in pat.Exceptions)
						{
							if (exc.Start > rangeEnd)
							{
								rangeEnd = exc.Start;
							}
						}
						rangeEnd = rangeEnd.Date.AddDays(1);
					}
				}
				// Keeps an empty range from skipping the loop when the start equals the end.
				rangeEnd = start == rangeEnd ? start.AddMinutes(1) : rangeEnd;
				for (; start < rangeEnd; start = start.AddDays(1))
				{
					Appointment sample = GetOccurrence(app, start, _info);
					if (sample == null)
						continue;
					// A zero-length occurrence that starts exactly at rangeStart is kept even
					// though it ends at the range start.
					if (sample.Start >= rangeEnd || sample.End <= rangeStart)
					{
						if (sample.Duration.Ticks != 0 || sample.Start != rangeStart)
						{
							continue;
						}
					}
					list.InsertAppointment(sample);
				}
			}
			else
			{
				// Non-recurring appointments earlier than the calendar's first date are never
				// listed.
				if (rangeStart < _info.FirstDate) rangeStart = _info.FirstDate;
				if ((app.Start < rangeEnd && app.End > rangeStart) || (app.Duration.Ticks == 0 && app.Start == rangeStart))
				{
					list.InsertAppointment(app);
					// Only non-recurring appointments record their reminders and actions here.
					if (app.Reminder != null)
						_reminders.Add(app.Reminder);
					if (app.Action != null)
						_actions.Add(app.Action);
				}
			}
		}
		/// <summary>
		/// Recalculate all occurrences. Fills days information.
		/// </summary>
		internal void RefreshData(bool full)
		{
			// EndUpdate in the finally block keeps Begin/EndUpdate paired even when the refresh
			// throws.
			try
			{
				_days.BeginUpdate();
				if (full)
				{
					_actions.Clear();
					_reminders.Clear();
					_days.Clear();
					_days.FillDayCollection();
				}
				else
				{
					_days.ClearAppointments();
				}
				DateTime start = _info.FirstDate;
				DateTime end = _info.LastTime;
				for (int i = 0; i < Count; ++i)
				{
					Appointment app = Items[i];
					if (app.IsRecurring)
					{
						app.GetRecurrencePattern().SetDirty();
					}
					else
					{
						_days.AddAppointment(app);
					}
					GetOccurrences(app, start, end);
				}
			}
			finally
			{
				_days.EndUpdate();
			}
		}
		/// <summary>
		/// Refreshes only appointments touching [start, end); a recurring one is also refreshed
		/// when one of its exceptions falls in that range.
		/// </summary>
		internal void RefreshData(DateTime start, DateTime end)
		{
			try
			{
				_days.BeginUpdate();
				_days.FillDayCollection(start, end);
				for (int i = 0; i < Count; ++i)
				{
					Appointment app = Items[i];
					if (app.IsRecurring)
					{
						RecurrencePattern pattern = app.GetRecurrencePattern();
						bool isInRange = pattern.PatternStartDate < end;
						// An end date limits a pattern only when it has no occurrence count.
						if (!pattern.NoEndDate && pattern.Occurrences == 0)
						{
							if (pattern.PatternEndDate < start)
								isInRange = false;
						}
						if (!isInRange)
						{
							foreach (Appointment exc in pattern.Exceptions)
							{
								if (exc.Start < end && exc.End >= start)
								{
									isInRange = true;
									break;
								}
							}
						}
						if (isInRange)
						{
							_days.RemoveAppointment(app, true);
							app.GetRecurrencePattern().SetDirty();
							// Recurring appointments are re-expanded over the whole calendar
							// range, not only the requested one.
							GetOccurrences(app, _info.FirstDate, _info.LastTime);
						}
					}
					else
					{
						if (app.Start < end && app.End >= start)
						{
							_days.AddAppointment(app);
							GetOccurrences(app, start, end);
						}
					}
				}
			}
			finally
			{
				_days.EndUpdate();
			}
		}
		/// <summary>
		/// Returns list of appointments which conflicts with specified.
		/// </summary>
		/// <param name="appointment">The appointment to search conflicts with.</param>
		/// <returns>List of appointments which conflicts with specified.</returns>
		public AppointmentList GetConflicts(Appointment appointment)
		{
			AppointmentList baseList = GetOccurrences(appointment.Start.Date, appointment.End.Date.AddDays(1));
			AppointmentList result = new AppointmentList(this);
			for (int i = 0; i < baseList.Count; i++)
			{
				Appointment cur = baseList[i];
				if (cur.Equals(appointment)) continue;
				if (IsConflicting(cur, appointment))
					result.Add(cur);
			}
			return result;
		}
		private static bool IsConflicting(Appointment left, Appointment right)
		{
			// Intervals are half-open, so appointments that only touch at their ends do not
			// conflict.
			if (left.Start >= right.End || right.Start >= left.End) return false;
			return true;
		}
		#endregion
		#region public methods overrides
		/// <summary>
		/// Removes all items from collection.
		/// </summary>
		protected override void ClearItems()
		{
			// we should notify storage before actually deleting the items,
			// because after they are removed we could not identify them
			_days.ClearAppointments();
			// removing an item shifts the remaining ones,
			// so we check that collection is not empty and remove item at index=0
			while (Items.Count > 0)
			{
				RemoveItem(0);
			}
		}
		/// <summary>
		/// Removes the item from collection by its index.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		protected override void RemoveItem(int index)
		{
			Appointment apt = Items[index];
			base.RemoveItem(index);
			// The flag is cleared before the notification so handlers see the item as already
			// gone.
			apt.isAttached = false;
			// call OnAppointmentRemoved() after removed
			this.OnAppointmentRemoved(this, new AppointmentEventArgs(apt));
		}
		/// <summary>
		/// Inserts appointment to the collection at a given position.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void InsertItem(int index, Appointment item)
		{
			item.ParentCollection = this;
			item.isAttached = true;

			// Day data and occurrences are prepared before the base insert, so listeners notified
			// by the base insert see them current.
			GetOccurrences(item, _info.FirstDate, _info.LastTime);
			if (!item.IsRecurring)
			{
				_days.AddAppointment(item);
			}

			base.InsertItem(index, item);

			// call OnAppointmentAdded() after added
			if (_doRecalc)
			{
				this.OnAppointmentAdded(this, new AppointmentEventArgs(item));
			}
		}
		/// <summary>
		/// Replaces the item in collectio at a given position.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void SetItem(int index, Appointment item)
		{
			base.SetItem(index, item);
		}
		/// <summary>
		/// Adds an array of items to collection.
		/// </summary>
		/// <param name="items"></param>
		public override void AddRange(Appointment[] items)
		{
			// Reminders are cleared because the base AddRange clears the collection and re-adds
			// every item.
			_doRecalc = false;
			_reminders.Clear();
			base.AddRange(items);
			_doRecalc = true;
		}
		#endregion
	}
}
