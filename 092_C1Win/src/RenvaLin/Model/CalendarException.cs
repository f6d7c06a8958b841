// An exception of a working calendar, written from its callers (no part declares it): from StartDate, until
// FinishDate or for a number of occurrences (LimitedBy), on the days its recurrence pattern matches, the day is
// a workday with the exception's own working times, or a day off. The scheduling arithmetic asks a(date,
// dayOfWeek) whether the exception decides a day (the work-time form calls it IsDateInScope).
using System;
using System.ComponentModel;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	public enum ExceptionLimitedBy { FinishDate, NumberOfOccurrences }

	[TypeConverter(typeof(CalendarExceptionConverter))]
	public class CalendarException : WorkingTimes, ICloneable
	{
		string _name = string.Empty;
		DateTime _startDate = DateTime.Today;
		DateTime _finishDate = DateTime.Today;
		bool _workday;
		ExceptionLimitedBy _limitedBy = ExceptionLimitedBy.FinishDate;
		int _occurrences = 1;
		RecurrencePattern _pattern = new RecurrencePattern();
		Schedule _schedule;

		public CalendarException()
		{
			_pattern.PropertyChanged += delegate { RaisePropertyChanged("RecurrencePattern"); };
		}

		object ICloneable.Clone()
		{
			CalendarException clone = new CalendarException();
			CopyTo(clone);
			return clone;
		}

		internal override void CopyTo(object obj)
		{
			base.CopyTo(obj);
			CalendarException dst = (CalendarException)obj;
			dst._name = _name;
			dst._startDate = _startDate;
			dst._finishDate = _finishDate;
			dst._workday = _workday;
			dst._limitedBy = _limitedBy;
			dst._occurrences = _occurrences;
			_pattern.CopyTo(dst._pattern);
		}

		#region properties
		[C1Description("CalendarException.Name", "Specifies the name of the calendar exception.")]
		public string Name
		{
			get { return _name; }
			set
			{
				value = value ?? string.Empty;
				if (_name != value)
				{
					_name = value;
					RaisePropertyChanged("Name");
				}
			}
		}

		// A start after the finish moves the finish with it.
		[C1Description("CalendarException.StartDate", "Specifies the start date of the exception.")]
		public DateTime StartDate
		{
			get { return _startDate; }
			set
			{
				value = value.Date;
				if (_startDate != value)
				{
					_startDate = value;
					if (_finishDate < value)
						_finishDate = value;
					RaisePropertyChanged("StartDate");
				}
			}
		}

		[C1Description("CalendarException.FinishDate", "Specifies the finish date of the exception.")]
		public DateTime FinishDate
		{
			get { return _finishDate; }
			set
			{
				value = value.Date;
				if (_finishDate != value)
				{
					_finishDate = value;
					RaisePropertyChanged("FinishDate");
				}
			}
		}

		[C1Description("CalendarException.Workday", "Indicates whether the exception days are working days.")]
		[DefaultValue(false)]
		public bool Workday
		{
			get { return _workday; }
			set
			{
				if (_workday != value)
				{
					_workday = value;
					RaisePropertyChanged("Workday");
				}
			}
		}

		[C1Description("CalendarException.LimitedBy", "Specifies whether the exception ends at its finish date or after a number of occurrences.")]
		[DefaultValue(ExceptionLimitedBy.FinishDate)]
		public ExceptionLimitedBy LimitedBy
		{
			get { return _limitedBy; }
			set
			{
				if (_limitedBy != value)
				{
					_limitedBy = value;
					RaisePropertyChanged("LimitedBy");
				}
			}
		}

		[C1Description("CalendarException.NumberOfOccurrences", "Specifies the number of occurrences of the exception.")]
		[DefaultValue(1)]
		public int NumberOfOccurrences
		{
			get { return _occurrences; }
			set
			{
				if (value < 1)
					value = 1;
				if (_occurrences != value)
				{
					_occurrences = value;
					RaisePropertyChanged("NumberOfOccurrences");
				}
			}
		}

		[C1Description("CalendarException.RecurrencePattern", "Specifies the days on which the exception recurs.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(RecurrencePatternConverter))]
		public RecurrencePattern RecurrencePattern
		{
			get { return _pattern; }
		}

		[Browsable(false)]
		public Schedule Schedule
		{
			get { return _schedule; }
		}

		internal void SetSchedule(Schedule schedule)
		{
			_schedule = schedule;
		}
		#endregion

		#region scope
		static bool Matches(RecurrencePattern pattern, DateTime date, int dayOfWeek)
		{
			return pattern.MatchesDate(date.Month, DateTime.DaysInMonth(date.Year, date.Month), date.Day, dayOfWeek);
		}

		// Whether this exception decides the given day: the day is within the exception's range and is one of
		// its occurrences (each Interval-th day the pattern matches, counted from the start).
		internal bool IsDateInScope(DateTime date, int dayOfWeek)
		{
			date = date.Date;
			if (date < _startDate)
				return false;
			if (_limitedBy == ExceptionLimitedBy.FinishDate && date > _finishDate)
				return false;
			if (!Matches(_pattern, date, dayOfWeek))
				return false;
			int index = 0;
			for (DateTime d = _startDate; d < date; d = d.AddDays(1d))
				if (Matches(_pattern, d, (int)d.DayOfWeek))
					index++;
			if (index % _pattern.Interval != 0)
				return false;
			return _limitedBy == ExceptionLimitedBy.FinishDate || index / _pattern.Interval < _occurrences;
		}

		internal bool a(DateTime date, int dayOfWeek)
		{
			return IsDateInScope(date, dayOfWeek);
		}

		// A day off has no working time.
		internal override bool IsWorkingTime(DateTime dt0, DateTime dt1)
		{
			return _workday && base.IsWorkingTime(dt0, dt1);
		}
		#endregion

		#region xml
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			writer.WriteAttribute("name", _name, string.Empty);
			writer.WriteAttribute("startDate", _startDate);
			writer.WriteAttribute("finishDate", _finishDate);
			writer.WriteAttribute("workday", _workday, false);
			writer.WriteAttribute("limitedBy", _limitedBy, ExceptionLimitedBy.FinishDate);
			writer.WriteAttribute("occurrences", _occurrences, 1);
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Name = node.ReadAttribute("name", string.Empty);
			StartDate = node.ReadDateAttribute("startDate");
			FinishDate = node.ReadDateAttribute("finishDate");
			Workday = node.ReadAttribute("workday", false);
			LimitedBy = node.ReadAttribute("limitedBy", ExceptionLimitedBy.FinishDate);
			NumberOfOccurrences = node.ReadAttribute("occurrences", 1);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			_pattern.WriteXml(writer, "recurrencePattern");
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			XmlNode child = node.GetChildNode("recurrencePattern");
			if (child != null)
				_pattern.ReadXml(child);
		}
		#endregion

		public override string ToString()
		{
			return _name;
		}
	}

	// The exceptions of a calendar or of the schedule.
	[ListBindable(false)]
	public class CalendarExceptionCollection : BindingList<CalendarException>
	{
		Schedule _schedule;

		internal void SetSchedule(Schedule schedule)
		{
			_schedule = schedule;
			foreach (CalendarException item in Items)
				item.SetSchedule(schedule);
		}

		protected override void InsertItem(int index, CalendarException item)
		{
			item.SetSchedule(_schedule);
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			CalendarException item = Items[index];
			base.RemoveItem(index);
			item.SetSchedule(null);
		}

		// A name no exception of the collection has yet.
		// the working time form names a new exception with it (WorkTimeForm)
		internal string GenerateUniqueName()
		{
			return GetUniqueName();
		}

		internal string GetUniqueName()
		{
			for (int i = 1; ; i++)
			{
				string name = string.Format(Strings.WorkTime.ExceptionDefaultName, i);
				bool used = false;
				foreach (CalendarException item in Items)
					if (item.Name == name)
						used = true;
				if (!used)
					return name;
			}
		}

		internal void SaveToXml(XmlWriter writer, string name)
		{
			if (Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (CalendarException item in Items)
				item.Save(writer, "calendarException");
			writer.WriteEndElement();
		}

		internal void LoadFromXml(XmlNode node)
		{
			Clear();
			if (node == null)
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "calendarException")
				{
					CalendarException item = new CalendarException();
					item.Load(child);
					Add(item);
				}
			}
		}
	}
}
