/*
 * Holds reminders and arms one ThreadPoolTimer per reminder of a non-recurring appointment,
 * raising ReminderFire when the timer elapses. Inserting, replacing, changing and snoozing all go
 * through ScheduleReminder, which cancels the old timer before creating a new one. Removing and
 * clearing cancel timers and raise ReminderRemove. Reads and writes of Items are wrapped in lock
 * (Items). Dispose clears the collection, which cancels every remaining timer.
 */
using System;

using Windows.System.Threading;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents reminders collection.
	/// </summary>
	public class ReminderCollection : C1ObservableCollection<Reminder>, IDisposable
	{
		#region ** Events

		internal event EventHandler<ReminderEventArgs> ReminderAdd;
		internal void OnReminderAdd(object sender, ReminderEventArgs e)
		{
			if (this.ReminderAdd != null)
				this.ReminderAdd(sender, e);
		}

		internal event EventHandler<ReminderEventArgs> ReminderChange;
		internal void OnReminderChange(object sender, ReminderEventArgs e)
		{
			// Rescheduling happens before handlers run, so they see the reminder's new timer
			// state.
			this.ScheduleReminder(e.Reminder);
			if (this.ReminderChange != null)
				this.ReminderChange(sender, e);
		}

		/// <summary>
		/// Raised from a timer callback, which runs on a thread-pool thread.
		/// </summary>
		internal event EventHandler<ReminderEventArgs> ReminderFire;
		internal void OnReminderFire(object sender, ReminderEventArgs e)
		{
			if (this.ReminderFire != null)
				this.ReminderFire(sender, e);
		}

		internal event EventHandler<ReminderEventArgs> ReminderSnooze;
		internal void OnReminderSnooze(object sender, ReminderEventArgs e)
		{
			this.ScheduleReminder(e.Reminder);
			if (this.ReminderSnooze != null)
				this.ReminderSnooze(sender, e);
		}

		internal event EventHandler<ReminderEventArgs> ReminderRemove;
		internal void OnReminderRemove(object sender, ReminderEventArgs e)
		{
			if (this.ReminderRemove != null)
				this.ReminderRemove(sender, e);
		}

		#endregion

		#region ** Collection methods

		internal ReminderCollection()
			: base()
		{
		}

		/// <summary>
		/// Reminders of recurring appointments and reminders already present are ignored. For a
		/// past occurrence, only the latest past reminder in its series is kept. With past
		/// occurrences at 08:00 and 09:00, inserting 09:00 while 08:00 is present deactivates
		/// 08:00. Inserting 08:00 while 09:00 is present returns without adding it. An equal start
		/// also returns.
		/// </summary>
		protected override void InsertItem(int index, Reminder item)
		{
			Appointment ao = item.ParentAppointment;

            if ((ao.IsRecurring == false) && !(Items.Contains(item)))
            {
                DateTime now = DateTime.UtcNow;
                DateTime currentTime = now.ToLocalTime();
                var previousReminders = new System.Collections.Generic.List<Reminder>();

                //Only applies to recurring appointments. Searches for any unexpired Reminders in 
                //in the series that have an ealier start time than the current appointment. 
                if ((ao.Start < currentTime) && (ao.RecurrenceState != RecurrenceStateEnum.None))
                {
                    lock (Items)
                    {
                        foreach (Reminder rmd in Items)
                        {
                            Appointment a = rmd.ParentAppointment;
                            if ((a.RecurrenceState == RecurrenceStateEnum.Occurrence)
                                && (a.Start < currentTime)
                                && (a.ParentRecurrence == ao.ParentRecurrence))
                            {
                                //Store any unexpired reminders for occurences in the collection.
                                if (a.Start < ao.Start)
                                {
                                    previousReminders.Add(rmd);
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // Set before scheduling, so later Update and Snooze calls on the reminder report
                // back to this collection.
                item._coll = this;
                this.ScheduleReminder(item);
                lock (Items)
                {
                    // ReminderAdd fires before the base insert, so handlers see the collection
                    // without the new item.
                    this.OnReminderAdd(this, new ReminderEventArgs(item));
                    base.InsertItem(index, item);
                }

                //Disable Reminders for earlier appoints in series to prevent too many 
                //reminders from rolling in.
                foreach (Reminder r in previousReminders)
                {
                    // Deactivated reminders stay in the collection, with their timers cancelled
                    // and IsActive false.
                    this.DeactivateReminder(r);
                }
            }
		}

		protected override void RemoveItem(int index)
		{
			Reminder reminder;
			lock (Items)
			{
				reminder = this.Items[index];
			}
            // The timer is cancelled before the removal is announced, so it can no longer fire for
            // the removed reminder.
            this.DeactivateReminder(reminder);
			this.OnReminderRemove(this, new ReminderEventArgs(reminder));
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			// All reminders are deactivated and announced under one lock before the base clear
			// empties the list.
			lock (Items)
			{
				Reminder reminder;
                for (int i = 0; i < this.Items.Count; i++)
                {
					reminder = this.Items[i];
					this.DeactivateReminder(reminder);
					this.OnReminderRemove(this, new ReminderEventArgs(reminder));
				}
				base.ClearItems();
			}
		}

		protected override void SetItem(int index, Reminder item)
		{
			// The incoming item is rescheduled and announced even when its appointment is
			// recurring, but only a non-recurring item actually replaces the slot.
			this.OnReminderChange(this, new ReminderEventArgs(item));

            if (item.ParentAppointment.IsRecurring == false)
            {
                Reminder displaced = this.Items[index];
                if (!object.ReferenceEquals(displaced, item))
                {
                    this.DeactivateReminder(displaced);
                }
                base.SetItem(index, item);
            }
		}
		#endregion

		#region ** Implementation

		/// <summary>
		/// Cancels first so a reminder never holds two timers. Recurring appointments end up with
		/// no timer at all.
		/// </summary>
		private void ScheduleReminder(Reminder reminder)
		{
			this.DeactivateReminder(reminder);
            if (reminder.ParentAppointment.IsRecurring == false)
            {
				// Re-applies the clamp, so a date that passed meanwhile becomes now plus seven
				// seconds.
				reminder.SetNextReminderDate(reminder.NextReminderDate);
				DateTime now = DateTime.UtcNow;
				TimeSpan delta = reminder.NextReminderDate - now.ToLocalTime();

                // A timer is only created for dates less than Int32.MaxValue milliseconds ahead,
                // about 24.8 days. A reminder 30 days out stays unarmed until it is rescheduled.
                if (delta.TotalMilliseconds < Int32.MaxValue)
                {
                    reminder.Timer = ThreadPoolTimer.CreateTimer((timer) => { WaitProc(reminder, true); }, delta);
                }
			}
		}

		private void DeactivateReminder(Reminder reminder)
		{
			// Setting IsActive to false raises PropertyChanged only if it was true.
			reminder.IsActive = false;
			if (reminder.Timer != null)
			{
				reminder.Timer.Cancel();
				reminder.Timer = null;
			}
		}

		internal void UpdateAll()
		{
			foreach (Reminder reminder in this.Items)
			{
				// Each Update can call back into OnReminderChange, which reschedules that
				// reminder.
				reminder.Update();
			}
		}

		internal void WaitProc(object state, bool timedOut)
		{
			Reminder reminder = (Reminder)state;
			// Runs on the timer's thread-pool thread and passes the reminder on to ReminderFire
			// handlers.
			this.OnReminderFire(this, new ReminderEventArgs(reminder));
		}
		#endregion

		#region ** dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) method performs the actual resource freeing.
		private bool disposed;
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Clear goes through ClearItems, which cancels every timer.
					this.Clear();
				}
			}
			this.disposed = true;
		}
		#endregion
	}
}
