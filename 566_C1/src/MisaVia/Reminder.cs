/*
 * Tracks when one appointment's reminder should next fire. Update takes the appointment start
 * minus its lead time as the original reminder date, falling back to the current local time if
 * that subtraction leaves the DateTime range. It then derives the next reminder date through
 * SetNextReminderDate, which never yields a past moment. When the reminder belongs to a
 * ReminderCollection and its appointment, or that appointment's parent recurrence, is flagged as
 * in a collection, Update reports the change so the collection re-arms the ThreadPoolTimer kept in
 * Timer. Snooze and Dismiss clear IsActive, and PropertyChanged is raised for IsActive and
 * NextReminderDate.
 */
using System;
using System.ComponentModel;

using Windows.System.Threading;

namespace C1.MisaVia
{
	/// <summary>
	/// Defines appointment's reminder.
	/// </summary>
	public class Reminder : INotifyPropertyChanged
    {
		#region ** constants

		/// <summary>
		/// Used when the wanted reminder time is already past: at 10:00:00 a reminder due at 09:50
		/// becomes due at 10:00:07.
		/// </summary>
		internal const int ReminderDelayInSeconds = 7;

		#endregion

		#region ** fields

		private Appointment _owner;
		internal ReminderCollection _coll;
		private DateTime _originalReminderDate;
		private DateTime _nextReminderDate;
		private bool _isActive;
		private ThreadPoolTimer _poolTimer;

		#endregion

		#region ** ctor, init

		internal Reminder(Appointment owner)
		{
			this._owner = owner;
			// Update runs before _coll is assigned, so this first calculation never notifies the
			// collection.
			this.Update();
			if (this._owner.ParentCollection != null)
			{
				this._coll = _owner.ParentCollection.Reminders;
			}
		}

		internal void Update()
		{
			DateTime currentReminderDate;
			DateTime now = DateTime.UtcNow;
			currentReminderDate = now.ToLocalTime();

			DateTime g = currentReminderDate;
			try
			{
				// Subtracting the lead time throws ArgumentOutOfRangeException if the result falls
				// before DateTime.MinValue; the catch then treats the reminder as due now.
				g = this._owner.Start - this._owner.ReminderTimeBeforeStart;
			}
			catch (ArgumentOutOfRangeException)
			{
				g = currentReminderDate;
			}
			
			// A changed start or lead time replaces any snoozed date with the new original. On the
			// first call, or when nothing changed, a later snooze survives: original 09:00 and
			// next 09:30 keeps 09:30 while it is still in the future.
			if (!DateTime.MinValue.Equals(this._originalReminderDate) && this._originalReminderDate != g)
			{
				this._originalReminderDate = g;
				this.SetNextReminderDate(this._originalReminderDate);
			}
			else
			{
				this._originalReminderDate = g;
				if (this._originalReminderDate > this._nextReminderDate)
				{
					this.SetNextReminderDate(this._originalReminderDate);
				}
				else
				{
					this.SetNextReminderDate(this.NextReminderDate);
				}
			}

			if (this._coll != null)
			{
                // Only reminders of appointments that are in a collection, directly or through
                // their recurrence parent, are rescheduled and announced.
                if ((this._owner._inCollection) || ((this._owner.ParentRecurrence != null) && (this._owner.ParentRecurrence._inCollection)))
                {
                    this._coll.OnReminderChange(this, new ReminderEventArgs(this));
                }            
			}
		}

		#endregion

		#region ** Reminder-specified properties

		/// <summary>
		/// Gets appointment which this reminder belongs to.
		/// </summary>
		public Appointment ParentAppointment
		{
			get { return this._owner; }
		}

		/// <summary>
		/// Gets reminder caption. Reminder caption is the same as appointment subject.
		/// </summary>
		public string Caption
		{
			get { return this._owner.Subject; }
		}

		/// <summary>
		/// Gets whether reminder is active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this._isActive;
			}
			internal set
			{
				if (this._isActive != value)
				{
					this._isActive = value;
					this.OnPropertyChanged("IsActive");
				}
			}
		}

		/// <summary>
		/// Gets reminder time.
		/// </summary>
		public DateTime NextReminderDate
		{
			get { return this._nextReminderDate; }
            private set
            {
                if (this._nextReminderDate != value)
                {
                    this._nextReminderDate = value;
					this.OnPropertyChanged("NextReminderDate");
					// The owning appointment is told only after a real change, once listeners have
					// seen the new value.
					this._owner.DirtyReminderNextDate();
                }
			}
		}

		internal void SetNextReminderDate(DateTime sugestedDate)
		{
			DateTime now = DateTime.UtcNow;
			DateTime currentReminderDate = now.ToLocalTime();

			// Clamps to the future. For example, a suggested 09:50 at 10:00:00 gives 10:00:07,
			// while a suggested 11:00 is kept.
			NextReminderDate = sugestedDate < currentReminderDate ? currentReminderDate.AddSeconds(ReminderDelayInSeconds) : sugestedDate;
		}

		/// <summary>
		/// Gets original date and time of reminder activation.
		/// </summary>
		public DateTime OriginalReminderDate
		{
			get { return this._originalReminderDate; }
		}

		#endregion

		#region ** Actions

		/// <summary>
		/// Snoozes reminder.
		/// </summary>
		/// <param name="delay"></param>
		public void Snooze(TimeSpan delay)
		{
			try
			{
				DateTime now = DateTime.UtcNow;
				// The date is set before OnReminderSnooze, so the rescheduled timer uses the
				// snoozed time. A delay past DateTime.MaxValue throws here and dismisses the
				// reminder instead.
				this.NextReminderDate = now.ToLocalTime().Add(delay);
				this.IsActive = false;
				this._coll.OnReminderSnooze(this, new ReminderEventArgs(this));
			}
			catch (ArgumentOutOfRangeException) {
				this.Dismiss();
			}
		}

		/// <summary>
		/// Dismisses reminder.
		/// </summary>
		public void Dismiss()
		{
			this.IsActive = false;
			// Clearing the appointment's ReminderSet flag is the way a dismissed reminder is
			// switched off.
			this._owner.ReminderSet = false;
		}

		#endregion

		#region ** Implementation

		/// <summary>
		/// Written only by ReminderCollection, which creates the timer when scheduling and cancels
		/// and nulls it when deactivating.
		/// </summary>
		internal ThreadPoolTimer Timer
		{
			get
			{
				return _poolTimer;
			}
			set
			{
				_poolTimer = value;
			}
		}

		#endregion

		#region INotifyPropertyChanged Members

		private event PropertyChangedEventHandler PropertyChanged;

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { this.PropertyChanged += value; }
			remove { this.PropertyChanged -= value; }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
	}
}
