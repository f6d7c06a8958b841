// The recurrence pattern of a recurring appointment (daily, work days, weekly, monthly, monthly Nth,
// yearly, yearly Nth; ended by a date, a number of occurrences or never), which expands the master
// appointment into its occurrences: written from its callers (Appointment, AppointmentCollection, the
// iCal reader and writer ICalPattern/PatternInfo/ICalExchanger/ICalUtils; SetDirty(bool) from the web schedule,
// 318); no part declares it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;

namespace C1.MisaVia
{
	/// <summary>
	/// Describes how a recurring appointment repeats and gives its occurrences.
	/// </summary>
	[Serializable]
	public class RecurrencePattern : INotifyPropertyChanged, ISerializable
	{
		Appointment _owner;
		RecurrenceTypeEnum _recurrenceType = RecurrenceTypeEnum.Weekly;
		int _interval = 1;
		int _dayOfMonth = 1;
		int _monthOfYear = 1;
		WeekDaysEnum _dayOfWeekMask = WeekDaysEnum.None;
		WeekOfMonthEnum _instance = WeekOfMonthEnum.First;
		DateTime _patternStartDate;
		DateTime _patternEndDate;
		bool _noEndDate = true;
		internal int _occurrences;
		List<Appointment> _exceptions = new List<Appointment>();
		List<Appointment> _removedOccurrences = new List<Appointment>();
		[NonSerialized]
		Dictionary<DateTime, Appointment> _cache = new Dictionary<DateTime, Appointment>();
		[NonSerialized]
		DateTime _countEnd = DateTime.MinValue;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		#region ctors
		/// <summary>Creates the pattern of an appointment: weekly on its start's day of the week, from its start, with no end.</summary>
		internal RecurrencePattern(Appointment owner)
		{
			_owner = owner;
			DateTime start = owner.Start;
			_patternStartDate = start.Date;
			_patternEndDate = start.Date;
			_dayOfMonth = start.Day;
			_monthOfYear = start.Month;
			_dayOfWeekMask = ToMask(start.DayOfWeek);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		protected RecurrencePattern(SerializationInfo info, StreamingContext context)
		{
			_recurrenceType = (RecurrenceTypeEnum)info.GetValue("type", typeof(RecurrenceTypeEnum));
			_interval = info.GetInt32("interval");
			_dayOfMonth = info.GetInt32("dayOfMonth");
			_monthOfYear = info.GetInt32("monthOfYear");
			_dayOfWeekMask = (WeekDaysEnum)info.GetValue("dayOfWeekMask", typeof(WeekDaysEnum));
			_instance = (WeekOfMonthEnum)info.GetValue("instance", typeof(WeekOfMonthEnum));
			_patternStartDate = info.GetDateTime("patternStartDate");
			_patternEndDate = info.GetDateTime("patternEndDate");
			_noEndDate = info.GetBoolean("noEndDate");
			_occurrences = info.GetInt32("occurrences");
			_exceptions = new List<Appointment>((Appointment[])info.GetValue("exceptions", typeof(Appointment[])));
			_removedOccurrences = new List<Appointment>((Appointment[])info.GetValue("removedOccurrences", typeof(Appointment[])));
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			_cache = new Dictionary<DateTime, Appointment>();
			_countEnd = DateTime.MinValue;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("type", _recurrenceType, typeof(RecurrenceTypeEnum));
			info.AddValue("interval", _interval);
			info.AddValue("dayOfMonth", _dayOfMonth);
			info.AddValue("monthOfYear", _monthOfYear);
			info.AddValue("dayOfWeekMask", _dayOfWeekMask, typeof(WeekDaysEnum));
			info.AddValue("instance", _instance, typeof(WeekOfMonthEnum));
			info.AddValue("patternStartDate", _patternStartDate);
			info.AddValue("patternEndDate", _patternEndDate);
			info.AddValue("noEndDate", _noEndDate);
			info.AddValue("occurrences", _occurrences);
			info.AddValue("exceptions", _exceptions.ToArray());
			info.AddValue("removedOccurrences", _removedOccurrences.ToArray());
		}
		#endregion

		#region properties
		/// <summary>The master appointment of the series.</summary>
		[Browsable(false)]
		public Appointment ParentAppointment
		{
			get { return _owner; }
		}

		internal Appointment Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>The calendar the pattern is read against (that of the master's collection, or the default one).</summary>
		internal CalendarInfo Info
		{
			get
			{
				if (_owner != null && _owner.ParentCollection != null && _owner.ParentCollection.CalendarInfo != null)
					return _owner.ParentCollection.CalendarInfo;
				return DefaultInfo;
			}
		}

		static CalendarInfo s_defaultInfo;
		static CalendarInfo DefaultInfo
		{
			get
			{
				if (s_defaultInfo == null)
					s_defaultInfo = new CalendarInfo();
				return s_defaultInfo;
			}
		}

		/// <summary>The kind of recurrence.</summary>
		public RecurrenceTypeEnum RecurrenceType
		{
			get { return _recurrenceType; }
			set { if (_recurrenceType != value) { _recurrenceType = value; Changed("RecurrenceType"); } }
		}

		/// <summary>The number of days, weeks, months or years between occurrences.</summary>
		public int Interval
		{
			get { return _interval; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("Interval", C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.ValueLessThan1);
				if (_interval != value) { _interval = value; Changed("Interval"); }
			}
		}

		/// <summary>The day of the month of a monthly or yearly pattern.</summary>
		public int DayOfMonth
		{
			get { return _dayOfMonth; }
			set { if (_dayOfMonth != value) { _dayOfMonth = value; Changed("DayOfMonth"); } }
		}

		/// <summary>The month of a yearly pattern.</summary>
		public int MonthOfYear
		{
			get { return _monthOfYear; }
			set { if (_monthOfYear != value) { _monthOfYear = value; Changed("MonthOfYear"); } }
		}

		/// <summary>The days of the week of a weekly or Nth pattern.</summary>
		public WeekDaysEnum DayOfWeekMask
		{
			get { return _dayOfWeekMask; }
			set { if (_dayOfWeekMask != value) { _dayOfWeekMask = value; Changed("DayOfWeekMask"); } }
		}

		/// <summary>The week of the month of an Nth pattern.</summary>
		public WeekOfMonthEnum Instance
		{
			get { return _instance; }
			set { if (_instance != value) { _instance = value; Changed("Instance"); } }
		}

		/// <summary>The first day of the series.</summary>
		public DateTime PatternStartDate
		{
			get { return _patternStartDate; }
			set { if (_patternStartDate != value.Date) { _patternStartDate = value.Date; Changed("PatternStartDate"); } }
		}

		/// <summary>The last day of the series; with a number of occurrences, the day of the last one.</summary>
		public DateTime PatternEndDate
		{
			get
			{
				if (!_noEndDate && _occurrences > 0)
					return CountEnd();
				return _patternEndDate;
			}
			set
			{
				_noEndDate = false;
				_occurrences = 0;
				_patternEndDate = value.Date;
				Changed("PatternEndDate");
			}
		}

		/// <summary>True when the series never ends.</summary>
		public bool NoEndDate
		{
			get { return _noEndDate; }
			set { if (_noEndDate != value) { _noEndDate = value; Changed("NoEndDate"); } }
		}

		/// <summary>The number of occurrences that ends the series (0 when it ends by date or never).</summary>
		public int Occurrences
		{
			get { return _occurrences; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("Occurrences", C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.ValueLessThan1);
				_occurrences = value;
				_noEndDate = value == 0 && _noEndDate;
				Changed("Occurrences");
			}
		}

		/// <summary>The start time of each occurrence: the master's start; setting it moves the master's time of day.</summary>
		public DateTime StartTime
		{
			get { return _owner == null ? _patternStartDate : _patternStartDate.Add(_owner.Start.TimeOfDay); }
			set
			{
				if (_owner != null && _owner.Start.TimeOfDay != value.TimeOfDay)
					_owner.Start = _owner.Start.Date.Add(value.TimeOfDay);
				Changed("StartTime");
			}
		}

		/// <summary>The duration of each occurrence: that of the master.</summary>
		public TimeSpan Duration
		{
			get { return _owner == null ? TimeSpan.Zero : _owner.Duration; }
			set
			{
				if (_owner != null && _owner.Duration != value)
					_owner.Duration = value;
				Changed("Duration");
			}
		}

		/// <summary>The end time of each occurrence: its start time plus the duration; setting it sets the duration.</summary>
		public DateTime EndTime
		{
			get { return StartTime.Add(Duration); }
			set { Duration = value - StartTime; }
		}

		/// <summary>
		/// The pattern told in words, as the appointment form shows it, from the "Occurs ..." texts of the
		/// strings, followed by its range: "Occurs every 2 weeks on Monday, Thursday effective 12/21/2026 from
		/// 9:00 AM to 9:30 AM."
		/// </summary>
		[Browsable(false)]
		public string Description
		{
			get
			{
				CultureInfo ci = _owner != null && _owner.ParentCollection != null ? _owner.ParentCollection.CalendarInfo.CultureInfo : CultureInfo.CurrentCulture;
				DateTimeFormatInfo dtf = ci.DateTimeFormat;
				string month = _monthOfYear >= 1 && _monthOfYear <= 12 ? dtf.GetMonthName(_monthOfYear) : string.Empty;
				string text;
				switch (_recurrenceType)
				{
					case RecurrenceTypeEnum.Daily:
						text = _interval > 1 ? Text("EveryNDay", ci, _interval) : Text("Daily", ci);
						break;
					case RecurrenceTypeEnum.Workdays:
						text = Text("OnWorkingDays", ci);
						break;
					case RecurrenceTypeEnum.Weekly:
						text = _interval > 1 ? Text("EveryNWeek", ci, _interval, DayNames(dtf)) : Text("Weekly", ci, DayNames(dtf));
						break;
					case RecurrenceTypeEnum.Monthly:
						text = _interval > 1 ? Text("EveryNMonth", ci, _interval, _dayOfMonth) : Text("Monthly", ci, _dayOfMonth);
						break;
					case RecurrenceTypeEnum.MonthlyNth:
						text = _interval > 1 ? Text("EveryNMonthOnTheNWeekday", ci, _interval, Text(_instance.ToString(), ci), DayKind(dtf, ci))
							: Text("MonthlyOnTheNWeekday", ci, Text(_instance.ToString(), ci), DayKind(dtf, ci));
						break;
					case RecurrenceTypeEnum.Yearly:
						text = Text("Yearly", ci, _dayOfMonth, month);
						break;
					default:
						text = Text("YearlyNth", ci, Text(_instance.ToString(), ci), DayKind(dtf, ci), month);
						break;
				}
				string start = _patternStartDate.ToString("d", ci);
				string from = StartTime.ToString("t", ci);
				string to = EndTime.ToString("t", ci);
				if (_noEndDate)
					return text + Text("Since", ci, start, from, to);
				if (_occurrences > 0)
					return text + Text("SinceNTimes", ci, start, from, to, _occurrences);
				return text + Text("SinceUntil", ci, start, PatternEndDate.ToString("d", ci), from, to);
			}
		}

		static string Text(string key, CultureInfo ci, params object[] args)
		{
			string format = C1.Win.MisaVia.Localization.Strings.MisaVia.Strings.Item(key, ci) ?? key;
			return args.Length == 0 ? format : string.Format(ci, format, args);
		}

		// the days of the week mask by name, in the order of the week
		string DayNames(DateTimeFormatInfo dtf)
		{
			List<string> names = new List<string>();
			for (int d = 0; d < 7; d++)
				if (((int)_dayOfWeekMask & (1 << d)) != 0)
					names.Add(dtf.GetDayName((DayOfWeek)d));
			return string.Join(", ", names.ToArray());
		}

		// the day an Nth pattern takes: any day, a week day, a weekend day or the named days
		string DayKind(DateTimeFormatInfo dtf, CultureInfo ci)
		{
			switch (_dayOfWeekMask)
			{
				case WeekDaysEnum.EveryDay: return Text("Day", ci);
				case WeekDaysEnum.WorkDays: return Text("Weekday", ci);
				case WeekDaysEnum.WeekendDays: return Text("Weekend", ci);
				default: return DayNames(dtf);
			}
		}

		/// <summary>The occurrences changed by hand, kept apart from the pattern.</summary>
		[Browsable(false)]
		public List<Appointment> Exceptions
		{
			get { return _exceptions; }
		}

		/// <summary>The occurrences deleted from the series.</summary>
		[Browsable(false)]
		public List<Appointment> RemovedOccurrences
		{
			get { return _removedOccurrences; }
		}
		#endregion

		#region days of the week
		internal static WeekDaysEnum ToMask(DayOfWeek day)
		{
			return (WeekDaysEnum)(1 << (int)day);
		}

		/// <summary>The days of the week of the pattern as a list.</summary>
		internal List<DayOfWeek> GetDaysOfWeek()
		{
			List<DayOfWeek> list = new List<DayOfWeek>();
			for (int i = 0; i < 7; i++)
				if ((_dayOfWeekMask & ToMask((DayOfWeek)i)) != 0)
					list.Add((DayOfWeek)i);
			return list;
		}
		#endregion

		#region occurrences
		/// <summary>True when the pattern gives an occurrence on the day of <paramref name="date"/>.</summary>
		internal bool IsValid(DateTime date, CalendarInfo info)
		{
			date = date.Date;
			if (date < _patternStartDate)
				return false;
			if (!_noEndDate)
			{
				if (_occurrences > 0)
				{
					if (date > CountEnd())
						return false;
				}
				else if (date > _patternEndDate)
					return false;
			}
			return Matches(date, info ?? Info);
		}

		bool Matches(DateTime date, CalendarInfo info)
		{
			DateTime start = _patternStartDate;
			switch (_recurrenceType)
			{
				case RecurrenceTypeEnum.Daily:
					return (date - start).Days % _interval == 0;
				case RecurrenceTypeEnum.Workdays:
					return info.WorkDays.Contains(date.DayOfWeek);
				case RecurrenceTypeEnum.Weekly:
					{
						if ((_dayOfWeekMask & ToMask(date.DayOfWeek)) == 0)
							return false;
						DateTime week0 = WeekOf(start, info.WeekStart);
						int weeks = (WeekOf(date, info.WeekStart) - week0).Days / 7;
						return weeks % _interval == 0;
					}
				case RecurrenceTypeEnum.Monthly:
					return MonthsFrom(start, date) % _interval == 0 && date.Day == DayIn(date.Year, date.Month, _dayOfMonth);
				case RecurrenceTypeEnum.MonthlyNth:
					return MonthsFrom(start, date) % _interval == 0 && date == NthDay(date.Year, date.Month);
				case RecurrenceTypeEnum.Yearly:
					return (date.Year - start.Year) % _interval == 0 && date.Month == _monthOfYear
						&& date.Day == DayIn(date.Year, date.Month, _dayOfMonth);
				case RecurrenceTypeEnum.YearlyNth:
					return (date.Year - start.Year) % _interval == 0 && date.Month == _monthOfYear
						&& date == NthDay(date.Year, date.Month);
			}
			return false;
		}

		static DateTime WeekOf(DateTime date, DayOfWeek weekStart)
		{
			int back = ((int)date.DayOfWeek - (int)weekStart + 7) % 7;
			return date.Date.AddDays(-back);
		}

		internal static int MonthsFrom(DateTime start, DateTime date)
		{
			return (date.Year - start.Year) * 12 + date.Month - start.Month;
		}

		// the day of the month, or its last day when the month is shorter (a 31st in April is the 30th)
		static int DayIn(int year, int month, int day)
		{
			return Math.Min(day, DateTime.DaysInMonth(year, month));
		}

		// the Nth (or last) day of the month whose day of the week is in the mask
		DateTime NthDay(int year, int month)
		{
			List<DateTime> days = new List<DateTime>();
			int count = DateTime.DaysInMonth(year, month);
			for (int d = 1; d <= count; d++)
			{
				DateTime day = new DateTime(year, month, d);
				if ((_dayOfWeekMask & ToMask(day.DayOfWeek)) != 0)
					days.Add(day);
			}
			if (days.Count == 0)
				return DateTime.MinValue;
			if (_instance == WeekOfMonthEnum.Last)
				return days[days.Count - 1];
			int n = (int)_instance - 1;
			return n < days.Count ? days[n] : DateTime.MinValue;
		}

		// the day of the last occurrence of a series ended by a number of occurrences
		DateTime CountEnd()
		{
			if (_countEnd != DateTime.MinValue)
				return _countEnd;
			CalendarInfo info = Info;
			int found = 0;
			DateTime day = _patternStartDate;
			DateTime last = _patternStartDate;
			// a pattern that matches no day (an empty mask) must not loop for ever: stop after a hundred years
			DateTime limit = _patternStartDate.AddYears(100);
			while (found < _occurrences && day < limit)
			{
				if (Matches(day, info))
				{
					found++;
					last = day;
				}
				day = day.AddDays(1);
			}
			_countEnd = last;
			return last;
		}

		/// <summary>
		/// Returns the series' appointment on the day of <paramref name="date"/>: an exception moved to that day
		/// or the occurrence the pattern gives; null when there is none or it was deleted.
		/// </summary>
		internal Appointment GetOccurrence(DateTime date, CalendarInfo info)
		{
			DateTime day = date.Date;
			foreach (Appointment exc in _exceptions)
				if (exc.Start.Date == day)
					return exc;
			// a deleted occurrence leaves its day empty
			foreach (Appointment rem in _removedOccurrences)
				if (rem.Start.Date == day)
					return null;
			if (_owner == null || !IsValid(day, info))
				return null;
			// an exception moved away from this day leaves no occurrence behind
			foreach (Appointment exc in _exceptions)
				if (exc.originalStartDate.Date == day && exc.Start.Date != day)
					return null;
			Appointment occurrence;
			if (!_cache.TryGetValue(day, out occurrence))
			{
				occurrence = _owner.CloneForException();
				occurrence.SetStart(day.Add(_owner.Start.TimeOfDay));
				occurrence.RecurrenceState = RecurrenceStateEnum.Occurrence;
				occurrence.ParentRecurrence = _owner;
				occurrence.ParentCollection = _owner.ParentCollection;
				_cache[day] = occurrence;
				// a new occurrence takes its place on the storage's days
				if (_owner.ParentCollection != null && _owner.ParentCollection.Days != null)
					_owner.ParentCollection.Days.AddAppointment(occurrence);
			}
			return occurrence;
		}

		/// <summary>The days from <paramref name="start"/> to <paramref name="end"/> on which the pattern gives an occurrence.</summary>
		internal List<DateTime> GetValidDates(DateTime start, DateTime end, CalendarInfo info)
		{
			List<DateTime> list = new List<DateTime>();
			// a pattern with no end is read up to a year after the range start
			if (end == DateTime.MaxValue || end < start)
				end = start.AddYears(1);
			for (DateTime d = start.Date; d <= end.Date; d = d.AddDays(1))
				if (IsValid(d, info))
					list.Add(d);
			return list;
		}

		/// <summary>True when the pattern gives an occurrence on <paramref name="date"/>, so that a vacated day must be marked as removed.</summary>
		internal bool AddOccurrences(DateTime date, CalendarInfo info)
		{
			return IsValid(date, info);
		}

		/// <summary>Forgets the occurrences made so far (the master or the pattern changed).</summary>
		internal void ClearCache()
		{
			_cache.Clear();
			_countEnd = DateTime.MinValue;
		}

		internal void SetDirty()
		{
			ClearCache();
		}

		/// <summary>Marks the pattern as changed (its occurrences made so far are forgotten), as the web schedule does before it edits the pattern.</summary>
		internal void SetDirty(bool dirty)
		{
			if (dirty)
				ClearCache();
		}
		#endregion

		#region copies
		/// <summary>A copy of the pattern's rule, with copies of its exceptions and removed occurrences.</summary>
		internal RecurrencePattern Clone()
		{
			RecurrencePattern p = (RecurrencePattern)MemberwiseClone();
			p.PropertyChanged = null;
			p._cache = new Dictionary<DateTime, Appointment>();
			p._exceptions = new List<Appointment>(_exceptions);
			p._removedOccurrences = new List<Appointment>(_removedOccurrences);
			return p;
		}

		/// <summary>Takes the rule, the exceptions and the removed occurrences of another pattern.</summary>
		internal void Change(RecurrencePattern other)
		{
			if (other == null)
				return;
			_recurrenceType = other._recurrenceType;
			_interval = other._interval;
			_dayOfMonth = other._dayOfMonth;
			_monthOfYear = other._monthOfYear;
			_dayOfWeekMask = other._dayOfWeekMask;
			_instance = other._instance;
			_patternStartDate = other._patternStartDate;
			_patternEndDate = other._patternEndDate;
			_noEndDate = other._noEndDate;
			_occurrences = other._occurrences;
			_exceptions = new List<Appointment>(other._exceptions);
			_removedOccurrences = new List<Appointment>(other._removedOccurrences);
			Changed(string.Empty);
		}

		internal void UnsubscribeFromPropertyChanged()
		{
			PropertyChanged = null;
		}

		void Changed(string propertyName)
		{
			ClearCache();
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region xml
		/// <summary>Writes the pattern as the RecurrencePattern element of its appointment.</summary>
		internal void ToXmlInternal(XmlWriter writer)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			writer.WriteStartElement("RecurrencePattern");
			writer.WriteElementString("Type", _recurrenceType.ToString());
			writer.WriteElementString("Interval", _interval.ToString(ci));
			writer.WriteElementString("DayOfMonth", _dayOfMonth.ToString(ci));
			writer.WriteElementString("MonthOfYear", _monthOfYear.ToString(ci));
			writer.WriteElementString("DayOfWeekMask", ((int)_dayOfWeekMask).ToString(ci));
			writer.WriteElementString("Instance", _instance.ToString());
			writer.WriteElementString("PatternStartDate", _patternStartDate.ToString("s", ci));
			if (!_noEndDate)
			{
				if (_occurrences > 0)
					writer.WriteElementString("Occurrences", _occurrences.ToString(ci));
				else
					writer.WriteElementString("PatternEndDate", _patternEndDate.ToString("s", ci));
			}
			foreach (Appointment rem in _removedOccurrences)
				writer.WriteElementString("Removed", rem.Start.ToString("s", ci));
			if (_exceptions.Count > 0)
			{
				writer.WriteStartElement("Exceptions");
				foreach (Appointment exc in _exceptions)
				{
					writer.WriteStartElement("Exception");
					writer.WriteAttributeString("OriginalDate", exc.originalStartDate.ToString("s", ci));
					exc.WriteAppointmentProperties(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>Reads the pattern from its element; true when it was read.</summary>
		internal bool FromXmlInternal(XmlReader reader)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			if (!reader.Read() || !reader.IsStartElement())
				return false;
			_noEndDate = true;
			_occurrences = 0;
			_exceptions.Clear();
			_removedOccurrences.Clear();
			while (reader.Read() && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.Name)
				{
					case "Type":
						_recurrenceType = (RecurrenceTypeEnum)Enum.Parse(typeof(RecurrenceTypeEnum), XmlStorageFormat.ReadElementText(reader));
						break;
					case "Interval":
						_interval = int.Parse(XmlStorageFormat.ReadElementText(reader), ci);
						break;
					case "DayOfMonth":
						_dayOfMonth = int.Parse(XmlStorageFormat.ReadElementText(reader), ci);
						break;
					case "MonthOfYear":
						_monthOfYear = int.Parse(XmlStorageFormat.ReadElementText(reader), ci);
						break;
					case "DayOfWeekMask":
						_dayOfWeekMask = (WeekDaysEnum)int.Parse(XmlStorageFormat.ReadElementText(reader), ci);
						break;
					case "Instance":
						_instance = (WeekOfMonthEnum)Enum.Parse(typeof(WeekOfMonthEnum), XmlStorageFormat.ReadElementText(reader));
						break;
					case "PatternStartDate":
						_patternStartDate = DateTime.Parse(XmlStorageFormat.ReadElementText(reader), ci).Date;
						break;
					case "PatternEndDate":
						_noEndDate = false;
						_patternEndDate = DateTime.Parse(XmlStorageFormat.ReadElementText(reader), ci).Date;
						break;
					case "Occurrences":
						_noEndDate = false;
						_occurrences = int.Parse(XmlStorageFormat.ReadElementText(reader), ci);
						break;
					case "Removed":
						{
							Appointment rem = _owner.CloneForException();
							rem.SetStart(DateTime.Parse(XmlStorageFormat.ReadElementText(reader), ci));
							rem.RecurrenceState = RecurrenceStateEnum.Removed;
							rem.ParentRecurrence = _owner;
							_removedOccurrences.Add(rem);
							break;
						}
					case "Exceptions":
						using (XmlReader sub = reader.ReadSubtree())
						{
							sub.Read();
							while (sub.Read() && sub.NodeType == XmlNodeType.Element)
							{
								DateTime original = DateTime.Parse(sub.GetAttribute("OriginalDate"), ci);
								Appointment exc = _owner.CloneForException();
								exc.SetStart(original);
								exc.RecurrenceState = RecurrenceStateEnum.Exception;
								exc.ParentRecurrence = _owner;
								exc.ParentCollection = _owner.ParentCollection;
								using (XmlReader props = sub.ReadSubtree())
								{
									props.Read();
									props.Read();
									using (XmlReader inner = props.ReadSubtree())
										exc.ReadAppointmentProperties(inner);
								}
								exc.originalStartDate = original;
								_exceptions.Add(exc);
							}
						}
						break;
					default:
						reader.Skip();
						break;
				}
			}
			ClearCache();
			return true;
		}
		#endregion
	}
}
