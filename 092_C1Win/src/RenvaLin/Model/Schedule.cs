// The Gantt view's working calendar and date settings, written from its callers (no part declares it): the
// culture and date formats, the fiscal year, the working hours per day/week and days per month (duration
// conversions), the default working times, days off and work week, the calendar exceptions and the custom
// calendars. The scheduling arithmetic (GanttHelpers) reads it; the view saves and loads it as "schedule".
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public class Schedule
	{
		readonly RenvaLin _view;
		int _cultureCode;
		bool _userCultureOverride = true;
		CultureInfo _cultureInfo;
		string _gridDateFormat = string.Empty;
		string _chartDateFormat = string.Empty;
		FirstMonthOfFY _firstMonthOfFY = FirstMonthOfFY.January;
		bool _useStartingYearForFY;
		Day _firstDayOfWeek = Day.Default;
		double _hoursPerDay = 8d;
		double _hoursPerWeek = 40d;
		int _daysPerMonth = 20;
		readonly WorkingTimes _defaultWorkingTimes = new WorkingTimes();
		WeekDays _defaultDaysOff = WeekDays.Weekends;
		readonly BaseWorkWeek _defaultWorkWeek = new BaseWorkWeek();
		readonly CalendarExceptionCollection _calendarExceptions = new CalendarExceptionCollection();
		readonly CustomCalendarCollection _customCalendars = new CustomCalendarCollection();

		public Schedule(RenvaLin view)
		{
			_view = view;
			// 8:00 to 12:00 and 13:00 to 17:00, the eight hours of HoursPerDay.
			_defaultWorkingTimes.Interval_1.FromInMinutes = 8 * 60;
			_defaultWorkingTimes.Interval_1.ToInMinutes = 12 * 60;
			_defaultWorkingTimes.Interval_1.Empty = false;
			_defaultWorkingTimes.Interval_2.FromInMinutes = 13 * 60;
			_defaultWorkingTimes.Interval_2.ToInMinutes = 17 * 60;
			_defaultWorkingTimes.Interval_2.Empty = false;
			_defaultWorkWeek.SetSchedule(this);
			_calendarExceptions.SetSchedule(this);
			_customCalendars.SetSchedule(this);
		}

		// Called when the view's initialization ends: the owners of the calendars are set again.
		internal void Initialize()
		{
			_cultureInfo = null;
			_defaultWorkWeek.SetSchedule(this);
			_calendarExceptions.SetSchedule(this);
			_customCalendars.SetSchedule(this);
		}

		internal RenvaLin View
		{
			get { return _view; }
		}

		#region culture and formats
		public int CultureCode
		{
			get { return _cultureCode; }
			set
			{
				if (_cultureCode != value)
				{
					_cultureCode = value;
					_cultureInfo = null;
				}
			}
		}

		public bool UserCultureOverride
		{
			get { return _userCultureOverride; }
			set
			{
				if (_userCultureOverride != value)
				{
					_userCultureOverride = value;
					_cultureInfo = null;
				}
			}
		}

		// The culture of CultureCode, or the current culture for 0.
		public CultureInfo CultureInfo
		{
			get
			{
				if (_cultureInfo == null)
				{
					_cultureInfo = _cultureCode == 0
						? CultureInfo.CurrentCulture
						: new CultureInfo(_cultureCode, _userCultureOverride);
				}
				return _cultureInfo;
			}
		}

		public string GridDateFormat
		{
			get { return _gridDateFormat; }
			set { _gridDateFormat = value ?? string.Empty; }
		}

		public string ChartDateFormat
		{
			get { return _chartDateFormat; }
			set { _chartDateFormat = value ?? string.Empty; }
		}

		internal string ShortDateFormat
		{
			get { return CultureInfo.DateTimeFormat.ShortDatePattern; }
		}

		internal string LongDatePattern
		{
			get { return CultureInfo.DateTimeFormat.LongDatePattern; }
		}

		internal string DateTimePattern
		{
			get { return GetDateTimeFormat(); }
		}

		internal string GetDateFormat()
		{
			return ShortDateFormat;
		}

		internal string GetDateTimeFormat()
		{
			DateTimeFormatInfo dtf = CultureInfo.DateTimeFormat;
			return dtf.ShortDatePattern + " " + dtf.ShortTimePattern;
		}

		// The grid's date format: the one set, else the culture's date and time.
		internal string GetGridDateFormat()
		{
			return _gridDateFormat.Length > 0 ? _gridDateFormat : GetDateTimeFormat();
		}

		internal string GetChartDateFormat()
		{
			return _chartDateFormat.Length > 0 ? _chartDateFormat : GetDateTimeFormat();
		}

		internal string GetCalendarDateFormat()
		{
			return GetChartDateFormat();
		}

		internal string DateFormat
		{
			get { return GetGridDateFormat(); }
		}

		internal string GetFormatString()
		{
			return GetGridDateFormat();
		}

		// The date format of the chart's tooltips.
		internal string c()
		{
			return GetChartDateFormat();
		}
		#endregion

		#region fiscal year, week
		public FirstMonthOfFY FirstMonthOfFY
		{
			get { return _firstMonthOfFY; }
			set { _firstMonthOfFY = value; }
		}

		public bool UseStartingYearForFY
		{
			get { return _useStartingYearForFY; }
			set { _useStartingYearForFY = value; }
		}

		public Day FirstDayOfWeek
		{
			get { return _firstDayOfWeek; }
			set { _firstDayOfWeek = value; }
		}
		#endregion

		#region working time
		public double HoursPerDay
		{
			get { return _hoursPerDay; }
			set { _hoursPerDay = value; }
		}

		public double HoursPerWeek
		{
			get { return _hoursPerWeek; }
			set { _hoursPerWeek = value; }
		}

		public int DaysPerMonth
		{
			get { return _daysPerMonth; }
			set { _daysPerMonth = value; }
		}

		public WorkingTimes DefaultWorkingTimes
		{
			get { return _defaultWorkingTimes; }
		}

		public WeekDays DefaultDaysOff
		{
			get { return _defaultDaysOff; }
			set { _defaultDaysOff = value; }
		}

		public BaseWorkWeek DefaultWorkWeek
		{
			get { return _defaultWorkWeek; }
		}

		public CalendarExceptionCollection CalendarExceptions
		{
			get { return _calendarExceptions; }
		}

		public CustomCalendarCollection CustomCalendars
		{
			get { return _customCalendars; }
		}

		// Whether the default calendar has working time between start and end.
		internal bool HasWorkingTime(DateTime start, DateTime end)
		{
			return GanttHelpers.GetWorkingDuration(null, this, DurationUnits.Minutes, start, end) > 0d;
		}

		// The chart shades a period as nonworking when it has no working time.
		internal bool IsSameWorkings(DateTime start, DateTime end)
		{
			return HasWorkingTime(start, end);
		}
		#endregion

		#region xml
		internal void WriteXml(XmlWriter writer, string name)
		{
			writer.WriteStartElement(name);
			writer.WriteAttribute("culture", _cultureCode, 0);
			writer.WriteAttribute("userCultureOverride", _userCultureOverride, true);
			writer.WriteAttribute("gridDateFormat", _gridDateFormat, string.Empty);
			writer.WriteAttribute("chartDateFormat", _chartDateFormat, string.Empty);
			writer.WriteAttribute("firstMonthOfFY", _firstMonthOfFY, FirstMonthOfFY.January);
			writer.WriteAttribute("useStartingYearForFY", _useStartingYearForFY, false);
			writer.WriteAttribute("firstDayOfWeek", _firstDayOfWeek, Day.Default);
			writer.WriteAttribute("hoursPerDay", _hoursPerDay, 8d);
			writer.WriteAttribute("hoursPerWeek", _hoursPerWeek, 40d);
			writer.WriteAttribute("daysPerMonth", _daysPerMonth, 20);
			writer.WriteAttribute("defaultDaysOff", _defaultDaysOff, WeekDays.Weekends);
			_defaultWorkingTimes.Save(writer, "defaultWorkingTimes");
			_defaultWorkWeek.SaveToXml(writer, "defaultWorkWeek");
			_calendarExceptions.SaveToXml(writer, "calendarExceptions");
			_customCalendars.SaveToXml(writer, "customCalendars");
			writer.WriteEndElement();
		}

		// Loads what WriteXml wrote; a missing node leaves the schedule as it is.
		internal void a(XmlNode node)
		{
			if (node == null)
				return;
			CultureCode = node.ReadAttribute("culture", 0);
			UserCultureOverride = node.ReadAttribute("userCultureOverride", true);
			GridDateFormat = node.ReadAttribute("gridDateFormat", string.Empty);
			ChartDateFormat = node.ReadAttribute("chartDateFormat", string.Empty);
			FirstMonthOfFY = node.ReadAttribute("firstMonthOfFY", FirstMonthOfFY.January);
			UseStartingYearForFY = node.ReadAttribute("useStartingYearForFY", false);
			FirstDayOfWeek = node.ReadAttribute("firstDayOfWeek", Day.Default);
			HoursPerDay = node.ReadAttribute("hoursPerDay", 8d);
			HoursPerWeek = node.ReadAttribute("hoursPerWeek", 40d);
			DaysPerMonth = node.ReadAttribute("daysPerMonth", 20);
			DefaultDaysOff = node.ReadAttribute("defaultDaysOff", WeekDays.Weekends);
			_defaultWorkingTimes.Load(node.GetChildNode("defaultWorkingTimes"));
			XmlNode week = node.GetChildNode("defaultWorkWeek");
			if (week != null)
				_defaultWorkWeek.LoadFromXml(week);
			_calendarExceptions.LoadFromXml(node.GetChildNode("calendarExceptions"));
			_customCalendars.LoadFromXml(node.GetChildNode("customCalendars"));
		}
		#endregion
	}

	// The custom calendars of the schedule: a keyed collection of the storage layer (the calendar storage binds
	// it to a data source); each calendar is attached to the schedule it belongs to.
	public class CustomCalendarCollection : C1.MisaVia.BaseCollection<CustomCalendar>
	{
		Schedule _schedule;

		public CustomCalendarCollection() : base(null)
		{
		}

		internal void SetSchedule(Schedule schedule)
		{
			_schedule = schedule;
			foreach (CustomCalendar item in Items)
				item.AttachSchedule(schedule);
		}

		protected override void InsertItem(int index, CustomCalendar item)
		{
			item.AttachSchedule(_schedule);
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			CustomCalendar item = Items[index];
			base.RemoveItem(index);
			item.AttachSchedule(null);
		}

		public CustomCalendar Search(int id)
		{
			foreach (CustomCalendar item in Items)
				if (item.ID == id)
					return item;
			return null;
		}

		public CustomCalendar Search(string name)
		{
			foreach (CustomCalendar item in Items)
				if (item.Name == name)
					return item;
			return null;
		}

		internal void SaveToXml(XmlWriter writer, string name)
		{
			if (Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (CustomCalendar item in Items)
				item.SaveXml(writer, "customCalendar");
			writer.WriteEndElement();
		}

		internal void LoadFromXml(XmlNode node)
		{
			Clear();
			if (node == null)
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element && child.Name == "customCalendar")
				{
					CustomCalendar item = new CustomCalendar();
					item.Load(child);
					Add(item);
				}
			}
		}
	}
}
