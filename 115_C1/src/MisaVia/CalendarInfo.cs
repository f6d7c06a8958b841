/*
 * Holds the calendar settings that MisaVia components share: culture, week start, working days and
 * hours, time-slot scale, allowed date range, holidays and working weekend days, plus date and
 * time-zone helpers. Each setter that changes a value raises PropertyChanged with the property
 * name. Changes to the date range also raise SelectedDaysChanged so views can refresh. Two enum
 * converters turn day-of-week and time-scale values into localized display strings and parse them
 * back for design-time editing. WorkDays keeps a back-reference to its owning CalendarInfo so that
 * replacing its contents notifies the owner, and the static Culture is the fallback for any
 * instance without its own CultureInfo.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Threading;
using C1.Win.MisaVia.Localization;
using SmartAssembly.Attributes;


namespace C1.MisaVia
{
	/// <summary>
	/// Converts DayOfWeek values to and from day names in the given culture rather than the enum
	/// member names.
	/// </summary>
	[DoNotObfuscateType]
	class DayOfWeekConverter : EnumConverter
	{
		public DayOfWeekConverter()
			: base(typeof(DayOfWeek))
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				// Matching is case-insensitive and ignores surrounding spaces, so " MONDAY "
				// matches "Monday".
				string name = s.Trim().ToLower();
				foreach (DayOfWeek day in AllWeekDays)
				{
					if (culture.DateTimeFormat.GetDayName(day).ToLower() == name)
						return day;
				}
				// If the given culture's names don't match, English day names are tried as a
				// second chance. From here on, culture refers to en-US, including in the base call
				// below.
				culture = new CultureInfo("en-US");
				foreach (DayOfWeek day in AllWeekDays)
				{
					if (culture.DateTimeFormat.GetDayName(day).ToLower() == name)
						return day;
				}
			}
			// Non-strings and unmatched names fall to EnumConverter, which can still parse enum
			// member names such as "Friday".
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Produces the culture's full day name; other targets or value types go to the base
		/// converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(string) && value is DayOfWeek)
			{
				return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Sunday to Saturday in DayOfWeek numeric order, which is the order in which ConvertFrom
		/// tries the names.
		/// </summary>
		public static DayOfWeek[] AllWeekDays = new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };
	}

	/// <summary>
	/// Converts TimeScaleEnum values to and from localized duration phrases built from the
	/// TimeSpanStrings resources.
	/// </summary>
	[DoNotObfuscateType]
	class TimeScaleEnumConverter : EnumConverter
	{
		public TimeScaleEnumConverter()
			: base(typeof(TimeScaleEnum))
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			if (s != null)
			{
				string name = s.Trim().ToLower();

				// The resource patterns are lowercased before formatting, so the candidate phrases
				// line up with the lowercased input. NHours and NMinutes are format strings that
				// take the count as argument 0.
				string oneHourName = Strings.TimeSpanStrings.OneHour.ToLower();
				string nHoursName = Strings.TimeSpanStrings.NHours.ToLower();
				string nMinutesName = Strings.TimeSpanStrings.NMinutes.ToLower();

				// Each supported enum value has exactly one phrase; input that matches none of
				// them, or isn't a string, falls to the base converter below.
				if (oneHourName == name)
					return TimeScaleEnum.OneHour;
				else if (string.Format(nHoursName, 2) == name)
					return TimeScaleEnum.TwoHours;
				else if (string.Format(nMinutesName, 5) == name)
					return TimeScaleEnum.FiveMinutes;
				else if (string.Format(nMinutesName, 6) == name)
					return TimeScaleEnum.SixMinutes;
				else if (string.Format(nMinutesName, 10) == name)
					return TimeScaleEnum.TenMinutes;
				else if (string.Format(nMinutesName, 15) == name)
					return TimeScaleEnum.FifteenMinutes;
				else if (string.Format(nMinutesName, 20) == name)
					return TimeScaleEnum.TwentyMinutes;
				else if (string.Format(nMinutesName, 30) == name)
					return TimeScaleEnum.ThirtyMinutes;
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// The reverse of ConvertFrom, and it yields the same lowercase phrases, so a value
		/// converted to text and back is recognized. Enum values not listed in the switch fall to
		/// the base converter.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			if (destinationType == typeof(string) && value is TimeScaleEnum)
			{
				string oneHourName = Strings.TimeSpanStrings.OneHour.ToLower();
				string nHoursName = Strings.TimeSpanStrings.NHours.ToLower();
				string nMinutesName = Strings.TimeSpanStrings.NMinutes.ToLower();

				switch ((TimeScaleEnum)value)
				{
					case TimeScaleEnum.OneHour:
						return oneHourName;
					case TimeScaleEnum.TwoHours:
						return string.Format(nHoursName, 2);
					case TimeScaleEnum.FiveMinutes:
						return string.Format(nMinutesName, 5);
					case TimeScaleEnum.SixMinutes:
						return string.Format(nMinutesName, 6);
					case TimeScaleEnum.TenMinutes:
						return string.Format(nMinutesName, 10);
					case TimeScaleEnum.FifteenMinutes:
						return string.Format(nMinutesName, 15);
					case TimeScaleEnum.TwentyMinutes:
						return string.Format(nMinutesName, 20);
					case TimeScaleEnum.ThirtyMinutes:
						return string.Format(nMinutesName, 30);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Settings component that MisaVia controls read to lay out days and time slots. It is created
	/// internally and reports every change through PropertyChanged.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class CalendarInfo : Component, INotifyPropertyChanged
	{
		#region Constructor
		/// <summary>
		/// Defaults: week start follows the culture, 30-minute slots, Monday to Friday as working
		/// days, 7:00 to 19:00 working hours, and a range from one year before today to one year
		/// after.
		/// </summary>
		internal CalendarInfo()
		{
			// The value 7 lies outside DayOfWeek's 0 to 6 range and means "use the culture's
			// FirstDayOfWeek"; see WeekStart.
			_weekStart = 7;
			_timeScale = TimeSpan.FromMinutes(30);
			_workDays = new WorkDays(this);
			_workDays.Add(DayOfWeek.Monday);
			// Starting from Monday, each pass appends the day after entry i, so the list grows
			// Monday, Tuesday, Wednesday, Thursday, Friday. Saturday is followed by Sunday to wrap
			// the week.
			for (int i = 0; i < 4; i++)
			{
				if (_workDays[i] == DayOfWeek.Saturday)
					_workDays.Add(DayOfWeek.Sunday);
				else
					_workDays.Add((DayOfWeek)((int)_workDays[i] + 1));
			}

			_startDayTime = TimeSpan.FromHours(7);
			_endDayTime = TimeSpan.FromHours(19);

			_firstDate = DateTime.Today.AddYears(-1);
			// SetLastDate is used instead of the property so that no events fire and _lastTime is
			// filled in as well.
			SetLastDate(DateTime.Today.AddYears(1));

			_holidays = new List<DateTime>();
			_exceptions = new List<DateTime>();

			// _cultureInfo is still null here, so this reads the static Culture's short date
			// pattern.
			_dateFormat = CultureInfo.DateTimeFormat.ShortDatePattern;
			_timeFormat = "t";
		}
		#endregion

		#region Public Properties

		#region Culture
		/// <summary>
		/// Shared by every instance. On first read it captures the thread's current culture and
		/// keeps it afterwards, even if the thread culture changes later.
		/// </summary>
		private static CultureInfo _culture;

		/// <summary>
		/// Gets or sets <see cref="CultureInfo"/> for the <see cref="CalendarInfo"/>.
		/// </summary>
		/// <remarks>
		/// By default it is set to <see cref="CultureInfo.CurrentCulture"/>.
		/// </remarks>
		static public CultureInfo Culture
		{
			get { return _culture ?? (_culture = CultureInfo.CurrentCulture); }
			set { _culture = value; }
		}

		private CultureInfo _cultureInfo;
		/// <summary>
		/// Gets or sets CalendarInfo's culture-specific information used by MisaVia components when displaying data.
		/// </summary>
		/// <remarks>
		/// By default it is set to <see cref="CalendarInfo.Culture"/>.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(typeof(CultureInfo), ""),
		C1Category("CalendarInfo"),
		C1Description("CalendarInfo.CultureInfo",
		"Holds culture-specific information used by MisaVia components.")]
		public CultureInfo CultureInfo
		{
			// A null per-instance culture falls back to the static Culture, so this getter never
			// hands back the null that was set.
			get { return _cultureInfo ?? Culture; }
			set
			{
				_cultureInfo = value;
				OnPropertyChanged("CultureInfo");
			}
		}
		#endregion

		#region DateFormat/TimeFormat
		private string _dateFormat;
		/// <summary>
		/// Gets or sets format string to display dates in appointments and built-in dialogs.
		/// </summary>
		/// <remarks>
		/// By default it is set to <b>d</b>.
		/// </remarks>
		[DefaultValue("d"),
		C1Category("CalendarInfo"),
		C1Description("CalendarInfo.DateFormatString",
		"Format string to display dates in appointments and built-in dialogs."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string DateFormatString
		{
			get { return _dateFormat; }
			set
			{
				if (_dateFormat != value)
				{
					_dateFormat = value;
					OnPropertyChanged("DateFormatString");
				}
			}
		}

		private string _timeFormat;
		/// <summary>
		/// Gets or sets format string to display times in appointments and built-in dialogs.
		/// </summary>
		/// <remarks>
		/// By default it is set to <b>t</b>.
		/// </remarks>
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.TimeFormatString",
		"Format string to display times in appointments and built-in dialogs."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("t")]
		public string TimeFormatString
		{
			get { return _timeFormat; }
			set
			{
				if (_timeFormat != value)
				{
					_timeFormat = value;
					OnPropertyChanged("TimeFormatString");
				}
			}
		}
		#endregion

		#region Week Start
		/// <summary>
		/// Stores a DayOfWeek as an int, or the sentinel 7 set by the constructor.
		/// </summary>
		private int _weekStart;

		/// <summary>
		/// Gets or sets the first working day of the week.
		/// </summary>
		/// <remarks>
		/// By default it is set to <see cref="DateTimeFormatInfo.FirstDayOfWeek"/>.
		/// </remarks>
		/// <seealso cref="DateTimeFormatInfo.FirstDayOfWeek"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.WeekStart", "The first working day of the week."),
		TypeConverter(typeof(DayOfWeekConverter))]
		public DayOfWeek WeekStart
		{
			get
			{
				// With the sentinel, the value tracks the current CultureInfo, so changing the
				// culture can move the week start. Once a value is assigned, it stays fixed.
				if (this._weekStart == 7)
					return this.CultureInfo.DateTimeFormat.FirstDayOfWeek;
				else
					return (DayOfWeek)_weekStart;
			}
			set
			{
				if (_weekStart != (int)value)
				{
					_weekStart = (int)value;
					OnPropertyChanged("WeekStart");
				}
			}
		}

		/// <summary>
		/// Walks back one day at a time until reaching WeekStart, at most six steps. With a Monday
		/// week start, a Thursday goes back 3 days to the Monday. The time of day is dropped.
		/// </summary>
		internal DateTime GetFirstWeekDay(DateTime day)
		{
			day = day.Date;
			while (day.DayOfWeek != WeekStart)
				day = day.AddDays(-1);
			return day;
		}
		#endregion

		#region Working days
		private WorkDays _workDays;
		/// <summary>
		/// Gets the list of working days of a week.
		/// </summary>
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.WorkDays", "The list of working days of a week."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		RefreshProperties(RefreshProperties.All)]
		public WorkDays WorkDays
		{
			// Lazily creates an empty list bound to this instance if none exists, for example
			// after null was assigned.
			get { return _workDays ?? (_workDays = new WorkDays(this)); }
			set
			{
				if (_workDays != value)
				{
					_workDays = value;
					// A list assigned from outside is sorted and rebound to this owner, so its
					// later AddRange calls notify this CalendarInfo.
					if (value != null)
					{
						_workDays.Sort();
						_workDays._info = this;
					}
					OnPropertyChanged("WorkDays");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether all days of week are non-working days.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DefaultValue(false)]
		public bool NoWorkingDays
		{
			get
			{
				return WorkDays.Count == 0;
			}
			// Only true has an effect: it clears all working days. Assigning false leaves the list
			// unchanged.
			set
			{
				if (value)
				{
					WorkDays.Clear();
					OnPropertyChanged("WorkDays");
				}
			}
		}
		#endregion

		/// <summary>
		/// Always holds one of the minute counts 5, 6, 10, 15, 20, 30, 60 or 120. Both the
		/// TimeScale setter and the TimeInterval getter depend on this.
		/// </summary>
		TimeSpan _timeScale;
		/// <summary>
		/// Gets or sets the size of the interval in which to segment all time slots.
		/// </summary>
		[Browsable(false)]
		public TimeSpan TimeScale
		{
			get { return _timeScale; }
			set
			{
				if (_timeScale != value)
				{
					// Snaps the requested span to the nearest allowed slot size. For example, 7
					// minutes gives 6, 12 gives 10, 40 gives 30, and 200 gives 120; anything under
					// 5.5, including zero or negative, gives 5.
					double tv = value.TotalMinutes;
					int tot = 120;
					if (tv < 5.5)
						tot = 5;
					else if (tv < 8)
						tot = 6;
					else if (tv < 13.5)
						tot = 10;
					else if (tv < 17.5)
						tot = 15;
					else if (tv < 25)
						tot = 20;
					else if (tv < 45)
						tot = 30;
					else if (tv < 120)
						tot = 60;

					// The comparison is made against the snapped value, so a request that rounds
					// to the current scale raises no event.
					if (_timeScale.TotalMinutes != tot)
					{
						_timeScale = TimeSpan.FromMinutes(tot);
						OnPropertyChanged("TimeScale");
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the time interval in which to segment all time slots. 
		/// </summary>
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.TimeInterval", "The default time interval for displaying time slots."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		TypeConverter(typeof(TimeScaleEnumConverter)),
		RefreshProperties(RefreshProperties.All),
		DefaultValue(TimeScaleEnum.ThirtyMinutes)]
		public TimeScaleEnum TimeInterval
		{
			// The enum's numeric values are treated as minute counts in both directions, so 30
			// minutes reads back as ThirtyMinutes. Unlike TimeScale, the setter stores (int)value
			// without snapping.
			get { return (TimeScaleEnum)(int)_timeScale.TotalMinutes; }
			set
			{
				if (_timeScale.TotalMinutes != (int)value)
				{
					_timeScale = TimeSpan.FromMinutes((int)value);
					OnPropertyChanged("TimeScale");
				}
			}
		}

		#region Day start/end
		/// <summary>
		/// Gets the start time of the working day.
		/// </summary>
		private TimeSpan _startDayTime;
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.StartDayTime", "The start time of the working day."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public TimeSpan StartDayTime
		{
			get { return _startDayTime; }
			set
			{
				if (_startDayTime != value)
				{
					_startDayTime = value;
					OnPropertyChanged("StartDayTime");
				}
			}
		}

		/// <summary>
		/// Gets the end time of the working day.
		/// </summary>
		private TimeSpan _endDayTime;
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.EndDayTime", "The end time of the working day."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public TimeSpan EndDayTime
		{
			get { return _endDayTime; }
			set
			{
				if (_endDayTime != value)
				{
					_endDayTime = value;
					OnPropertyChanged("EndDayTime");
				}
			}
		}
		#endregion

		#region First/last date

		#region First date
		private DateTime _firstDate;
		/// <summary>
		/// Gets or sets the minimum date allowed.
		/// </summary>
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.FirstDate", "The minimum date allowed."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DateTime FirstDate
		{
			get { return _firstDate; }
			set
			{
				// Only the date part is kept. DateTime.MinValue acts as "unset": it switches off
				// serialization of FirstDate and picks a default of one year before today.
				DateTime d = value.Date;
				if (_firstDate != d)
				{
					_useFirstDate = (value != DateTime.MinValue);
					if (value == DateTime.MinValue)
						d = DateTime.Today.AddYears(-1);

					// Keeps the range non-empty: if the current last date isn't after the new
					// first date, it is moved one month past it. This runs before _firstDate is
					// updated, so the LastDate setter's own clamp still sees the old first date.
					if (LastDate <= d)
						LastDate = d.AddMonths(1);

					_firstDate = d;
					// A range change raises SelectedDaysChanged as well as PropertyChanged.
					OnSelectedDaysChanged();
					OnPropertyChanged("FirstDate");
				}
			}
		}

		/// <summary>
		/// False only after FirstDate was set to DateTime.MinValue. The designer uses
		/// ShouldSerializeFirstDate to decide whether to write the property.
		/// </summary>
		private bool _useFirstDate = true;
		[DoNotObfuscate]
		protected internal bool ShouldSerializeFirstDate()
		{
			return _useFirstDate;
		}
		#endregion

		#region Last date
		private DateTime _lastDate;
		/// <summary>
		/// Gets or sets the maximum date allowed.
		/// </summary>
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.LastDate", "The maximum date allowed."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DateTime LastDate
		{
			get { return _lastDate; }
			set
			{
				// Same rules as FirstDate. MinValue means unset, with a default of one year after
				// today, and a date before FirstDate is pushed to one month after FirstDate.
				DateTime d = value.Date;
				if (_lastDate != d)
				{
					_useLastDate = (value != DateTime.MinValue);
					if (d == DateTime.MinValue)
						d = DateTime.Today.AddYears(1);

					if (d < _firstDate)
						d = _firstDate.AddMonths(1);

					SetLastDate(d);
					OnSelectedDaysChanged();
					OnPropertyChanged("LastDate");
				}
			}
		}

		private bool _useLastDate = true;
		[DoNotObfuscate]
		protected internal bool ShouldSerializeLastDate()
		{
			return _useLastDate;
		}

		/// <summary>
		/// Keeps _lastDate and _lastTime in step; every write to the last date goes through here.
		/// </summary>
		private void SetLastDate(DateTime value)
		{
			_lastDate = value.Date;
			_lastTime = _lastDate.AddDays(1);
		}

		/// <summary>
		/// Midnight after LastDate, an exclusive upper bound that takes in all times on the last
		/// day. For example, LastDate 10 March gives 11 March 00:00.
		/// </summary>
		DateTime _lastTime;
		internal DateTime LastTime
		{
			get
			{
				return _lastTime;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Sets both ends directly, without the clamping or serialization flags used by the
		/// FirstDate and LastDate setters. It raises SelectedDaysChanged at most once and never
		/// raises PropertyChanged.
		/// </summary>
		internal void SetRange(DateTime start, DateTime end)
		{
			bool changed = false;
			if (_firstDate != start.Date)
			{
				_firstDate = start.Date;
				changed = true;
			}
			if (_lastDate != end.Date)
			{
				SetLastDate(end);
				changed = true;
			}

			if (changed)
				OnSelectedDaysChanged();
		}

		#region Holidays/Exceptions
		/// <summary>
		/// Provides the list of the holidays.
		/// </summary>
		private List<DateTime> _holidays;
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.Holidays", "The list of holidays."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<DateTime> Holidays
		{
			get { return _holidays; }
		}


		/// <summary>
		/// Provides the list of the weekend exceptions.
		/// </summary>
		List<DateTime> _exceptions;
		[C1Category("CalendarInfo"),
		C1Description("CalendarInfo.WeekendExceptions", "The list of working weekend days."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<DateTime> WeekendExceptions
		{
			get { return _exceptions; }
		}
		#endregion

		DateTimeKind _kind;
		/// <summary>
		/// Gets and sets DateTimeKind.
		/// </summary>
		/// <remarks>
		/// By default it is set to <see cref="DateTimeKind.Unspecified"/> for full compatibility with
		/// all the previous versions.
		/// </remarks>
		[DefaultValue(DateTimeKind.Unspecified),
		C1Category("CalendarInfo"),
		C1Description("CalendarInfo.DateTimeKind", "DateTime kind."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DateTimeKind DateTimeKind
		{
			get { return _kind; }
			set
			{
				if (_kind != value)
				{
					_kind = value;
					OnPropertyChanged("DateTimeKind");
				}
			}
		}

		#endregion

		#region Public Methods

		#region DateTime helper functions
		/// <summary>
		/// Uses the culture's calendar and week rule together with this instance's WeekStart.
		/// </summary>
		internal int GetWeekOfYear(DateTime date)
		{
			CultureInfo culture = CultureInfo;
			int m = culture.Calendar.GetWeekOfYear(date.Date, culture.DateTimeFormat.CalendarWeekRule,
				WeekStart);

			// A week numbered 53 or more is renumbered 1 when the date seven days later falls in
			// week 2. That treats the date as the first week of the next year rather than the last
			// week of this one.
			if (m > 52)
			{
				if (culture.Calendar.GetWeekOfYear(date.Date.AddDays(7), culture.DateTimeFormat.CalendarWeekRule,
					WeekStart) == 2)
					m = 1;
			}

			return m;
		}

		[DoNotObfuscate]
		internal bool IsWorkingDay(DateTime day)
		{
			// Only the date part is checked. A day is non-working if its weekday isn't a work day
			// and it isn't listed in WeekendExceptions, or if it is a holiday. Holidays override
			// both rules.
			day = day.Date;

			// Weekend or exception....
			if (!WorkDays.Contains(day.DayOfWeek) && !_exceptions.Contains(day))
				return false;

			// Holiday..
			if (_holidays.Contains(day))
				return false;

			return true;
		}

		/// <summary>
		/// Returns true if the start time of the interval lies within the working hours of the day.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		[DoNotObfuscate]
		internal bool IsWorkingInterval(DateTime start, DateTime end)
		{
			// Only the start's time of day is tested; end doesn't affect the result.
			TimeSpan tod = start.TimeOfDay;
			// A normal day span such as 7:00 to 19:00 includes times from the start up to, but not
			// including, the end.
			if (_endDayTime > _startDayTime)
			{
				return tod >= _startDayTime && tod < _endDayTime;
			}
			else
			{
				// The span crosses midnight. For example, 22:00 to 6:00 includes 23:00 and 2:00
				// but not 12:00. When start and end are equal, every time counts as working.
				return tod >= _startDayTime || tod < _endDayTime;
			}
		}

		/// <summary>
		/// Converts source date to the date suitable for use with datasources if needed, i.e. if DateTimeKind == Utc.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		internal DateTime ToDataSourceTime(DateTime source)
		{
			// Values are converted only when the calendar stores UTC; for any other DateTimeKind
			// setting, the value passes through untouched.
			if (DateTimeKind == DateTimeKind.Utc)
			{
				if (source.Kind == DateTimeKind.Unspecified)
					DateTime.SpecifyKind(source, DateTimeKind.Local);
				return source.ToUniversalTime();
			}
			else return source;
		}

		internal DateTime ToLocalTime(DateTime source)
		{
			DateTime result = source;

			// An Unspecified value is read as UTC or local according to the DateTimeKind setting,
			// then converted to local time. Values that already carry a Kind are converted
			// according to that Kind.
			if (source.Kind == DateTimeKind.Unspecified)
			{
				if (DateTimeKind == DateTimeKind.Utc)
					result = DateTime.SpecifyKind(source, DateTimeKind.Utc);
				else
					result = DateTime.SpecifyKind(source, DateTimeKind.Local);
			}
			return result.ToLocalTime();
		}
		#endregion


		/// <summary>
		/// Copies by field assignment so that a single PropertyChanged with an empty name is raised
		/// at the end, instead of one event per property. SelectedDaysChanged is not raised.
		/// </summary>
		internal void CopyFrom(CalendarInfo info)
		{
			// Takes the resolved week start, so a source that follows its culture becomes a fixed
			// day here.
			_weekStart = (int)info.WeekStart;
			_timeScale = info.TimeScale;
			_kind = info.DateTimeKind;
			WorkDays.Clear();
			WorkDays.AddRange(info.WorkDays);
			_startDayTime = info.StartDayTime;
			_endDayTime = info.EndDayTime;
			_firstDate = info.FirstDate;
			Holidays.Clear();
			Holidays.AddRange(info.Holidays);
			WeekendExceptions.Clear();
			WeekendExceptions.AddRange(info.WeekendExceptions);
			_dateFormat = info.DateFormatString;
			_timeFormat = info.TimeFormatString;
			SetLastDate(info.LastDate);
			// The source's resolved culture is copied, so afterwards this instance no longer falls
			// back to the static Culture.
			_cultureInfo = info.CultureInfo;
			// An empty property name follows the INotifyPropertyChanged convention for "all
			// properties changed".
			OnPropertyChanged("");
		}
		#endregion

		#region Internal GetXXXName(...) methods
		[DoNotObfuscate]
		static internal string GetDayOfWeekName(DayOfWeek day)
		{
			return GetDayOfWeekName(day, Culture);
		}
		[DoNotObfuscate]
		static internal string GetDayOfWeekName(DayOfWeek day, CultureInfo culture)
		{
			return culture.DateTimeFormat.GetDayName(day);
		}

		[DoNotObfuscate]
		static internal string GetMonthName(int month)
		{
			return GetMonthName(month, Culture);
		}

		[DoNotObfuscate]
		static internal string GetMonthName(int month, CultureInfo culture)
		{
			return culture.DateTimeFormat.GetMonthName(month);
		}

		[DoNotObfuscate]
		static internal string GetGenitiveMonthName(int month, CultureInfo culture)
		{
			// month is 1-based, so 1 reads index 0. DateTimeFormatInfo's genitive array has 13
			// entries, and the 13th holds the name of a 13th month where the calendar has one.
			return culture.DateTimeFormat.MonthGenitiveNames[month - 1];
		}

		[DoNotObfuscate]
		internal string GetGenitiveMonthName(int month)
		{
			return GetGenitiveMonthName(month, CultureInfo);
		}
	
		[DoNotObfuscate]
		static internal string GetInstanceName(WeekOfMonthEnum instance)
		{
			// This overload uses the thread's current culture, not the static Culture used by the
			// other name helpers.
			CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			return GetInstanceName(instance, culture);
		}
		[DoNotObfuscate]
		static internal string GetInstanceName(WeekOfMonthEnum instance, CultureInfo culture)
		{
			// The first switch picks an English key word and the second looks up the localized
			// resource for the same instance. Unlisted enum values return an empty string.
			string lang = culture.TwoLetterISOLanguageName;
			string inst = "";
			string res = "";
			switch (instance)
			{
				case WeekOfMonthEnum.First:
					inst = "first";
					break;
				case WeekOfMonthEnum.Second:
					inst = "second";
					break;
				case WeekOfMonthEnum.Third:
					inst = "third";
					break;
				case WeekOfMonthEnum.Fourth:
					inst = "fourth";
					break;
				case WeekOfMonthEnum.Last:
					inst = "last";
					break;
				default:
					return "";
			}
			switch (instance)
			{
				case WeekOfMonthEnum.First:
					res = Strings.MisaVia.Strings.Item("First", culture);
					break;
				case WeekOfMonthEnum.Second:
					res = Strings.MisaVia.Strings.Item("Second", culture);
					break;
				case WeekOfMonthEnum.Third:
					res = Strings.MisaVia.Strings.Item("Third", culture);
					break;
				case WeekOfMonthEnum.Fourth:
					res = Strings.MisaVia.Strings.Item("Fourth", culture);
					break;
				case WeekOfMonthEnum.Last:
					res = Strings.MisaVia.Strings.Item("Last", culture);
					break;
			}
			// A French result of "second" is returned as it is, before the check below.
			if (res == "second" && lang == "fr")
				return res;
			// For languages other than English and Japanese, a localized text identical to the
			// English key is replaced by the enum's numeric value as a string.
			if (lang != "en" && lang != "ja" && res.Equals(inst))
			{
				return ((int)instance).ToString();
			}
			return res;
		}
		#endregion

		#region Public static Parse... methods
		static internal DateTime ParseTime(string source)
		{
			// Parses with invariant culture rules and marks the result as local time.
			return DateTime.SpecifyKind(DateTime.Parse(source, CultureInfo.InvariantCulture), DateTimeKind.Local);
		}
		#endregion

		#region Events

		#region SelectedDaysChanged
		/// <summary>
		/// Occurs when the range of selected days was changed.
		/// </summary>
		[C1Description("CalendarInfo.SelectedDaysChanged",
			"Fired when the range of selected days was changed.")]
		public event EventHandler SelectedDaysChanged;

		/// <summary>
		/// Raised with null event args; handlers get only the sender.
		/// </summary>
		void OnSelectedDaysChanged()
		{
			if (SelectedDaysChanged != null)
				SelectedDaysChanged(this, null);
		}
		#endregion

		#region Property events
		/// <summary>
		/// Occurs when the property of CalendarInfo object was changed.
		/// </summary>
		[C1Description("CalendarInfo.PropertyChanged", "Fired when the property of CalendarInfo object was changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		#region Property changed
		/// <summary>
		/// Also called by WorkDays when its contents are replaced.
		/// </summary>
		internal void OnPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
		#endregion
		#endregion

		#endregion

		#region xml dates (Appointment writes UTC dates in the "r" format, local ones in the invariant format)
		internal static DateTime XmlConvertToDateTime(string value)
		{
			// an "r" (RFC 1123, GMT) date is given back as local time
			return DateTime.Parse(value, CultureInfo.InvariantCulture);
		}

		internal DateTime ToUniversalTime(DateTime time)
		{
			// UTC values are returned unchanged; Local and Unspecified values are both treated as
			// local time and converted.
			return time.Kind == DateTimeKind.Utc ? time : DateTime.SpecifyKind(time, DateTimeKind.Local).ToUniversalTime();
		}
		#endregion
	}

	/// <summary>
	/// List of working weekdays. The back-reference to CalendarInfo is set by the internal
	/// constructor or by the CalendarInfo.WorkDays setter, and stays null when the list is built
	/// with the public constructor.
	/// </summary>
	public class WorkDays : List<DayOfWeek>
	{
		internal CalendarInfo _info;
		internal WorkDays(CalendarInfo info)
		{
			_info = info;
		}

		public WorkDays() { }

		/// <summary>
		/// Unlike List.AddRange, this replaces the contents with the given days instead of
		/// appending them.
		/// </summary>
		public void AddRange(DayOfWeek[] items)
		{
			Clear();
			foreach (DayOfWeek day in items)
			{
				this.Add(day);
			}
			// Sorting follows DayOfWeek's numeric order, so Sunday comes first when present.
			Sort();

			// The owner is notified only if the list is attached to one.
			if (_info != null)
				_info.OnPropertyChanged("WorkDays");
		}

		/// <summary>
		/// Joins the localized day names with commas, for example "Monday,Tuesday" under an English
		/// thread culture. An empty list gives an empty string.
		/// </summary>
		public override string ToString()
		{
			char listSeperator = ',';
			DayOfWeekConverter converter = new DayOfWeekConverter();
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;

			StringBuilder sb = new StringBuilder();

			foreach (DayOfWeek day in this)
			{
				sb.Append(converter.ConvertTo(null, culture, day, typeof(string)));
				sb.Append(listSeperator);
			}
			// Drops the comma appended after the last day.
			if (sb.Length > 0)
				sb.Remove(sb.Length - 1, 1);

			return sb.ToString();
		}
	}
}
