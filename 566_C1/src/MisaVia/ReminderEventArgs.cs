using System;

namespace C1.MisaVia
{
	/// <summary>
	/// Provides a class for <see cref="Reminder"/>-specific event args.
	/// </summary>
	public class ReminderEventArgs : EventArgs
	{
		/// <summary>
		/// Reminder whose event is being raised; it is set once in the constructor.
		/// </summary>
		private Reminder _reminder;

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="reminder"></param>
		public ReminderEventArgs(Reminder reminder)
		{
			this._reminder = reminder;
		}

		/// <summary>
		/// Gets <see cref="Reminder"/> object.
		/// </summary>
		public Reminder Reminder
		{
			get { return _reminder; }
		}
	}

	/// <summary>
	/// Provides a class for <see cref="Reminder"/> canceling event args.
	/// </summary>
	public class CancelReminderEventArgs : EventArgs
	{
		private Reminder _reminder;
		/// <summary>
		/// False by default; a handler sets it to ask that the reminder action be cancelled.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="reminder"></param>
		public CancelReminderEventArgs(Reminder reminder)
		{
			this._reminder = reminder;
		}

		/// <summary>
		/// Gets <see cref="Reminder"/> object.
		/// </summary>
		public Reminder Reminder
		{
			get { return _reminder; }
		}

		/// <summary>
		/// Gets or sets cancel mark of current event.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
}
