using System;

namespace C1.MisaVia
{

	/// <summary>
	/// The collection of <see cref="Appointment"/>s.
	/// </summary>
	public class AppointmentCollection : BaseCollection<Appointment>
	{
		#region ** fields

		private EventHandler<AppointmentEventArgs> _recurrenceStateChanged;
		private CancelAppointmentEventHandler _appointmentAction;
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
		private CalendarInfo _calendarInfo;

		private bool _raiseAppointmentAddedEvent;
		private DayCollection _cachedAppointments;
		#endregion

		#region ** events

		#region AppointmentRecurrenceStateChange
		// called when the appointment changes recurrence state
		internal event EventHandler<AppointmentEventArgs>
			AppointmentRecurrenceStateChanged
		{
			// Lock-free subscribe: the combined delegate is swapped in only if the field still
			// holds the value it was read from, and otherwise the loop retries. The same pattern
			// is used for every event below.
			add
			{
				EventHandler<AppointmentEventArgs> h = _recurrenceStateChanged;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _recurrenceStateChanged, b, a);
				} while ((object)h != (object)a);
			}
			remove
			{
				EventHandler<AppointmentEventArgs> h = _recurrenceStateChanged;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Remove(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _recurrenceStateChanged, b, a);
				} while ((object)h != (object)a);
			}
		}

		internal void OnRecurrenceStateChanged(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			// remove from dictionary
			_cachedAppointments.RemoveAppointmentSeries(apt, true);
			// get new occurrences
			GetOccurrences(apt, _calendarInfo.FirstDate, _calendarInfo.LastTime);
			// GetOccurrences only fills the cache for recurring items, so an appointment that has
			// stopped recurring has to be added back here explicitly.
			if (!apt.IsRecurring) 
			// if recurrence has just been removed 
			// add the appointment to the cache
			{
				_cachedAppointments.AddAppointment(apt);
			}
			// dispatch this event to the parent storage
			OnItemChanged(sender, new ItemEventArgs<Appointment>(apt));
			// and the event to the storage
			if (_recurrenceStateChanged != null)
				_recurrenceStateChanged(sender, e);
		}
		#endregion // end of AppointmentRecurrenceStateChange

		#region AppointmentCustomAction
		internal event CancelAppointmentEventHandler AppointmentCustomAction
		{
			add
			{
				CancelAppointmentEventHandler h = _appointmentAction;
				CancelAppointmentEventHandler a;
				do
				{
					a = h;
					CancelAppointmentEventHandler b = (CancelAppointmentEventHandler)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentAction, b, a);
				} while ((object)h != (object)a);
			}
			remove
			{
				CancelAppointmentEventHandler h = _appointmentAction;
				CancelAppointmentEventHandler a;
				do
				{
					a = h;
					CancelAppointmentEventHandler b = (CancelAppointmentEventHandler)Delegate.Remove(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentAction, b, a);
				} while ((object)h != (object)a);
			}
		}

		internal void RaiseCustomAction(object sender, CancelAppointmentEventArgs e)
		{
			if (_appointmentAction != null)
				_appointmentAction(sender, e);
		}
		#endregion

		#region AppointmentAdded
		internal event EventHandler<AppointmentEventArgs>
			AppointmentAdded
		{
			add
			{
				EventHandler<AppointmentEventArgs> h = _appointmentAdded;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentAdded, b, a);
				} while ((object)h != (object)a);
			}
			remove
			{
				EventHandler<AppointmentEventArgs> h = _appointmentAdded;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Remove(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentAdded, b, a);
				} while ((object)h != (object)a);
			}
		}

		internal void RaiseAppointmentAdded(object sender, AppointmentEventArgs e)
		{
			if (_appointmentAdded != null)
				_appointmentAdded(sender, e);
		}
		#endregion // end of AppointmentAdded

		#region AppointmentRemoved
		internal event EventHandler<AppointmentEventArgs>
			AppointmentRemoved
		{
			add
			{
				EventHandler<AppointmentEventArgs> h = _appointmentRemoved;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentRemoved, b, a);
				} while ((object)h != (object)a);
			}
			remove
			{
				EventHandler<AppointmentEventArgs> h = _appointmentRemoved;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Remove(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentRemoved, b, a);
				} while ((object)h != (object)a);
			}
		}

		internal void HandleAppointmentRemoved(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			_cachedAppointments.RemoveAppointment(apt);
			// Occurrences and exceptions are not stored as items of this collection, so the change
			// is reported on the parent series instead.
			if (apt.RecurrenceState == RecurrenceStateEnum.Exception || apt.RecurrenceState == RecurrenceStateEnum.Occurrence)
			// if appointment is part of the series notify the storage about changing of the entire collection of this series
			{
				OnItemChanged(sender, new ItemEventArgs<Appointment>(apt.ParentRecurrence));
			}
			if (_appointmentRemoved != null)
				_appointmentRemoved(sender, e);
		}
		#endregion // end of AppointmentRemoved

		#region AppointmentChanged
		internal event EventHandler<AppointmentEventArgs>
			AppointmentChanged
		{
			add
			{
				EventHandler<AppointmentEventArgs> h = _appointmentChanged;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Combine(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentChanged, b, a);
				} while ((object)h != (object)a);
			}
			remove
			{
				EventHandler<AppointmentEventArgs> h = _appointmentChanged;
				EventHandler<AppointmentEventArgs> a;
				do
				{
					a = h;
					EventHandler<AppointmentEventArgs> b = (EventHandler<AppointmentEventArgs>)Delegate.Remove(a, value);
					h = System.Threading.Interlocked.CompareExchange(ref _appointmentChanged, b, a);
				} while ((object)h != (object)a);
			}
		}

		internal void HandleAppointmentChanged(object sender, AppointmentEventArgs e)
		{
			Appointment apt = e.Appointment;
			// A recurring appointment cannot be updated in place. Its cached occurrences are
			// removed, the pattern cache is reset, and the occurrences are regenerated over the
			// calendar's whole range.
			if (apt.IsRecurring)
			{
				_cachedAppointments.RemoveAppointment(apt);
				apt.GetRecurrencePattern().ClearCache();
				GetOccurrences(apt, _calendarInfo.FirstDate, _calendarInfo.LastTime);
			}
			else
			{
				_cachedAppointments.UpdateAppointment(apt);
			}
			if (apt.RecurrenceState == RecurrenceStateEnum.Exception || apt.RecurrenceState == RecurrenceStateEnum.Occurrence)
			// if appointment is part of the series notify the storage about changing of the entire collection of this series
			{
				OnItemChanged(sender, new ItemEventArgs<Appointment>(apt.ParentRecurrence));
			}
			else
			{
				OnItemChanged(sender, new ItemEventArgs<Appointment>(apt));
			}
			if (_appointmentChanged != null)
				_appointmentChanged(sender, e);
		}
		#endregion // end of AppointmentChanged
		#endregion

		#region ** initialization

		internal AppointmentCollection(object owner, ReminderCollection reminders, StatusCollection statuses, LabelCollection labels, CategoryCollection categories, ResourceCollection resources, ContactCollection contacts, ContactCollection owners, CalendarInfo calendarInfo, ActionCollection actions)
			: base(owner)
		{
			// The day cache is shared with the owning schedule storage. The owner must be an
			// AppointmentStorage whose ScheduleStorage is a MisaViaStorage, or the casts throw.
			_cachedAppointments = ((MisaViaStorage)((AppointmentStorage)owner).ScheduleStorage).Days;
			_actions = actions;
			_reminders = reminders;
			_statuses = statuses;
			_labels = labels;
			_categories = categories;
			_resources = resources;
			_contacts = contacts;
			_owners = owners;
			_calendarInfo = calendarInfo;
			// Added notifications are on by default, and AddRange turns them off only while it
			// runs.
			_raiseAppointmentAddedEvent = true;
		}
		#endregion

		/// <summary>
		/// Gets parent <see cref="AppointmentStorage"/>.
		/// </summary>
		public AppointmentStorage ParentStorage
		{
			get
			{
				return OwnerInternal as AppointmentStorage;
			}
		}

		#region ** accessors

		internal ActionCollection Actions
		{
			get
			{
				return _actions;
			}
		}

		internal StatusCollection Statuses
		{
			get
			{
				return _statuses;
			}
		}

		internal ContactCollection Contacts
		{
			get
			{
				return _contacts;
			}
		}

		internal ContactCollection Owners
		{
			get
			{
				return _owners;
			}
		}

		internal ReminderCollection Reminders
		{
			get
			{
				return _reminders;
			}
		}

		internal LabelCollection Labels
		{
			get
			{
				return this._labels;
			}
		}

		internal CategoryCollection Categories
		{
			get
			{
				return this._categories;
			}
		}

		internal ResourceCollection Resources
		{
			get
			{
				return this._resources;
			}
		}

		internal CalendarInfo CalendarInfo
		{
			get
			{
				return _calendarInfo;
			}
		}

		internal DayCollection Days
		{
			get
			{
				return _cachedAppointments;
			}
		}
		#endregion

		#region ** public methods

		/// <summary>
		/// Adds <see cref="Appointment"/> to the collection.
		/// </summary>
		/// <returns>The added <see cref="Appointment"/> object.</returns>
		public Appointment Add()
		{
			Appointment appointment = new Appointment();
			Add(appointment);
			return appointment;
		}

		/// <summary>
		/// Adds <see cref="Appointment"/> to the collection.
		/// </summary>
		/// <param name="start">Start time for appointment.</param>
		/// <param name="end">End time for appointment.</param>
		/// <returns>The added <see cref="Appointment"/> object.</returns>
		public Appointment Add(DateTime start, DateTime end)
		{
			Appointment appointment = new
				Appointment(start, end);
			Add(appointment);
			return appointment;
		}

		/// <summary>
		/// Adds <see cref="Appointment"/> to the collection.
		/// </summary>
		/// <param name="start">Start time for appointment.</param>
		/// <param name="duration">Duration of the appointment.</param>
		/// <returns>The added <see cref="Appointment"/> object.</returns>
		public Appointment Add(DateTime start, TimeSpan duration)
		{
			Appointment appointment = new
				Appointment(start, duration);
			Add(appointment);
			return appointment;
		}

		/// <summary>
		/// Adds <see cref="Appointment"/> to the collection.
		/// </summary>
		/// <param name="start">Start time for appointment.</param>
		/// <param name="end">End time for appointment.</param>
		/// <param name="subject">Subject of the appointment.</param>
		/// <returns>The added <see cref="Appointment"/> object.</returns>
		public Appointment Add(DateTime start, DateTime end, string subject)
		{
			Appointment appointment = new
				Appointment(start, end, subject);
			Add(appointment);
			return appointment;
		}

		/// <summary>
		/// Adds <see cref="Appointment"/> to the collection.
		/// </summary>
		/// <param name="start">Start time for appointment.</param>
		/// <param name="duration">Duration of the appointment.</param>
		/// <param name="subject">Subject of the appointment.</param>
		/// <returns>The added <see cref="Appointment"/> object.</returns>
		public Appointment Add(DateTime start, TimeSpan duration, string subject)
		{
			Appointment appointment = new
				Appointment(start, duration, subject);
			Add(appointment);
			return appointment;
		}
		#endregion

		#region ** internal methods

		// return occurrence of appointment starting on specified date
		internal static Appointment GetOccurrenceOn(Appointment appointment, DateTime start, CalendarInfo calendarInfo)
		{
			if (!appointment.IsRecurring)
				return null;
			return appointment.GetRecurrencePattern().GetOccurrence(start, calendarInfo);
		}
		#endregion

		#region ** GetOccurrences methods

		/// <summary>
		/// Gets list of <see cref="Appointment"/>s in given range.
		/// </summary>
		/// <param name="start">The start time for appointments.</param>
		/// <param name="end">The end time for appointments.</param>
		/// <returns>
		/// List of appointments that start before <see cref="DateTime"/> passed in <paramref name="end"/> parameter and stops after <see cref="DateTime"/> passed in <paramref name="start"/> parameter.
		/// </returns>
		public AppointmentList GetOccurrences(DateTime start, DateTime end)
		{
			AppointmentList retval = new AppointmentList(this);
			for (int i = 0; i < this.Count; ++i)
			{
				GetOccurrences(ref retval, this.Items[i], start, end);
			}
			return retval;
		}

		/// <summary>
		/// Gets list of <see cref="Appointment"/>s in given range.
		/// </summary>
		/// <param name="groupOwner">Owner of specific groups.</param>
		/// <param name="groupBy">Group name.</param>
		/// <param name="start">The start time for appointments.</param>
		/// <param name="end">The end time for appointments.</param>
		/// <param name="includePrivateAppointments">Indicates inclusion of private appointments in resulting list.</param>
		/// <returns>
		/// List of appointments that start before <see cref="DateTime"/> passed in <paramref name="end"/> parameter and stops after <see cref="DateTime"/> passed in <paramref name="start"/> parameter.
		/// </returns>
		public AppointmentList GetOccurrences(BaseObject groupOwner, string groupBy, DateTime start, DateTime end, bool includePrivateAppointments)
		{
			AppointmentList retval = new AppointmentList(this);
			for (int i = 0; i < this.Count; ++i)
			{
				GetOccurrences(ref retval, this.Items[i], start, end);
			}

			if (!includePrivateAppointments)
			{
				// Iterating backwards keeps indices valid while items are removed.
				for (int i = retval.Count - 1; i >= 0; i--)
				{
					if (retval[i].Private)
						retval.RemoveAt(i);
				}
			}

			// A group name made only of whitespace counts as no grouping.
			if (groupBy != null)
				groupBy = groupBy.Trim();

			if (!string.IsNullOrEmpty(groupBy))
			{
				for (int i = retval.Count - 1; i >= 0; i--)
				{
					if (!retval[i].IsGroupMember(groupOwner, groupBy))
						retval.RemoveAt(i);
				}
			}
			return retval;
		}

		/// <summary>
		/// Gets occurrences of <see cref="Appointment"/> in given range.
		/// </summary>
		/// <param name="appointment">An <see cref="Appointment"/> object.</param>
		/// <param name="start">The start time for appointments.</param>
		/// <param name="end">The end time for appointments.</param>
		/// <returns>
		/// List of appointments that start before <see cref="DateTime"/> passed in <paramref name="end"/> parameter and stops after <see cref="DateTime"/> passed in <paramref name="start"/> parameter.
		/// </returns>
		public AppointmentList GetOccurrences(Appointment appointment, DateTime start, DateTime end)
		{
			AppointmentList retval = new AppointmentList(this);
			GetOccurrences(ref retval, appointment, start, end);
			return retval;
		}

		// add all appointments into the list
		private void GetOccurrences(ref AppointmentList list, Appointment appointment, DateTime start, DateTime end)
		{
			if (appointment.IsRecurring)
			{
				RecurrencePattern rp = appointment.GetRecurrencePattern();
				DateTime iter = rp.PatternStartDate;
				if (iter < start)
				{
					// When the pattern began before the range, iteration starts from the range
					// start pulled back by the duration and six more days, as a date. This lets an
					// occurrence that started earlier but still overlaps start be generated.
					// Example: start Mar 10 09:00 with a 2-day duration gives Mar 2 00:00.
					iter = start.Subtract(appointment.Duration).AddDays(-6).Date;
				}
				// include all exceptions
				foreach (Appointment exception in rp.Exceptions)
				{
					// Exceptions may have been moved earlier than the pattern start or the
					// computed window, so iteration is pulled back to the earliest exception's
					// date to keep it in the list.
					if (exception.Start < iter)
					{
						iter = exception.Start;
						iter = iter.Date;
					}
				}
				// Only a pattern with an end date trims the range, and only when the requested end
				// lies past the day after the pattern end. Exceptions moved beyond the pattern end
				// extend it again, and the result is rounded up to the next midnight.
				if (!rp.NoEndDate && end > rp.PatternEndDate.Date.AddDays(1))
				{
					end = rp.PatternEndDate;
					foreach (Appointment exception in rp.Exceptions)
					{
						if (exception.Start > end)
							end = exception.Start;
					}
					end = end.Date.AddDays(1);
				}
				// If start and end collapse to the same instant the loop would run zero times, so
				// the end is pushed one minute out to still test that single day.
				end = (iter == end) ? iter.AddMinutes(1) : end;
				for (; iter < end; iter = iter.AddDays(1))
				{
					Appointment occurrence = GetOccurrenceOn(appointment, iter, this.CalendarInfo);
					if (occurrence != null)
					{
						// The overlap test is strict on both sides, so an occurrence ending
						// exactly at start is excluded. A zero-length occurrence is kept only when
						// it starts exactly at start.
						if (((occurrence.Start < end) && (occurrence.End > start)) || ((occurrence.Duration.Ticks == 0) && (occurrence.Start == start)))
							list.Add(occurrence);
					}
				}
			}
			else
			{
				// Non-recurring appointments are never matched before the calendar's first date,
				// even if a caller asks for an earlier start.
				if (start < CalendarInfo.FirstDate)
					start = CalendarInfo.FirstDate;
				if ((((appointment.Start < end) && (appointment.End > start)) || ((appointment.Duration.Ticks == 0) && (appointment.Start == start))))
				{
					list.Add(appointment);
					// Matching a simple appointment also registers its reminder and action, so
					// every query adds to the shared reminder and action collections as a side
					// effect.
					if (appointment.Reminder != null)
					{
						_reminders.Add(appointment.Reminder);
					}
					if (appointment.Action != null)
					{
						_actions.Add(appointment.Action);
					}
				}
			}
		}
		#endregion

		#region ** internal methods

		internal void RebuildDays(bool completeRebind)
		{
			try
			{
				// Notifications are suspended while the cache is rebuilt, and the finally block
				// always resumes them, even if rebuilding throws.
				_cachedAppointments.SuspendNotifications();
				// A complete rebind also clears reminders and actions and recreates the calendar
				// days. Otherwise only the appointments are cleared, and the existing days are
				// kept.
				if (completeRebind)
				{
					_actions.Clear();
					_reminders.Clear();
					_cachedAppointments.Clear();
					_cachedAppointments.EnsureCalendarDays();
				}
				else
				{
					_cachedAppointments.ClearAppointments();
				}

				DateTime start = _calendarInfo.FirstDate;
				DateTime end = _calendarInfo.LastTime;
				for (int i = 0; i < Count; i++)
				{
					Appointment apt = this.Items[i];
					// For a recurring appointment the pattern cache is reset so that the following
					// GetOccurrences call recomputes it. A simple appointment is cached directly.
					if (apt.IsRecurring)
					{
						apt.GetRecurrencePattern().ClearCache();
					}
					else
					{
						_cachedAppointments.AddAppointment(apt);
					}
					GetOccurrences(apt, start, end);
				}
			}
			finally
			{
				_cachedAppointments.ResumeNotifications();
			}
		}

		internal void RebuildDaysInRange(DateTime start, DateTime end)
		{
			try
			{
				_cachedAppointments.SuspendNotifications();
				_cachedAppointments.EnsureDaysInRange(start, end);

				for (int i = 0; i < this.Count; i++)
				{
					Appointment apt = this.Items[i];
					// recurring appointment
					if (apt.IsRecurring)
					{
						RecurrencePattern rp = apt.GetRecurrencePattern();
						// A series is rebuilt when its pattern starts before end, or when
						// one of its exceptions overlaps the range.
						bool inRange = rp.PatternStartDate < end;
						// a recurrence that stops before the specified date is out of range
						if (!rp.NoEndDate && rp.Occurrences == 0 && rp.PatternEndDate < start)
						{
							inRange = false;
						}
						// otherwise look for an exception that is in range
						if (!inRange)
						{
							foreach (Appointment instance in rp.Exceptions)
							{
								if (instance.Start < end && instance.End >= start)
								{
									inRange = true;
									break;
								}
							}
						}
						if (inRange)
						{
							_cachedAppointments.RemoveAppointmentSeries(apt, true);
							apt.GetRecurrencePattern().ClearCache();
							// A series in range is regenerated over the whole calendar range, not
							// only [start, end), because it was removed from the cache entirely
							// just before.
							this.GetOccurrences(apt, _calendarInfo.FirstDate, _calendarInfo.LastTime);
						} 
					}
					else 
					// simple appointment
					{
						// The end test here is inclusive, unlike the strict test in
						// GetOccurrences, so an appointment ending exactly at start is cached here
						// even though it is not listed there.
						if ((apt.Start < end) && (apt.End >= start))
						{
							_cachedAppointments.AddAppointment(apt);
							GetOccurrences(apt, start, end);
						}
					}
				}
			}
			finally
			{
				_cachedAppointments.ResumeNotifications();
			}
		}
		#endregion

		#region ** detecting conflicts methods

		/// <summary>
		/// Gets list of conflicting <see cref="Appointment"/>s for given <see cref="Appointment"/>.
		/// </summary>
		/// <param name="appointment">The <see cref="Appointment"/> to check against other <see cref="Appointment"/>s in collection to get intersections.</param>
		/// <returns>Returns collection of the conflicting <see cref="Appointment"/>s.</returns>
		public AppointmentList GetConflicts(Appointment appointment)
		{
			// Candidates are drawn from whole days, from the appointment's start date to midnight
			// after its end date. The exact overlap check then narrows them.
			AppointmentList appointments = GetOccurrences(appointment.Start.Date, appointment.End.Date.AddDays(1));
			AppointmentList conflicts = new AppointmentList(this);
			for (int i = 0; i < appointments.Count; i++)
			{
				Appointment current = appointments[i];
				// The appointment itself is skipped. Touching endpoints do not count as a
				// conflict.
				if (!current.Equals(appointment) && Intersect(current, appointment))
					conflicts.Add(current);
			}
			return conflicts;
		}

		// return true if two appointments intersect 
		private static bool Intersect(Appointment x, Appointment y)
		{
			// Intervals are treated as half-open, so one appointment ending exactly when the other
			// starts does not intersect it.
			if (x.Start >= y.End || y.Start >= x.End)
				return false;
			return true;
		}
		#endregion

		#region ** cached appointments methods
		/// <summary>Called by system when all items are being removed.
		/// Clears cache of appointments.
		/// </summary>
		protected override void ClearItems()
		{
			// Dispatch the event AppointmentRemoved for each appointment being removed from cache
			_cachedAppointments.ClearAppointments();
			// Items are removed one at a time through RemoveItem, so each one is flagged out of
			// the collection and raises a removed notification.
			while (Items.Count > 0)
			{
				this.RemoveItem(0);
			}
		}

		/// <summary>
		/// Removes <see cref="Appointment"/> from collection.
		/// </summary>
		/// <param name="index">Index of appointment to remove.</param>
		protected override void RemoveItem(int index)
		{
			Appointment apt = this.Items[index];
			// The removed notification is sent after the item has left the list and been flagged
			// as out of the collection, so handlers see the final state.
			base.RemoveItem(index);
			apt.InCollection = false;
			this.HandleAppointmentRemoved(this, new AppointmentEventArgs(apt));
		}

		/// <summary>
		/// Inserts <see cref="Appointment"/> into specified position.
		/// </summary>
		/// <param name="index">Position to insert <see cref="Appointment"/> at.</param>
		/// <param name="item"><see cref="Appointment"/> instance to insert.</param>
		protected override void InsertItem(int index, Appointment item)
		{
			// ParentCollection is set before occurrences are generated, and the item is cached
			// before it is inserted, so handlers of the added event find it already in the day
			// cache.
			item.ParentCollection = this;
			item.InCollection = true;
			GetOccurrences(item, this.CalendarInfo.FirstDate, this.CalendarInfo.LastTime);
			if (!item.IsRecurring)
			{
				_cachedAppointments.AddAppointment(item);
			}
			base.InsertItem(index, item);
			if (_raiseAppointmentAddedEvent)
				this.RaiseAppointmentAdded(this, new AppointmentEventArgs(item));
		}

		/// <summary>
		/// Sets <see cref="Appointment"/> at specified position.
		/// </summary>
		/// <param name="index">Position to set <see cref="Appointment"/> at.</param>
		/// <param name="item"><see cref="Appointment"/> instance to set.</param>
		protected override void SetItem(int index, Appointment item)
		{
			base.SetItem(index, item);
		}

		/// <summary>
		/// Add range of <see cref="Appointment"/> items to the collection.
		/// </summary>
		/// <param name="items"><see cref="Appointment"/> instances to add.</param>
		public override void AddRange(Appointment[] items)
		{
			// Bulk adding suppresses the per-item added event and clears existing reminders first.
			// Reminders are then re-registered as each inserted appointment is matched.
			_raiseAppointmentAddedEvent = false;
			_reminders.Clear();
			base.AddRange(items);
			_raiseAppointmentAddedEvent = true;
		}
		#endregion
	}
}
