using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents an appointment scheduled in a calendar.
	/// </summary>
	[Serializable]
	public class Appointment : BasePersistableObject, ISerializable
	{
		#region Members
		AppointmentCollection _parentCollection;
		Appointment _parentRecurrence;
		object _tag;
		string _customData;
		Contact _owner;

		bool _autoResolvedWinner = false;
		bool _isChanged;
		bool _isBeginEditReminder;
		bool _clearReminder;
		bool _isEndEditSyncNeeded;
		bool _isBeginEditSyncNeeded;

		// indicates whether the appointment was saved at least once; this is used because the items
		// store itself has no reference to the time the storage was created. this is used in a data binding
		// scenario to test whether unsaved new bound appointments should be removed from store when 
		// a new ActiveItem is already selected.
		//
		bool _saved;

		internal ICalImportInfo _iCalTempInfo;

		DateTime _startTime;

		// used when synchronizing appointment occurrences with their pattern
		internal DateTime startBackup;
		// the time under the mouse where a drag of this appointment began (the views set it and move the appointment by the distance from it)
		internal DateTime _dragStartValue;

		TimeSpan _duration;
		internal TimeSpan durationBackup;
		bool _allDayEvent = false;
		bool _private;
		Status _busyStatus = null;
		Reminder _reminder;
		RecurrenceStateEnum _recurrenceState = RecurrenceStateEnum.NotRecurring;
		RecurrencePattern _recurrencePattern = null;
		Label _label = null;
		CategoryList _categoryCollection = null;
		Guid[] _categories = null;
		int[] _categoriesIndices = null;
		ResourceList _resourceCollection = null;
		Guid[] _resources = null;
		int[] _resourcesIndices = null;
		ContactList _linkCollection = null;
		Guid[] _links = null;
		int[] _linksIndices = null;
		internal bool isAttached;
		internal DateTime originalStartDate;

		// used when synchronizing exceptions with the recurrence pattern.
		// Key - the property name, Value - the exceptions that need to be updated
		[NonSerialized]
		Dictionary<string, List<Appointment>> _exceptionsToUpdate;

		#endregion Members

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="key">Unique identifier for the appointment.</param>
		public Appointment(int key)
			: this()
		{
			SetIndex(key);
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="key">Unique identifier for the appointment.</param>
		public Appointment(Guid key)
			: this()
		{
			SetId(key);
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		public Appointment()
			: this(DateTime.UtcNow.ToLocalTime(), TimeSpan.FromHours(1))
		{
		}

		private Guid _ownerId = Guid.Empty;
		private int _ownerIndex = -1;
		private string _appointmentType;
		private string _subject = "";
		private string _body = "";
		private string _location = "";
		internal DateTime editStamp = DateTime.MinValue;
		private SensitivityEnum _sensitivity = SensitivityEnum.Normal;
		private Guid _busyStatusId = Guid.Empty;
		private int _busyStatusIndex = -1;
		private Guid _labelId = Guid.Empty;
		private int _labelIndex = -1;

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="start">The start date and time of the appointment.</param>
		/// <param name="end">The end date and time of the appointment.</param>
		public Appointment(DateTime start, DateTime end)
		{
			// The End setter throws when end precedes start. With no collection yet, the message
			// is not localized.
			originalStartDate = _startTime = start;
			End = end;
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="start">The start date and time of the appointment.</param>
		/// <param name="duration">The duration of the appointment.</param>
		public Appointment(DateTime start, TimeSpan duration)
		{
			originalStartDate = _startTime = start;
			_duration = duration;
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="start">The start date and time of the appointment.</param>
		/// <param name="end">The end date and time of the appointment.</param>
		/// <param name="subject">The subject of the appointment. This is a property displayed as a headline in the appointment.</param>
		public Appointment(DateTime start, DateTime end, string subject)
			: this(start, end)
		{
			_subject = subject ?? "";
		}

		/// <summary>
		/// Initializes a new instance of the Appointment class.
		/// </summary>
		/// <param name="start">The start date and time of the appointment.</param>
		/// <param name="duration">The duration of the appointment.</param>
		/// <param name="subject">The subject of the appointment. This is a property displayed as a headline in the appointment.</param>
		public Appointment(DateTime start, TimeSpan duration, string subject)
			: this(start, duration)
		{
			_subject = subject ?? "";
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets parent collection.
		/// </summary>
		public AppointmentCollection ParentCollection
		{
			get
			{
				return _parentCollection;
			}
			internal set
			{
				_parentCollection = value;
			}
		}

		Action _action = null;
		/// <summary>
		/// Gets or sets the action that will be called when reminder for this appointment pops up.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the action will be changed to all parent appointment instances.
		/// </remarks>
		public Action Action
		{
			get
			{
				return _action;
			}
			set
			{
				// The assigned instance is re-parented to this appointment.
				if (!object.ReferenceEquals(_action, value))
				{
					_action = value;
					if (_action != null)
						_action.ParentAppointment = this;
					RaisePropertyChanged("Action");
				}
			}
		}

		/// <summary>
		/// Copies type, parameters and command into a new Action owned by this appointment, so the
		/// passed instance is not re-parented. No notification is raised.
		/// </summary>
		internal void SetAction(Action val)
		{
			if (!object.ReferenceEquals(_action, val))
			{
				if (val == null)
				{
					_action = null;
				}
				else
				{
					_action = new Action();
					_action.Type = val.Type;
					_action.Parameters = val.Parameters;
					_action.Command = val.Command;
					_action.ParentAppointment = this;
				}
			}
		}

		ImportanceEnum _importance = ImportanceEnum.Normal;
		/// <summary>
		/// Gets or sets a value that indicates the level of importance of an appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the importance will be changed to all parent appointment instances.
		/// </remarks>
		[DefaultValue(ImportanceEnum.Normal)]
		public ImportanceEnum Importance
		{
			get
			{
				return _importance;
			}
			set
			{
				if (_importance != value)
				{
					// The old value must be passed before the field changes, because exceptions
					// are compared against it.
					RaiseItemPropertyChanged("Importance", _importance);
					_importance = value;
					RaisePropertyChanged("Importance");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether an appointment lasts the entire day.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the all day event will be changed to all parent appointment instances.
		/// </remarks>
		[DefaultValue(false)]
		public bool AllDayEvent
		{
			get
			{
				return _allDayEvent;
			}
			// Switching this on widens the range to whole days. The start goes to midnight of its
			// day, and the end goes to the next midnight unless it is already at midnight.
			// Examples: 10:30 for 1h becomes 00:00 for 24h; Mon 09:00 for 30h becomes Mon 00:00
			// for 48h; Mon 00:00 for 48h stays as is. Switching it off leaves Start and Duration
			// unchanged.
			set
			{
				if (_allDayEvent != value)
				{
					RaiseItemPropertyChanged("AllDayEvent", _allDayEvent);
					_allDayEvent = value;

					bool raiseStart = false, raiseEnd = false, raiseDuration = false;
					if (value)
					{
						DateTime newStart = _startTime.Date;
						DateTime newEnd = _startTime + _duration;

						// The zero test uses the old duration, so an appointment at 00:00 with no
						// length still becomes 24 hours.
						if (newEnd.TimeOfDay.TotalMinutes != 0 || Duration.Ticks == 0)
							newEnd = newEnd.Date.AddHours(24);

						TimeSpan newDuration = newEnd - newStart;

						raiseStart = newStart != _startTime;
						raiseEnd = newEnd != _startTime + _duration;
						raiseDuration = newDuration != _duration;
						if (raiseStart)
						{
							originalStartDate = _startTime;
							_startTime = newStart;
							ReminderTimingChanged();
						}
						if (raiseDuration)
							_duration = newDuration;
					}
					// event are raised confirming to the changes of public API - starting from the End 
					if (raiseEnd)
						RaisePropertyChanged("End");
					if (raiseDuration)
						RaisePropertyChanged("Duration");
					if (raiseStart)
						RaisePropertyChanged("Start");
					RaisePropertyChanged("AllDayEvent");
				}
			}
		}

		/// <summary>
		/// Gets or sets an object that contains data about the appointment control.
		/// </summary>
		[DefaultValue(null)]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				if (!object.ReferenceEquals(_tag, value))
				{
					_tag = value;
					RaisePropertyChanged("Tag");
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom data provided for the Appointment and saved as a part of the <see cref=" AppointmentStorage "/>.
		/// </summary>
		[DefaultValue(null)]
		public string CustomData
		{
			get
			{
				return _customData;
			}
			set
			{
				if (_customData != value)
				{
					_customData = value;
					RaisePropertyChanged("CustomData");
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom data provided for the Appointment and saved as a part of the <see cref=" AppointmentStorage "/>.
		/// </summary>
		[DefaultValue(null)]
		public string AppointmentType
		{
			get
			{
				return _appointmentType;
			}
			set
			{
				if (_appointmentType != value)
				{
					_appointmentType = value;
					RaisePropertyChanged("AppointmentType");
				}
			}
		}

		/// <summary>
		/// Gets the value indicating whether the appointment was saved at least once; this is used because the items
		/// store itself has no reference to the time the storage was created. this is used in a data binding
		/// scenario to test whether unsaved new bound appointments should be removed from store when 
		/// a new ActiveItem is already selected.
		/// </summary>
		public bool Saved
		{
			get
			{
				return _saved;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates how other users should treat the appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the sensitivity, ti will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(SensitivityEnum.Normal)]
		public SensitivityEnum Sensitivity
		{
			get
			{
				return _sensitivity;
			}
			set
			{
				if (_sensitivity != value)
				{
					RaiseItemPropertyChanged("Sensitivity", _sensitivity);
					_sensitivity = value;
					RaisePropertyChanged("Sensitivity");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the appointment will be visible to other users.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the private it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(false)]
		public bool Private
		{
			get
			{
				return _private;
			}
			set
			{
				if (_private != value)
				{
					RaiseItemPropertyChanged("Private", _private);
					_private = value;
					RaisePropertyChanged("Private");
				}
			}
		}

		/// <summary>
		/// Gets or sets the subject of an appointment. The subject property, 
		/// represents a brief description of the appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the subject, it willl be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue("")]
		public string Subject
		{
			get
			{
				return _subject;
			}
			set 
			{
				if (SetSubject(value))
					RaisePropertyChanged("Subject");
			}		
		}

		/// <summary>
		/// null becomes "". This queues exception sync but raises no notification; it returns
		/// whether the text changed so the caller decides.
		/// </summary>
		internal bool SetSubject(string text)
		{
			text = text ?? "";
			if (!_subject.Equals(text))
			{
				RaiseItemPropertyChanged("Subject", _subject);
				_subject = text;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets or sets the contents of the appointment body.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the body, it willl be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue("")]
		public string Body
		{
			get
			{
				return _body;
			}
			set
			{
				if (SetBody(value))
					RaisePropertyChanged("Body");
			}
		}

		internal bool SetBody(string text)
		{
			text = text ?? "";
			if (!_body.Equals(text))
			{
				RaiseItemPropertyChanged("Body", _body);
				_body = text;
				return true;
			}
			return false;	
		}

		/// <summary>
		/// Gets a collection of appointments conflicting with the current one.
		/// </summary>
		/// <remarks>
		/// If the list of conflicts is empty, the appointment is not in conflict with any other scheduled item.
		/// </remarks>
		public AppointmentList Conflicts
		{
			get
			{
				// Requires a parent collection.
				return _parentCollection.GetConflicts(this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this appointment is the conflict winner since AutoResolve conflicts is on.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoResolvedWinner
		{
			get
			{
				return _autoResolvedWinner;
			}
		}

		/// <summary>
		/// Gets or sets the starting date and time for an appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the start, it will be changed for all parent appointment instances.
		/// </remarks>
		public DateTime Start
		{
			get
			{
				return _startTime;
			}
			set
			{
				if (_startTime != value)
				{
					RaiseItemPropertyChanged("Start", _startTime);
					bool oldIsOneDay = IsOneDay;
					// for recurrent appointments the originalStartDate should store the start of the occurrence
					// and must no be updated when appointment's busy time is changed.
					if (!IsEdit)
						originalStartDate = _startTime;
					_startTime = value;
					// Inside an edit, the reminder refresh is deferred through _isChanged to
					// PropagateToWinners. Outside an edit, a single appointment updates its own
					// reminder, while a master is refreshed through the collection's reminder
					// list, and only when attached.
					ReminderTimingChanged();
					RaisePropertyChanged("Start");
					// End is derived from Start, so its notification goes straight to the base and
					// skips the sync logic in the override.
					base.OnPropertyChanged("End");
					// Moving the start off midnight breaks the whole-day range. The AllDayEvent
					// setter then raises its own notifications.
					if (AllDayEvent && !IsFullDayRange())
						// this will raise AllDayEvent and its notifications
						AllDayEvent = false;
					if (oldIsOneDay != IsOneDay)
						base.OnPropertyChanged("IsOneDay");
				}
			}
		}

		/// <summary>
		/// This internal setter raises no notification, refreshes no reminder and runs no exception
		/// sync. It also resets originalStartDate even when the value is unchanged, so the next
		/// date-move check starts from here. It returns whether the start changed.
		/// </summary>
		internal bool SetStart(DateTime value)
		{
			if (!_startTime.Equals(value))
			{
				originalStartDate = _startTime = value;
				if (_allDayEvent && !IsFullDayRange())
					_allDayEvent = false;
				return true;
			}
			originalStartDate = value;
			return false;
		}

		/// <summary>
		/// Gets or sets the end date and time for an appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the end, it will be changed for all parent appointment instances.
		/// </remarks>
		public DateTime End
		{
			get
			{
				return _startTime + _duration;
			}
			set
			{
				if (value == _startTime + _duration)
					return;

				// End may equal Start, giving zero duration, but may not precede it. The message
				// is localized to the collection's culture when there is a collection.
				if (value < _startTime)
				{
					if (ParentCollection == null)
						throw new ArgumentException(C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.StartEndValidationFailed);
					else
						throw new ArgumentException(C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.Item("StartEndValidationFailed", ParentCollection.CalendarInfo.CultureInfo));
				}

				// End is derived from Start and Duration, so exception sync is tracked under
				// Duration; Start stays unchanged.
				RaiseItemPropertyChanged("Duration", _duration);

				// Example: Start 09:00 with End set to 11:30 gives Duration 2:30.
				_duration = value - _startTime;
				RaisePropertyChanged("End");
				base.OnPropertyChanged("Duration");

				if (AllDayEvent && !IsFullDayRange())
					// this will raise AllDayEvent and its notifications
					AllDayEvent = false;
			}
		}

		/// <summary>
		/// Sets End by changing Duration only, with no notification.
		/// </summary>
		internal bool SetEnd(DateTime value)
		{
			if (!End.Equals(value))
			{
				_duration = value.Subtract(_startTime);
				if (_allDayEvent && !IsFullDayRange())
					_allDayEvent = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether an appointment starts and ends within the same business day.
		/// </summary>
		public bool IsOneDay
		{
			// An end exactly at midnight counts as the close of the previous day. Examples: Mon
			// 22:00 to Tue 00:00 is one day; Mon 10:00 to Wed 00:00 is not; a zero-length
			// appointment always is.
			get
			{
				if (_startTime == End)
					return true;
				DateTime end = End;
				if (end.TimeOfDay == TimeSpan.Zero)
				{
					end = _startTime.Date;
					DateTime end1 = End; end1 = end1.Date;
					return end.Equals(end1.AddDays(-1));
				}
				else
					return _startTime.Date == End.Date;
			}
		}

		/// <summary>
		/// True for any duration of 24 hours or more, whether or not the range is aligned to
		/// midnight.
		/// </summary>
		internal bool IsAllDayOrMultiDay
		{
			get
			{
				return _duration.TotalDays >= 1;
			}
		}

		/// <summary>
		/// Gives the last date on which the appointment occupies time. Example: Mon 09:00 for 15h
		/// ends at Tue 00:00, so EndDate is Mon. A zero-length appointment at midnight keeps its
		/// own date.
		/// </summary>
		internal DateTime EndDate
		{
			get
			{
				DateTime end = End;
				if (_duration.Ticks > 0 && end.TimeOfDay == TimeSpan.Zero)
					return end.AddDays(-1);
				else
					return end.Date;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the time between Start and End of the appointment.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the duration, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(typeof(TimeSpan), "1:00:00")]
		public TimeSpan Duration
		{
			get
			{
				return _duration;
			}
			set
			{
				if (_duration != value)
				{
					RaiseItemPropertyChanged("Duration", _duration);
					_duration = value;
					RaisePropertyChanged("Duration");
					base.OnPropertyChanged("End");
					if (AllDayEvent && !IsFullDayRange())
						// this will raise AllDayEvent and its notifications
						AllDayEvent = false;
				}
			}
		}

		internal bool SetDuration(TimeSpan value)
		{
			if (_duration != value)
			{
				_duration = value;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Gets or sets the location of an appointment. 
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the location, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue("")]
		public string Location
		{
			get
			{
				return _location;
			}
			set
			{
				if(SetLocation(value))
					RaisePropertyChanged("Location");
			}
		}

		internal bool SetLocation(string text)
		{
			text = text ?? "";
			if (!_location.Equals(text))
			{
				RaiseItemPropertyChanged("Location", _location);
				_location = text;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a Reminder object that encapsulates reminder information for the appointment object.
		/// </summary>
		public Reminder Reminder
		{
			get
			{
				return _reminder;
			}
		}

		internal void CreateReminder()
		{
			_reminder = new Reminder(this);
			if (IsEdit)
				_isBeginEditReminder = true;
		}

		// The counterpart of CreateReminder: inside an edit the reminder stays allocated until
		// EndEdit.
		void ClearReminder()
		{
			if (IsEdit)
				_isBeginEditReminder = false;
			else
				_reminder = null;
			_clearReminder = true;
		}

		// A new start or lead time moves the reminder: inside an edit it is marked changed,
		// otherwise it is updated (a master's through the collection's reminder list, when
		// attached).
		void ReminderTimingChanged()
		{
			if (!ReminderSet)
				return;
			if (IsEdit)
				_isChanged = true;
			else if (!IsRecurring)
				_reminder.UpdateNextReminderDate();
			else if (isAttached)
				_parentCollection.Reminders._Update_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
		}

		// the name the iCal reader (ICalExchanger, ICalUtils) gives CreateReminder
		internal void SetReminder()
		{
			CreateReminder();
		}

		/// <summary>
		/// Gets or sets unsigned value indicating whether to add a reminder for the event or not.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the value, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(false)]
		public bool ReminderSet
		{
			// A reminder cleared during an edit stays in _reminder until EndEdit, but already
			// reads as not set.
			get
			{
				if (_clearReminder)
					return false;
				return _reminder != null;
			}
			set
			{
				if (ReminderSet == value)
					return;
				RaiseItemPropertyChanged("ReminderSet", ReminderSet);
				// Inside an edit, creating or clearing is only flagged, and PropagateToWinners
				// applies it at EndEdit. Outside an edit, an attached appointment registers at
				// once: directly for a single appointment, through event args for a master.
				if (value)
				{
					_reminder = new Reminder(this);
					if (IsEdit)
					{
						_clearReminder = false;
						_isChanged = true;
						_isBeginEditReminder = true;
					}
					else if (isAttached)
					{
						if (!IsRecurring)
							_parentCollection.Reminders.Add(_reminder);
						else
							_parentCollection.Reminders._Add_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
					}
				}
				else
				{
					if (IsEdit)
					{
						_isBeginEditReminder = false;
						_isChanged = true;
						_clearReminder = true;
					}
					else if (isAttached)
					{
						if (!IsRecurring)
						{
							_parentCollection.Reminders.Remove(_reminder);
							_reminder = null;
						}
						else
						{
							_parentCollection.Reminders._Remove_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
							_reminder = null;
						}
					}
					else if (ParentRecurrence != null && ParentRecurrence.isAttached)
					{
						// An occurrence of an attached series removes its reminder from the
						// collection's reminder list.
						_parentCollection.Reminders.Remove(_reminder);
						_reminder = null;
					}
					else
					{
						_reminder = null;
					}
				}
				RaisePropertyChanged("ReminderSet");
				base.OnPropertyChanged("Reminder");
			}
		}

		TimeSpan _reminderTimeBeforeStart = TimeSpan.FromMinutes(15);
		/// <summary>
		/// Gets or sets time measured in minutes until the reminder should be displayed after current time of day to make it know what time this event will happen.
		/// </summary>
		/// <remarks>
		/// The value must be positive. The value should be non-negative integer.<br/>
		/// If recurrent appointment instance sets the value, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(typeof(TimeSpan), "0:15:00")]
		public TimeSpan ReminderTimeBeforeStart
		{
			get
			{
				return _reminderTimeBeforeStart;
			}
			set
			{
				if (_reminderTimeBeforeStart != value)
				{
					RaiseItemPropertyChanged("ReminderTimeBeforeStart", _reminderTimeBeforeStart);
					_reminderTimeBeforeStart = value;
					ReminderTimingChanged();
					RaisePropertyChanged("ReminderTimeBeforeStart");
				}
			}
		}

		/// <summary>
		/// An empty property name signals that all properties changed. Going to the base skips the
		/// sync in the override.
		/// </summary>
		internal void MarkAllChanged()
		{
			if (IsEdit)
				_isChanged = true;
			base.OnPropertyChanged(String.Empty);
		}

		bool _overrideDefaultReminderSettings = false;
		/// <summary>
		/// Gets or sets value indicating whether this reminder must use specified reminder settings instead of the default ones.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the value, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(false)]
		public bool ReminderOverrideDefault
		{
			get
			{
				return _overrideDefaultReminderSettings;
			}
			set
			{
				if (_overrideDefaultReminderSettings != value)
				{
					RaiseItemPropertyChanged("ReminderOverrideDefault", _overrideDefaultReminderSettings);
					_overrideDefaultReminderSettings = value;
					RaisePropertyChanged("ReminderOverrideDefault");
				}
			}
		}

		bool _reminderPlaySound = true;
		/// <summary>
		/// Gets or sets value indicating whether the sound defined by the ReminderSoundFile property should be played when reminder happens.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the value, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue(true)]
		public bool ReminderPlaySound
		{
			get
			{
				return _reminderPlaySound;
			}
			set
			{
				if (_reminderPlaySound != value)
				{
					RaiseItemPropertyChanged("ReminderPlaySound", _reminderPlaySound);
					_reminderPlaySound = value;
					RaisePropertyChanged("ReminderPlaySound");
				}
			}
		}

		string _soundFile = "";
		/// <summary>
		/// Gets or sets value indicating which sound file to play.
		/// </summary>
		/// <remarks>
		/// If recurrent appointment instance sets the value, it will be changed for all parent appointment instances.
		/// </remarks>
		[DefaultValue("")]
		public string ReminderSoundFile
		{
			get
			{
				return _soundFile;
			}
			set
			{
				value = value ?? "";
				if (!_soundFile.Equals(value))
				{
					RaiseItemPropertyChanged("ReminderSoundFile", _soundFile);
					_soundFile = value;
					RaisePropertyChanged("ReminderSoundFile");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Appointment represents a recurring appointment series rather than a single recurrence of
		/// an appointment (i.e., an Appointment object that represents an occurrence).
		/// </summary>
		/// <remarks>
		/// Note that if the occurrence belongs to a recurring appointment series, the
		/// Recurring property will return False, and the <see cref="RecurrenceState"/> property will return 
		/// <b>Occurrence</b>, <b>Exception</b>, or <b>Removed</b>.
		/// To distinguish whether Appointment object is a part of a recurring appointment use 
		/// the <see cref="RecurrenceState"/> property.
		/// </remarks>
		public bool IsRecurring
		{
			get
			{
				return _recurrenceState == RecurrenceStateEnum.Master;
			}
		}

		/// <summary>
		/// Gets or sets the parent recurring appointment for this appointment. Only occurrence and exception appointments have an indication of their parent recurring appointment.
		/// All other types of appointments return null or try to seta value.
		/// </summary>
		public Appointment ParentRecurrence
		{
			get
			{
				return _parentRecurrence;
			}
			internal set
			{
				_parentRecurrence = value;
			}
		}

		/// <summary>
		/// Gets a status of appointment.
		/// </summary>
		public RecurrenceStateEnum RecurrenceState
		{
			get
			{
				return _recurrenceState;
			}
			internal set
			{
				_recurrenceState = value;
			}
		}

		/// <summary>
		/// Gets or sets a color category label assigned to the meeting.
		/// </summary>
		/// <remarks>
		/// If you set the Label to Label not belonging to the Label collection it will be added to the collection.
		/// </remarks>
		public Label Label
		{
			get
			{
				// Resolved lazily once a parent collection exists. The stored index wins over the
				// id, and the id is then dropped. With neither, the collection's None label is
				// used. An unknown id leaves Label null and keeps the stored key for a later
				// attempt.
				if (_label == null && _parentCollection != null)
				{
					LabelCollection labels = _parentCollection.Labels;
					if (_labelIndex != -1)
					{
						_label = labels.FindByIndex(_labelIndex);
						_labelId = Guid.Empty;
					}
					else if (!_labelId.Equals(Guid.Empty))
					{
						if (labels.Contains(_labelId))
							_label = labels[_labelId];
					}
					else
					{
						if (labels.Contains(LabelCollection.NoneLabelId))
							_label = labels[LabelCollection.NoneLabelId];
					}
				}
				return _label;
			}
			set
			{
				if (!object.ReferenceEquals(_label, value))
				{
					RaiseItemPropertyChanged("Label", _label);
					_labelId = Guid.Empty;
					_labelIndex = -1;
					_label = value;
					RaisePropertyChanged("Label");
				}
			}
		}

		/// <summary>
		/// Gets or sets the resources that are assigned to the appointment.
		/// </summary>
		/// <remarks>
		/// If the appointment is a recurrent appointment or an occurrence of it, setting this property will change
		/// this property value both for the regular and the occurrence appointment.
		/// </remarks>
		public ResourceList Resources
		{
			get
			{
				// Id and index arrays coming from XML, binary data or a copy become references on
				// the first read after a parent collection exists, and are released afterwards.
				// Without a collection the getter returns null.
				if (_resourceCollection == null && _parentCollection != null)
				{
					// first create the collection by its size
					_resourceCollection = new ResourceList(_parentCollection.Resources);
					if (_resources != null)
					{
						// then fill it with the items
						_resourceCollection.Clear();
						_resourceCollection.AddItems(_resources, _resourcesIndices);
						_resourcesIndices = null;
						_resources = null;
					}
				}
				return _resourceCollection;
			}
			internal set
			{
				// The comparison reads Resources, which may first build the list from the stored
				// arrays.
				if (Resources == null && value != null || Resources != null && !Resources.Equals(value))
				{
					RaiseItemPropertyChanged("Resources", Resources);
					_resourcesIndices = null;
					_resources = null;
					_resourceCollection = value;
					RaisePropertyChanged("Resources");
				}
			}
		}

		/// <summary>
		/// Gets or sets the contacts that are linked to the appointment.
		/// </summary>
		/// <remarks>
		/// If the appointment is a recurrent appointment or an occurrence of it, setting this property will change
		/// this property value both for the regular and the occurrence appointment.
		/// </remarks>
		public ContactList Links
		{
			get
			{
				if (_linkCollection == null && _parentCollection != null)
				{
					// first create the collection by its size
					_linkCollection = new ContactList(_parentCollection.Contacts);
					if (_links != null)
					{
						// then fill it with the items
						_linkCollection.Clear();
						_linkCollection.AddItems(_links, _linksIndices);
						_linksIndices = null;
						_links = null;
					}
				}
				return _linkCollection;
			}
			internal set
			{
				if (Links == null && value != null || Links != null && !Links.Equals(value))
				{
					RaiseItemPropertyChanged("Links", Links);
					_linksIndices = null;
					_links = null;
					_linkCollection = value;
					RaisePropertyChanged("Links");
				}
			}
		}

		/// <summary>
		/// Gets or sets the status of an appointment in the appointment.
		/// </summary>
		/// <remarks>
		/// If the appointment is a recurrent appointment or an occurrence of it, setting this property will change
		/// this property value both for the regular and the occurrence appointment.
		/// 
		/// If you set the BusyStatus to a busy status not belonging to the busy status collection the status will be added to the collection.
		/// </remarks>
		[DefaultValue(typeof(Status), "Free")]
		public Status BusyStatus
		{
			get
			{
				// Resolved in the same order as Label, but an empty or unknown id falls back to
				// the Busy status.
				if (_busyStatus == null && _parentCollection != null)
				{
					StatusCollection statuses = _parentCollection.Statuses;
					if (_busyStatusIndex != -1)
					{
						_busyStatus = statuses.FindByIndex(_busyStatusIndex);
						_busyStatusId = Guid.Empty;
					}
					else if (!_busyStatusId.Equals(Guid.Empty))
					{
						if (statuses.Contains(_busyStatusId))
							_busyStatus = ((BaseCollection<Status>)statuses)[_busyStatusId];
						else
							_busyStatus = statuses[StatusTypeEnum.Busy];
					}
					else
						_busyStatus = statuses[StatusTypeEnum.Busy];
				}
				return _busyStatus;
			}
			set
			{
				if (!object.ReferenceEquals(_busyStatus, value))
				{
					RaiseItemPropertyChanged("BusyStatus", _busyStatus);
					_busyStatusId = Guid.Empty;
					_busyStatusIndex = -1;
					_busyStatus = value;
					RaisePropertyChanged("BusyStatus");
				}
			}
		}

		/// <summary>
		/// Gets or sets the categories that are assigned to the appointment.
		/// </summary>
		/// <remarks>
		/// If the appointment is a recurrent appointment or an occurrence of it, setting this property will change
		/// this property value both for the regular and the occurrence appointment.
		/// </remarks>
		public CategoryList Categories
		{
			get
			{
				if (_categoryCollection == null && _parentCollection != null)
				{
					// first create the collection by its size
					_categoryCollection = new CategoryList(_parentCollection.Categories);
					if (_categories != null)
					{
						// then fill it with the items
						_categoryCollection.Clear();
						_categoryCollection.AddItems(_categories, _categoriesIndices);
						_categoriesIndices = null;
						_categories = null;
					}
				}
				return _categoryCollection;
			}
			internal set
			{
				if (Categories == null && value != null || Categories != null && !Categories.Equals(value))
				{
					RaiseItemPropertyChanged("Categories", Categories);
					_categoriesIndices = null;
					_categories = null;
					_categoryCollection = value;
					RaisePropertyChanged("Categories");
				}
			}
		}

		/// <summary>
		/// Gets or sets the contact that is an owner of this appointment. Actually this property is used
		/// to support representation of the appointments on per-owner basis.
		/// </summary>
		public Contact Owner
		{
			get
			{
				// Resolved in the same order as Label. There is no fallback, so an empty or
				// unknown id leaves Owner null.
				if (_owner == null && _parentCollection != null)
				{
					ContactCollection owners = _parentCollection.Owners;
					if (_ownerIndex != -1)
					{
						_owner = owners.FindByIndex(_ownerIndex);
						_ownerId = Guid.Empty;
					}
					else if (!_ownerId.Equals(Guid.Empty))
					{
						if (owners.Contains(_ownerId))
							_owner = owners[_ownerId];
					}
				}
				return _owner;
			}
			set
			{
				if (!object.ReferenceEquals(_owner, value))
				{
					// The old value is read through the getter, so exceptions are compared against
					// the resolved contact rather than the stored id.
					RaiseItemPropertyChanged("Owner", Owner);
					_ownerId = Guid.Empty;
					_ownerIndex = -1;
					_owner = value;
					RaisePropertyChanged("Owner");
				}
			}
		}

		internal Guid OwnerId
		{
			get
			{
				return _ownerId;
			}
		}

		/// <summary>
		/// Only the stored key changes; a resolved _owner is kept. Returns true when either the key
		/// or the resolved owner differs.
		/// </summary>
		internal bool SetOwnerId(Guid ownerId)
		{
			if (((_owner != null) && (!_owner.Id.Equals(ownerId))) || (_ownerId != ownerId))
			{
				_ownerId = ownerId;
				return true;
			}
			return false;
		}

		internal int OwnerIndex
		{
			get
			{
				return _ownerIndex;
			}
		}
		internal bool SetOwnerIndex(int ownerIndex)
		{
			if (((_owner != null) && (_owner.Index != ownerIndex)) || (_ownerIndex != ownerIndex))
			{
				_ownerIndex = ownerIndex;
				return true;
			}
			return false;
		}
		#endregion Properties

		#region Public methods

		/// <summary>
		/// Begins an editing session on an Appointment.
		/// </summary>
		/// <remarks>
		/// Whenever the user or the code makes changes to an appointment, the appointment is 
		/// updated in the collection as soon as it is changed. If you need to make changes to
		/// an existing appointment but you do not want the change to happen immediately, use the
		/// BeginEdit method before changing the appointment's properties. Once you make changes
		/// to the appointment, you can call EndEdit to make the changes take effect or you can 
		/// call <see cref="BasePersistableObject.CancelEdit"/> to restore the appointment to its
		/// state before the call to <see cref="BeginEdit"/>.
		/// </remarks>
		public override void BeginEdit()
		{
			// Nested calls are ignored, so the backups always hold the values from the start of
			// the outermost session.
			if (IsEdit)
				return;
			startBackup = _startTime;
			durationBackup = _duration;
			base.BeginEdit();
		}


		/// <summary>
		/// Saves changes to Appointment since the last time BeginEdit was called.
		/// </summary>
		/// <remarks>
		/// When you call this method, changes made after the call to BeginEdit are committed.
		/// 
		/// If you change your mind about making changes to the appointment, you can call 
		/// <see cref="BasePersistableObject.CancelEdit"/> to cancel the changes before calling EndEdit. The Appointment 
		/// will be restored to its original state.
		/// </remarks>
		protected override void EndEdit(bool canRaiseChangeNotification)
		{
			// Steps run in this order: backups, reminder flags, recurrence-state notification,
			// start-date check, occurrence-to-exception, base EndEdit, action re-registration and
			// change notification, then queued exception updates. editStamp is reset even when no
			// edit is open.
			editStamp = DateTime.MinValue;
			if (!IsEdit)
			{
				// Outside an edit, a leftover sync flag is discarded so it cannot trigger a later
				// sync.
				_isEndEditSyncNeeded = false;
				return;
			}
			startBackup = _startTime;
			durationBackup = _duration;
			PropagateToWinners(canRaiseChangeNotification);
			// A recurrence-state change made during the edit (GetRecurrencePattern,
			// ClearRecurrencePattern, CopyFrom, pattern loading) is reported here and forces the
			// sync path below.
			if (_isBeginEditSyncNeeded)
			{
				_isBeginEditSyncNeeded = false;
				_isEndEditSyncNeeded = true;
				if (canRaiseChangeNotification && isAttached)
					_parentCollection.OnAppointmentRecurrenceStateChanged(this, new AppointmentEventArgs(this));
			}
			if (_isEndEditSyncNeeded)
			{
				// A refused date move has already cancelled the edit and notified the collection.
				if (!CheckStartSynchronization(canRaiseChangeNotification))
				{
					ClearDictionary();
					return;
				}
				// When _isEndEditSyncNeeded is true, the occurrence
				// marks itself as an exception in EndEdit.
				if (_recurrenceState == RecurrenceStateEnum.Occurrence)
				{
					RecurrencePattern pattern = this.GetRecurrencePattern();
					if (pattern != null && !pattern.Exceptions.Contains(this))
					{
						_recurrenceState = RecurrenceStateEnum.Exception;
						pattern.Exceptions.Add(this);
						this.RaisePropertyChanged("RecurrenceState");
					}
				}
				_isEndEditSyncNeeded = false;
				base.EndEdit(false);
				if (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached)
				{
					// Restore the original action, tthe action should not be changed during the appointment changes
					foreach (Action a in _parentCollection.Actions)
					{
						if (object.ReferenceEquals(a.ParentAppointment, this))
						{
							_parentCollection.Actions.Remove(a);
							break;
						}
					}
					// add the current action
					if (_action != null)
						_parentCollection.Actions.Add(_action);
					if (canRaiseChangeNotification)
						_parentCollection.OnAppointmentChanged(this, new AppointmentEventArgs(this));
				}
			}
			else
			{
				base.EndEdit(false);
			}
			_UpdateBusinessGroups();
		}

		/// <summary>
		/// Returns a value indicating whether this appointment is considered to belong to the specified business group,
		/// taking into account the owner of the business group.
		/// </summary>
		/// <param name="groupOwner">
		/// Either one of <see cref="Contact"/>, <see cref="Category"/> or <see cref="Resource"/> objects
		/// depending on the groupBy paarameter value.
		/// </param>
		/// <param name="groupBy">
		/// Specifies one of recognized group key values - Category/Resource/Contact.
		/// </param>
		/// <returns>
		/// Returns true if within the business grouping by appointment category, resource/contact 
		/// the appointment is attached to the the specified owner. Returns false otherwise.
		/// </returns>
		/// <remarks>
		/// As an example, if this <see cref="Appointment"/> object is attached with one of the 
		/// <see cref="Category"/> objects that is the specified owner, this method will
		/// return true. If none of the categories this object is attached to match the specified 
		/// owner then this method will return false.
		/// </remarks>
		public bool IsGroupMember(BaseObject groupOwner, string groupBy)
		{
			// With no grouping, every appointment belongs. A null owner matches appointments with
			// nothing in the grouped list, or with no Owner. An owner of the wrong type throws.
			// Any groupBy other than Owner, Contact or Category is treated as Resource.
			if (string.IsNullOrEmpty(groupBy))
				return true;

			switch (groupBy)
			{
				case "Owner":
					if (groupOwner == null)
						return Owner == null;
					return object.ReferenceEquals(groupOwner, Owner);
				case "Contact":
					{
						Contact groupOwnerContact = groupOwner as Contact;
						if (groupOwner != null && groupOwnerContact == null)
							throw new ArgumentException("groupOwner");
						if (groupOwner == null)
							return Links.Count == 0;
						return Links.Contains(groupOwnerContact);
					}
				case "Category":
					{
						Category groupOwnerCategory = groupOwner as Category;
						if (groupOwner != null && groupOwnerCategory == null)
							throw new ArgumentException("groupOwner");
						if (groupOwner == null)
							return Categories.Count == 0;
						return Categories.Contains(groupOwnerCategory);
					}
				default /* Resource */:
					{
						Resource groupOwnerResource = groupOwner as Resource;
						if (groupOwner != null && groupOwnerResource == null)
							throw new ArgumentException("groupOwner");
						if (groupOwner == null)
							return Resources.Count == 0;
						return Resources.Contains(groupOwnerResource);
					}
			}
		}

		/// <summary>
		/// Replaces the business group owner of this appointment, if the grouping is specified. The owner is the
		/// value inside the collection with which this appointment is associated (i.e., specific contact, resource, etc).
		/// </summary>
		/// <param name="newOwner">A param indicating the new owner.</param>
		/// <param name="oldOwner">A param indicating the previous owner.</param>
		/// <param name="groupBy">Type of business group by which this item is being replaced.</param>
		internal void ReplaceGroupOwner(BaseObject newOwner, BaseObject oldOwner, string groupBy)
		{
			// For list groupings the whole list is replaced. Example: an appointment in categories
			// A and B, moved from A to C, ends with C only. The lists change without
			// notifications, and MarkChanged defers the sync to EndEdit.
			if (string.IsNullOrEmpty(groupBy) || object.ReferenceEquals(newOwner, oldOwner))
				return;

			switch (groupBy)
			{
				case "Owner":
					if (newOwner != null && !(newOwner is Contact))
						throw new ArgumentException("newOwner");
					Owner = newOwner as Contact;
					break;
				case "Contact":
					{
						Contact newOwnerContact = newOwner as Contact;
						if (newOwner != null && newOwnerContact == null)
							throw new ArgumentException("newOwner");
						Contact oldOwnerContact = oldOwner as Contact;
						if (oldOwner != null && oldOwnerContact == null)
							throw new ArgumentException("oldOwner");
						if (_ChangeBusinessGroupOwner(Links, newOwnerContact, oldOwnerContact))
							MarkChanged();
						break;
					}
				case "Category":
					{
						Category newOwnerCategory = newOwner as Category;
						if (newOwner != null && newOwnerCategory == null)
							throw new ArgumentException("newOwner");
						Category oldOwnerCategory = oldOwner as Category;
						if (oldOwner != null && oldOwnerCategory == null)
							throw new ArgumentException("oldOwner");
						if (_ChangeBusinessGroupOwner(Categories, newOwnerCategory, oldOwnerCategory))
							MarkChanged();
						break;
					}
				default: // Resource
					{
						Resource newOwnerResource = newOwner as Resource;
						if (newOwner != null && newOwnerResource == null)
							throw new ArgumentException("newOwner");
						Resource oldOwnerResource = oldOwner as Resource;
						if (oldOwner != null && oldOwnerResource == null)
							throw new ArgumentException("oldOwner");
						if (_ChangeBusinessGroupOwner(Resources, newOwnerResource, oldOwnerResource))
							MarkChanged();
						break;
					}
			}
		}

		/// <summary>
		/// If this appointment is a recurring appointment, the recurrence pattern
		/// is removed and this appointment's RecurrenceState becomes NotRecurring.
		/// </summary>
		public void ClearRecurrencePattern()
		{
			// Has no effect unless this is a master with a pattern. Inside an edit the collection
			// is told at EndEdit; otherwise it is told at once.
			if (_recurrencePattern != null && _recurrenceState == RecurrenceStateEnum.Master)
			{
				DetachRecurrencePattern();
				_recurrencePattern = null;
				_recurrenceState = RecurrenceStateEnum.NotRecurring;
				RaisePropertyChanged("RecurrenceState");
				if (IsEdit)
				{
					// this is the edit which must part of batch notifications
					_isBeginEditSyncNeeded = true;
				}
				else
				{
					_RaiseAppointmentChangedIfNotEdit();
				}
			}
		}

		/// <summary>
		/// Get the RecurrencePattern object for the appointment.
		/// The RecurrenceState of appointment must be NotRecurring, Master, Occurrence 
		/// or Exception, since only regular appointments and occurrences are used.
		/// </summary>
		/// <returns>RecurrencePattern object.</returns>
		public RecurrencePattern GetRecurrencePattern()
		{
			// On a non-recurring appointment this call turns it into a master with a new pattern
			// and raises notifications. A caller that only wants to read should check
			// RecurrenceState first. Occurrences and exceptions get their parent's pattern.
			if (_recurrencePattern == null && _recurrenceState == RecurrenceStateEnum.NotRecurring)
			{
				_recurrencePattern = new RecurrencePattern(this);
				_recurrenceState = RecurrenceStateEnum.Master;
				AttachRecurrencePattern();
				this.RaisePropertyChanged("RecurrenceState");

				if (IsEdit)
				{
					// this is the edit which must part of batch notifications
					_isBeginEditSyncNeeded = true;
				}
				else
				{
					_RaiseAppointmentChangedIfNotEdit();
				}
			}
			else if (_recurrencePattern != null && _recurrencePattern.Owner._parentCollection == null)
			{
				// A pattern whose owner has no collection takes this appointment's collection.
				_recurrencePattern.Owner._parentCollection = this._parentCollection;
			}
			else if (_recurrencePattern == null && _parentRecurrence != null)
			{
				return _parentRecurrence.GetRecurrencePattern();
			}
			return _recurrencePattern;
		}

		/// <summary>
		/// Copies the data from this Appointment to another Appointment.
		/// </summary>
		/// <returns> Returns a new instance of <see cref="Appointment"/> that is similar to the current instance.</returns>
		public Appointment Copy()
		{
			// shallow copy with keeping references on recurring appoinments
			Appointment app = MemberCopy();

			// The copy is detached and never shares the pattern: a master gets its own cloned
			// pattern, owned by the copy. The memberwise copy still shares the parent recurrence,
			// reminder and action.
			if (IsRecurring)
			{
				app._recurrencePattern = _recurrencePattern.Clone();
				app._recurrencePattern.Owner = app;
				app.AttachRecurrencePattern();
			}
			return app;
		}

		/// <summary>
		/// A copy of the appointment for its pattern's lists (the web schedule's removed occurrences): detached, without
		/// a pattern, unchanged, its reminder state not carried over.
		/// </summary>
		internal Appointment CopyForPattern()
		{
			return MemberCopy();
		}

		/// <summary>
		/// Used for Removed placeholders. The reminder, action and queued exception updates are not
		/// carried over.
		/// </summary>
		internal Appointment CloneForException()
		{
			// shallow copy with keeping references on recurring appoinments
			Appointment app = MemberCopy();
			//breaking single Id references
			app._reminder = null;
			app._action = null;
			app._exceptionsToUpdate = null;
			return app;
		}

		/// <summary>
		/// Copies all the information from one Appointment to another.
		/// </summary>
		/// <param name="app">The Appointment IDataErrorInfoect to copy the data from.</param>
		/// <param name="includeKeys">
		/// If true, every Appointment in the collection will have the exact same ID and Index.
		/// If false, the calling Appointment will keep its current Id and get a new index.
		/// </param>
		public void CopyFrom(Appointment app, bool includeKeys)
		{
			CopyFrom(app, includeKeys, true);
		}

		/// <summary>
		/// Copies all the information from one Appointment to another.
		/// </summary>
		/// <param name="app">The Appointment to copy the data from.</param>
		/// <param name="includeKeys">
		/// If true, every Appointment in the collection will have the exact same ID and Index.
		/// If false, the calling Appointment will keep its current Id and get a new index.
		/// </param>
		/// <param name="includeRecurrenceInformation">
		/// Determines whether to include recurrence information - recurrence pattern for regular 
		/// recurring appointments or parent recurring appointment for occurrences/exceptions --
		/// in the copy operation.
		/// </param>
		public void CopyFrom(Appointment app, bool includeKeys, bool includeRecurrenceInformation)
		{
			// Unless an edit is already open, all property sets run in one internal session.
			// EndEdit(true) then syncs and reports them once.
			bool setClean = !IsEdit;
			if (setClean)
			{
				startBackup = _startTime;
				durationBackup = _duration;
				BeginEditInternal();
			}
			if (includeKeys)
			{
				Id = app.Id;
				Index = app.Index;
			}
			if (includeRecurrenceInformation)
			{
				// A master leaving that state detaches and drops its pattern first.
				if (RecurrenceState != app.RecurrenceState)
				{
					_isBeginEditSyncNeeded = true;
					if (RecurrenceState == RecurrenceStateEnum.Master)
					{
						DetachRecurrencePattern();
						_recurrencePattern = null;
					}
					this.RecurrenceState = app.RecurrenceState;
				}
				if (RecurrenceState == RecurrenceStateEnum.Master)
				{
					if (_recurrencePattern != null)
						DetachRecurrencePattern();
					// The pattern is cloned, not shared, and the source's queued exception updates
					// are taken over.
					_recurrencePattern = app.GetRecurrencePattern().Clone();
					_exceptionsToUpdate = app._exceptionsToUpdate;
					_isBeginEditSyncNeeded = true;
					_recurrencePattern.Owner = this;
					AttachRecurrencePattern();
				}
				else if (RecurrenceState != RecurrenceStateEnum.NotRecurring)
				{
					this._parentRecurrence = app.ParentRecurrence;
				}
			}
			Subject = app.Subject;
			Body = app.Body;
			Location = app.Location;
			// Start is set before Duration, and AllDayEvent after both, so the whole-day check and
			// any widening run against the copied range.
			Start = app.Start;
			Duration = app.Duration;
			AllDayEvent = app.AllDayEvent;
			Importance = app.Importance;
			Sensitivity = app.Sensitivity;
			Tag = app.Tag;
			// The field is set directly: the source's Action instance is shared and no
			// notification is raised.
			_action = app.Action;
			_autoResolvedWinner = app.AutoResolvedWinner;
			BusyStatus = app.BusyStatus;
			Label = app.Label;

			ReminderOverrideDefault = app.ReminderOverrideDefault;
			ReminderPlaySound = app.ReminderPlaySound;
			ReminderSoundFile = app.ReminderSoundFile;
			ReminderTimeBeforeStart = app.ReminderTimeBeforeStart;

			ReminderSet = app.ReminderSet;
			// Inside this session, ReminderSet = false only flags the reminder, so here it is
			// removed from the collection's list at once. A kept reminder takes the source's next
			// date without notification.
			if (_reminder != null)
			{
				if (!ReminderSet)
				{
					_parentCollection.Reminders.Remove(_reminder);
					_reminder = null;
				}
				else
				{
					_reminder._setNextReminderDateSilently(app.Reminder.NextReminderDate);
				}
			}

			// The lists are stored as id and index arrays, so they resolve against this
			// appointment's collection on the next read.
			if (!BaseList<Category>.IsEquals(Categories, app.Categories))
			{
				RaiseItemPropertyChanged("Categories", Categories);
				_categoryCollection = null;
				_categories = GetIds(app.Categories);
				_categoriesIndices = GetIndices(app.Categories);
				RaisePropertyChanged("Categories");
			}
			if (!BaseList<Resource>.IsEquals(Resources, app.Resources))
			{
				RaiseItemPropertyChanged("Resources", Resources);
				_resourceCollection = null;
				_resources = GetIds(app.Resources);
				_resourcesIndices = GetIndices(app.Resources);
				RaisePropertyChanged("Resources");
			}
			if (!BaseList<Contact>.IsEquals(Links, app.Links))
			{
				RaiseItemPropertyChanged("Links", Links);
				_linkCollection = null;
				_links = GetIds(app.Links);
				_linksIndices = GetIndices(app.Links);
				RaisePropertyChanged("Links");
			}

			Owner = app.Owner;

			Private = app.Private;
			CustomData = app.CustomData;
			AppointmentType = app.AppointmentType;

			if (setClean)
				EndEdit(true);
		}

		/// <summary>
		/// Copies only the recurrence information of another appointment, as the recurrence form does when
		/// it applies the pattern it edited on a copy: the recurrence state and, for a master, a clone of
		/// its pattern (occurrences and exceptions take its parent recurrence). Other properties stay.
		/// </summary>
		internal void CopyPatternFrom(Appointment app)
		{
			bool setClean = !IsEdit;
			if (setClean)
			{
				startBackup = _startTime;
				durationBackup = _duration;
				BeginEditInternal();
			}
			if (RecurrenceState != app.RecurrenceState)
			{
				_isBeginEditSyncNeeded = true;
				if (RecurrenceState == RecurrenceStateEnum.Master)
				{
					DetachRecurrencePattern();
					_recurrencePattern = null;
				}
				this.RecurrenceState = app.RecurrenceState;
			}
			if (RecurrenceState == RecurrenceStateEnum.Master)
			{
				if (_recurrencePattern != null)
					DetachRecurrencePattern();
				_recurrencePattern = app.GetRecurrencePattern().Clone();
				_isBeginEditSyncNeeded = true;
				_recurrencePattern.Owner = this;
				AttachRecurrencePattern();
			}
			else if (RecurrenceState != RecurrenceStateEnum.NotRecurring)
			{
				this._parentRecurrence = app.ParentRecurrence;
			}
			if (setClean)
				EndEdit(true);
		}

		/// <summary>
		/// Removes the appointment from its collection.
		/// </summary>
		/// <remarks>
		/// If it is an occurrence, it is added to the removed occurrences of its <see cref="RecurrencePattern"/>.
		/// If it is an exception appointment, it is removed from <see cref="RecurrencePattern"/>s
		/// <b>Exceptions</b> collection and added to its removed occurrences.
		/// </remarks>
		public void Delete()
		{
			// An occurrence or exception stays in its series as a removed date. Only a standalone
			// or master appointment leaves the collection, and only when attached.
			switch (this._recurrenceState)
			{
				case RecurrenceStateEnum.Occurrence:
					_parentRecurrence.GetRecurrencePattern().RemovedOccurrences.Add(this);
					_parentCollection.OnAppointmentRemoved(this, new AppointmentEventArgs(this));
					break;
				case RecurrenceStateEnum.Exception:
					_parentRecurrence.GetRecurrencePattern().Exceptions.Remove(this);
					_parentRecurrence.GetRecurrencePattern().RemovedOccurrences.Add(this);
					_parentCollection.OnAppointmentRemoved(this, new AppointmentEventArgs(this));
					break;
				default:
					if (isAttached)
						_parentCollection.Remove(this);
					break;
			}
		}

		/// <summary>
		/// Returns a TimeSpan object representing how much time is left until the appointment starts.
		/// </summary>
		/// <returns>A TimeSpan object representing how much time is left until the appointment starts</returns>
		public TimeSpan GetTimeTillEvent()
		{
			return Start - DateTime.Now;
		}

		/// <summary>
		/// Saves this appointment as the specified file format.
		/// </summary>
		/// <param name="path">Path to save.</param>
		/// <param name="fileFormat">Format of the file to be created.</param>
		public void SaveAs(string path, FileFormatEnum fileFormat)
		{
			// Requires the appointment to be in a collection with storage; it is exported as a
			// one-item list.
			List<Appointment> list = new List<Appointment>();
			list.Add(this);
			((MisaViaStorage)ParentCollection.ParentStorage.ScheduleStorage).Export(path, list, fileFormat);
		}
		#endregion Public methods

		#region Serialization methods and internals
		/// <summary>
		/// Enables custom serialization and deserialization of an Appointment object.
		/// </summary>
		/// <param name="node">XmlNode containing the serialized data</param>
		/// <returns>True if successfull; False if not</returns>
		public override bool FromXml(XmlNode node)
		{
			bool res = false;
			// The node is re-parsed with the storage reader settings.
			using (TextReader tr = new StringReader(node.OuterXml))
			using (XmlReader reader = XmlReader.Create(tr, XmlStorageFormat.ReaderSettings))
			{
				res = this.FromXml(reader);
			}
			return res;
		}

		/// <summary>
		/// Initializes an Appointment object from an XmlReader object.
		/// </summary>
		/// <param name="reader">XmlReader to load from.</param>
		/// <returns>True if successful; false otherwise.</returns>
		public override bool FromXml(XmlReader reader)
		{
			bool modified = false;

			bool setClean = !IsEdit;
			if (setClean)
			{
				startBackup = _startTime;
				durationBackup = _duration;
				BeginEditInternal();
			}
			try
			{
				// The element must carry Id and Index attributes. An early return still runs the
				// finally block, which closes the internal edit.
				if (!reader.Read() || !reader.IsStartElement() || !reader.HasAttributes)
					return false;
				SetId(new Guid(reader.GetAttribute("Id")));
				SetIndex(int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture));

				string body = "";
				string subject = "";
				string location = "";
				// The loop stops at the first node that is not an element start, so child elements
				// are read only while they follow one another.
				while (reader.Read() && reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "Body":
							body = XmlStorageFormat.ReadElementText(reader);
							break;
						case "Location":
							location = XmlStorageFormat.ReadElementText(reader);
							break;
						case "Subject":
							subject = XmlStorageFormat.ReadElementText(reader);
							break;
						case "Start":
							DateTime start = CalendarInfo.XmlConvertToDateTime(XmlStorageFormat.ReadElementText(reader));
							if (start != _startTime)
							{
								originalStartDate = _startTime = start;
								modified = true;
							}
							break;
						case "Duration":
							TimeSpan duration = TimeSpan.FromTicks(long.Parse(XmlStorageFormat.ReadElementText(reader), CultureInfo.InvariantCulture));
							if (duration != _duration)
							{
								_duration = duration;
								modified = true;
							}
							break;
						case "Owner":
							{
								Guid newOwnerId = new Guid(reader.GetAttribute("Id"));
								int newOwnerIndex = int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture);
								if (((_owner != null) && (!_owner.Id.Equals(newOwnerId))) || ((_owner == null) && (!_ownerId.Equals(newOwnerId))))
								{
									_owner = null;
									_ownerId = newOwnerId;
									_ownerIndex = newOwnerIndex;
									modified = true;
								}
								break;
							}
						case "AppointmentProps":
							using (XmlReader subReader = reader.ReadSubtree())
								modified |= ReadAppointmentProperties(subReader);
							break;
					}
				}

				// Body, Location and Subject are omitted by ToXml when empty, so their absence
				// applies an empty string here.
				if (!body.Equals(_body))
				{
					_body = body;
					modified = true;
				}
				if (!location.Equals(_location))
				{
					_location = location;
					modified = true;
				}
				if (!subject.Equals(_subject))
				{
					_subject = subject;
					modified = true;
				}
			}
			finally
			{
				// A modified load takes the sync path in EndEdit.
				if (modified)
					_isEndEditSyncNeeded = true;
				if (setClean)
					EndEdit();
			}
			return modified;
		}

		/// <summary>
		/// Serializes an Appointment object.
		/// </summary>
		/// <param name="writer">XmlWriter to use.</param>
		public override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Appointment");
			writer.WriteAttributeString("Id", this.Id.ToString());
			writer.WriteAttributeString("Index", this.Index.ToString(CultureInfo.InvariantCulture));

			if (!string.IsNullOrEmpty(Body))
				writer.WriteElementString("Body", Body);
			if (!string.IsNullOrEmpty(Location))
				writer.WriteElementString("Location", Location);
			if (!string.IsNullOrEmpty(Subject))
				writer.WriteElementString("Subject", Subject);

			CalendarInfo cal = null;
			if (_parentCollection != null)
				cal = _parentCollection.CalendarInfo;
			else if (ParentRecurrence != null && ParentRecurrence._parentCollection != null)
				cal = ParentRecurrence._parentCollection.CalendarInfo;

			// With a UTC calendar, Start is written in UTC with the "r" format; otherwise it is
			// written as local time in the invariant format. The calendar comes from the
			// collection or, for an occurrence, from the parent series' collection.
			if (cal != null && cal.DateTimeKind == DateTimeKind.Utc)
				writer.WriteElementString("Start", cal.ToUniversalTime(_startTime).ToString("r", CultureInfo.InvariantCulture));
			else
				writer.WriteElementString("Start", _startTime.ToString(CultureInfo.InvariantCulture));

			// Duration is written as raw ticks: one hour is 36000000000.
			writer.WriteElementString("Duration", _duration.Ticks.ToString(CultureInfo.InvariantCulture));
			// Owner is read through the getter so a stored id is resolved first. An unresolved
			// owner is not written, and FromXml then keeps the current owner.
			if (Owner != null)
			{
				writer.WriteStartElement("Owner");
				writer.WriteAttributeString("Id", _owner.Id.ToString());
				writer.WriteAttributeString("Index", _owner.Index.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}

			WriteAppointmentProperties(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Converts appointment properties not in serializable object state to the string as an XML.
		/// </summary>
		/// <returns>produced string.</returns>
		public string GetAppointmentProperties()
		{
			StringBuilder sb = new StringBuilder();
			using (TextWriter tw = new StringWriter(sb, CultureInfo.InvariantCulture))
			using (XmlWriter writer = XmlWriter.Create(tw, XmlStorageFormat.WriterSettings))
			{
				WriteAppointmentProperties(writer);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Converts XML to appointment properties not in serializable object state.
		/// </summary>
		/// <param name="source">string containing XML.</param>
		/// <returns>True if appointment was modified; False otherwise.</returns>
		public bool SetAppointmentProperties(string source)
		{
			// source must not be null. A blank string changes nothing, whereas an empty
			// AppointmentProps element resets every property to its default.
			source = source.Trim();
			if (!string.IsNullOrEmpty(source))
			{
				using (TextReader tr = new StringReader(source))
				using (XmlReader reader = XmlReader.Create(tr, XmlStorageFormat.ReaderSettings))
				{
					return ReadAppointmentProperties(reader);
				}
			}
			return false;
		}

		internal bool ReadAppointmentPropertiesFromNode(XmlNode node)
		{
			using (TextReader tr = new StringReader(node.OuterXml))
			using (XmlReader reader = XmlReader.Create(tr, XmlStorageFormat.ReaderSettings))
			{
				return this.ReadAppointmentProperties(reader);
			}
		}

		/// <summary>
		/// The writer omits default values, so every property absent from the XML is reset to its
		/// default here: all-day off, no recurrence, no reminder, no action, empty lists. The
		/// defaults below must match the omission tests in WriteAppointmentProperties.
		/// </summary>
		internal bool ReadAppointmentProperties(XmlReader reader)
		{
			bool modified = false;
			// Moves onto the AppointmentProps element; the loop then reads its children.
			reader.Read();

			bool allDayEvent = false;

			bool autoResolvedWinner = false;

			bool privateVal = false;
			ImportanceEnum importance = ImportanceEnum.Normal;
			SensitivityEnum sensitivity = SensitivityEnum.Normal;
			bool recurrencePatternRead = false;
			Action action = null;
			bool reminderRead = false;
			bool categoriesRead = false;
			bool resourcesRead = false;
			bool linksRead = false;
			string customData = null;
			string appointmentType = null;

			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.Name)
				{
					case "AllDayEvent":
						allDayEvent = bool.Parse(XmlStorageFormat.ReadElementText(reader));
						break;
					case "AutoResolvedWinner":
						autoResolvedWinner = bool.Parse(XmlStorageFormat.ReadElementText(reader));
						break;
					case "Private":
						privateVal = bool.Parse(XmlStorageFormat.ReadElementText(reader));
						break;
					case "Importance":
						importance = (ImportanceEnum)int.Parse(XmlStorageFormat.ReadElementText(reader), CultureInfo.InvariantCulture);
						break;
					case "Sensitivity":
						sensitivity = (SensitivityEnum)int.Parse(XmlStorageFormat.ReadElementText(reader), CultureInfo.InvariantCulture);
						break;
					case "RecurrencePattern":
						// The old pattern stops raising into this appointment before it is
						// replaced.
						if (_recurrencePattern != null)
							_recurrencePattern.UnsubscribeFromPropertyChanged();
						DetachRecurrencePattern();
						_recurrencePattern = new RecurrencePattern(this);
						_recurrenceState = RecurrenceStateEnum.Master;
						// The pattern's result is kept so EndEdit reports the recurrence change.
						using (XmlReader subReader = reader.ReadSubtree())
							_isBeginEditSyncNeeded = _recurrencePattern.FromXmlInternal(subReader);
						AttachRecurrencePattern();
						recurrencePatternRead = true;
						break;
					case "Action":
						action = new Action();
						using (XmlReader subReader = reader.ReadSubtree())
							action.FromXmlInternal(subReader);
						action.ParentAppointment = this;
						break;
					case "Reminder":
						using (XmlReader subReader = reader.ReadSubtree())
						{
							bool overrideDefault = false;
							// These match the field defaults and the writer's omission tests:
							// sound on, no file, 15 minutes.
							bool playSound = true;
							string soundFile = "";
							TimeSpan timeBeforeStart = TimeSpan.FromMinutes(15);

							subReader.Read();
							while (subReader.Read() && subReader.NodeType == XmlNodeType.Element)
							{
								switch (subReader.Name)
								{
									case "OverrideDefault":
										overrideDefault = bool.Parse(XmlStorageFormat.ReadElementText(subReader));
										break;
									case "PlaySound":
										playSound = bool.Parse(XmlStorageFormat.ReadElementText(subReader));
										break;
									case "SoundFile":
										soundFile = XmlStorageFormat.ReadElementText(subReader);
										break;
									case "TimeBeforeStart":
										timeBeforeStart = TimeSpan.FromTicks(long.Parse(XmlStorageFormat.ReadElementText(subReader), CultureInfo.InvariantCulture));
										break;
									// A different value creates or clears the reminder. An equal
									// value inside an edit reconciles any pending add or clear
									// from the current session with the XML.
									case "Set":
										bool newReminderSet = bool.Parse(XmlStorageFormat.ReadElementText(subReader));
										if (newReminderSet != ReminderSet)
										{
											modified = true;
											if (newReminderSet)
											{
												CreateReminder();
											}
											else
												ClearReminder();
										}
										else if (IsEdit)
										{
											if (_isBeginEditReminder && !newReminderSet)
											{
												_reminder = null;
												_isChanged = _isBeginEditReminder = false;
											}
											if (_clearReminder && newReminderSet)
											{
												CreateReminder();
												_isChanged = _clearReminder = false;
											}
										}
										break;
									// Applied only if a reminder exists at this point, so Set must
									// come before NextReminderDate, which is the order the writer
									// emits them.
									case "NextReminderDate":
										{
											DateTime newNextReminderDate = CalendarInfo.XmlConvertToDateTime(XmlStorageFormat.ReadElementText(subReader));
											if (_reminder != null)
											{
												_reminder._setNextReminderDateSilently(newNextReminderDate);
											}
											break;
										}
								}

							}
							if (overrideDefault != _overrideDefaultReminderSettings)
							{
								_overrideDefaultReminderSettings = overrideDefault;
								modified = true;
							}
							if (playSound != _reminderPlaySound)
							{
								_reminderPlaySound = playSound;
								modified = true;
							}
							if (!soundFile.Equals(_soundFile))
							{
								_soundFile = soundFile;
								modified = true;
							}
							if (timeBeforeStart != _reminderTimeBeforeStart)
							{
								_reminderTimeBeforeStart = timeBeforeStart;
								modified = true;
							}
						}
						if (_reminder != null)
							_reminder.UpdateNextReminderDate();
						reminderRead = true;
						break;
					case "BusyStatus":
						Guid newBusyStatusId = new Guid(reader.GetAttribute("Id"));
						int newBusyStatusIndex = int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture);
						if (((_busyStatus != null) && (!_busyStatus.Id.Equals(newBusyStatusId))) || ((_busyStatus == null) && (!_busyStatusId.Equals(newBusyStatusId))))
						{
							_busyStatus = null;
							_busyStatusId = newBusyStatusId;
							_busyStatusIndex = newBusyStatusIndex;
							modified = true;
						}
						break;
					case "Label":
						Guid newLabelId = new Guid(reader.GetAttribute("Id"));
						int newLabelIndex = int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture);
						if (((_label != null) && (!_label.Id.Equals(newLabelId))) || ((_label == null) && (!_labelId.Equals(newLabelId))))
						{
							_label = null;
							_labelId = newLabelId;
							_labelIndex = newLabelIndex;
							modified = true;
						}
						break;
					case "Categories":
						categoriesRead = true;
						using (XmlReader subReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							ReadArray(subReader, ids, indices);
							// Compared with the built list only. If the list was never built,
							// GetIds yields an empty array and any non-empty read list counts as
							// changed.
							if (ArrayConvert(ids, GetIds(_categoryCollection)))
							{
								_categoryCollection = null;
								_categories = ids.ToArray();
								_categoriesIndices = indices.ToArray();
								modified = true;
							}
						}
						break;
					case "Resources":
						resourcesRead = true;
						using (XmlReader subReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							ReadArray(subReader, ids, indices);
							if (ArrayConvert(ids, GetIds(_resourceCollection)))
							{
								_resourceCollection = null;
								_resources = ids.ToArray();
								_resourcesIndices = indices.ToArray();
								modified = true;
							}
						}
						break;
					case "Links":
						linksRead = true;
						using (XmlReader subReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							ReadArray(subReader, ids, indices);
							if (ArrayConvert(ids, GetIds(_linkCollection)))
							{
								_linkCollection = null;
								_links = ids.ToArray();
								_linksIndices = indices.ToArray();
								modified = true;
							}
						}
						break;
					case "CustomData":
						customData = XmlStorageFormat.ReadElementText(reader);
						break;
					case "AppointmentType":
						appointmentType = XmlStorageFormat.ReadElementText(reader);
						break;
				}
			}

			if (_customData != customData)
			{
				_customData = customData;
				modified = true;
			}

			if (_appointmentType != appointmentType)
			{
				_appointmentType = appointmentType;
				modified = true;
			}

			if (_allDayEvent != allDayEvent)
			{
				_allDayEvent = allDayEvent;
				// A loaded all-day flag is kept only when the range already spans whole days; no
				// widening happens here.
				if (_allDayEvent && !IsFullDayRange())
					_allDayEvent = false;
				modified = true;
			}
			if (_autoResolvedWinner != autoResolvedWinner)
			{
				_autoResolvedWinner = autoResolvedWinner;
				modified = true;
			}
			if (_private != privateVal)
			{
				_private = privateVal;
				modified = true;
			}
			if (_importance != importance)
			{
				_importance = importance;
				modified = true;
			}
			if (_sensitivity != sensitivity)
			{
				_sensitivity = sensitivity;
				modified = true;
			}
			if (!recurrencePatternRead)
				// reset recurring info if the xml text did not contain it 
				ClearRecurrencePattern();

			// Any Action element yields a new instance, so its presence always counts as a
			// modification. Its absence clears the action.
			if (!object.ReferenceEquals(_action, action))
			{
				_action = action;
				modified = true;
			}
			if (!reminderRead && _reminder != null)
			{
				modified = true;
				ClearReminder();
			}
			// Missing lists clear the built list in place and drop the stored arrays; this does
			// not set modified.
			if (!categoriesRead)
			{
				if (_categoryCollection != null)
					_categoryCollection.Clear();
				_categories = null;
				_categoriesIndices = null;
			}
			if (!resourcesRead)
			{
				if (_resourceCollection != null)
					_resourceCollection.Clear();
				_resources = null;
				_resourcesIndices = null;
			}
			if (!linksRead)
			{
				if (_linkCollection != null)
					_linkCollection.Clear();
				_links = null;
				_linksIndices = null;
			}
			// Closes edit sessions still open on the pattern's exceptions and removed occurrences.
			if (_recurrencePattern != null)
			{
				foreach (Appointment exc in _recurrencePattern.Exceptions)
					if (exc.IsEdit)
						exc.EndEdit();
				foreach (Appointment occ in _recurrencePattern.RemovedOccurrences)
					if (occ.IsEdit)
						occ.EndEdit();
			}
			return modified;
		}

		/// <summary>
		/// The first Read lands on the container element. Each following child contributes its Id
		/// and Index attributes, both of which are required.
		/// </summary>
		static void ReadArray(XmlReader reader, List<Guid> ids, List<int> indices)
		{
			reader.Read();//element
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				ids.Add(new Guid(reader.GetAttribute("Id")));
				indices.Add(int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Default values are omitted. BusyStatus and Label are always written, from the stored id
		/// and index while unresolved, so unresolved keys survive a round trip.
		/// </summary>
		internal void WriteAppointmentProperties(XmlWriter writer)
		{
			writer.WriteStartElement("AppointmentProps");
			if (_allDayEvent)
				writer.WriteElementString("AllDayEvent", _allDayEvent.ToString(CultureInfo.InvariantCulture));

			if (_autoResolvedWinner)
				writer.WriteElementString("AutoResolvedWinner", _autoResolvedWinner.ToString(CultureInfo.InvariantCulture));
			if (_private)
				writer.WriteElementString("Private", _private.ToString(CultureInfo.InvariantCulture));

			if (_importance != ImportanceEnum.Normal)
				writer.WriteElementString("Importance", ((int)_importance).ToString(CultureInfo.InvariantCulture));
			if (_sensitivity != SensitivityEnum.Normal)
				writer.WriteElementString("Sensitivity", ((int)_sensitivity).ToString(CultureInfo.InvariantCulture));

			if (IsRecurring && _recurrencePattern != null)
				_recurrencePattern.ToXmlInternal(writer);

			// Reminder also returns a reminder pending removal; its Set element is then false.
			if (this.Reminder != null)
			{
				writer.WriteStartElement("Reminder");
				if (_overrideDefaultReminderSettings)
					writer.WriteElementString("OverrideDefault", _overrideDefaultReminderSettings.ToString(CultureInfo.InvariantCulture));

				if (!_reminderPlaySound)
					writer.WriteElementString("PlaySound", _reminderPlaySound.ToString(CultureInfo.InvariantCulture));
				if (!string.IsNullOrEmpty(_soundFile))
					writer.WriteElementString("SoundFile", _soundFile);
				// Exactly 15 minutes is omitted; 15.5 minutes is written.
				if (_reminderTimeBeforeStart.TotalMinutes != 15)
					writer.WriteElementString("TimeBeforeStart", _reminderTimeBeforeStart.Ticks.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("Set", ReminderSet.ToString(CultureInfo.InvariantCulture));

				CalendarInfo cal = null;
				if (_parentCollection != null)
					cal = _parentCollection.CalendarInfo;
				else if (ParentRecurrence != null && ParentRecurrence._parentCollection != null)
					cal = ParentRecurrence._parentCollection.CalendarInfo;

				if (cal != null && cal.DateTimeKind == DateTimeKind.Utc)
					writer.WriteElementString("NextReminderDate", cal.ToUniversalTime(_reminder.NextReminderDate).ToString("r", CultureInfo.InvariantCulture));
				else
					writer.WriteElementString("NextReminderDate", _reminder.NextReminderDate.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}

			if (_action != null)
				this.Action.ToXmlInternal(writer);

			writer.WriteStartElement("BusyStatus");
			if (_busyStatus == null)
			{
				writer.WriteAttributeString("Id", _busyStatusId.ToString());
				writer.WriteAttributeString("Index", _busyStatusIndex.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteAttributeString("Id", _busyStatus.Id.ToString());
				writer.WriteAttributeString("Index", _busyStatus.Index.ToString(CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();

			writer.WriteStartElement("Label");
			if (_label == null)
			{
				writer.WriteAttributeString("Id", _labelId.ToString());
				writer.WriteAttributeString("Index", _labelIndex.ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteAttributeString("Id", _label.Id.ToString());
				writer.WriteAttributeString("Index", _label.Index.ToString(CultureInfo.InvariantCulture));
			}
			writer.WriteEndElement();

			if (Categories != null && Categories.Count > 0)
			{
				writer.WriteStartElement("Categories");
				WriteArray(writer, Categories);
				writer.WriteEndElement();
			}
			if (Resources != null && Resources.Count > 0)
			{
				writer.WriteStartElement("Resources");
				WriteArray(writer, Resources);
				writer.WriteEndElement();
			}
			if (Links != null && Links.Count > 0)
			{
				writer.WriteStartElement("Links");
				WriteArray(writer, Links);
				writer.WriteEndElement();
			}

			if (!string.IsNullOrEmpty(_customData))
				writer.WriteElementString("CustomData", _customData);

			if (!string.IsNullOrEmpty(_appointmentType))
				writer.WriteElementString("AppointmentType", _appointmentType);

			writer.WriteEndElement();
		}

		static void WriteArray<T>(XmlWriter writer, BaseList<T> collection)
			where T : BasePersistableObject
		{
			foreach (T item in collection)
			{
				writer.WriteStartElement("Obj");
				writer.WriteAttributeString("Id", item.Id.ToString());
				writer.WriteAttributeString("Index", item.Index.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Returns true when the lists differ, ignoring order. Example: {A,B} against {B,A} gives
		/// false; {A} against {A,B} gives true.
		/// </summary>
		static bool ArrayConvert(List<Guid> ids, Guid[] realArray)
		{
			if (ids.Count != realArray.Length)
				return true;
			foreach (Guid id in realArray)
				if (!ids.Contains(id))
					return true;
			return false;
		}

		internal static Guid[] GetIds<T>(BaseList<T> list)
			where T : BasePersistableObject
		{
			Guid[] ids;
			if (list == null)
			{
				ids = new Guid[0];
			}
			else
			{
				ids = new Guid[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					ids[i] = list[i].Id;
				}
			}
			return ids;
		}

		/// <summary>
		/// Negative indices are skipped, so the result can be shorter than GetIds for the same
		/// list, and positions need not line up. A null list gives an empty array.
		/// </summary>
		internal static int[] GetIndices<T>(BaseList<T> list)
			where T : BasePersistableObject
		{
			List<int> indices = new List<int>();
			if (list != null)
				foreach (T item in list)
					if (item.Index >= 0)
						indices.Add(item.Index);
			return indices.ToArray();
		}
		#endregion Serialization methods and internals
		#region Binary serialization
		/// <summary>
		/// GetObjectData writes only ids, indices and arrays, so resolved references are copied
		/// back into them first.
		/// </summary>
		[OnSerializing]
		private void OnSerializingMethod(StreamingContext context)
		{
			//binary case
			if (_busyStatus != null)
			{
				_busyStatusId = _busyStatus.Id;
				_busyStatusIndex = _busyStatus.Index;
			}
			if (_label != null)
			{
				_labelId = _label.Id;
				_labelIndex = _label.Index;
			}
			if (_owner != null)
			{
				_ownerId = _owner.Id;
				_ownerIndex = _owner.Index;
			}
			_categories = GetIds(_categoryCollection);
			_resources = GetIds(_resourceCollection);
			_links = GetIds(_linkCollection);

			_categoriesIndices = GetIndices(_categoryCollection);
			_resourcesIndices = GetIndices(_resourceCollection);
			_linksIndices = GetIndices(_linkCollection);
		}

		[OnSerialized]
		private void OnSerializedMethod(StreamingContext context)
		{
			// store value to raise change notification, if needed
			bool saved = _saved;
			_saved = true;
			if (!saved)
				base.OnPropertyChanged("Saved");
		}

		/// <summary>
		/// The pattern is deserialized on its own, so its owner is pointed back here.
		/// </summary>
		[OnDeserialized]
		private void OnDeserializedMethod(StreamingContext context)
		{
			//binary case
			if (_recurrencePattern != null)
				_recurrencePattern.Owner = this;
		}
		#endregion Binary serialization

		#region Internals

		#region Security-protected serialization

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected Appointment(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Runs inside an internal edit so the ReminderSet setter and other changes are
			// deferred and settled by EndEdit at the end.
			bool setClean = !IsEdit;
			if (setClean)
			{
				startBackup = _startTime;
				durationBackup = _duration;
				BeginEditInternal();
			}
			try
			{
				// Entries read inside try blocks may be absent from the stream; a missing entry
				// leaves the field at its default.
				_action = (Action)info.GetValue("action", typeof(Action));
				if (_action != null)
					_action.ParentAppointment = this;
			}
			catch (SerializationException)
			{
			}
			_autoResolvedWinner = info.GetBoolean("autoresolvedWinner");
			try
			{
				_private = info.GetBoolean("private");
			}
			catch (SerializationException)
			{
			}
			_subject = info.GetString("subject");
			_body = info.GetString("body");
			_location = info.GetString("location");
			DateTime start = info.GetDateTime("start");
			// GetObjectData writes UTC when a calendar was known, so such values come back as
			// local time.
			if (start.Kind == DateTimeKind.Utc)
				start = start.ToLocalTime();
			originalStartDate = _startTime = start;
			_duration = (TimeSpan)info.GetValue("duration", typeof(TimeSpan));

			_allDayEvent = info.GetBoolean("allDayEvent");
			_importance = (ImportanceEnum)info.GetValue("importance", typeof(ImportanceEnum));
			_sensitivity = (SensitivityEnum)info.GetValue("sensitivity", typeof(SensitivityEnum));
			_busyStatusId = (Guid)info.GetValue("busyStatusId", typeof(Guid));
			_busyStatusIndex = info.GetInt32("busyStatusIndex");
			_recurrenceState = (RecurrenceStateEnum)info.GetValue("recurrenceState", typeof(RecurrenceStateEnum));
			_recurrencePattern = (RecurrencePattern)info.GetValue("recurrencePattern", typeof(RecurrencePattern));
			AttachRecurrencePattern();
			_overrideDefaultReminderSettings = info.GetBoolean("reminderOverrideDefault");
			_reminderPlaySound = info.GetBoolean("reminderPlaySound");
			_soundFile = info.GetString("reminderSoundFile");
			_reminderTimeBeforeStart = (TimeSpan)info.GetValue("reminderTimeBeforeStart", typeof(TimeSpan));
			ReminderSet = info.GetBoolean("reminder"); //creates Reminder if necessary
			if (_reminder != null)
			{
				try
				{
					DateTime nextReminderDate = info.GetDateTime("reminderNextDate");
					if (nextReminderDate.Kind == DateTimeKind.Utc)
						nextReminderDate = nextReminderDate.ToLocalTime();
					_reminder._setNextReminderDateSilently(nextReminderDate);
				}
				catch (SerializationException)
				{
				}
			}
			_labelId = (Guid)info.GetValue("labelId", typeof(Guid));
			_labelIndex = info.GetInt32("labelIndex");
			_categories = (Guid[])info.GetValue("categoryIds", typeof(Guid[]));
			_resources = (Guid[])info.GetValue("resourceIds", typeof(Guid[]));
			_links = (Guid[])info.GetValue("linkIds", typeof(Guid[]));
			_labelIndex = info.GetInt32("labelIndex");
			_categoriesIndices = (int[])info.GetValue("categoryIndices", typeof(int[]));
			_resourcesIndices = (int[])info.GetValue("resourceIndices", typeof(int[]));
			_linksIndices = (int[])info.GetValue("linkIndices", typeof(int[]));
			try
			{
				_customData = info.GetString("customData");
			}
			catch (SerializationException)
			{
			}
			try
			{
				_appointmentType = info.GetString("appointmentType");
			}
			catch (SerializationException)
			{
			}
			try
			{
				_ownerId = (Guid)info.GetValue("ownerId", typeof(Guid));
			}
			catch (SerializationException)
			{
			}
			try
			{
				_ownerIndex = info.GetInt32("ownerIndex");
			}
			catch (SerializationException)
			{
			}
			if (setClean)
			{
				EndEdit();
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("action", _action, typeof(Action));
			info.AddValue("autoresolvedWinner", _autoResolvedWinner);
			info.AddValue("private", _private);
			info.AddValue("subject", _subject);
			info.AddValue("body", _body);
			info.AddValue("location", _location);
			CalendarInfo cal = null;
			if (_parentCollection != null)
				cal = _parentCollection.CalendarInfo;
			else if (ParentRecurrence != null && ParentRecurrence._parentCollection != null)
				cal = ParentRecurrence._parentCollection.CalendarInfo;
			// A calendar from the collection or the parent series converts start and next reminder
			// date to UTC; without one they are written as they are.
			if (cal != null)
				info.AddValue("start", cal.ToUniversalTime(_startTime));
			else
				info.AddValue("start", _startTime);
			info.AddValue("duration", _duration, typeof(TimeSpan));
			info.AddValue("allDayEvent", _allDayEvent);
			info.AddValue("importance", _importance, typeof(ImportanceEnum));
			info.AddValue("sensitivity", _sensitivity, typeof(SensitivityEnum));
			info.AddValue("busyStatusId", _busyStatusId, typeof(Guid));
			info.AddValue("busyStatusIndex", _busyStatusIndex);
			info.AddValue("recurrenceState", _recurrenceState, typeof(RecurrenceStateEnum));
			// Only a master writes its pattern. Others write null, so the reader always finds the
			// entry.
			if (IsRecurring)
			{
				info.AddValue("recurrencePattern", _recurrencePattern, typeof(RecurrencePattern));
			}
			else
			{
				info.AddValue("recurrencePattern", null, typeof(RecurrencePattern));
			}
			info.AddValue("reminderOverrideDefault", _overrideDefaultReminderSettings);
			info.AddValue("reminderPlaySound", _reminderPlaySound);
			info.AddValue("reminderSoundFile", _soundFile);
			info.AddValue("reminderTimeBeforeStart", _reminderTimeBeforeStart, typeof(TimeSpan));
			info.AddValue("reminder", ReminderSet);
			if (_reminder != null)
			{
				if (cal != null)
					info.AddValue("reminderNextDate", cal.ToUniversalTime(_reminder.NextReminderDate));
				else
					info.AddValue("reminderNextDate", _reminder.NextReminderDate);
			}
			info.AddValue("labelId", _labelId, typeof(Guid));
			info.AddValue("labelIndex", _labelIndex);
			// These arrays are current because OnSerializingMethod refreshed them just before.
			info.AddValue("categoryIds", _categories, typeof(Guid[]));
			info.AddValue("resourceIds", _resources, typeof(Guid[]));
			info.AddValue("linkIds", _links, typeof(Guid[]));
			info.AddValue("labelIndices", _labelIndex, typeof(int));
			info.AddValue("categoryIndices", _categoriesIndices, typeof(int[]));
			info.AddValue("resourceIndices", _resourcesIndices, typeof(int[]));
			info.AddValue("linkIndices", _linksIndices, typeof(int[]));
			// Optional entries are written only when set; the constructor catches their absence.
			if (!string.IsNullOrEmpty(_customData))
				info.AddValue("customData", _customData);
			if (!string.IsNullOrEmpty(_appointmentType))
				info.AddValue("appointmentType", _appointmentType);
			if (Owner != null)
			{
				info.AddValue("ownerId", _ownerId, typeof(Guid));
				info.AddValue("ownerIndex", _ownerIndex);
			}
		}

		#endregion Security-protected serialization


		#region Handlers
		/// <summary>
		/// Any change of the master's pattern is reported as a change of all properties and takes
		/// the full sync path.
		/// </summary>
		void _itemSynchronize_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsRecurring && object.ReferenceEquals(sender, _recurrencePattern))
			{
				OnPropertyChanged(string.Empty);
			}
		}


		/// <summary>
		/// Call this before the field changes and pass the old value. On a master with exceptions,
		/// it queues every exception whose value still equals the master's old value. After the
		/// change those exceptions follow the master, and exceptions edited separately keep their
		/// own value. Example: master Subject "A", exceptions "A" and "B"; setting "C" later
		/// updates only the first exception.
		/// </summary>
		void RaiseItemPropertyChanged(string propertyName, object propertyValue)
		{
			if (RecurrenceState == RecurrenceStateEnum.Master && _recurrencePattern.Exceptions.Count > 0)
			{
				switch (propertyName)
				{
					case "Categories":
						foreach (Appointment exc in _recurrencePattern.Exceptions)
						{
							if (BaseList<Category>.IsEquals(this.Categories, exc.Categories))
							{
								_Register_ExceptionsToUpdate(propertyName);
								_exceptionsToUpdate[propertyName].Add(exc);
							}
						}
						break;
					case "Resources":
						foreach (Appointment exc in _recurrencePattern.Exceptions)
						{
							if (BaseList<Resource>.IsEquals(this.Resources, exc.Resources))
							{
								_Register_ExceptionsToUpdate(propertyName);
								_exceptionsToUpdate[propertyName].Add(exc);
							}
						}
						break;
					case "Links":
						foreach (Appointment exc in _recurrencePattern.Exceptions)
						{
							if (BaseList<Contact>.IsEquals(this.Links, exc.Links))
							{
								_Register_ExceptionsToUpdate(propertyName);
								_exceptionsToUpdate[propertyName].Add(exc);
							}
						}
						break;
					default:
						// The property is looked up by name on Appointment, so propertyName must
						// be a real property name. For the same reason, End changes are queued
						// under "Duration".
						PropertyInfo pi = ownerType.GetProperty(propertyName);
						foreach (Appointment exc in _recurrencePattern.Exceptions)
						{
							object val = pi.GetValue(exc, null);
							// The second test covers the case where both values are null. Boxed
							// value types compare through Equals.
							if ((val != null && val.Equals(propertyValue)) || (val == propertyValue))
							{
								_Register_ExceptionsToUpdate(propertyName);
								_exceptionsToUpdate[propertyName].Add(exc);
							}
						}
						break;
				}
			}
		}

		void _Register_ExceptionsToUpdate(string propertyName)
		{
			if (_exceptionsToUpdate == null)
				_exceptionsToUpdate = new Dictionary<string, List<Appointment>>();
			if (!_exceptionsToUpdate.ContainsKey(propertyName))
				_exceptionsToUpdate.Add(propertyName, new List<Appointment>());
		}

		/// <summary>
		/// Copies the master's current value of each queued property onto the queued exceptions,
		/// then empties the queue. It runs at EndEdit and after each change made outside an edit.
		/// </summary>
		void _UpdateBusinessGroups()
		{
			if (_exceptionsToUpdate != null)
			{
				// The keys are snapshotted and each list is drained from the front, so the
				// dictionary is not enumerated while values are being set.
				string[] propertyNames = new string[_exceptionsToUpdate.Count];
				_exceptionsToUpdate.Keys.CopyTo(propertyNames, 0);
				foreach (string propertyName in propertyNames)
				{
					List<Appointment> updateAppointments;
					if (_exceptionsToUpdate.TryGetValue(propertyName, out updateAppointments))
					{
						PropertyInfo pi = ownerType.GetProperty(propertyName);
						while (updateAppointments.Count > 0)
						{
							Appointment item = updateAppointments[0];
							pi.SetValue(item, pi.GetValue(this, null), null);
							updateAppointments.Remove(item);
						}
					}
				}
				ClearDictionary();
			}
		}

		void ClearDictionary()
		{
			if (_exceptionsToUpdate != null)
			{
				_exceptionsToUpdate.Clear();
				_exceptionsToUpdate = null;
			}
		}
		#endregion Handlers


		#region Action members

		/// <summary>
		/// Reset properties changed state, drop pending changes, and exit edit state.
		/// </summary>
		public override void CancelEdit()
		{
			// Queued exception updates are dropped, so exceptions keep their values.
			editStamp = DateTime.MinValue;
			ClearDictionary();
			base.CancelEdit();
		}

		/// <summary>
		/// True from the first change in an edit until EndEdit clears it.
		/// </summary>
		internal bool HasChanges
		{
			get
			{
				return _isEndEditSyncNeeded;
			}
		}

		/// <summary>
		/// Copies only the recurrence state, inside an internal session unless one is open. A
		/// master keeps or creates its own pattern and takes the source pattern's settings through
		/// Change. Occurrences and exceptions take the source's parent.
		/// </summary>
		internal void CopyRecurrenceState(Appointment app)
		{
			bool setClean = !IsEdit;
			if (setClean)
			{
				startBackup = _startTime;
				durationBackup = _duration;
				BeginEditInternal();
			}
			if (RecurrenceState != app.RecurrenceState)
			{
				if (RecurrenceState == RecurrenceStateEnum.Master)
				{
					DetachRecurrencePattern();
					_recurrencePattern = null;
				}
				_isBeginEditSyncNeeded = true;
				RecurrenceState = app.RecurrenceState;
			}
			if (RecurrenceState == RecurrenceStateEnum.Master)
			{
				if (_recurrencePattern != null)
					DetachRecurrencePattern();
				_recurrencePattern = _recurrencePattern ?? new RecurrencePattern(this);
				AttachRecurrencePattern();
				_recurrencePattern.Change(app._recurrencePattern);
				_recurrencePattern.Owner = this;
				_isBeginEditSyncNeeded = true;
			}
			else if (RecurrenceState != RecurrenceStateEnum.NotRecurring)
			{
				_recurrencePattern = null;
				_parentRecurrence = app.ParentRecurrence;
				this.RaisePropertyChanged("ParentRecurrence");
			}
			if (_isBeginEditSyncNeeded)
				this.RaisePropertyChanged("RecurrenceState");
			if (setClean)
				EndEdit(true);
		}

		/// <summary>
		/// This runs the same date-move check as OnPropertyChanged, but at EndEdit for changes made
		/// inside an edit. Returning false means the edit was cancelled and reported already.
		/// EndEdit then drops the queued exception updates and returns.
		/// </summary>
		private bool CheckStartSynchronization(bool canRaiseChangeNotification)
		{
			if (_parentCollection != null)
			{
				if (RecurrenceState == RecurrenceStateEnum.Occurrence || RecurrenceState == RecurrenceStateEnum.Exception)
				{
					// Only a change of calendar date matters. Moving 09:00 to 15:00 on the same
					// day skips the check.
					if (_startTime.Date != originalStartDate.Date)
					{
						RecurrencePattern rp = this.GetRecurrencePattern();
						bool patternEndReached = rp.Occurrences <= 0 && !rp.NoEndDate && _startTime.Date > rp.PatternEndDate;
						Appointment conflictApp = rp.GetOccurrence(_startTime.Date, _parentCollection.CalendarInfo);
						if (patternEndReached || conflictApp != null && !object.ReferenceEquals(conflictApp, this) && conflictApp.RecurrenceState != RecurrenceStateEnum.Removed)
						{
							CancelEdit();
							_isEndEditSyncNeeded = false;
							if (canRaiseChangeNotification)
							{
								if (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached)
									_parentCollection.OnAppointmentChanged(this, new AppointmentEventArgs(this));
							}
							return false;
						}
						foreach (Appointment item in rp.RemovedOccurrences)
						{
							if (item.Start.Date == _startTime.Date)
							{
								rp.RemovedOccurrences.Remove(item);
								if (rp._occurrences <= 0)
									break;
								rp._occurrences--;
								break;
							}
						}
						if (rp.AddOccurrences(originalStartDate, _parentCollection.CalendarInfo))
						{
							if (rp.Occurrences > 0)
								rp._occurrences++;
							Appointment removedOccurrence = this.CloneForException();
							removedOccurrence._startTime = originalStartDate;
							removedOccurrence._recurrenceState = RecurrenceStateEnum.Removed;
							rp.RemovedOccurrences.Add(removedOccurrence);
						}
						originalStartDate = _startTime;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Applies the reminder changes flagged during the edit, in priority order add, clear,
		/// update. Masters go through collection event args, and only when notifications are
		/// allowed. The flags are always reset, even with no collection.
		/// </summary>
		private void PropagateToWinners(bool canRaiseChangeNotification)
		{
			if (_parentCollection != null)
			{
				if (_isBeginEditReminder && _reminder != null && (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached))
				{
					if (!IsRecurring)
						_parentCollection.Reminders.Add(_reminder);
					else
						if (canRaiseChangeNotification)
							_parentCollection.Reminders._Add_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
				}
				else if (_clearReminder)
				{
					if (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached)
					{
						if (!IsRecurring)
							_parentCollection.Reminders.Remove(_reminder);
						else if (canRaiseChangeNotification)
							_parentCollection.Reminders._Remove_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
					}
					_reminder = null;
				}
				else if (_isChanged && _reminder != null)
				{
					if (!IsRecurring)
						_reminder.UpdateNextReminderDate();
					else
						if (canRaiseChangeNotification && (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached))
							_parentCollection.Reminders._Update_AppointmentEventArgs(this, new ReminderEventArgs(_reminder));
				}
			}
			_isBeginEditReminder = false;
			_clearReminder = false;
			_isChanged = false;
		}

		/// <summary>
		/// Each invalid file-name character becomes '_': "Plan: Q1" gives "Plan_ Q1". An empty
		/// subject gives an empty string.
		/// </summary>
		internal string GetFileNameFromSubject()
		{
			string subject = Subject;
			foreach (char invalidCharacter in Path.GetInvalidFileNameChars())
				subject = subject.Replace(invalidCharacter, '_');
			return subject;
		}

		/// <summary>
		/// Stores the keys of every resolved reference, then drops the references, so they
		/// re-resolve against whatever collection the appointment joins next.
		/// </summary>
		internal void ResetTransientState()
		{
			this.OnSerializingMethod(default(StreamingContext));
			_busyStatus = null;
			_label = null;
			_categoryCollection = null;
			_linkCollection = null;
			_owner = null;
			_resourceCollection = null;
		}

		internal void MarkChanged()
		{
			_isEndEditSyncNeeded = true;
		}

		/// <summary>
		/// Goes through the override and so runs the full sync. base.OnPropertyChanged is used
		/// where the sync must be skipped.
		/// </summary>
		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Every change notification passes through here. During an edit it only marks the
		/// appointment for sync at EndEdit. Outside an edit the change is applied at once: an
		/// occurrence or exception moved to another date is checked against its series, an
		/// occurrence turns into an exception, the action is re-registered, the collection is
		/// notified and queued exception updates are applied. Any change also sets Saved back to
		/// false.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			bool savedChanged = _saved;
			_saved = false;
			if (savedChanged)
				base.OnPropertyChanged("Saved");

			bool setRecurrenceState = false;
			string recStatePropName = "RecurrenceState";
			if (IsEdit)
			{
				_isEndEditSyncNeeded = true;
			}
			else
			{
				startBackup = _startTime;
				durationBackup = _duration;
				if (propertyName != recStatePropName)
				{
					if (this.RecurrenceState == RecurrenceStateEnum.Occurrence || this.RecurrenceState == RecurrenceStateEnum.Exception)
					{
						// A date move is refused when the pattern's end date is passed or another
						// live occurrence already sits on the target date. The start then reverts
						// to originalStartDate and queued exception updates are dropped. The
						// property and RecurrenceState notifications still go out, carrying the
						// restored value.
						if (_startTime.Date != originalStartDate.Date)
						{
							RecurrencePattern rp = _parentRecurrence.GetRecurrencePattern();
							bool patternEndReached = rp.Occurrences <= 0 && !rp.NoEndDate && _startTime.Date > rp.PatternEndDate;
							Appointment conflictApp = rp.GetOccurrence(_startTime.Date, _parentCollection.CalendarInfo);
							if (patternEndReached || conflictApp != null && !object.ReferenceEquals(conflictApp, this) && conflictApp.RecurrenceState != RecurrenceStateEnum.Removed)
							{
								_startTime = originalStartDate;
								if (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached)
									_parentCollection.OnAppointmentChanged(this, new AppointmentEventArgs(this));
								ClearDictionary();
								base.OnPropertyChanged(propertyName);
								base.OnPropertyChanged(recStatePropName);
								return;
							}
							// A removed occurrence on the target date leaves RemovedOccurrences
							// because this appointment now fills that date. For a count-bounded
							// pattern (_occurrences above zero) the count drops by one. Zero or
							// less means the pattern ends by date, and the count is left alone.
							foreach (Appointment item in rp.RemovedOccurrences)
							{
								if (item.Start.Date == _startTime.Date)
								{
									rp.RemovedOccurrences.Remove(item);
									if (rp._occurrences <= 0)
										break;
									rp._occurrences--;
									break;
								}
							}
							// When the vacated original date belongs to the series, a Removed
							// clone marks it the same way Delete marks a deleted occurrence, and a
							// count-bounded pattern grows by one. Example: an occurrence moved
							// from Tue 3rd to Thu 5th leaves a Removed entry on Tue 3rd, and
							// originalStartDate becomes Thu 5th.
							if (rp.AddOccurrences(originalStartDate, _parentCollection.CalendarInfo))
							{
								if (rp.Occurrences > 0)
									rp._occurrences++;
								Appointment removedOccurrence = this.CloneForException();
								removedOccurrence._startTime = originalStartDate;
								removedOccurrence._recurrenceState = RecurrenceStateEnum.Removed;
								rp.RemovedOccurrences.Add(removedOccurrence);
							}
							originalStartDate = _startTime;
						}
					}
					// A change to anything other than RecurrenceState turns an occurrence into an
					// exception and registers it in the pattern's Exceptions, so the series keeps
					// the edited values for that date.
					if (RecurrenceState == RecurrenceStateEnum.Occurrence)
					{
						RecurrencePattern rp = this.GetRecurrencePattern();
						if (!rp.Exceptions.Contains(this))
						{
							_recurrenceState = RecurrenceStateEnum.Exception;
							rp.Exceptions.Add(this);
							setRecurrenceState = true;
						}
					}
					// The Actions list holds one entry per appointment. The entry parented to this
					// appointment is removed before the current action is added.
					if (isAttached || _parentRecurrence != null && _parentRecurrence.isAttached)
					{
						// Restore the original action, tthe action should not be changed during the appointment changes
						foreach (Action a in _parentCollection.Actions)
						{
							if (object.ReferenceEquals(a.ParentAppointment, this))
							{
								_parentCollection.Actions.Remove(a);
								break;
							}
						}
						// add the current action
						if (_action != null)
							_parentCollection.Actions.Add(_action);
						_parentCollection.OnAppointmentChanged(this, new AppointmentEventArgs(this));
					}
				}
				// Queued exception updates are applied now that the master holds its new value.
				_UpdateBusinessGroups();
			}
			base.OnPropertyChanged(propertyName);
			if (setRecurrenceState)
				base.OnPropertyChanged(recStatePropName);
		}
		
		/// <summary>
		/// Resets Saved like any change. Outside an edit the collection is told about the
		/// recurrence state now, so the deferred flag is cleared.
		/// </summary>
		private void _RaiseAppointmentChangedIfNotEdit()
		{
			bool savedChanged = _saved;
			_saved = false;
			if (savedChanged)
				base.OnPropertyChanged("Saved");

			if (!IsEdit && isAttached)
			{
				_isBeginEditSyncNeeded = false;
				_parentCollection.OnAppointmentRecurrenceStateChanged(this, new AppointmentEventArgs(this));
			}
		}

		private void AttachRecurrencePattern()
		{
			if (_recurrencePattern != null)
			{
				((INotifyPropertyChanged)_recurrencePattern).PropertyChanged += new PropertyChangedEventHandler(_itemSynchronize_PropertyChanged);
			}
		}

		private void DetachRecurrencePattern()
		{
			if (_recurrencePattern != null)
			{
				((INotifyPropertyChanged)_recurrencePattern).PropertyChanged -= new PropertyChangedEventHandler(_itemSynchronize_PropertyChanged);
			}
		}

		// tells whether the appointment starts and ends at midnight and has a non-zero duration
		internal bool IsFullDayRange()
		{
			// Example: Mon 00:00 for 48h is true; 00:00 for 25h is false; 00:00 for zero length is
			// false.
			if (this._startTime.TimeOfDay.Ticks == 0 && this._duration.Ticks > 0)
				return End.TimeOfDay.Ticks == 0;
			return false;
		}

		/// <summary>
		/// The list is cleared whenever the owners differ and it is not empty, whether or not it
		/// held oldOwner. newOwner is then added if given. Returns true if anything changed.
		/// </summary>
		bool _ChangeBusinessGroupOwner<T>(BaseList<T> list, T newOwner, T oldOwner)
			where T : BasePersistableObject
		{
			bool changed = false;
			if (!object.ReferenceEquals(newOwner, oldOwner) && list.Count > 0)
			{
				list.Clear();
				changed = true;
			}
			if (newOwner != null && !list.Contains(newOwner))
			{
				list.Add(newOwner);
				changed = true;
			}
			return changed;
		}

		/// <summary>
		/// The lists are turned into id and index arrays so the copy resolves its own lists. The
		/// copy is detached, has no pattern and carries no pending reminder flags. EndEdit(false)
		/// closes an edit session carried over from the source.
		/// </summary>
		private Appointment MemberCopy()
		{
			Appointment app = (Appointment)this.MemberwiseClone();
			app._categoryCollection = null;
			app._categories = GetIds(Categories);
			app._categoriesIndices = GetIndices(Categories);
			app._resourceCollection = null;
			app._resources = GetIds(Resources);
			app._resourcesIndices = GetIndices(Resources);
			app._linkCollection = null;
			app._links = GetIds(Links);
			app._linksIndices = GetIndices(Links);
			app._isEndEditSyncNeeded = false;
			app.isAttached = false;
			app._recurrencePattern = null;
			app._isChanged = false;
			app._isBeginEditReminder = false;
			app._clearReminder = false;
			app.EndEdit(false);
			return app;
		}

		private static Type ownerType = typeof(Appointment);

		#endregion Action members

		#endregion Internals
	}
}
