// Reminders and custom actions of appointments: Reminder, ReminderCollection (which fires each
// reminder when it is due, on a timer), Action, ActionType and ActionCollection. Written from their
// callers (Appointment, AppointmentCollection, MisaViaStorage, the control's reminder events and the
// reminder form; OriginalReminderDate from the web schedule's storage, 318); no Windows Forms part declares them (the UWP schedule's 566_C1 has its own on WinRT's
// thread pool timer).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Threading;
using System.Xml;

namespace C1.MisaVia
{
	/// <summary>
	/// The reminder of an appointment: it fires the given time before the appointment starts, and
	/// may be snoozed or dismissed.
	/// </summary>
	public class Reminder
	{
		readonly Appointment _appointment;
		DateTime _nextReminderDate;
		bool _isActive = true;
		internal ReminderCollection _coll;

		internal Reminder(Appointment appointment)
		{
			_appointment = appointment;
			UpdateNextReminderDate();
		}

		/// <summary>The appointment the reminder belongs to.</summary>
		public Appointment ParentAppointment
		{
			get { return _appointment; }
		}

		/// <summary>The text shown for the reminder: the subject of its appointment.</summary>
		public string Caption
		{
			get { return _appointment.Subject; }
		}

		/// <summary>When the reminder fires next.</summary>
		public DateTime NextReminderDate
		{
			get { return _nextReminderDate; }
		}

		/// <summary>When the reminder first fires, snoozed or not: the appointment's start less its time before start.</summary>
		public DateTime OriginalReminderDate
		{
			get { return _appointment.Start - _appointment.ReminderTimeBeforeStart; }
		}

		/// <summary>False once the reminder is dismissed; the control sets it when the reminder fires.</summary>
		public bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}

		/// <summary>Sets the next firing to the appointment's start less its time before start.</summary>
		internal void UpdateNextReminderDate()
		{
			_nextReminderDate = _appointment.Start - _appointment.ReminderTimeBeforeStart;
			_isActive = true;
			if (_coll != null)
				_coll.OnReminderChange(this, new ReminderEventArgs(this));
		}

		internal void _setNextReminderDateSilently(DateTime date)
		{
			_nextReminderDate = date;
		}

		/// <summary>Fires the reminder again after <paramref name="delay"/>.</summary>
		public void Snooze(TimeSpan delay)
		{
			_nextReminderDate = DateTime.Now + delay;
			_isActive = true;
			if (_coll != null)
				_coll.OnReminderSnooze(this, new ReminderEventArgs(this));
		}

