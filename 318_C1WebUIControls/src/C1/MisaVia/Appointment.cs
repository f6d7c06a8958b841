using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace C1.MisaVia
{
	/// <summary> 
	/// Represents a single calendar appointment.
	/// </summary>
	[Serializable]
	public class Appointment : BasePersistableObject, ISerializable
	{
		#region self-initializing fields

		/// <summary>
		/// Owning collection; the lazy Label, BusyStatus and list getters resolve stored keys only
		/// once this is set, and the owner notifications below dereference it.
		/// </summary>
		AppointmentCollection _owner = null;
		/// <summary>
		/// Master appointment of an occurrence or exception; GetRecurrencePattern falls back to it
		/// when this instance has no pattern of its own.
		/// </summary>
		Appointment _parentRecurrence = null;
		Action _action = null;
		object _tag = null;
		/// <summary>
		/// Only read publicly; written by CopyFrom, PropsFromXml and the deserialization
		/// constructor.
		/// </summary>
		bool _autoResolvedWinner = false;
		/// <summary>
		/// These three flags record reminder changes made inside an edit; EndEditReminder applies
		/// them to the owner and then clears all three.
		/// </summary>
		bool _reminderChanged = false;
		bool _reminderAdded = false;
		bool _reminderRemoved = false;
		/// <summary>
		/// Set by OnPropertyChanged during an edit or by SetDirty; EndEdit validates, converts
		/// occurrences and notifies the owner only when this is true.
		/// </summary>
		bool _changed = false;
		/// <summary>
		/// Marks a recurrence state change made inside an edit, so EndEdit can raise the owner's
		/// recurrence-state event afterwards.
		/// </summary>
		bool _recStateChanged = false;
		/// <summary>
		/// True after binary serialization; the first property change afterwards resets it and
		/// raises "Saved".
		/// </summary>
		bool _saved = false;
		#endregion

		#region fields
		string _subject = null;
		string _body = null;
		string _location = null;
		DateTime _start;
		/// <summary>
		/// Start as of the last BeginEdit, EndEdit or property change made outside an edit.
		/// </summary>
		internal DateTime _lastAcceptedStart;
		/// <summary>
		/// End is never stored; it is always computed as _start + _duration.
		/// </summary>
		TimeSpan _duration;
		bool _allDayEvent = false;
		ImportanceEnum _importance;
		SensitivityEnum _sensitivity;
		bool _private;
		Status _busyStatus;
		/// <summary>
		/// Deferred busy status key; index -1 and Guid.Empty mean "no key", and the BusyStatus
		/// getter consumes them once an owner exists.
		/// </summary>
		Guid _busyStatusId;
		int _busyStatusIndex;
		bool _reminderOverrideDefault = false;
		bool _reminderPlaySound = false;
		string _reminderSoundFile = null;
		TimeSpan _reminderTimeBeforeStart;
		Reminder _reminder = null;
		RecurrenceStateEnum _recurrenceState;
		RecurrencePattern _recurrencePattern;
		Label _label = null;
		/// <summary>
		/// Deferred label key with the same -1 / Guid.Empty conventions as the busy status key.
		/// </summary>
		Guid _labelId;
		int _labelIndex;
		CategoryList _categories = null;
		/// <summary>
		/// Deferred category keys, parallel arrays turned into _categories by the Categories getter
		/// and then set back to null.
		/// </summary>
		Guid[] _categoryIds = null;
		int[] _categoryIndices = null;
		ResourceList _resources = null;
		/// <summary>
		/// Deferred resource keys, consumed by the Resources getter the same way.
		/// </summary>
		Guid[] _resourceIds = null;
		int[] _resourceIndices = null;
		ContactList _links = null;
		/// <summary>
		/// Deferred contact keys, consumed by the Links getter the same way.
		/// </summary>
		Guid[] _linkIds = null;
		int[] _linkIndices = null;
		/// <summary>
		/// True while the appointment sits in its owner's collection; most paths that touch the
		/// owner's Reminders, Actions or events check it first.
		/// </summary>
		internal bool _inCollection = false;
		/// <summary>
		/// Start before the most recent move; occurrences compare its date with the new start to
		/// detect a day change and restore it when the move is refused.
		/// </summary>
		internal DateTime _previousStart;
		#endregion

		#region ** ctors
		/// <summary> 
		/// Constructor.
		/// </summary>
		public Appointment() : this(DateTime.UtcNow.ToLocalTime(), TimeSpan.FromHours(1))
		{
			// The chained constructor has already set the start to the current local time and the
			// duration to one hour; Initialize touches neither field.
			this.Initialize();
		}
		/// <summary> 
		/// Constructor.
		/// </summary>
		/// <param name="start">
		/// Appointment start time.
		/// </param>
		/// <param name="end">
		/// Appointment end time.
		/// </param>
		public Appointment(DateTime start, DateTime end)
		{
			// _start is assigned before Initialize so that Initialize copies it into
			// _previousStart.
			_start = start;
			this.Initialize();
			// _duration is still zero here, so the End setter derives it from the gap: start 9:00
			// and end 10:30 give 1:30; an end equal to start keeps a zero duration and an end
			// before start throws ArgumentException.
			this.End = end;
		}
		/// <summary> 
		/// Constructor.
		/// </summary>
		/// <param name="start">
		/// Appointment start time.
		/// </param>
		/// <param name="duration">
		/// Appointment duration.
		/// </param>
		public Appointment(DateTime start, TimeSpan duration)
		{
			_start = start;
			this.Initialize();
			// Assigned straight to the field, so no change event fires and, unlike End, no range
			// check is made.
			_duration = duration;
		}
		/// <summary> 
		/// Constructor.
		/// </summary>
		/// <param name="start">
		/// Appointment start time.
		/// </param>
		/// <param name="end">
		/// Appointment end time.
		/// </param>
		/// <param name="subject">
		/// Appointment subject.
		/// </param>
		public Appointment(DateTime start, DateTime end, string subject) : this(start, end)
		{
			// Set after the chained constructor because Initialize there resets _subject to an
			// empty string.
			_subject = GetValidString(subject);
		}
		/// <summary> 
		/// Constructor.
		/// </summary>
		/// <param name="start">
		/// Appointment start time.
		/// </param>
		/// <param name="duration">
		/// Appointment duration.
		/// </param>
		/// <param name="subject">
		/// Appointment subject.
		/// </param>
		public Appointment(DateTime start, TimeSpan duration, string subject) : this(start, duration)
		{
			_subject = GetValidString(subject);
		}

		private void Initialize()
		{
			_inCollection = false;
			// In every constructor _owner is still null, so _busyStatus stays null here and
			// BusyStatus resolves a default later, once an owner is attached.
			if (_owner != null)
				_busyStatus = _owner.Statuses[StatusTypeEnum.Free];
			_private = false;
			_previousStart = _start;
			// -1 and Guid.Empty are the "no deferred key" markers the Label and BusyStatus getters
			// test for.
			_busyStatusIndex = -1;
			_busyStatusId = Guid.Empty;
			_labelIndex = -1;
			_recurrenceState = RecurrenceStateEnum.NotRecurring;
			_recurrencePattern = null;
			_sensitivity = SensitivityEnum.Normal;
			// Fifteen minutes is also the value PropsToXml leaves out and PropsFromXml assumes
			// when TimeBeforeStart is absent.
			_reminderTimeBeforeStart = TimeSpan.FromMinutes(15.0);
			_reminderOverrideDefault = false;
			_reminderPlaySound = true;
			_reminderSoundFile = "";
			_reminder = null;
			_action = null;
			_allDayEvent = false;
			_autoResolvedWinner = false;
			_parentRecurrence = null;
			_saved = false;
			_changed = false;
			_reminderChanged = false;
			_reminderAdded = false;
			_reminderRemoved = false;
			_recStateChanged = false;
			_importance = ImportanceEnum.Normal;
			// The strings start as "" because the Subject, Body and ReminderSoundFile setters call
			// Equals on the current field value.
			_subject = "";
			_body = "";
			_location = "";

		}
		#endregion
		#region ** properties

		/// <summary> 
		/// Gets the appointment collection that owns this appointment.
		/// </summary>
		public AppointmentCollection ParentCollection
		{
			get { return _owner; }
			internal set { _owner = value; }
		}
		/// <summary> 
		/// Gets or sets the appointment subject.
		/// </summary>
		[DefaultValue("")]
		public string Subject
		{
			get { return _subject; }
			set
			{
				value = GetValidString(value);
				// Comparing the normalized value first means reassigning the same text raises no
				// event.
				if (!_subject.Equals(value))
				{
					_subject = value;
					this.OnPropertyChanged("Subject");
				}
			}
		}
		/// <summary>
		/// Same normalization and comparison as the Subject setter but without raising any change
		/// event; returns true only when the stored value actually changed.
		/// </summary>
		internal bool SetSubject(string value)
		{
			value = GetValidString(value);
			if (!_subject.Equals(value))
			{
				_subject = value;
				return true;
			}
			return false;
		}
		/// <summary> 
		/// Gets or sets the appointment body.
		/// </summary>
		[DefaultValue("")]
		public string Body
		{
			get { return _body; }
			set
			{
				value = GetValidString(value);
				if (!_body.Equals(value))
				{
					_body = value;
					this.OnPropertyChanged("Body");
				}
			}
		}
		/// <summary>
		/// Silent counterpart of the Body setter; returns true only when the stored value changed.
		/// </summary>
		internal bool SetBody(string value)
		{
			value = GetValidString(value);
			if (!_body.Equals(value))
			{
				_body = value;
				return true;
			}
			return false;
		}
		/// <summary> 
		/// Gets or sets an action that occurs if this appointment is triggered.
		/// </summary>
		public Action Action
		{
			get { return _action; }
			set
			{
				// The back-reference set below is what EndEdit and OnPropertyChanged later match
				// on when they replace this appointment's entry in the owner's Actions list.
				if(_action!=value)
				{
					_action = value;
					if(_action!=null)
						_action.ParentAppointment = this;
					this.OnPropertyChanged("Action");
				}
			}
		}
		/// <summary> 
		/// Gets a collection of appointments that conflict with this appointment.
		/// </summary>
		public AppointmentList Conflicts
		{
			// Delegates to the owner, so reading it on an appointment with no owner throws
			// NullReferenceException.
			get { return _owner.GetConflicts(this); }
		}
		/// <summary> 
		/// Gets a value that indicates that whether this appointment had won the last conflict resolution.
		/// </summary>
		[DefaultValue(false)]
		public bool AutoResolvedWinner
		{
			get { return _autoResolvedWinner; }
		}
		/// <summary> 
		/// Gets or sets an appointment start time.
		/// </summary>
		public DateTime Start
		{
			get { return _start; }
			set
			{
				if (_start == value)
					return;
				// IsOneDay is captured before the change so that "IsOneDay" is raised only when
				// the new start actually flips it.
				bool oneDay = this.IsOneDay;
				// Inside an edit _previousStart keeps the start from before the edit, so
				// ValidateOccurrence at EndEdit compares the final start with the pre-edit one.
				if (!IsEdit)
					_previousStart = _start;
				_start = value;
				// Moves any existing reminder, which fires relative to the start.
				ReminderTimingChanged();
				this.OnPropertyChanged("Start");
				// End is derived from start plus duration, so it changes too and listeners are
				// told.
				base.OnPropertyChanged("End");
				// An all-day appointment whose start leaves midnight no longer qualifies and is
				// switched back to a timed appointment.
				if (AllDayEvent && !SatisfyAllDayEventConditions())
				{
					AllDayEvent = false;
				}
				if (oneDay != this.IsOneDay)
					base.OnPropertyChanged("IsOneDay");
			}
		}
		/// <summary>
		/// Silent start update used without change events; it also syncs _previousStart, so the
		/// move is not treated as an occurrence moving to another day. Returns true only when the
		/// start differed.
		/// </summary>
		internal bool SetStart(DateTime value)
		{
			if (!_start.Equals(value))
			{
				_previousStart = _start = value;
				return true;
			}
			// Even when the value is unchanged, _previousStart is brought in line with it.
			_previousStart = value;
			return false;
		}
		/// <summary> 
		/// Gets or sets an appointment end time.
		/// </summary>
		public DateTime End
		{
			get { return _start + _duration; }
			set
			{
				// Setting the current end is a no-op; equality is tested before the range check,
				// so an end equal to start (zero duration) is accepted.
				if(value == _start+_duration)
					return;
				// For example, start 9:00 and end 8:00 throws, while end 11:00 stores a duration
				// of 2:00.
				if (value < _start)
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("The End value should be greater than Start value."));
				_duration = value - _start;
				this.OnPropertyChanged("End");
				base.OnPropertyChanged("Duration");
				if (AllDayEvent && !SatisfyAllDayEventConditions())
				{
					AllDayEvent = false;
				}
			}
		}
		/// <summary> 
		/// Determines whether this appointment take place during the whole day one time.
		/// </summary>
		public bool IsOneDay
		{
			get
			{
				// A zero-length appointment counts as one day whatever its time.
				if (Start == End) // for zero duration this is true
					return true;
				// An end exactly at midnight belongs to the previous day: start 9:00 on day D and
				// end 0:00 on D+1 is one day, while start 22:00 on D and end 2:00 on D+1 is not.
				if (End.TimeOfDay == TimeSpan.FromMinutes(0))
					return Start.Date.Equals(End.Date.AddDays(-1));
				return Start.Date == End.Date;
			}
		}
		/// <summary>
		/// Last calendar day the appointment occupies; used where the end date matters rather than
		/// the end time.
		/// </summary>
		internal DateTime EndDate
		{
			get
			{
				DateTime endTime = End;
				// With a positive duration ending exactly at midnight the previous day is
				// returned, e.g. 9:00 on D plus 15 hours ends 0:00 on D+1 and gives D; a zero
				// duration at midnight keeps its own date.
				if (_duration.Ticks > 0 && endTime.TimeOfDay == TimeSpan.FromMinutes(0) )
					return endTime.AddDays(-1);
				return endTime.Date;
			}
		}
		/// <summary> 
		/// Gets or sets an appointment duration.
		/// </summary>
		[DefaultValue(typeof(TimeSpan), "1:00:00")]
		public TimeSpan Duration
		{
			get { return _duration; }
			set
			{
				// Unlike End, no range check is made here, so any TimeSpan is stored.
				if (_duration != value)
				{
					_duration = value;
					this.OnPropertyChanged("Duration");
					base.OnPropertyChanged("End");
					if (AllDayEvent && !SatisfyAllDayEventConditions())
					{
						AllDayEvent = false;
					}
				}
			}
		}
		/// <summary>
		/// Silent counterpart of Duration; returns true only when the value changed.
		/// </summary>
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
		/// Silent counterpart of End; keeps the start, derives the duration from it and does no
		/// range check.
		/// </summary>
		internal bool SetEnd(DateTime value)
		{
			if (!this.End.Equals(value))
			{
				_duration = value.Subtract(_start);
				return true;
			}
			return false;
		}
		/// <summary> 
		/// Gets or sets the appointment location.
		/// </summary>
		[DefaultValue("")]
		public string Location
		{
			get { return _location; }
			set
			{
				value = GetValidString(value);
				// String != compares values, so this works like the Equals check in the other
				// setters.
				if (_location != value)
				{
					_location = value;
					this.OnPropertyChanged("Location");
				}
			}
		}
		/// <summary>
		/// Silent counterpart of Location; returns true only when the normalized value changed.
		/// </summary>
		internal bool SetLocation(string value)
		{
			value = GetValidString(value);
			if (_location != value)
			{
				_location = value;
				return true;
			}
			return false;
		}
		/// <summary> 
		/// Gets or sets the appointment importance level.
		/// </summary>
		[DefaultValue(ImportanceEnum.Normal)]
		public ImportanceEnum Importance
		{
			get { return _importance; }
			set
			{
				if (_importance != value)
				{
					_importance = value;
					OnPropertyChanged("Importance");
				}
			}
		}
		/// <summary> 
		/// Gets or sets a value that indicates if appointment last whole day(s). An all-day appointment begins at midnight and ends at midnight the next day.
		/// </summary>
		[DefaultValue(false)]
		public bool AllDayEvent
		{
			get { return _allDayEvent; }
			set
			{
				// Turning the flag off only changes the flag; start and duration keep their
				// values.
				if (_allDayEvent != value)
				{
					_allDayEvent = value;
					bool startChanged = false;
					bool endChanged = false;
					bool durationChanged = false;
					if (value)
					{
						// Switching on snaps the start to midnight of its own date and pushes the
						// end to the next midnight unless it already lies on one.
						DateTime start = _start.Date;
						DateTime end = start + _duration;
						// Examples: 9:30 with 2 hours becomes 0:00 with 24 hours; 9:00 with 39
						// hours (ending at 0:00 two days later) becomes 0:00 with 48 hours; a zero
						// duration becomes 24 hours.
						if (end.TimeOfDay.TotalMinutes != 0 || Duration.Ticks == 0)
						{
							end = end.Date.AddHours(24);
						}
						TimeSpan duration = end - start;
						startChanged = start != _start;
						endChanged = end != _start + _duration;
						durationChanged = duration != _duration;
						// The start is changed through the field, not the Start setter, so the
						// previous start and the reminder are updated by hand here.
						if(startChanged)
						{
							_previousStart = _start;
							_start = start;
							ReminderTimingChanged();
						}
						if(durationChanged)
							_duration = duration;
					}
					// Events are raised only after all fields are final, so each handler sees a
					// consistent start, duration and flag.
					this.OnPropertyChanged("AllDayEvent");
					if (startChanged)
						this.OnPropertyChanged("Start");
					if (durationChanged)
						this.OnPropertyChanged("Duration");
					if (endChanged)
						this.OnPropertyChanged("End");
				}
			}
		}
		/// <summary>
		/// Gets a <see cref="Reminder"/> object that represents a reminder for this appointment.
		/// </summary>
		public Reminder Reminder
		{
			get { return _reminder; }
		}

		/// <summary>
		/// Allocates a reminder without registering it with the owner; inside an edit it is marked
		/// as added so EndEditReminder registers it later. _reminderRemoved is left as it is.
		/// </summary>
		internal void SetReminder()
		{
			_reminder = new Reminder(this);
			if(IsEdit)
				_reminderAdded = true;
		}
		// The counterpart of SetReminder: inside an edit the reminder stays allocated until EndEdit.
		void ClearReminder()
		{
			if (IsEdit)
				_reminderAdded = false;
			else
				_reminder = null;
			_reminderRemoved = true;
		}
		// A new start or lead time moves the reminder: inside an edit it is marked changed,
		// otherwise it is updated (a master's through the owner's reminder list).
		void ReminderTimingChanged()
		{
			// No reminder means nothing to move. A non-recurring appointment updates its reminder
			// directly, even outside a collection.
			if (!this.ReminderSet)
				return;
			if (IsEdit)
				_reminderChanged = true;
			else if (!IsRecurring)
				_reminder.Update();
			else if (_inCollection)
				_owner.Reminders.OnReminderChange(this, new ReminderEventArgs(_reminder));
		}
		/// <summary> 
		/// Gets or sets a value that indicates if a reminder is enabled for this appointment.
		/// </summary>
		[DefaultValue(false)]
		public bool ReminderSet
		{
			// A reminder marked removed during an edit counts as unset even though the object is
			// still allocated until EndEdit.
			get { return !_reminderRemoved && (_reminder != null); }
			set
			{
				if (ReminderSet == value)
					return;
				if(value)
				{
					// Each switch from unset to set creates a fresh Reminder object.
					_reminder = new Reminder(this);
					// Inside an edit the owner is not touched; the flags let EndEditReminder
					// register the reminder.
					if (IsEdit)
					{
						_reminderRemoved = false;
						_reminderChanged = true;
						_reminderAdded = true;
					}
					else
					{
						// An appointment outside a collection keeps the new reminder unregistered.
						if (_inCollection)
						{
							if (!IsRecurring)
								_owner.Reminders.Add(_reminder);
							else
								_owner.Reminders.OnReminderAdd(this, new ReminderEventArgs(_reminder));
						}
					}
				}
				else
				{
					// Inside an edit the object stays allocated and is released by
					// EndEditReminder.
					if (IsEdit)
					{
						_reminderAdded = false;
						_reminderChanged = true;
						_reminderRemoved = true;
					}
					else
					{
						if (_inCollection)
						{
							if (!IsRecurring)
							{
								_owner.Reminders.Remove(_reminder);
								_reminder = null;
							}
							else
							{
								_owner.Reminders.OnReminderRemove(this, new ReminderEventArgs(_reminder));
								_reminder = null;
							}
						}
						else
						{
							// An occurrence or exception is not itself in the collection, but when
							// its master is, its reminder is taken out of the owner's list
							// directly.
							if (ParentRecurrence != null && ParentRecurrence._inCollection)
							{
								_owner.Reminders.Remove(_reminder);
							}
							_reminder = null;
						}

					}
				}
				// Reminder is raised as well because the object it returns changed or went to
				// null.
				OnPropertyChanged("ReminderSet");
				base.OnPropertyChanged("Reminder");
			}
		}
		/// <summary> 
		/// Gets or sets a value that indicates when to remind the user about this appointment.
		/// </summary>
		[DefaultValue(typeof(TimeSpan), "0:15:00")]
		public TimeSpan ReminderTimeBeforeStart
		{
			get { return _reminderTimeBeforeStart; }
			set
			{
				// A new lead time moves the reminder the same way a new start does.
				if (_reminderTimeBeforeStart == value)
					return;
				_reminderTimeBeforeStart = value;
				ReminderTimingChanged();
				OnPropertyChanged("ReminderTimeBeforeStart");
			}
		}
		/// <summary> 
		/// Gets or sets a value that indicates if a user override the default reminder time,
		/// played sound and sound file in this appointment.
		/// </summary>
		[DefaultValue(false)]
		public bool ReminderOverrideDefault
		{
			get { return _reminderOverrideDefault; }
			set
			{
				if (_reminderOverrideDefault != value)
				{
					_reminderOverrideDefault = value;
					OnPropertyChanged("ReminderOverrideDefault");
				}
			}
		}
		/// <summary> 
		/// Gets or sets a value that indicates if a sound is played while the reminder is triggered.
		/// </summary>
		[DefaultValue(true)]
		public bool ReminderPlaySound
		{
			get { return _reminderPlaySound; }
			set
			{
				if (_reminderPlaySound != value)
				{
					_reminderPlaySound = value;
					OnPropertyChanged("ReminderPlaySound");
				}
			}
		}
		/// <summary> 
		/// Gets or sets file path to a sound that plays when a reminder for this appointment is triggered.
		/// </summary>
		[DefaultValue("")]
		public string ReminderSoundFile
		{
			get { return _reminderSoundFile; }
			set
			{
				value = GetValidString(value);
				// Equals on the current value relies on the field never being null, which
				// Initialize ensures.
				if (!_reminderSoundFile.Equals(value))
				{
					_reminderSoundFile = value;
					OnPropertyChanged("ReminderSoundFile");
				}
			}
		}
		/// <summary> 
		/// Gets a value that indicates if the appointment can recur.
		/// </summary>
		public bool IsRecurring
		{
			// Only the master of a series counts; occurrences and exceptions return false.
			get { return _recurrenceState == RecurrenceStateEnum.Master; }
		}
		/// <summary> 
		/// Gets a value that indicates a parent recurrence of this appointment.
		/// </summary>
		public Appointment ParentRecurrence
		{
			get { return _parentRecurrence; }
			internal set { _parentRecurrence = value; }
		}
		/// <summary> 
		/// Gets a value that indicates the recurrence state of this appointment.
		/// </summary>
		public RecurrenceStateEnum RecurrenceState
		{
			get { return _recurrenceState; }
			internal set { _recurrenceState = value; }
		}
		/// <summary> 
		/// Gets or sets a value that indicates the custom data to be associated with the object.
		/// </summary>
		[DefaultValue(null)]
		public object Tag
		{
			get { return _tag; }
			set
			{
				if (_tag != value)
				{
					_tag = value;
					OnPropertyChanged("Tag");
				}
			}
		}
		/// <summary> 
		/// Gets or sets a label for this appointment.
		/// </summary>
		public Label Label
		{
			get
			{
				// Resolution order: a stored index wins, then a stored Guid, then the owner's
				// "none" label. A Guid the owner does not know leaves the label null and the
				// lookup repeats on the next read.
				if (_label == null && _owner != null)
				{
					if (_labelIndex != -1)
					{
						_label = _owner.Labels.FindByIndex(_labelIndex);
						// Once resolved by index the Guid key is no longer needed.
						_labelId = Guid.Empty;
					}
					else if (!_labelId.Equals(Guid.Empty))
					{
						if (_owner.Labels.Contains(_labelId))
							_label = _owner.Labels[_labelId];
					}
					else if (_owner.Labels.Contains(LabelCollection.NoneLabelId))
						_label = _owner.Labels[LabelCollection.NoneLabelId];
				}
				return _label;
			}
			set
			{
				// Assigning clears both deferred keys so a later read cannot replace the assigned
				// label; assigning null lets the next read fall back to the "none" label.
				if (_label != value)
				{
					_labelId = Guid.Empty;
					_labelIndex = -1;
					_label = value;
					this.OnPropertyChanged("Label");
				}
			}
		}
		/// <summary> 
		/// Gets or sets resources for this appointment.
		/// </summary>
		public ResourceList Resources
		{
			get 
			{ 
				// The list is built on first read against the owner's Resources and filled from
				// any deferred keys, which are then dropped; with no owner this returns whatever
				// is stored, possibly null.
				if (_resources == null && _owner != null)
				{
					_resources = new ResourceList(_owner.Resources);
					if (_resourceIds != null)
					{
						_resources.Clear();
						_resources.AddItems(_resourceIds, _resourceIndices);
						_resourceIndices = null;
						_resourceIds = null;
					}
				}
				return _resources; 
			}
			internal set
			{
				// The comparison reads through the getter, so it may build the list before
				// comparing; the assigned list is stored by reference.
				if ((Resources == null && value != null) || (Resources != null && !Resources.Equals(value)))
				{
					_resourceIndices = null;
					_resourceIds = null;
					_resources = value;
					OnPropertyChanged("Resources");
				}
			}
		}
		/// <summary> 
		/// Gets or sets contacts for this appointment.
		/// </summary>
		public ContactList Links
		{
			get 
			{ 
				// Same lazy construction as Resources, against the owner's Contacts.
				if (_links == null && _owner != null)
				{
					_links = new ContactList(_owner.Contacts);
					if (_linkIds != null)
					{
						_links.Clear();
						_links.AddItems(_linkIds, _linkIndices);
						_linkIndices = null;
						_linkIds = null;
					}
				}
				return _links; 
			}
			internal set
			{
				// Reads through the getter before comparing; the assigned list is stored by
				// reference.
				if ((Links == null && value != null) || (Links != null && !Links.Equals(value)))
				{
					_linkIndices = null;
					_linkIds = null;
					_links = value;
					OnPropertyChanged("Links");
				}
			}
		}
		/// <summary> 
		/// Gets or sets a status that is displayed over an appointment in schedule view styles.
		/// </summary>
		[DefaultValue(typeof(Status), "Free")]
		public Status BusyStatus
		{
			get
			{
				// Resolution order matches Label, but an unknown Guid or no key at all falls back
				// to the owner's Busy status.
				if (_busyStatus == null && _owner != null)
				{
					if (_busyStatusIndex != -1)
					{
						_busyStatus = _owner.Statuses.FindByIndex(_busyStatusIndex);
						_busyStatusId = Guid.Empty;
					}
					else if (!_busyStatusId.Equals(Guid.Empty))
					{
						if (_owner.Statuses.Contains(_busyStatusId))
							_busyStatus = _owner.Statuses[_busyStatusId];
						else
							_busyStatus = _owner.Statuses[StatusTypeEnum.Busy];
					}
					else
						_busyStatus = _owner.Statuses[StatusTypeEnum.Busy];
				}
				return _busyStatus;
			}
			set
			{
				// Assigning clears the deferred keys so the assigned status is the one kept and
				// serialized.
				if (_busyStatus != value)
				{
					_busyStatusId = Guid.Empty;
					_busyStatusIndex = -1;
					_busyStatus = value;
					OnPropertyChanged("BusyStatus");
				}
			}
		}
		/// <summary> 
		/// Gets or sets categories for this appointment.
		/// </summary>
		public CategoryList Categories
		{
			get 
			{
				if (_categories == null && _owner != null)
				{
					// Same lazy construction as Resources, against the owner's Categories.
					_categories = new CategoryList(_owner.Categories);
					if (_categoryIds != null)
					{
						_categories.Clear();
						_categories.AddItems(_categoryIds, _categoryIndices);						
						_categoryIndices = null;
						_categoryIds = null;
					}
				}
				return _categories; 
			}
			internal set
			{
				// Reads through the getter before comparing; the assigned list is stored by
				// reference.
				if ((Categories == null && value != null) || (Categories != null && !Categories.Equals(value)))
				{
					_categoryIndices = null;
					_categoryIds = null;
					_categories = value;
					OnPropertyChanged("Categories");
				}
			}
		}
		/// <summary> 
		/// Gets a value that indicates if this appointment already been saved in xml or in some data store.
		/// </summary>
		public bool Saved
		{
			get { return _saved; }
		}
		/// <summary> 
		/// Gets or sets the appointment sensitivity level.
		/// </summary>
		[DefaultValue(SensitivityEnum.Normal)]
		public SensitivityEnum Sensitivity
		{
			get { return _sensitivity; }
			set
			{
				if (_sensitivity != value)
				{
					_sensitivity = value;
					OnPropertyChanged("Sensitivity");
				}
			}
		}
		/// <summary> 
		/// Gets or sets a value that indicates if an appointment is private.
		/// </summary>
		[DefaultValue(false)]
		public bool Private
		{
			get { return _private; }
			set
			{
				if (_private != value)
				{
					_private = value;
					OnPropertyChanged("Private");
				}
			}
		}
		#endregion
		#region ** methods
		/// <summary>
		/// Begins an edit operation on this appointment. 
		/// </summary>
		public override void BeginEdit()
		{
			// A second BeginEdit before EndEdit is ignored, so the recorded start stays the one
			// from the first call.
			if (IsEdit) // BeginEdit() cannot be called more than once without calling EndEdit().
				return;
			_lastAcceptedStart = _start;
			base.BeginEdit();
		}
		/// <summary>
		/// Commits the changes that have been made since <see cref="BeginEdit"/> method
		/// was called and ends the edit operation on this appointment. 
		/// </summary>
		protected override void EndEdit(bool canRaiseChangeNotification)
		{
			// Called outside an edit, this only clears the change flag.
			if (!IsEdit)
			{
				_changed = false;
				return;
			}
			_lastAcceptedStart = _start;
			// Reminder changes are replayed first, before the change validation below can end the
			// edit early.
			this.EndEditReminder(canRaiseChangeNotification);
			// The recurrence-state event is raised only for appointments in the collection and
			// when notifications are allowed.
			if (_recStateChanged)
			{
				_recStateChanged = false;
				if (canRaiseChangeNotification && _inCollection)
					_owner.OnAppointmentRecurrenceStateChanged(this, new AppointmentEventArgs(this));
			}
			if (_changed)
			{
				// On a refused date move ValidateOccurrence has already restored the start, ended
				// the edit and notified the owner.
				if (!ValidateOccurrence(canRaiseChangeNotification))
					return;
				// Any committed change to an occurrence turns it into an exception registered in
				// the pattern's Exceptions list.
				if (_recurrenceState == RecurrenceStateEnum.Occurrence)
				{
					RecurrencePattern pattern = this.GetRecurrencePattern();
					if (pattern != null && !pattern.Exceptions.Contains(this))
					{
						_recurrenceState = RecurrenceStateEnum.Exception;
						pattern.Exceptions.Add(this);
						this.OnPropertyChanged("RecurrenceState");
					}
				}
				_changed = false;
				base.EndEdit(false);
				// update appointment.action
				if (_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
				{
					// The old entry for this appointment is found by its back-reference and
					// removed; break leaves the loop right after Remove so enumeration does not
					// continue over the changed collection.
					foreach (Action a in _owner.Actions)
					{
						if (a.ParentAppointment == this)
						{
							_owner.Actions.Remove(a);
							break;
						}
					}
					// The current action is then added, so the owner ends up with at most this one
					// entry for the appointment from this step.
					if (_action != null)
						_owner.Actions.Add(_action);
					// invoke the SchedulerDataChanged event if necessary
					if (canRaiseChangeNotification)
						_owner.OnAppointmentChanged(this, new AppointmentEventArgs(this));
				}
			}
			else
				base.EndEdit(false);
		}

		/// <summary>
		/// Checks only occurrences and exceptions whose start moved to another date. Returns false
		/// after refusing the move; otherwise records the vacated date and returns true.
		/// </summary>
		private bool ValidateOccurrence(bool canRaiseChangeNotification)
		{
			// A change of time within the same date passes without checks.
			if (_owner != null && (RecurrenceState == RecurrenceStateEnum.Occurrence || RecurrenceState == RecurrenceStateEnum.Exception) &&
					_start.Date != _previousStart.Date)
			{
				var pattern = this.GetRecurrencePattern();
				// do not allow to move occurrence beyond pattern end (for 'end after' patterns).
				bool noOccurrences = pattern.Occurrences <= 0 && !pattern.NoEndDate && _start.Date > pattern.PatternEndDate;
				var a2 = pattern.GetOccurrence(_start.Date, _owner.CalendarInfo);
				// do not allow to move occurrence to a day for which there is already another occurrence
				if ( noOccurrences || (a2 != null && !ReferenceEquals(a2, this) && a2.RecurrenceState != RecurrenceStateEnum.Removed))
				{
					// The refused move is undone, the change flag cleared and the edit closed
					// here, so EndEdit must return right after.
					_start = _previousStart;
					this.OnPropertyChanged("RecurrenceState");
					// since this change is illegal invoke changed event to restore changes (start date).
					_changed = false;
					base.EndEdit(false);
					if (canRaiseChangeNotification)
					{
						if (_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
							_owner.OnAppointmentChanged(this, new AppointmentEventArgs(this));
					}
					return false;
				}
				// A Removed placeholder already on the target date is dropped, since an occurrence
				// now sits there; the adjusted count shrinks but stays at or above zero.
				foreach (var a3 in pattern.RemovedOccurrences)
				{
					if (a3.Start.Date == _start.Date)
					{
						// this removed occurrence will be removed completely
						pattern.RemovedOccurrences.Remove(a3);
						if (pattern._adjustedOccurrences > 0)
							pattern._adjustedOccurrences--;
						break;
					}
				}
				// When the vacated date is one the pattern would generate, a Removed copy at the
				// old start records it. Example: in a five-occurrence daily series, moving the
				// second occurrence two days later adds a Removed copy for its old date and raises
				// _adjustedOccurrences by one.
				if (pattern.IsValidDate(_previousStart, _owner.CalendarInfo))
				{
					// caclulate count of occurrences, because moving changes count.
					if (pattern.Occurrences > 0)
						pattern._adjustedOccurrences++;
					// create an occurrence copy and add it to the removed occurrences
					Appointment removedOccurrence = (Appointment)this.MemberwiseClone();
					removedOccurrence._changed = false;
					removedOccurrence._inCollection = false;
					removedOccurrence._reminderChanged = false;
					removedOccurrence._recurrencePattern = null;
					removedOccurrence._reminderAdded = false;
					removedOccurrence._reminderRemoved = false;
					removedOccurrence.Start = _previousStart;
					removedOccurrence.RecurrenceState = RecurrenceStateEnum.Removed;
					pattern.RemovedOccurrences.Add(removedOccurrence);
				}
				// The new date becomes the reference for the next move.
				_previousStart = _start;
			}
			return true;
		}

		/// <summary>
		/// Only one branch runs, in the order added, removed, changed. Masters notify the Reminders
		/// list through its On... methods instead of Add/Remove/Update, and only when notifications
		/// are allowed.
		/// </summary>
		private void EndEditReminder(bool canRaiseChangeNotification)
		{
			if (_owner != null)
			{
				// Registration happens only when the appointment or its master is in the owner's
				// collection.
				if (_reminderAdded && _reminder != null &&
					(_inCollection ||(ParentRecurrence != null && ParentRecurrence._inCollection)))
				{
					if (!IsRecurring)
						_owner.Reminders.Add(_reminder);
					else
					{
						if (canRaiseChangeNotification)
							_owner.Reminders.OnReminderAdd(this, new ReminderEventArgs(_reminder));
					}
				}
				else if (_reminderRemoved)
				{
					if (_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
					{
						if (!IsRecurring)
							_owner.Reminders.Remove(_reminder);
						else
						{
							if (canRaiseChangeNotification)
								_owner.Reminders.OnReminderRemove(this, new ReminderEventArgs(_reminder));
						}
					}
					// The reminder object is released here even when the appointment was not in a
					// collection.
					_reminder = null;
				}
				else if (_reminderChanged && _reminder != null)
				{
					if (!IsRecurring)
						_reminder.Update();
					else
					{
						if (canRaiseChangeNotification)
						{
							if(_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
								_owner.Reminders.OnReminderChange(this, new ReminderEventArgs(_reminder));
						}
					}
				}
			}
			// The flags are cleared even when there is no owner, so a later EndEdit does not
			// replay them.
			_reminderAdded = false;
			_reminderRemoved = false;
			_reminderChanged = false;
		}
		/// <summary> 
		/// Removes recurrence pattern from the appointment and sets an appointment 
		/// recurrence state to NotRecurring.
		/// </summary>
		public void ClearRecurrencePattern()
		{
			// Only a master with a pattern is affected; for any other appointment this is a no-op.
			if (_recurrencePattern != null && _recurrenceState==RecurrenceStateEnum.Master)
			{
				// The handler is detached before the pattern reference is dropped so that the old
				// pattern's events no longer reach this appointment.
				this.DetachFromRecPattern();
				_recurrencePattern = null;
				_recurrenceState = RecurrenceStateEnum.NotRecurring;
				this.OnPropertyChanged("RecurrenceState");
				if (IsEdit)
					_recStateChanged = true;
				else
					this.OnRecurrenceStateChanged();
			}
		}
		/// <summary> 
		/// Gets a recurrence pattern of this appointment.
		/// </summary>
		/// <returns> 
		/// <see cref="RecurrencePattern"/> object.
		/// </returns>
		public RecurrencePattern GetRecurrencePattern()
		{
			// Calling this on a non-recurring appointment turns it into a master with a fresh
			// pattern and raises the recurrence-state change.
			if (_recurrencePattern == null && _recurrenceState==RecurrenceStateEnum.NotRecurring)
			{
				_recurrencePattern = new RecurrencePattern(this);
				_recurrenceState = RecurrenceStateEnum.Master;
				this.AttachToRecPattern();
				this.OnPropertyChanged("RecurrenceState");
				if (IsEdit)
					_recStateChanged = true;
				else
					this.OnRecurrenceStateChanged();
			}
			else if (_recurrencePattern != null && _recurrencePattern.Owner.ParentCollection == null)
				_recurrencePattern.Owner._owner = _owner;
			else if (_recurrencePattern == null && ParentRecurrence != null)
				return ParentRecurrence.GetRecurrencePattern();
			return _recurrencePattern;
		}
		/// <summary> 
		/// Creates an appointment copy.
		/// </summary>
		/// <returns> 
		/// <see cref="Appointment"/> object that represents a copy of this appointment.
		/// </returns>
		public Appointment Copy()
		{
			// Shallow clone: reminder, action, tag and the resolved lists are shared with the
			// original; only a master's pattern is copied and given to the new appointment.
			Appointment copyApp = (Appointment)this.MemberwiseClone();
			copyApp._inCollection = false;
			copyApp._changed = false;
			copyApp._reminderChanged = false;
			copyApp._reminderAdded = false;
			copyApp._reminderRemoved = false;
			if (IsRecurring)
			{
				copyApp._recurrencePattern = _recurrencePattern.Copy();
				// The copied pattern is re-owned and observed by the copy, so changes to it reach
				// the copy rather than the original.
				copyApp._recurrencePattern.Owner = copyApp;
				copyApp.AttachToRecPattern();
			}
			else
				copyApp._recurrencePattern = null;
			// Ends any edit state taken over from the original; with the flags cleared and no
			// collection, this raises no owner notification.
			copyApp.EndEdit(false);
			return copyApp;
		}
		/// <summary>
		/// Unlike Copy, EndEdit runs before the flags are reset, and the copy gets no pattern of
		/// its own, so for a recurring state its GetRecurrencePattern goes through
		/// ParentRecurrence.
		/// </summary>
		internal Appointment CopyForPattern()
		{
			Appointment copyApp = (Appointment)this.MemberwiseClone();
			copyApp.EndEdit(false);
			copyApp._changed = false;
			copyApp._inCollection = false;
			copyApp._recurrencePattern = null;
			copyApp._reminderChanged = false;
			copyApp._reminderAdded = false;
			copyApp._reminderRemoved = false;
			return copyApp;
		}
		/// <summary> 
		/// Copies appointment properties from another appointment to this appointment.
		/// </summary>
		/// <param name="app"> 
		/// <see cref="Appointment"/> object that copies from.
		/// </param>
		/// <param name="includeKeys"> 
		/// Indicates whether copy index and GUID to the resulting appointment.
		/// </param>
		public void CopyFrom(Appointment app, bool includeKeys)
		{
			// When not already editing, the whole copy runs inside an internal edit so that a
			// single EndEdit(true) at the end validates and notifies the owner once.
			bool saveButChanged = !this.IsEdit;
			if (saveButChanged)
			{
				_lastAcceptedStart = _start;
				this.BeginEditInternal();
			}
			// Without includeKeys this appointment keeps its own Id and Index.
			if (includeKeys)
			{
				this.Id = app.Id;
				this.Index = app.Index;
			}
			this.Subject = app.Subject;
			this.Body = app.Body;
			this.Location = app.Location;
			this.Start = app.Start;
			this.Duration = app.Duration;
			this.AllDayEvent = app.AllDayEvent;
			this.Importance = app.Importance;
			this.Sensitivity = app.Sensitivity;
			this.Tag = app.Tag;
			// Assigned to the field, bypassing the Action setter, so no separate change event
			// fires for it.
			this._action = app.Action;
			_autoResolvedWinner = app.AutoResolvedWinner;
			this.BusyStatus = app.BusyStatus;
			this.Label = app.Label;
			// Leaving the master state detaches and drops the old pattern before the new state is
			// taken.
			if (this.RecurrenceState != app.RecurrenceState)
			{
				_recStateChanged = true;
				if (this.RecurrenceState == RecurrenceStateEnum.Master)
				{
					DetachFromRecPattern();
					_recurrencePattern = null;
				}
				this.RecurrenceState = app.RecurrenceState;
			}
			if (this.RecurrenceState == RecurrenceStateEnum.Master)
			{
				if (_recurrencePattern != null)
					this.DetachFromRecPattern();
				// A master receives its own copy of the source's pattern, owned and observed by
				// this appointment.
				_recurrencePattern = app.GetRecurrencePattern().Copy();
				_recStateChanged = true;
				_recurrencePattern.Owner = this;
				this.AttachToRecPattern();
			}
			else if (this.RecurrenceState != RecurrenceStateEnum.NotRecurring)
			{
				// An occurrence or exception points at the same master as the source.
				_parentRecurrence = app.ParentRecurrence;
			}
			this.ReminderOverrideDefault = app.ReminderOverrideDefault;
			this.ReminderPlaySound = app.ReminderPlaySound;
			this.ReminderSoundFile = app.ReminderSoundFile;
			this.ReminderTimeBeforeStart = app.ReminderTimeBeforeStart;
			// The reminder settings are copied before ReminderSet; inside the edit these only set
			// flags that EndEditReminder applies.
			this.ReminderSet = app.ReminderSet;
			// The internal setters store the source's list objects themselves, so both
			// appointments share them afterwards.
			this.Categories = app.Categories;
			this.Resources = app.Resources;
			this.Links = app.Links;
			this.Private = app.Private;
			if (saveButChanged)
				this.EndEdit(true);
		}
		/// <summary>
		/// Copies only the recurrence state and pattern, inside its own edit when none is open.
		/// </summary>
		internal void CopyPatternFrom(Appointment app)
		{
			bool saveButChanged = !this.IsEdit;
			if (saveButChanged)
			{
				_lastAcceptedStart = _start;
				this.BeginEditInternal();
			}
			if (this.RecurrenceState != app.RecurrenceState)
			{
				if (this.RecurrenceState == RecurrenceStateEnum.Master)
				{
					DetachFromRecPattern();
					_recurrencePattern = null;
				}
				_recStateChanged = true;
				this.RecurrenceState = app.RecurrenceState;
			}
			if (this.RecurrenceState == RecurrenceStateEnum.Master)
			{
				// Detaching before the unconditional attach keeps exactly one handler on an
				// existing pattern, which is then overwritten in place with the source pattern's
				// settings.
				if (_recurrencePattern != null)
					this.DetachFromRecPattern();
				if (_recurrencePattern == null)
					_recurrencePattern = new RecurrencePattern(this);
				this.AttachToRecPattern();
				_recurrencePattern.CopyFrom(app._recurrencePattern);
				_recurrencePattern.Owner = this;
				_recStateChanged = true;
			}
			else if (this.RecurrenceState != RecurrenceStateEnum.NotRecurring)
			{
				// Occurrences and exceptions carry no pattern of their own and use the source's
				// master.
				_recurrencePattern = null;
				_parentRecurrence = app.ParentRecurrence;
				this.OnPropertyChanged("ParentRecurrence");
			}
			if (_recStateChanged)
				this.OnPropertyChanged("RecurrenceState");
			if (saveButChanged)
				this.EndEdit(true);
		}
		/// <summary> 
		/// Delete appointment from the appointment collection, if it's placed there.
		/// To delete an exception or occurrence instance, its recurrence pattern is modified so that it no
		/// longer includes this instance.
		/// </summary>
		public void Delete()
		{
			// Exceptions and occurrences are never removed from the collection; they are moved to
			// the master pattern's RemovedOccurrences and the owner is told. These branches need
			// ParentRecurrence and ParentCollection to be set.
			switch (this.RecurrenceState)
			{
				case RecurrenceStateEnum.Exception:
					this.ParentRecurrence.GetRecurrencePattern().Exceptions.Remove(this);
					this.ParentRecurrence.GetRecurrencePattern().RemovedOccurrences.Add(this);
					// Occurrence is removed from the removeds list and raise an event.
					this.ParentCollection.OnAppointmentRemoved(this, new AppointmentEventArgs(this));
					break;
				case RecurrenceStateEnum.Occurrence:
					this.ParentRecurrence.GetRecurrencePattern().RemovedOccurrences.Add(this);
					this.ParentCollection.OnAppointmentRemoved(this, new AppointmentEventArgs(this));
					break;
				default:
					// A non-recurring appointment or master outside a collection is left
					// untouched.
					if (_inCollection)
						_owner.Remove(this);
					break;
			}
		}
		/// <summary> 
		/// Gets a <see cref="TimeSpan"/> object that represents time span between the appointment start time and current system time.
		/// </summary>
		/// <returns> 
		/// <see cref="TimeSpan"/> object that represents time span between the appointment start time and current system time.
		/// </returns>
		public TimeSpan GetTimeTillEvent()
		{
			// Positive once the start has passed, negative before it: start 10:00 read at 9:45
			// gives minus 15 minutes.
			return DateTime.Now - this.Start;
		}
		/// <summary> 
		/// Saves this appointment to a file using a specified format.
		/// </summary>
		/// <param name="path"> 
		/// A file path where to save an appointment.
		/// </param>
		/// <param name="fileFormat"> 
		/// A <see cref="FileFormatEnum"/> value indicating how to save an appointment data.
		/// </param>
		public void SaveAs(string path, FileFormatEnum fileFormat)
		{
			// Wraps the appointment in a one-item list and hands it to the owner's storage export,
			// so an owner with a storage is required.
			var list = new List<Appointment>();
			list.Add(this);
			ParentCollection.ParentStorage.ScheduleStorage.Export(path, list, fileFormat);
		}

		/// <summary>
		/// Initializes appointment object properties by xml serialized data.
		/// </summary>
		/// <param name="node">
		/// Xml node with xml that represents appointment data.
		/// </param>
		/// <returns>
		/// True if there is some changes in the appointment, false otherwise.
		/// </returns>
		public override bool FromXml(XmlNode node)
		{
			// The node is re-read through an XmlReader with the shared reader settings, so both
			// overloads parse the same way.
			using (TextReader reader = new StringReader(node.OuterXml))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader, XmlExchanger._readerSettings))
				{
					return this.FromXml(xmlReader);
				}
			}
		}
		/// <summary>
		/// Initializes appointment object properties by xml serialized data.
		/// </summary>
		/// <param name="reader">
		/// Xml reader with xml that represents appointment data.
		/// </param>
		/// <returns>
		/// True if there is some changes in the appointment, false otherwise.
		/// </returns>
		public override bool FromXml(XmlReader reader)
		{
			// Returns whether anything differed from the current values. Changes go straight into
			// the fields inside an internal edit, and the change flag set in finally makes EndEdit
			// do the owner notification.
			bool propsChanged = false;
			bool saveFlag = !this.IsEdit;
			if (saveFlag)
			{
				_lastAcceptedStart = _start;
				this.BeginEditInternal();
			}
			try
			{
				// The first node must be an element with attributes holding Id and Index;
				// otherwise nothing is read and false is returned, with finally still closing the
				// edit.
				if (reader.Read() && reader.IsStartElement() && reader.HasAttributes)
				{
					SetId(new Guid(reader.GetAttribute("Id")));
					SetIndex(int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture));
				}
				else return false;
				// temporaries
				string body = "";
				// Body, Subject and Location default to "" so an element left out of the XML
				// clears the stored text, matching ToXml, which skips empty strings.
				string subject = "";
				string location = "";
				DateTime start;
				TimeSpan duration;
				// inner xml
				while(reader.Read() && reader.NodeType == XmlNodeType.Element)
				{
					switch(reader.Name)
					{
						case "Body":
							body = XmlExchanger.ReadStringValue(reader);
							break;
						case "Location":
							location = XmlExchanger.ReadStringValue(reader);
							break;
						case "Subject":
							subject = XmlExchanger.ReadStringValue(reader);
							break;
						case "Start":
							start = CalendarInfo.ParseTime(XmlExchanger.ReadStringValue(reader));
							// _previousStart is moved with the start, so a start loaded from XML
							// is not treated as an occurrence moving to another day.
							if (start != _start)
							{
								_previousStart = _start = start;
								propsChanged = true;
							}
							break;
						case "Duration":
							// Duration is stored as ticks, e.g. 90 minutes is 54000000000.
							duration = System.TimeSpan.FromTicks(long.Parse(XmlExchanger.ReadStringValue(reader), CultureInfo.InvariantCulture));
							if (duration != _duration)
							{
								_duration = duration;
								propsChanged = true;
							}
							break;
						case "AppointmentProps":
							using (var propsReader = reader.ReadSubtree())
							{
								// PropsFromXml is called before the ||, so it always runs even
								// when earlier elements already reported a change.
								propsChanged = this.PropsFromXml(propsReader) || propsChanged;
							}
							break;
					}
				}
				if (!body.Equals(_body))
				{
					_body = body;
					propsChanged = true;
				}
				if (!location.Equals(_location))
				{
					_location = location;
					propsChanged = true;
				}
				if (!subject.Equals(_subject))
				{
					_subject = subject;
					propsChanged = true;
				}
			}
			finally
			{		
				if (propsChanged)
					_changed = true;
				if (saveFlag)
					this.EndEdit();
			}
			return propsChanged;
		}
		/// <summary>
		/// Serializes appointment object into xml.
		/// </summary>
		/// <param name="writer"> 
		/// Xml writer used to write xml representing the appointment.
		/// </param>
		public override void ToXml(XmlWriter writer)
		{
			// Only non-empty strings are written; FromXml reads an element left out as "".
			writer.WriteStartElement("Appointment");
			writer.WriteAttributeString("Id", this.Id.ToString());
			writer.WriteAttributeString("Index", this.Index.ToString(CultureInfo.InvariantCulture));
			if (!string.IsNullOrEmpty(this.Body))
				writer.WriteElementString("Body", this.Body);
			if (!string.IsNullOrEmpty(this.Location))
				writer.WriteElementString("Location", this.Location);
			if (!string.IsNullOrEmpty(this.Subject))
				writer.WriteElementString("Subject", this.Subject);
			// Calendar settings come from the owner, or from the master's owner for occurrences
			// and exceptions.
			CalendarInfo info = null;
			if (_owner != null)
				info = _owner.CalendarInfo;
			else if (ParentRecurrence != null && ParentRecurrence._owner != null)
				info = ParentRecurrence._owner.CalendarInfo;
			// For a UTC calendar the start is converted with ToDataSourceTime and written in the
			// "r" (RFC 1123) format; otherwise the local value is written in the invariant
			// culture's default format.
			if (info != null && info.DateTimeKind == DateTimeKind.Utc)
				writer.WriteElementString("Start", info.ToDataSourceTime(_start).ToString("r",CultureInfo.InvariantCulture));
			else
				writer.WriteElementString("Start", _start.ToString(CultureInfo.InvariantCulture));
			// Written as a tick count, the same form FromXml parses.
			writer.WriteElementString("Duration", _duration.Ticks.ToString(CultureInfo.InvariantCulture));
			this.PropsToXml(writer);
			writer.WriteEndElement();
		}
		/// <summary>
		/// Initializes appointment object properties by xml serialized data.
		/// </summary>
		/// <param name="node">
		/// Xml node with xml that represents appointment data.
		/// </param>
		/// <returns>
		/// True if there is some changed properties in the appointment, false otherwise.
		/// </returns>
		internal bool PropsFromXml(XmlNode node)
		{
			using (TextReader reader = new StringReader(node.OuterXml))
			{
				using (XmlReader xmlReader = XmlReader.Create(reader, XmlExchanger._readerSettings))
				{
					return this.PropsFromXml(xmlReader);
				}
			}
		}
		/// <summary>
		/// Reads an AppointmentProps element. Any property whose element is absent falls back to
		/// its default (flag false, Normal importance and sensitivity, no pattern, no action, no
		/// reminder, empty lists), mirroring PropsToXml, which leaves defaults out.
		/// </summary>
		internal bool PropsFromXml(XmlReader reader)
		{
			bool propsChanged = false;
			// Moves onto the AppointmentProps element itself so the loop below reads its children.
			reader.Read();
			// temporaries
			bool allDayEvent = false;
			bool autoResolvedWinner = false;
			bool isPrivate = false;
			ImportanceEnum importance = ImportanceEnum.Normal;
			SensitivityEnum sensitivity = SensitivityEnum.Normal;
			bool recPatternInitialized = false;
			Action action = null;
			bool remInitialized = false;
			bool categoriesInitialized = false;
			bool resourcesInitialized = false;
			bool linksInitialized = false;
			// inner xml
			while(reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				switch(reader.Name)
				{
					case "AllDayEvent":
						allDayEvent = bool.Parse(XmlExchanger.ReadStringValue(reader));
						break;
					case "AutoResolvedWinner":
						autoResolvedWinner = bool.Parse(XmlExchanger.ReadStringValue(reader));
						break;
					case "Private":
						isPrivate = bool.Parse(XmlExchanger.ReadStringValue(reader));
						break;
					case "Importance":
						importance = (ImportanceEnum)int.Parse(XmlExchanger.ReadStringValue(reader), CultureInfo.InvariantCulture);
						break;
					case "Sensitivity":
						sensitivity = (SensitivityEnum)int.Parse(XmlExchanger.ReadStringValue(reader), CultureInfo.InvariantCulture);
						break;
					case "RecurrencePattern":
						// The old pattern is detached and replaced by a new one read from the
						// subtree; the state becomes Master without a change event, and whether
						// the pattern reports changes is kept in _recStateChanged for EndEdit.
						DetachFromRecPattern();
						_recurrencePattern = new RecurrencePattern(this);
						// The calendar info is taken from the owner when the appointment has one.
						if (this._owner != null)
							_recurrencePattern.Info = this._owner.CalendarInfo;
						_recurrenceState = RecurrenceStateEnum.Master;
						using (var recReader = reader.ReadSubtree())
						{
							_recStateChanged = _recurrencePattern.FromXml(recReader);
						}
						AttachToRecPattern();
						recPatternInitialized = true;
						break;
					case "Action":
						// A new Action object is created for each Action element, so the reference
						// comparison after the loop reports a change whenever the element exists.
						action = new Action();
						using (var actionReader = reader.ReadSubtree())
						{
							action.FromXml(actionReader);
						}
						action.ParentAppointment = this;
						break;
					case "Reminder":
						using (var remReader = reader.ReadSubtree())
						{
							// temporaries
							bool reminderOverrideDefault = false;
							bool reminderPlaySound = true;
							string reminderSoundFile = "";
							TimeSpan reminderTimeBeforeStart = TimeSpan.FromMinutes(15.0);
							// Moves onto the Reminder element so the inner loop reads its
							// children.
							remReader.Read();
							while (remReader.Read() && remReader.NodeType == XmlNodeType.Element)
							{
								switch (remReader.Name)
								{
									case "OverrideDefault":
										reminderOverrideDefault = bool.Parse(XmlExchanger.ReadStringValue(remReader)); 
										break;
									case "PlaySound":
										reminderPlaySound = bool.Parse(XmlExchanger.ReadStringValue(remReader));
										break;
									case "SoundFile":
										reminderSoundFile = XmlExchanger.ReadStringValue(remReader);
										break;
									case "TimeBeforeStart":
										reminderTimeBeforeStart = System.TimeSpan.FromTicks(long.Parse(XmlExchanger.ReadStringValue(remReader), CultureInfo.InvariantCulture));
										break;
									case "Set":
										bool set = bool.Parse(XmlExchanger.ReadStringValue(remReader));
										// A Set value that differs from the current state
										// allocates or clears the reminder, recording it through
										// the edit flags when an edit is open.
										if (set != this.ReminderSet)
										{
											propsChanged = true;
											if (set)
												SetReminder();
											else
												ClearReminder();
										}
										else if (IsEdit)
										{
											if (_reminderAdded && !set)
											{
												_reminder = null;
												_reminderChanged = _reminderAdded = false;
											}
											if (_reminderRemoved)
											{
												if (set)
												{
													SetReminder();
													_reminderChanged = _reminderRemoved = false;
												}
											}
										}
										break;
								}
							}
							// The reminder settings are applied only when a Reminder element
							// exists; without one the settings keep their values and only the
							// reminder itself is cleared below.
							if (reminderOverrideDefault != _reminderOverrideDefault)
							{
								_reminderOverrideDefault = reminderOverrideDefault;
								propsChanged = true;
							}
							if (reminderPlaySound != _reminderPlaySound)
							{
								_reminderPlaySound = reminderPlaySound;
								propsChanged = true;
							}
							if (!reminderSoundFile.Equals(_reminderSoundFile))
							{
								_reminderSoundFile = reminderSoundFile;
								propsChanged = true;
							}
							if (reminderTimeBeforeStart != _reminderTimeBeforeStart)
							{
								_reminderTimeBeforeStart = reminderTimeBeforeStart;
								propsChanged = true;
							}
						}
						remInitialized = true;
						break;
					case "BusyStatus":
						Guid statusId = new Guid(reader.GetAttribute("Id"));
						int statusIndex = int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture);
						// A change is seen when a resolved status has another Id, or when no
						// status is resolved and the stored key differs; the index is not
						// compared. The new key is left for the BusyStatus getter to resolve.
						if ((_busyStatus == null || !_busyStatus.Id.Equals(statusId)) &&
								(_busyStatus != null || !_busyStatusId.Equals(statusId)))
						{
							// update status
							_busyStatus = null;
							_busyStatusId = statusId;
							_busyStatusIndex = statusIndex;
							propsChanged = true;
						}
						break;
					case "Label":
						Guid labelId = new Guid(reader.GetAttribute("Id"));
						int labelIndex = int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture);
						// Same rule as for the busy status, applied to the label.
						if ((_label == null || !_label.Id.Equals(labelId)) &&
								(_label != null || !_labelId.Equals(labelId)))
						{
							// update label
							_label = null;
							_labelId = labelId;
							_labelIndex = labelIndex;
							propsChanged = true;
						}
						break;
					case "Categories":
						categoriesInitialized = true;
						using (var catsReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							FillIds(catsReader, ids, indices);
							// Compared against the resolved list only; when the list has not been
							// built yet the current ids count as empty, so any non-empty element
							// is reported as a change.
							if (isDifferentGuids(ids, GetGuids<Category>(_categories)))
							{
								_categories = null;
								_categoryIds = ids.ToArray();
								_categoryIndices = indices.ToArray();
								propsChanged = true;
							}
						}
						break;
					case "Resources":
						resourcesInitialized = true;
						using (var resourcesReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							FillIds(resourcesReader, ids, indices);
							if (isDifferentGuids(ids, GetGuids<Resource>(_resources)))
							{
								// The resolved list is dropped and the new keys are kept for the
								// Resources getter.
								_resources = null;
								_resourceIds = ids.ToArray();
								_resourceIndices = indices.ToArray();
								propsChanged = true;
							}
						}
						break;
					case "Links":
						linksInitialized = true;
						using (var linksReader = reader.ReadSubtree())
						{
							List<Guid> ids = new List<Guid>();
							List<int> indices = new List<int>();
							FillIds(linksReader, ids, indices);
							if (isDifferentGuids(ids, GetGuids<Contact>(_links)))
							{
								// The resolved list is dropped and the new keys are kept for the
								// Links getter.
								_links = null;
								_linkIds = ids.ToArray();
								_linkIndices = indices.ToArray();
								propsChanged = true;
							}
						}
						break;
				}
			} // while read

			if (_allDayEvent != allDayEvent)
			{
				_allDayEvent = allDayEvent;
				propsChanged = true;
			}
			if (_autoResolvedWinner != autoResolvedWinner)
			{
				_autoResolvedWinner = autoResolvedWinner;
				propsChanged = true;
			}
			if (isPrivate != _private)
			{
				_private = isPrivate;
				propsChanged = true;
			}
			if (_importance != importance)
			{
				_importance = importance;
				propsChanged = true;
			}
			if (_sensitivity != sensitivity)
			{
				_sensitivity = sensitivity;
				propsChanged = true;
			}
			// No RecurrencePattern element means the appointment is no longer a master.
			if (!recPatternInitialized)
				this.ClearRecurrencePattern();
			// Reference comparison: any Action element read above makes this differ.
			if (_action != action)
			{
				_action = action;
				propsChanged = true;
			}
			// Checks the object rather than ReminderSet, so a reminder already marked removed is
			// cleared again here.
			if (!remInitialized && this._reminder != null)
			{
				propsChanged = true;
				ClearReminder();
			}
			// A list element left out empties the resolved list in place and drops any deferred
			// keys; this is not counted as a change.
			if (!categoriesInitialized)
			{
				if (_categories != null)
					_categories.Clear();
				_categoryIds = null;
				_categoryIndices = null;
			}
			if (!resourcesInitialized)
			{
				if (_resources != null)
					_resources.Clear();
				_resourceIds = null;
				_resourceIndices = null;
			}
			if (!linksInitialized)
			{
				if (_links != null)
					_links.Clear();
				_linkIds = null;
				_linkIndices = null;
			}
			return propsChanged; 
		}

		/// <summary>
		/// The first Read moves onto the list's own element; each child element contributes one
		/// Id/Index pair, and reading stops at the first non-element node. A malformed Id makes the
		/// Guid constructor throw.
		/// </summary>
		private static void FillIds(XmlReader reader, List<Guid> ids, List<int> indices)
		{
			reader.Read();
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				ids.Add(new Guid(reader.GetAttribute("Id")));
				indices.Add(int.Parse(reader.GetAttribute("Index"), CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Writes only non-default values so that PropsFromXml restores the defaults for anything
		/// left out.
		/// </summary>
		internal void PropsToXml(XmlWriter writer)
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
			if(_sensitivity!=SensitivityEnum.Normal)
				writer.WriteElementString("Sensitivity", ((int)_sensitivity).ToString(CultureInfo.InvariantCulture));
			if(IsRecurring && _recurrencePattern != null)
				_recurrencePattern.ToXml(writer);
			// reminder
			if (this.Reminder != null)
			{
				writer.WriteStartElement("Reminder");
				if (_reminderOverrideDefault)
					writer.WriteElementString("OverrideDefault", _reminderOverrideDefault.ToString(CultureInfo.InvariantCulture));
				if (!_reminderPlaySound)
					writer.WriteElementString("PlaySound", _reminderPlaySound.ToString(CultureInfo.InvariantCulture));
				if (!string.IsNullOrEmpty(_reminderSoundFile))
					writer.WriteElementString("SoundFile", _reminderSoundFile);
				// Fifteen minutes is the default that PropsFromXml assumes, so it is left out.
				if (_reminderTimeBeforeStart.TotalMinutes != 15.0)
					writer.WriteElementString("TimeBeforeStart", _reminderTimeBeforeStart.Ticks.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("Set", this.ReminderSet.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			// action
			if (_action != null)
				this.Action.ToXml(writer);
			// busyStatus
			writer.WriteStartElement("BusyStatus");
			// An unresolved status is written from its deferred key, which can be Guid.Empty with
			// index -1.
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
			// label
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
			// The list getters run here, so with an owner present they resolve deferred keys
			// before writing.
			if (this.Categories != null && this.Categories.Count > 0)
			{
				writer.WriteStartElement("Categories");
				writeList(writer, this.Categories);
				writer.WriteEndElement();
			}
			if (this.Resources != null && this.Resources.Count > 0)
			{
				writer.WriteStartElement("Resources");
				writeList(writer, this.Resources);
				writer.WriteEndElement();
			}
			if (this.Links != null && this.Links.Count > 0)
			{
				writer.WriteStartElement("Links");
				writeList(writer, this.Links);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Each item becomes one Obj element with Id and Index attributes, the shape FillIds reads
		/// back.
		/// </summary>
		private static void writeList<T>(XmlWriter writer, BaseList<T> list) where T : BasePersistableObject
		{
			foreach (T obj in list)
			{
				writer.WriteStartElement("Obj");
				writer.WriteAttributeString("Id", obj.Id.ToString());
				writer.WriteAttributeString("Index", obj.Index.ToString(CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
		}
		/// <summary>
		/// Order-insensitive: true when the counts differ or some id of the second set is missing
		/// from the first. With duplicates, {A, A, B} and {A, B, B} count as equal.
		/// </summary>
		private static bool isDifferentGuids(List<Guid> ids1, Guid[] ids2)
		{
			if (ids1.Count != ids2.Length)
				return true;
			foreach (Guid id in ids2)
				if (!ids1.Contains(id))
					return true;
			return false;
		}
		/// <summary>
		/// A null list gives an empty array rather than null.
		/// </summary>
		internal static Guid[] GetGuids<T>(BaseList<T> list) where T : BasePersistableObject
		{
			Guid[] ids;
			if (list == null)
				ids = new Guid[0];
			else
			{
				ids = new Guid[list.Count];
				for (int i = 0; i < list.Count; i++)
					ids[i] = list[i].Id;
			}
			return ids;
		}
		/// <summary>
		/// Indices below zero are skipped, so the result can be shorter than the GetGuids array for
		/// the same list.
		/// </summary>
		internal static int[] GetIndices<T>(BaseList<T> list) where T : BasePersistableObject
		{
			var indices = new List<int>();
			if (list != null)
				foreach (T bpo in list)
					if (bpo.Index >= 0)
						indices.Add(bpo.Index);
			return indices.ToArray();
		}
		#endregion
		
		#region serialization
		/// <summary>
		/// Copies the keys of resolved objects back into the key fields, which GetObjectData
		/// writes; InvalidateProperties also calls it.
		/// </summary>
		[OnSerializing]
		void OnSerializing(StreamingContext context)
		{
			// save changed guids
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
			_categoryIds = GetGuids<Category>(_categories);
			_resourceIds = GetGuids<Resource>(_resources);
			_linkIds = GetGuids<Contact>(_links);
			_categoryIndices = GetIndices<Category>(_categories);
			_resourceIndices = GetIndices<Resource>(_resources);
			_linkIndices = GetIndices<Contact>(_links);
		}

		/// <summary>
		/// Raises "Saved" only on the first transition to true.
		/// </summary>
		[OnSerialized]
		void OnSerialized(StreamingContext context)
		{
			bool saved = _saved;
			_saved = true;
			if (!saved)
				base.OnPropertyChanged("Saved");
		}

		/// <summary>
		/// The pattern read from the stream is pointed back at this appointment.
		/// </summary>
		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			if (_recurrencePattern != null)
				_recurrencePattern.Owner = this;
		}


		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Appointment(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			bool saveFlag = !this.IsEdit;
			if (saveFlag)
			{
				_lastAcceptedStart = _start;
				this.BeginEditInternal();
			}

			try
			{
				_action = (Action)info.GetValue("action", typeof(Action));
				if (_action != null)
					_action.ParentAppointment = this;
			}
			catch (SerializationException)
			{
				// remain null
			}
			_autoResolvedWinner = info.GetBoolean("autoresolvedWinner");
			try
			{
				_private = info.GetBoolean("private");
			}
			catch (SerializationException)
			{
				// remain false
			}
			_subject = info.GetString("subject");
			_body = info.GetString("body");
			_location = info.GetString("location");
			DateTime utc = info.GetDateTime("start");
			// A start stored in UTC is converted to local time before use; both start fields get
			// the same value so no date move is detected.
			if (utc.Kind == DateTimeKind.Utc)
				utc = utc.ToLocalTime();
			_previousStart = _start = utc;
			_duration = (System.TimeSpan)info.GetValue("duration", typeof(System.TimeSpan));
			_allDayEvent = info.GetBoolean("allDayEvent");
			_importance = (ImportanceEnum)info.GetValue("importance", typeof(ImportanceEnum));
			_sensitivity = (SensitivityEnum)info.GetValue("sensitivity", typeof(SensitivityEnum));
			_busyStatusId = (Guid)info.GetValue("busyStatusId", typeof(Guid));
			_busyStatusIndex = info.GetInt32("busyStatusIndex");
			_recurrenceState = (RecurrenceStateEnum)info.GetValue("recurrenceState", typeof(RecurrenceStateEnum));
			_recurrencePattern = (RecurrencePattern)info.GetValue("recurrencePattern", typeof(RecurrencePattern));
			// A recurring pattern from the stream is observed so its changes reach this
			// appointment.
			AttachToRecPattern();
			_reminderOverrideDefault = info.GetBoolean("reminderOverrideDefault");
			_reminderPlaySound = info.GetBoolean("reminderPlaySound");
			_reminderSoundFile = info.GetString("reminderSoundFile");
			_reminderTimeBeforeStart = (TimeSpan)info.GetValue("reminderTimeBeforeStart", typeof(System.TimeSpan));
			// Goes through the setter; since the edit is open and there is no owner yet, this only
			// allocates the reminder and sets flags, which EndEdit then clears.
			this.ReminderSet = info.GetBoolean("reminder");
			_labelId = (Guid)info.GetValue("labelId", typeof(Guid));
			_labelIndex = info.GetInt32("labelIndex");

			// Lists are restored as key arrays and resolved by the getters once an owner is set.
			_categoryIds = (Guid[])info.GetValue("categoryIds", typeof(Guid[]));
			_resourceIds = (Guid[])info.GetValue("resourceIds", typeof(Guid[]));
			_linkIds = (Guid[])info.GetValue("linkIds", typeof(Guid[]));
			_labelIndex = info.GetInt32("labelIndex");

			_categoryIndices = (int[])info.GetValue("categoryIndices", typeof(int[]));
			_resourceIndices = (int[])info.GetValue("resourceIndices", typeof(int[]));
			_linkIndices = (int[])info.GetValue("linkIndices", typeof(int[]));

			if (saveFlag)
				this.EndEdit();
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, matching the base constructor call in the
			// deserialization constructor.
			base.GetObjectData(info, context);
			info.AddValue("action", _action, typeof(Action));
			info.AddValue("autoresolvedWinner", _autoResolvedWinner);
			info.AddValue("private", _private);
			info.AddValue("subject", _subject);
			info.AddValue("body", _body);
			info.AddValue("location", _location);
			CalendarInfo si = null;
			if (_owner != null)
				si = _owner.CalendarInfo;
			else if (ParentRecurrence != null && ParentRecurrence._owner != null)
				si = ParentRecurrence._owner.CalendarInfo;
			// The start is converted to data-source time whenever calendar settings are available.
			if (si != null)
				info.AddValue("start", si.ToDataSourceTime(_start));
			else
				info.AddValue("start", _start);
			info.AddValue("duration", _duration, typeof(System.TimeSpan));
			info.AddValue("allDayEvent", _allDayEvent);
			info.AddValue("importance", _importance, typeof(ImportanceEnum));
			info.AddValue("sensitivity", _sensitivity, typeof(SensitivityEnum));
			info.AddValue("busyStatusId", _busyStatusId, typeof(Guid));
			info.AddValue("busyStatusIndex", _busyStatusIndex);
			info.AddValue("recurrenceState", _recurrenceState, typeof(RecurrenceStateEnum));
			// Only a master writes its pattern; every other state writes null.
			if (IsRecurring)
				info.AddValue("recurrencePattern", _recurrencePattern, typeof(RecurrencePattern));
			else
				info.AddValue("recurrencePattern", null, typeof(RecurrencePattern));
			info.AddValue("reminderOverrideDefault", _reminderOverrideDefault);
			info.AddValue("reminderPlaySound", _reminderPlaySound);
			info.AddValue("reminderSoundFile", _reminderSoundFile);
			info.AddValue("reminderTimeBeforeStart", _reminderTimeBeforeStart, typeof(System.TimeSpan));
			info.AddValue("reminder", this.ReminderSet);
			info.AddValue("labelId", _labelId, typeof(Guid));
			info.AddValue("labelIndex", _labelIndex);
			// Key arrays are written as they stand; OnSerializing refreshes them from the resolved
			// objects before this runs.
			info.AddValue("categoryIds", _categoryIds, typeof(Guid[]));
			info.AddValue("resourceIds", _resourceIds, typeof(Guid[]));
			info.AddValue("linkIds", _linkIds, typeof(Guid[]));
			info.AddValue("labelIndices", _labelIndex, typeof(int));
			info.AddValue("categoryIndices", _categoryIndices, typeof(int[]));
			info.AddValue("resourceIndices", _resourceIndices, typeof(int[]));
			info.AddValue("linkIndices", _linkIndices, typeof(int[]));
		}
		#endregion
		#region internals
		/// <summary>
		/// Every character Path.GetInvalidFileNameChars reports is replaced by '_', e.g. "A/B"
		/// becomes "A_B"; an empty subject gives an empty name.
		/// </summary>
		internal string GetFileName()
		{
			string fileName = Subject;
			char[] chars = Path.GetInvalidFileNameChars();
			foreach (char c in chars)
				fileName = fileName.Replace(c, '_');
			return fileName;
		}
		/// <summary>
		/// Snapshots the current objects' keys, then drops the resolved objects so the next read
		/// resolves them again against the owner's current collections.
		/// </summary>
		internal void InvalidateProperties()
		{
			this.OnSerializing(new StreamingContext());
			_busyStatus = null;
			_label = null;
			_categories = null;
			_links = null;
			_resources = null;
		}
		/// <summary>
		/// Makes the next EndEdit treat the appointment as changed even if no setter ran.
		/// </summary>
		internal void SetDirty()
		{
			_changed = true;
		}
		/// <summary>
		/// Lets other types in the assembly raise a change through the same override.
		/// </summary>
		internal void PropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(propertyName);
		}
		#endregion
		#region event handling
		/// <summary> 
		/// Overridden to save changed values if outside editing, 
		/// and cancel this appointment changes to property ParentRecurrence is disabled.
		/// </summary>
		/// <param name="propertyName"> 
		/// Property name that changed.
		/// </param>
		protected override void OnPropertyChanged(string propertyName)
		{
			// Any change invalidates Saved first.
			bool saved = _saved;
			_saved = false;
			if (saved)
				base.OnPropertyChanged("Saved");

			bool recChanged = false;

			// Inside an edit only the change flag is set; EndEdit does the rest.
			if (IsEdit)
				_changed = true;
			else
			{
				_lastAcceptedStart = _start;
				// A RecurrenceState notification skips the checks and owner updates so the events
				// raised here do not run them again.
				if (propertyName != "RecurrenceState")
				{
					if (this.RecurrenceState == RecurrenceStateEnum.Occurrence ||
						this.RecurrenceState == RecurrenceStateEnum.Exception)
					{
						// Same move check as ValidateOccurrence, applied immediately because no
						// edit is open.
						if (_start.Date != _previousStart.Date)
						{
							var pattern = this.ParentRecurrence.GetRecurrencePattern();
							// do not allow to move occurrence beyond pattern end (for 'end after' patterns).
							bool noOccurrences = pattern.Occurrences <= 0 && !pattern.NoEndDate && _start.Date > pattern.PatternEndDate;
							var a2 = pattern.GetOccurrence(_start.Date, _owner.CalendarInfo);
							// do not allow to move occurrence to a day for which there is already another occurrence.
							if (noOccurrences || (a2 != null && !ReferenceEquals(a2, this) && 
								a2.RecurrenceState != RecurrenceStateEnum.Removed))
							{
								// A refused move restores the start, notifies the owner and raises
								// the property and RecurrenceState so bindings read the restored
								// value; return skips the steps below.
								_start = _previousStart;
								if (_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
									_owner.OnAppointmentChanged(this, new AppointmentEventArgs(this));
								base.OnPropertyChanged(propertyName);
								base.OnPropertyChanged("RecurrenceState");
								return;
							}
							// A Removed placeholder on the target date is dropped and the adjusted
							// count reduced, never below zero.
							foreach (var a3 in pattern.RemovedOccurrences)
							{
								if (a3.Start.Date == _start.Date)
								{
									// this removed occurrence will be removed completely
									pattern.RemovedOccurrences.Remove(a3);
									if (pattern._adjustedOccurrences > 0)
										pattern._adjustedOccurrences--;
									break;
								}
							}
							// The vacated date, if the pattern would generate it, is recorded as a
							// Removed copy; fields are set directly on the clone so no events fire
							// for it.
							if (pattern.IsValidDate(_previousStart, _owner.CalendarInfo))
							{
								// caclulate count of occurrences, because moving changes count.
								if (pattern.Occurrences > 0)
									pattern._adjustedOccurrences++;
								// create an occurrence copy and add it to the removed occurrences
								Appointment removedOccurrence = (Appointment)this.MemberwiseClone();
								removedOccurrence._changed = false;
								removedOccurrence._inCollection = false;
								removedOccurrence._reminderChanged = false;
								removedOccurrence._recurrencePattern = null;
								removedOccurrence._reminderAdded = false;
								removedOccurrence._reminderRemoved = false;
								removedOccurrence._start = _previousStart;
								removedOccurrence._recurrenceState = RecurrenceStateEnum.Removed;
								pattern.RemovedOccurrences.Add(removedOccurrence);
							}
							_previousStart = _start;
						}
					}
					// A changed occurrence becomes an exception; RecurrenceState is raised after
					// the property itself.
					if (this.RecurrenceState == RecurrenceStateEnum.Occurrence)
					{
						RecurrencePattern pattern = this.GetRecurrencePattern();
						if (!pattern.Exceptions.Contains(this))
						{
							_recurrenceState = RecurrenceStateEnum.Exception;
							pattern.Exceptions.Add(this);
							recChanged = true;
						}
					}
					// update appointment action if there is one, or add if not added
					if (_inCollection || (ParentRecurrence != null && ParentRecurrence._inCollection))
					{
						foreach (Action a in _owner.Actions)
						{
							if (a.ParentAppointment == this)
							{
								_owner.Actions.Remove(a);
								break;
							}
						}
						if (_action != null)
							_owner.Actions.Add(_action);
						// invoke the SchedulerDataChanged event if there is need
						_owner.OnAppointmentChanged(this, new AppointmentEventArgs(this));
					}
				}
			}

			base.OnPropertyChanged(propertyName);

			if (recChanged)
				base.OnPropertyChanged("RecurrenceState");
		}
		/// <summary>
		/// Outside an edit the owner is told at once; inside one, _recStateChanged carries the
		/// change to EndEdit.
		/// </summary>
		private void OnRecurrenceStateChanged()
		{
			bool saved = _saved;
			_saved = false;
			if (saved)
				base.OnPropertyChanged("Saved");
			if (!IsEdit)
			{
				if (_inCollection)
				{
					_recStateChanged = false;
					_owner.OnAppointmentRecurrenceStateChanged(this, new AppointmentEventArgs(this));
				}
			}
		}
		/// <summary>
		/// Each call adds a handler, so every Attach must be matched by a Detach before the pattern
		/// is replaced or attached again.
		/// </summary>
		private void AttachToRecPattern()
		{
			if (_recurrencePattern != null)
				((INotifyPropertyChanged)_recurrencePattern).PropertyChanged += new PropertyChangedEventHandler(RecPattern_PropertyChanged);
		}

		/// <summary>
		/// Removing with a new delegate works because delegates compare equal by target and method.
		/// </summary>
		private void DetachFromRecPattern()
		{
			if (_recurrencePattern != null)
				((INotifyPropertyChanged)_recurrencePattern).PropertyChanged -= new PropertyChangedEventHandler(RecPattern_PropertyChanged);
		}
		/// <summary>
		/// Any change on this master's own pattern is raised as a change with an empty property
		/// name, which runs the usual owner updates; events from other patterns are ignored.
		/// </summary>
		private void RecPattern_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsRecurring && sender == _recurrencePattern)
				OnPropertyChanged("");
		}

		/// <summary>
		/// True only for a midnight start with a positive duration that also ends at midnight: 0:00
		/// plus 48 hours qualifies, 0:00 plus 25 hours or a zero duration does not.
		/// </summary>
		internal bool SatisfyAllDayEventConditions()
		{
			TimeSpan start = _start.TimeOfDay;
			if (start.Ticks == 0 && _duration.Ticks > 0)
				return this.End.TimeOfDay.Ticks == 0;
			return false;
		}
		#endregion
	}
}
