/*
 * Models the Japanese calendar as an ordered list of eras, each an inclusive Gregorian date range
 * with a number and names. CalendarEx keeps that list and answers lookups by era number or by
 * DateTime with a linear search, where the first match in insertion order wins. It converts era
 * years to Gregorian years and recomputes the supported date range whenever the list changes.
 * JapaneseCalendarEx fills the list from its static table and hands all day and month arithmetic
 * to an inner GregorianCalendar, converting era years first. JapaneseEraHelper edits one lazily
 * created shared instance, so to replace its eras you clear them before adding new ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Configuration;

namespace C1.Globalization
{
	// implements a class that represents a Japanese era info
	internal class EraInfo : ICloneable
	{
		#region Private fields

		/// <summary>
		/// Era number 0 is accepted, but CalendarEx leaves it out of the min and max era numbers
		/// and the supported range, and GetYear returns -1 for dates inside it.
		/// </summary>
		private int _era = 0;
		private DateTime _startTime = DateTime.MinValue;
		private DateTime _endTime = DateTime.MaxValue;
		private string _eraName = null;
		private string _abbreviatedEraName = null;
		private string _englishEraName = null;
		private string _symbolEraName = null;

		#endregion

		#region Construct/Destruct

		public EraInfo(int era, DateTime startTime, DateTime endTime, string eraName,
			string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			this._era = era;
			this._startTime = startTime;
			this._endTime = endTime;
			this._eraName = eraName;
			this._abbreviatedEraName = abbreviatedEraName;
			this._englishEraName = englishEraName;
			this._symbolEraName = symbolEraName;
		}

		#endregion

		#region Public properties

		public int Era
		{
			get { return _era; }
		}

		public DateTime StartTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		public DateTime EndTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		public string EraName
		{
			get { return _eraName; }
		}

		public string AbbreviatedEraName
		{
			get { return _abbreviatedEraName; }
		}

		public string EnglishEraName
		{
			get { return _englishEraName; }
		}

		public string SymbolEraName
		{
			get { return _symbolEraName; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Both bounds are inclusive. Table end times are the next start minus one tick, so a
		/// boundary instant falls in exactly one era.
		/// </summary>
		public bool IsValid(DateTime dateTime)
		{
			return (dateTime >= StartTime && dateTime <= EndTime);
		}

		#endregion

		#region ICloneable implementation

		/// <summary>
		/// The copy gets its own StartTime and EndTime values, so changing the range on one object
		/// leaves the other's range as it was.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		#endregion
	}

	// Class that extends the .NET Calendar class
	internal abstract class CalendarEx : Calendar
	{
		#region Private fields

		/// <summary>
		/// Order matters: both GetEraInfo overloads return the earliest added match, so a later era
		/// with the same number or an overlapping range is hidden where they clash.
		/// </summary>
		private List<EraInfo> _erasInfo = null;	// Eras info
		/// <summary>
		/// Both bounds equal the first start and last end of the built-in table, and
		/// UpdateMinMaxDates replaces them as soon as an era is added or the list is cleared.
		/// </summary>
		private DateTime _maxSupportedDateTime = new DateTime(2088, 1, 1).AddTicks(-1);
		private DateTime _minSupportedDateTime = new DateTime(1868, 9, 8);

		#endregion

		/// <summary>
		/// Subclasses return their built-in era table here; CalendarEx itself never reads it and
		/// starts with an empty list.
		/// </summary>
		internal abstract EraInfo[] DefaultErasInfo
		{
			get;
		}

		#region Construct/Destruct

		public CalendarEx()
			: base()
		{
			this._erasInfo = new List<EraInfo>();
		}

		#endregion

		#region Eras support

		/// <summary>
		/// Each call builds a new array, but its items are the list's own EraInfo objects, so
		/// setting StartTime or EndTime on one changes the calendar.
		/// </summary>
		internal virtual EraInfo[] ErasInfo
		{
			get { return _erasInfo.ToArray(); }
		}

		/// <summary>
		/// Returns an array of era numbers
		/// </summary>
		public override Int32[] Eras
		{
			get
			{
				// Numbers come back in list order, unsorted, and include 0 or duplicates if such
				// eras were added.
				Int32[] eraNumbers = new int[ErasInfo.Length];
				for (int i = 0; i < ErasInfo.Length; i++)
				{
					eraNumbers[i] = ErasInfo[i].Era;
				}
				return eraNumbers;
			}
		}

		/// <summary>
		/// Gets the era info
		/// </summary>
		/// <param name="era">the queried era</param>
		/// <returns>An EraInfo instance</returns>
		internal virtual EraInfo GetEraInfo(int era)
		{
			// Linear scan; with duplicate numbers the earliest added era is returned, and null
			// means the number is unknown.
			foreach (EraInfo eraInfo in ErasInfo)
			{
				if (eraInfo.Era == era)
				{
					return eraInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the era info for a given date time
		/// </summary>
		/// <param name="dateTime">the date time</param>
		/// <returns>the era info in the range of which the date falls</returns>
		internal virtual EraInfo GetEraInfo(DateTime dateTime)
		{
			// Returns the first era whose inclusive range holds the date, or null when the date
			// lies before, after or between all eras.
			foreach (EraInfo eraInfo in ErasInfo)
			{
				if (eraInfo.IsValid(dateTime))
				{
					return eraInfo;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts a year in a given era to the corresponding
		/// Gregorian year
		/// </summary>
		/// <param name="year">the year, in the given era</param>
		/// <param name="era">the given era</param>
		/// <param name="throwError">specify whether an error should be thrown if the input year is invalid</param>
		/// <returns>the equivalent Gregorian year</returns>
		internal virtual int GetGregorianYear(int year, int era, bool throwError)
		{
			EraInfo eraInfo = GetEraInfo(era);
			if (eraInfo != null)
			{
				if (throwError && (year < GetMinEraYear(era) || year > GetMaxEraYear(era)))
				{
					throw new ArgumentOutOfRangeException("year");
				}
				// Year 1 of an era is the Gregorian year the era starts in: for an era starting in
				// 2000, era year 5 gives 2000 + 5 - 1 = 2004.
				return eraInfo.StartTime.Year + year - 1;
			}
			else
			{
				if (throwError)
				{
					throw new ArgumentOutOfRangeException("era");
				}
				// With an unknown era and no throwing, the year passes through unchanged, as if it
				// were already Gregorian.
				return year;
			}
		}

		/// <summary>
		/// Converts a year in a given era to the corresponding
		/// Gregorian year
		/// </summary>
		/// <param name="year">the year, in the given era</param>
		/// <param name="era">the given era</param>
		/// <returns>the equivalent Gregorian year</returns>
		internal int GetGregorianYear(int year, int era)
		{
			// Always validates, so every JapaneseCalendarEx override that converts through here
			// throws ArgumentOutOfRangeException for an unknown era or a year outside 1 to
			// GetMaxEraYear.
			return GetGregorianYear(year, era, true);
		}

		/// <summary>
		/// Indicates whether a specified Gregorian year falls within a specified era.
		/// </summary>
		/// <param name="year">A Gregorian year</param>
		/// <param name="era">An era</param>
		/// <returns>True if the specified year falls within the era; otherwise, false.</returns>
		internal virtual bool IsValidYear(int year, int era)
		{
			if (year < 0) return false;

			EraInfo eraInfo = GetEraInfo(era);
			if (eraInfo == null) return false;
			// Both ends are inclusive Gregorian years: an era running from 2000 to 2010 accepts
			// 2000 and 2010 and rejects 1999.
			if (year < eraInfo.StartTime.Year || year > eraInfo.EndTime.Year)
				return false;
			return true;
		}

		/// <summary>
		/// Gets the maximum Era number supported by the calendar
		/// </summary>
		/// <returns>a maximum Era number</returns>
		public virtual int GetMaxEra()
		{
			int maxEra = int.MinValue;
			foreach (EraInfo eraInfo in ErasInfo)
			{
				// Era 0 is skipped. If no other era exists, the assert fires in debug builds and 0
				// is returned.
				if (eraInfo.Era != 0 && eraInfo.Era > maxEra)
				{
					maxEra = eraInfo.Era;
				}
			}
			Debug.Assert(maxEra != int.MinValue);
			return (maxEra == int.MinValue) ? 0 : maxEra;
		}

		/// <summary>
		/// Gets the minimum Era number supported by the calendar
		/// </summary>
		/// <returns>a minimum Era number</returns>
		public virtual int GetMinEra()
		{
			int minEra = int.MaxValue;
			foreach (EraInfo eraInfo in ErasInfo)
			{
				// Same as GetMaxEra with the comparison reversed: era 0 is skipped and 0 is
				// returned when nothing else is found.
				if (eraInfo.Era != 0 && eraInfo.Era < minEra)
				{
					minEra = eraInfo.Era;
				}
			}
			Debug.Assert(minEra != int.MaxValue);
			return minEra == int.MaxValue ? 0 : minEra;
		}

		public virtual int GetMaxEraYear(int era)
		{
			// Era 0 is looked up as era 1 here and in GetMinEraYear.
			if (era == 0) era = 1;

			EraInfo eraInfo = GetEraInfo(era);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}

			// Counts partial years at both ends, so an era from mid-2000 to early 2010 has 11
			// years.
			return eraInfo.EndTime.Year - eraInfo.StartTime.Year + 1;
		}

		public virtual int GetMinEraYear(int era)
		{
			if (era == 0) era = 1;

			EraInfo eraInfo = GetEraInfo(era);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}
			// Every known era starts at year 1; the lookup only serves to throw for unknown eras.
			return 1;
		}

		public virtual int GetMaxEraYear(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			// Unlike the era-number overload, a date in era 0 or in no era throws instead of being
			// mapped to era 1.
			if (eraInfo == null || eraInfo.Era == 0)
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}

			return eraInfo.EndTime.Year - eraInfo.StartTime.Year + 1;
		}

		public virtual int GetMinEraYear(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null || eraInfo.Era == 0)
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}
			return 1;
		}

		public virtual int GetMaxYear(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			// Returns a Gregorian year: the end year of the era holding the date.
			return eraInfo.EndTime.Year;
		}

		public virtual int GetMinYear(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			return eraInfo.StartTime.Year;
		}

		public virtual int GetMaxMonth(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}
			// Only the era's final Gregorian year is cut short; any other year allows up to
			// DateTime.MaxValue.Month, which is 12.
			if (eraInfo.EndTime.Year == dateTime.Year)
			{
				return eraInfo.EndTime.Month;
			}
			else
			{
				DateTime maxDate = DateTime.MaxValue;
				return maxDate.Month;
			}
		}

		public virtual int GetMinMonth(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (eraInfo.StartTime.Year == dateTime.Year)
			{
				return eraInfo.StartTime.Month;
			}
			else
			{
				// DateTime.MinValue.Month is 1, so outside the era's first year every month is
				// allowed.
				DateTime minDate = DateTime.MinValue;
				return minDate.Month;
			}
		}

		public virtual int GetMaxDay(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			// Only the era's last month is cut to the end day; other months use the real Gregorian
			// month length.
			if (eraInfo.EndTime.Year == dateTime.Year &&
				eraInfo.EndTime.Month == dateTime.Month)
			{
				return eraInfo.EndTime.Day;
			}
			else
			{
				return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
			}
		}

		public virtual int GetMinDay(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			if (eraInfo == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (eraInfo.StartTime.Year == dateTime.Year &&
				eraInfo.StartTime.Month == dateTime.Month)
			{
				return eraInfo.StartTime.Day;
			}
			else
			{
				DateTime minDate = DateTime.MinValue;
				// DateTime.MinValue.Day is 1.
				return minDate.Day;
			}
		}

		public virtual int ToFourDigitYear(int year, int twoDigitYearMax)
		{
			if (year < 0)
				throw new ArgumentOutOfRangeException("year");

			if (twoDigitYearMax < 99 || twoDigitYearMax > 9999)
				throw new ArgumentOutOfRangeException("twoDigitYearMax");

			// Two-digit years map into the century window ending at twoDigitYearMax: with 2029,
			// year 29 gives 20*100+29 = 2029 and year 30 gives 19*100+30 = 1930. Years of 100 or
			// more pass through.
			if (year < 100)
				return ((twoDigitYearMax / 100) - (year > (twoDigitYearMax % 100) ? 1 : 0)) * 100 + year;
			else
				return year;
		}

		#endregion	// Eras support

		#region Calendar Override

		public override DateTime MaxSupportedDateTime
		{
			// Cached value refreshed by UpdateMinMaxDates, not recomputed per call.
			get { return _maxSupportedDateTime; }
		}

		public override DateTime MinSupportedDateTime
		{
			get { return _minSupportedDateTime; }
		}

		#endregion

		#region Protected methods

		public void ClearEras()
		{
			// With no eras left, the supported range widens to all of DateTime and every era
			// lookup returns null until eras are added again.
			_erasInfo.Clear();
			UpdateMinMaxDates();
		}

		internal void AddEraInfo(EraInfo eraInfo)
		{
			// Appends without checking for overlap or a repeated number; the range is recomputed
			// right away so MinSupportedDateTime and MaxSupportedDateTime stay current.
			_erasInfo.Add(eraInfo);
			UpdateMinMaxDates();
		}

		private void FixEraCollisions()
		{
			// The later defined Eras have higher priority 
			// and they are overriding the previous ones
			for (int i = _erasInfo.Count - 1; i > 0; i--)
			{
				// Each era is checked against eras added before it, and a non-zero era with the
				// same number or a covering range removes the earlier one.
				EraInfo eraInfo = _erasInfo[i];
				for (int j = i - 1; j >= 0; j--)
				{
					if (eraInfo.Era != 0 &&
						(eraInfo.Era == _erasInfo[j].Era ||
						(eraInfo.StartTime <= _erasInfo[j].StartTime && eraInfo.EndTime >= _erasInfo[j].EndTime)))
					{
						// Remove previous era		
						_erasInfo.RemoveAt(j);
						// RemoveAt shifts later items down by one, so i is lowered to keep
						// pointing at the same era.
						i--;
						j--;
					}
					else
					{
						if (eraInfo.StartTime >= _erasInfo[j].StartTime && eraInfo.StartTime <= _erasInfo[j].EndTime)
							// Overlap
							_erasInfo[j].EndTime = eraInfo.StartTime.AddTicks(-1);
						if (eraInfo.EndTime >= _erasInfo[j].StartTime && eraInfo.StartTime <= _erasInfo[j].EndTime)
							// Overlap
							_erasInfo[j].StartTime = eraInfo.EndTime.AddTicks(1);
					}
				}
			}
		}

		private void UpdateMinMaxDates()
		{
			// The search starts from opposite extremes so the first non-zero era sets both bounds.
			DateTime maxDate = DateTime.MinValue;
			DateTime minDate = DateTime.MaxValue;
			foreach (EraInfo eraInfo in ErasInfo)
			{
				if (eraInfo.Era == 0)
					continue;

				if (eraInfo.StartTime < minDate)
					minDate = eraInfo.StartTime;

				if (eraInfo.EndTime > maxDate)
					maxDate = eraInfo.EndTime;
			}
			// If no non-zero era exists, both bounds stay untouched and the range falls back to
			// the full DateTime range.
			this._maxSupportedDateTime = (maxDate == DateTime.MinValue) ? DateTime.MaxValue : maxDate;
			this._minSupportedDateTime = (minDate == DateTime.MaxValue) ? DateTime.MinValue : minDate;
		}

		#endregion
	}

	/// <summary>
	/// Gregorian-based calendar whose only difference is year numbering by era. It adds the EraInfo
	/// objects of GlobalErasInfo themselves, not copies, so every instance shares them with the
	/// static table.
	/// </summary>
	internal class JapaneseCalendarEx : CalendarEx
	{
		#region	Construct/Destruct

		internal JapaneseCalendarEx()
			: base()
		{
			// Set before the eras are added so TwoDigitYearMax and the other overrides that
			// delegate to it work once construction ends.
			_prototypeCalendar = new GregorianCalendar();

			foreach (EraInfo eraInfo in JapaneseCalendarEx.GlobalErasInfo)
			{
				AddEraInfo(eraInfo);
			}
		}

		#endregion

		#region Private fields
		private static JapaneseCalendarEx _defaultInstance;
		private const int DEFAULT_TWO_DIGIT_YEAR_MAX = 99;		
		#endregion

		#region Public properties

		internal static JapaneseCalendarEx DefaultInstance
		{
			get
			{
				// Created on first use, and JapaneseEraHelper edits this same object, so its
				// changes are seen by all code reading DefaultInstance but not by other
				// JapaneseCalendarEx instances.
				if (_defaultInstance == null)
					_defaultInstance = new JapaneseCalendarEx();
				return _defaultInstance;
			}
		}

		internal override EraInfo[] DefaultErasInfo
		{
			// Returns the static array itself, not a copy.
			get { return GlobalErasInfo; }
		}
		#endregion

		#region Protected methods

		private Calendar _prototypeCalendar = null;

		/// <summary>
		/// Months and days match the Gregorian calendar, so all arithmetic goes here once an era
		/// year has been turned into a Gregorian year.
		/// </summary>
		public Calendar PrototypeCalendar
		{
			get { return _prototypeCalendar; }
		}		

		/// <summary>
		/// Reads and writes go to the inner calendar, so the base Calendar's own value is not used.
		/// </summary>
		public override int TwoDigitYearMax
		{
			get
			{
				return PrototypeCalendar.TwoDigitYearMax;
			}
			set
			{
				PrototypeCalendar.TwoDigitYearMax = value;
			}
		}
		#endregion

		#region Overrides of Calendar

		public override CalendarAlgorithmType AlgorithmType
		{
			get
			{
				return CalendarAlgorithmType.SolarCalendar;
			}
		}

		internal virtual int ID
		{
			get { return 3; } // the Japanese calendar's id in .NET (CalendarId.JAPAN)
		}

		public override DateTime AddMonths(DateTime time, int months)
		{
			// DateTime is already Gregorian, so these date-based overrides need no era conversion.
			return PrototypeCalendar.AddMonths(time, months);
		}

		public override DateTime AddYears(DateTime time, int years)
		{
			return PrototypeCalendar.AddYears(time, years);
		}

		public override int GetDayOfMonth(DateTime time)
		{
			return PrototypeCalendar.GetDayOfMonth(time);
		}

		public override DayOfWeek GetDayOfWeek(DateTime time)
		{
			return PrototypeCalendar.GetDayOfWeek(time);
		}

		public override int GetDayOfYear(DateTime time)
		{
			return PrototypeCalendar.GetDayOfYear(time);
		}

		public override int GetDaysInMonth(int year, int month, int era)
		{
			// The era year is made Gregorian first, so an unknown era or an out-of-range year
			// throws before the inner calendar is asked.
			return PrototypeCalendar.GetDaysInMonth(GetGregorianYear(year, era), month);
		}

		public override int GetDaysInYear(int year, int era)
		{
			return PrototypeCalendar.GetDaysInYear(GetGregorianYear(year, era));
		}

		public override int GetEra(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			// Dates outside every era give -1 rather than an exception; a date in era 0 gives 0.
			return (eraInfo == null) ? -1 : eraInfo.Era;
		}

		public override int GetLeapMonth(int year, int era)
		{
			return PrototypeCalendar.GetLeapMonth(GetGregorianYear(year, era));
		}

		public override int GetMonth(DateTime time)
		{
			return PrototypeCalendar.GetMonth(time);
		}

		public override int GetMonthsInYear(int year, int era)
		{
			return PrototypeCalendar.GetMonthsInYear(GetGregorianYear(year, era));
		}

		public override int GetWeekOfYear(DateTime time, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
		{
			return PrototypeCalendar.GetWeekOfYear(time, rule, firstDayOfWeek);
		}

		public override int GetYear(DateTime dateTime)
		{
			EraInfo eraInfo = GetEraInfo(dateTime);
			// For an era starting in 2000, a date in 2004 gives 2004 - 2000 + 1 = 5. No era or era
			// 0 gives -1.
			return (eraInfo == null || eraInfo.Era == 0) ? -1 : (dateTime.Year - eraInfo.StartTime.Year + 1);
		}

		public override bool IsLeapDay(int year, int month, int day, int era)
		{
			return PrototypeCalendar.IsLeapDay(GetGregorianYear(year, era), month, day);
		}

		public override bool IsLeapMonth(int year, int month, int era)
		{
			return PrototypeCalendar.IsLeapMonth(GetGregorianYear(year, era), month);
		}

		public override bool IsLeapYear(int year, int era)
		{
			return PrototypeCalendar.IsLeapYear(GetGregorianYear(year, era));
		}

		public override DateTime ToDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, int era)
		{
			// Only the year is converted; the inner calendar checks month, day and time and throws
			// if they are invalid.
			return PrototypeCalendar.ToDateTime(GetGregorianYear(year, era), month, day, hour, minute, second, millisecond);
		}
		#endregion

		public void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			// Unlike JapaneseEraHelper.AddJapaneseEra, this accepts a negative era number and
			// changes only this instance.
			EraInfo eraInfo = new EraInfo(era, startTime, endTime,
				eraName, abbreviatedEraName, englishEraName, symbolEraName);
			AddEraInfo(eraInfo);
		}

		/// <summary>
		/// Each end is one tick before the next start, so the ranges touch without overlapping, and
		/// the last end equals the initial MaxSupportedDateTime.
		/// </summary>
		internal static readonly EraInfo[] GlobalErasInfo = new EraInfo[] 
		{
			new EraInfo(1, new DateTime(1868, 9, 8), new DateTime(1912, 7, 30).AddTicks(-1), "明治", "明", "Meiji", "M"),
            new EraInfo(2, new DateTime(1912, 7, 30), new DateTime(1926, 12, 25).AddTicks(-1), "大正", "大", "Taisho", "T"),
            new EraInfo(3, new DateTime(1926, 12, 25), new DateTime(1989, 1, 8).AddTicks(-1), "昭和", "昭", "Showa", "S"),
            new EraInfo(4, new DateTime(1989, 1, 8), new DateTime(2088, 1, 1).AddTicks(-1), "平成", "平", "Heisei", "H")
		};		
	}

	/// <summary>
	/// Public entry point; every call changes the shared DefaultInstance.
	/// </summary>
	public static class JapaneseEraHelper
	{
		public static void ClearJapaneseEras()
		{
			// Until eras are added again, GetEra returns -1 and year conversions throw.
			JapaneseCalendarEx.DefaultInstance.ClearEras();
		}

		public static void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			// Era 0 is allowed but leaves the supported range untouched. Eras are appended, so an
			// era number already present keeps its old entry in lookups unless the list was
			// cleared first.
			if (era < 0)
				throw new ArgumentOutOfRangeException("era", "The era value must be non-negative integer.");

			EraInfo eraInfo = new EraInfo(era, startTime, endTime,
				eraName, abbreviatedEraName, englishEraName, symbolEraName);

			JapaneseCalendarEx.DefaultInstance.AddEraInfo(eraInfo);
		}

		public static void ReadErasFromGCConfig(string sectionName)
		{
			// A missing section raises ArgumentException; an empty section, or one of any other
			// type, changes nothing.
			object eraSectionObj = ConfigurationManager.GetSection(sectionName);
			if (eraSectionObj == null)
				throw new ArgumentException(string.Format("Configuration section {0} was not found", sectionName), sectionName);
			System.Collections.Specialized.NameValueCollection eraSectionOriginal = null;

			if (eraSectionObj is System.Collections.Specialized.NameValueCollection)
			{
				eraSectionOriginal = (System.Collections.Specialized.NameValueCollection)eraSectionObj;
				if (eraSectionOriginal.Count > 0)
				{
					// Existing eras are dropped only once the section has entries. A bad key or
					// value then throws partway, leaving only the eras parsed before it.
					ClearJapaneseEras();
					String[] eraSectionKeys = new string[eraSectionOriginal.Count];
					eraSectionOriginal.AllKeys.CopyTo(eraSectionKeys, 0);
					for (int i = 0; i < eraSectionKeys.Length; i++)
					{
						// Keys are start dates such as "2000 04 01". Each era ends one tick before
						// the next key's date and the last runs to DateTime.MaxValue, so keys must
						// appear in date order.
						DateTime startTime = DateTime.ParseExact(eraSectionKeys[i],
							"yyyy MM dd", CultureInfo.InvariantCulture);
						DateTime endTime = (i < eraSectionKeys.Length - 1) ?
							DateTime.ParseExact(eraSectionKeys[i + 1],
							"yyyy MM dd", CultureInfo.InvariantCulture).AddTicks(-1) : DateTime.MaxValue;
						string temp = eraSectionOriginal[eraSectionKeys[i]];
						// Values are underscore-separated as name_abbreviation_symbol_number, with
						// anything after a comma ignored: "A_B_C_5,x" gives era 5 named "A", "B",
						// "C".
						int era = Int32.Parse(temp.Split(',')[0].Split('_')[3]);
						string eraName = temp.Split('_')[0];
						string abbreviatedEraName = temp.Split('_')[1];
						string symbolEraName = temp.Split('_')[2];
						// No English name is read from config, so it is set to the empty string.
						AddJapaneseEra(era, startTime, endTime, eraName, abbreviatedEraName,
							"", symbolEraName);
					}
				}
			}
			else if (eraSectionObj is NameValueConfigurationCollection)
			{
				// Same parsing as the branch above, reading each entry's Value instead of a plain
				// string.
				NameValueConfigurationCollection eraSectionOriginal2 = (NameValueConfigurationCollection)eraSectionObj;

				if (eraSectionOriginal2.Count > 0)
				{
					ClearJapaneseEras();
					String[] eraSectionKeys = new string[eraSectionOriginal2.Count];
					eraSectionOriginal2.AllKeys.CopyTo(eraSectionKeys, 0);
					for (int i = 0; i < eraSectionKeys.Length; i++)
					{
						DateTime startTime = DateTime.ParseExact(eraSectionKeys[i],
							"yyyy MM dd", CultureInfo.InvariantCulture);
						DateTime endTime = (i < eraSectionKeys.Length - 1) ?
							DateTime.ParseExact(eraSectionKeys[i + 1],
							"yyyy MM dd", CultureInfo.InvariantCulture).AddTicks(-1) : DateTime.MaxValue;
						// Same value layout: name_abbreviation_symbol_number, with any text after
						// a comma dropped before the number is read.
						string temp = eraSectionOriginal2[eraSectionKeys[i]].Value;
						int era = Int32.Parse(temp.Split(',')[0].Split('_')[3]);
						string eraName = temp.Split('_')[0];
						string abbreviatedEraName = temp.Split('_')[1];
						string symbolEraName = temp.Split('_')[2];
						AddJapaneseEra(era, startTime, endTime, eraName, abbreviatedEraName,
							"", symbolEraName);
					}
				}
			}
		}
	}
}