		/// <summary>Turns the reminder off; it fires no more.</summary>
		public void Dismiss()
		{
			_isActive = false;
			if (_coll != null)
				_coll.OnReminderRemove(this, new ReminderEventArgs(this));
		}
	}

	/// <summary>
	/// The reminders of a storage's appointments. A timer fires each active reminder when its time
	/// comes (ReminderFire), and runs the appointment's custom action, if it has one.
	/// </summary>
	public class ReminderCollection : C1ObservableCollection<Reminder>, IDisposable
	{
		Timer _timer;
		readonly object _lock = new object();

		internal ReminderCollection()
		{
		}

		#region events
		internal event EventHandler<ReminderEventArgs> ReminderAdd;
		internal event EventHandler<ReminderEventArgs> ReminderChange;
		internal event EventHandler<ReminderEventArgs> ReminderFire;
		internal event EventHandler<ReminderEventArgs> ReminderSnooze;
		internal event EventHandler<ReminderEventArgs> ReminderRemove;

		internal void OnReminderChange(object sender, ReminderEventArgs e)
		{
			Schedule();
			if (ReminderChange != null)
				ReminderChange(sender, e);
		}

		internal void OnReminderSnooze(object sender, ReminderEventArgs e)
		{
			Schedule();
			if (ReminderSnooze != null)
				ReminderSnooze(sender, e);
		}

		internal void OnReminderRemove(object sender, ReminderEventArgs e)
		{
			if (ReminderRemove != null)
				ReminderRemove(sender, e);
		}

		// a recurring master's reminders are told through these, with the appointment as sender
		internal void _Add_AppointmentEventArgs(object sender, ReminderEventArgs e)
		{
			Add(e.Reminder);
		}

		internal void _Update_AppointmentEventArgs(object sender, ReminderEventArgs e)
		{
			e.Reminder.UpdateNextReminderDate();
		}

		internal void _Remove_AppointmentEventArgs(object sender, ReminderEventArgs e)
		{
			Remove(e.Reminder);
		}
		#endregion

		#region collection
		protected override void InsertItem(int index, Reminder item)
		{
			if (item == null || Items.Contains(item))
				return;
			item._coll = this;
			base.InsertItem(index, item);
			if (ReminderAdd != null)
				ReminderAdd(this, new ReminderEventArgs(item));
			Schedule();
		}

		protected override void RemoveItem(int index)
		{
			Reminder item = Items[index];
			item._coll = null;
			base.RemoveItem(index);
			if (ReminderRemove != null)
				ReminderRemove(this, new ReminderEventArgs(item));
			Schedule();
		}

		protected override void ClearItems()
		{
			foreach (Reminder r in Items)
				r._coll = null;
			base.ClearItems();
			Schedule();
		}

		/// <summary>Recomputes every reminder's time (the calendar or the appointments changed).</summary>
		internal void UpdateAll()
		{
			foreach (Reminder r in new List<Reminder>(Items))
				r.UpdateNextReminderDate();
			Schedule();
		}
		#endregion

		#region firing
		/// <summary>Fires the active reminders that are due at <paramref name="now"/>; they fire once, until snoozed or updated.</summary>
		internal void FireDue(DateTime now)
		{
			List<Reminder> due = new List<Reminder>();
			lock (_lock)
			{
				foreach (Reminder r in Items)
					if (r.IsActive && r.NextReminderDate <= now)
						due.Add(r);
			}
			foreach (Reminder r in due)
			{
				r._setNextReminderDateSilently(DateTime.MaxValue);
				if (ReminderFire != null)
					ReminderFire(this, new ReminderEventArgs(r));
				Appointment app = r.ParentAppointment;
				if (app.Action != null && app.ParentCollection != null)
					app.ParentCollection.OnAppointmentCustomAction(app, new CancelAppointmentEventArgs(app));
			}
			Schedule();
		}

		// sets the timer to the earliest active reminder
		void Schedule()
		{
			DateTime next = DateTime.MaxValue;
			lock (_lock)
			{
				foreach (Reminder r in Items)
					if (r.IsActive && r.NextReminderDate < next)
						next = r.NextReminderDate;
			}
			if (next == DateTime.MaxValue)
			{
				if (_timer != null)
					_timer.Change(Timeout.Infinite, Timeout.Infinite);
				return;
			}
			long due = (long)Math.Max(0, Math.Min((next - DateTime.Now).TotalMilliseconds, int.MaxValue - 1));
			if (_timer == null)
				_timer = new Timer(delegate { FireDue(DateTime.Now); }, null, due, Timeout.Infinite);
			else
				_timer.Change(due, Timeout.Infinite);
		}

		public void Dispose()
		{
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}
		}
		#endregion
	}

	/// <summary>What an appointment's custom action does.</summary>
	public enum ActionType
	{
		Custom,
		OpenFile,
		Run
	}

	/// <summary>
	/// The custom action of an appointment, run when its reminder fires: a command (a file or program)
	/// with parameters.
	/// </summary>
	[Serializable]
	public class Action
	{
		ActionType _type = ActionType.Custom;
		string _parameters = string.Empty;
		string _command = string.Empty;
		[NonSerialized]
		Appointment _parent;

		public ActionType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public string Parameters
		{
			get { return _parameters; }
			set { _parameters = value ?? string.Empty; }
		}

		public string Command
		{
			get { return _command; }
			set { _command = value ?? string.Empty; }
		}

		[Browsable(false)]
		public Appointment ParentAppointment
		{
			get { return _parent; }
			internal set { _parent = value; }
		}

		internal void ToXmlInternal(XmlWriter writer)
		{
			writer.WriteStartElement("Action");
			writer.WriteElementString("Type", _type.ToString());
			writer.WriteElementString("Command", _command);
			writer.WriteElementString("Parameters", _parameters);
			writer.WriteEndElement();
		}

		internal void FromXmlInternal(XmlReader reader)
		{
			if (!reader.Read() || !reader.IsStartElement())
				return;
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.Name)
				{
					case "Type":
						_type = (ActionType)Enum.Parse(typeof(ActionType), XmlStorageFormat.ReadElementText(reader));
						break;
					case "Command":
						_command = XmlStorageFormat.ReadElementText(reader);
						break;
					case "Parameters":
						_parameters = XmlStorageFormat.ReadElementText(reader);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		public override string ToString()
		{
			return _command;
		}
	}

	/// <summary>The custom actions of a storage's appointments.</summary>
	public class ActionCollection : Collection<Action>, IDisposable
	{
		internal ActionCollection()
		{
		}

		/// <summary>Drops the actions whose appointment was removed.</summary>
		internal void UpdateAll()
		{
			for (int i = Count - 1; i >= 0; i--)
				if (this[i].ParentAppointment == null)
					RemoveAt(i);
		}

		public void Dispose()
		{
			Clear();
		}
	}
}
