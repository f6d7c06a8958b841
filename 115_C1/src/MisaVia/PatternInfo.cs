/*
 * Converts recurrence rule text of the iCalendar RRULE form into one or more ICalPattern objects,
 * and writes a RecurrencePattern back out as RRULE, EXDATE and RDATE lines. On import, ReadPattern
 * parses the key=value parts into the private fields. The one-argument ProcessPattern then checks
 * that the mix of frequency and BY lists is one the conversion can express. The two-argument
 * ProcessPattern splits the rule into as many patterns as needed and appends them to the caller's
 * list only after its last check. ParseInt, ParseList and ParseWeekday are the shared token
 * parsers, and export uses GetWeekDaysText and GetNthText to build the BYDAY and BYSETPOS parts.
 */
using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	internal class PatternInfo
	{
		/// <summary>
		/// One BYDAY entry: an optional numeric prefix (the instance, default 1) followed by a
		/// two-letter weekday code.
		/// </summary>
		class ByDayPattern
		{
			int _instance=1;
			DayOfWeek _day;

			private ByDayPattern()
			{
			}

			/// <summary>
			/// Text longer than two characters is split into a prefix and the last two characters.
			/// The prefix must parse as 1 to 4 or -1, and ParseInt returns -1 as 5. For example
			/// "2TU" gives instance 2 on Tuesday, "-1FR" gives instance 5 on Friday, and "MO" keeps
			/// instance 1. Returns null on a bad prefix or weekday code.
			/// </summary>
			public static ByDayPattern FromString(string str)
			{
				ByDayPattern pattern = new ByDayPattern();
				DayOfWeek day;
				if (str.Length > 2)
				{
					int instNum =0;
					if (PatternInfo.ParseInt(str.Substring(0, str.Length - 2), 1, 4, true, out instNum))
						pattern._instance = instNum;
					else
						return null;
					str = str.Substring(str.Length - 2, 2);
				}
				if (!PatternInfo.ParseWeekday(str, out day)) return null;
				pattern._day = day;
				return pattern;
			}

			public int Instance
			{
				get
				{
					return _instance;
				}
			}

			public DayOfWeek DayOfWeek
			{
				get
				{
					return _day;
				}
			}

			/// <summary>
			/// ORs together the flag of each entry's weekday; instances are ignored, and an empty
			/// list gives WeekDaysEnum.None.
			/// </summary>
			public static WeekDaysEnum GetDayOfWeekMask(List<ByDayPattern> list)
			{
				WeekDaysEnum mask = WeekDaysEnum.None;
				foreach (ByDayPattern pattern in list)
				{
					mask = mask | PatternInfo.GetDayOfWeekMask(pattern.DayOfWeek);
				}
				return mask;
			}
		}

		/// <summary>
		/// Defaults used when the rule omits the key: interval 1, weekly frequency, count 0 (no
		/// count) and DateTime.MaxValue, which ProcessPattern treats as no end date.
		/// </summary>
		int _interval = 1;
		RecurrenceTypeEnum _freq = RecurrenceTypeEnum.Weekly;
		int _count;
		DateTime _until = DateTime.MaxValue;

		/// <summary>
		/// _seconds holds candidate start times built by BYSECOND, BYMINUTE and BYHOUR; the other
		/// lists collect the BYDAY, BYMONTHDAY, BYMONTH and BYSETPOS values.
		/// </summary>
		List<DateTime> _seconds;
		List<ByDayPattern> _days;
		List<int> _monthDays;
		List<int> _months;
		List<int> _ordinals;
		DayOfWeek _weekStart = DayOfWeek.Monday;

		private PatternInfo()
		{
			_freq = RecurrenceTypeEnum.Weekly;
			_seconds = new List<DateTime>();
			_days = new List<ByDayPattern>();
			_monthDays = new List<int>();
			_months = new List<int>();
			_ordinals = new List<int>();
		}

		/// <summary>
		/// Returns false as soon as a value is out of range, the frequency is not one of the four
		/// supported, or BYYEARDAY or BYWEEKNO appears; keys not named in the switch are ignored.
		/// Keys are matched case-insensitively, and a repeated key overwrites a single value or
		/// adds to a list.
		/// </summary>
		internal static bool ReadPattern(string str, List<ICalPattern> list)
		{
			PatternInfo pattern = new PatternInfo();
			string[] parts = str.Split(';');
			foreach (string part in parts)
			{
				string[] pairs= part.Split('=');
				switch(pairs[0].ToUpper())
				{
					case "FREQ":
						switch (pairs[1].ToUpper())
						{
							case "WEEKLY":
								pattern._freq = RecurrenceTypeEnum.Weekly;
								break;
							case "MONTHLY":
								pattern._freq = RecurrenceTypeEnum.Monthly;
								break;
							case "YEARLY":
								pattern._freq = RecurrenceTypeEnum.Yearly;
								break;
							case "DAILY":
								pattern._freq = RecurrenceTypeEnum.Daily;
								break;
							default:
								return false;
						}
						break;
					case "UNTIL":
						if (!ICalUtils.ParseTime(pairs[1].ToUpper().Trim(), "", out pattern._until))
							return false;
						break;
					case "COUNT":
						if (!int.TryParse(pairs[1], out pattern._count))
							return false;
						break;
					case "INTERVAL":
						if (!int.TryParse(pairs[1], out pattern._interval))
							return false;
						break;
					case "BYSECOND":
						// Every value must be 0 to 59; one bad value rejects the whole rule.
						string[] vals = pairs[1].Split(',');
						int sec;
						List<int> secs = new List<int>();
						foreach (string str3 in vals)
						{
							if (ParseInt(str3, 0, 59, false, out sec))
								secs.Add(sec);
							else
								return false;
						}
						if (secs.Count > 0)
						{
							// The count is taken before the loop so slots appended in this pass
							// are not expanded again. Each existing slot gets one appended copy
							// per listed value and is itself shifted by the first value.
							int currentStart = pattern._seconds.Count;
							//add time slots to be consistent with Outlook data import
							for (int i = 0; i < currentStart; i++)
							{
								for (int i2 = 0; i2 < secs.Count; i2++)
								{
									pattern._seconds.Add(pattern._seconds[i].AddSeconds(secs[i2]));
								}
								pattern._seconds[i] = pattern._seconds[i].AddSeconds(secs[0]);
							}
						}
						break;
					case "BYMINUTE":
						vals = pairs[1].Split(',');
						int min;
						List<int> mins = new List<int>();
						foreach (string str3 in vals)
						{
							if (ParseInt(str3, 0, 59, false, out min))
								mins.Add(min);
							else
								return false;
						}
						if (mins.Count > 0)
						{
							// Expanded the same way as BYSECOND, here in minutes.
							int currentStart = pattern._seconds.Count;
							//add time slots to be consistent with Outlook data import
							for (int i = 0; i < currentStart; i++)
							{
								for (int i2 = 0; i2 < mins.Count; i2++)
								{
									pattern._seconds.Add(pattern._seconds[i].AddMinutes(mins[i2]));
								}
								pattern._seconds[i] = pattern._seconds[i].AddMinutes(mins[0]);
							}
						}
						break;
					case "BYHOUR":
						vals = pairs[1].Split(',');
						int hour;
						List<int> hours = new List<int>();
						foreach (string str3 in vals)
						{
							// Hours must be 0 to 23 and are expanded like BYSECOND.
							if (ParseInt(str3, 0, 23, false, out hour))
								hours.Add(hour);
							else
								return false;
						}
						if (hours.Count > 0)
						{
							int currentStart = pattern._seconds.Count;
							//add time slots to be consistent with Outlook data import
							for (int i = 0; i < currentStart; i++)
							{
								for (int i2 = 0; i2 < hours.Count; i2++)
								{
									pattern._seconds.Add(pattern._seconds[i].AddHours(hours[i2]));
								}
								pattern._seconds[i] = pattern._seconds[i].AddHours(hours[0]);
							}
						}
						break;
					case "BYDAY":
						// Entries that FromString rejects are skipped without failing the rule,
						// unlike the other BY lists.
						vals = pairs[1].Split(',');
						foreach (string str3 in vals)
						{
							ByDayPattern day = ByDayPattern.FromString(str3);
							if (day != null)
								pattern._days.Add(day);
						}
						break;
					case "BYMONTHDAY":
						// Month days must be 1 to 31, or -1, which ParseInt stores as 5.
						if (!ParseList(pairs[1], 1, 31, pattern._monthDays, true))
							return false;
						break;
					case "BYYEARDAY":
					// Rules using year days or week numbers are refused outright.
					case "BYWEEKNO":
						return false;
					case "BYMONTH":
						if (!ParseList(pairs[1], 1, 12, pattern._months, false))
							return false;
						break;
					case "BYSETPOS":
						// Only one position is accepted, 1 to 5 or -1 (stored as 5); a list such
						// as 1,3 fails.
						if (!ParseList(pairs[1], 1, 5, pattern._ordinals, true) || pattern._ordinals.Count > 1)
							return false;
						break;
					case "WKST":
						DayOfWeek day1;
						if (!ParseWeekday(pairs[1], out day1))
							return false;
						pattern._weekStart = day1;
						break;
				}
			}
			return ProcessPattern(pattern, list);
		}

		/// <summary>
		/// Weekly rules may not carry month days, months or set positions, and every weekday in
		/// them must have instance 1. Daily rules may carry no day, month-day, month or position
		/// lists. Monthly rules may not name months. When a set position is given, monthly and
		/// yearly weekdays must all have instance 1, because the position alone supplies the
		/// instance.
		/// </summary>
		static bool ProcessPattern(PatternInfo pattern)
		{
			switch (pattern._freq)
			{
				case RecurrenceTypeEnum.Weekly:
					if (pattern._monthDays.Count > 0 || pattern._months.Count > 0 || pattern._ordinals.Count > 0)
						return false;
					foreach (ByDayPattern day in pattern._days)
					{
						if (day.Instance != 1) return false;
					}
					break;
				case RecurrenceTypeEnum.Daily:
					if (pattern._days.Count > 0 || pattern._monthDays.Count > 0 || pattern._months.Count > 0 || pattern._ordinals.Count > 0)
						return false;
					break;
				case RecurrenceTypeEnum.Monthly:
					if (pattern._months.Count > 0)
						return false;
					if (pattern._ordinals.Count > 0)
					{
						foreach (ByDayPattern day in pattern._days)
						{
							if (day.Instance != 1) return false;
						}
					}
					break;
				case RecurrenceTypeEnum.Yearly:
					if (pattern._ordinals.Count > 0)
					{
						foreach (ByDayPattern day in pattern._days)
						{
							if (day.Instance != 1) return false;
						}
					}
					break;
			}
			return true;
		}

		static bool ProcessPattern(PatternInfo pattern, List<ICalPattern> list)
		{
			if (!ProcessPattern(pattern))
				return false;
			List<ICalPattern> newpat = new List<ICalPattern>();
			ICalPattern newPattern = new ICalPattern();
			newpat.Add(newPattern);
			// COUNT takes precedence over UNTIL when both are given; the end date is set only when
			// UNTIL was actually read.
			if (pattern._count != 0)
				newPattern.Occurrences = pattern._count;
			else
				if (pattern._until != DateTime.MaxValue)
					newPattern.PatternEndDate = pattern._until;
			newPattern.Interval = pattern._interval;
			newPattern.WeekStart = pattern._weekStart;
			newPattern.RecurrenceType = pattern._freq;
			switch (pattern._freq)
			{
				case RecurrenceTypeEnum.Weekly:
					newPattern.DayOfWeekMask = ByDayPattern.GetDayOfWeekMask(pattern._days);
					break;
				case RecurrenceTypeEnum.Monthly:
					// With a set position, all weekdays go into one mask and the position becomes
					// the instance. For example BYDAY=MO,WE;BYSETPOS=2 gives one MonthlyNth
					// pattern for Monday and Wednesday with instance 2.
					if (pattern._ordinals.Count > 0)
					{
						newPattern.RecurrenceType = RecurrenceTypeEnum.MonthlyNth;
						newPattern.Instance = (WeekOfMonthEnum)pattern._ordinals[0];
						newPattern.DayOfWeekMask = ByDayPattern.GetDayOfWeekMask(pattern._days);
					}
					else
						if (pattern._days.Count > 0)
						{
							// Without a set position, each BYDAY entry becomes its own pattern
							// with a single-day mask, and any instance other than First makes it
							// MonthlyNth. The copies are built from the first pattern and then
							// receive their own day and instance.
							newPattern.DayOfWeekMask = GetDayOfWeekMask(pattern._days[0].DayOfWeek);
							newPattern.Instance = (WeekOfMonthEnum)pattern._days[0].Instance;
							if (newPattern.Instance != WeekOfMonthEnum.First)
								newPattern.RecurrenceType = RecurrenceTypeEnum.MonthlyNth;
							pattern._days.RemoveAt(0);
							while (pattern._days.Count > 0)
							{
								ICalPattern newPattern1 = new ICalPattern(newPattern);
								newPattern1.DayOfWeekMask = GetDayOfWeekMask(pattern._days[0].DayOfWeek);
								newPattern1.Instance = (WeekOfMonthEnum)pattern._days[0].Instance;
								if (newPattern1.Instance != WeekOfMonthEnum.First)
									newPattern1.RecurrenceType = RecurrenceTypeEnum.MonthlyNth;
								newpat.Add(newPattern1);
								pattern._days.RemoveAt(0);
							}
						}
						else
							if (pattern._monthDays.Count > 0)
							{
								// Each listed month day becomes its own pattern; BYMONTHDAY=1,15
								// gives two monthly patterns, one on day 1 and one on day 15.
								newPattern.DayOfMonth = pattern._monthDays[0];
								pattern._monthDays.RemoveAt(0);
								while (pattern._monthDays.Count > 0)
								{
									ICalPattern newPattern1 = new ICalPattern(newPattern);
									newPattern1.DayOfMonth = pattern._monthDays[0];
									newpat.Add(newPattern1);
									pattern._monthDays.RemoveAt(0);
								}
							}
					break;
				case RecurrenceTypeEnum.Yearly:
					if (pattern._ordinals.Count > 0)
					{
						// Same handling as the monthly set-position case, producing YearlyNth.
						newPattern.RecurrenceType = RecurrenceTypeEnum.YearlyNth;
						newPattern.Instance = (WeekOfMonthEnum)pattern._ordinals[0];
						newPattern.DayOfWeekMask = ByDayPattern.GetDayOfWeekMask(pattern._days);
					}
					else if (pattern._days.Count > 0)
					{
						// Each weekday becomes its own pattern as in the monthly case, with
						// YearlyNth used for instances other than First.
						newPattern.DayOfWeekMask = GetDayOfWeekMask(pattern._days[0].DayOfWeek);
						newPattern.Instance = (WeekOfMonthEnum)pattern._days[0].Instance;
						if (newPattern.Instance != WeekOfMonthEnum.First)
							newPattern.RecurrenceType = RecurrenceTypeEnum.YearlyNth;
						pattern._days.RemoveAt(0);
						while (pattern._days.Count > 0)
						{
							ICalPattern newPattern1 = new ICalPattern(newPattern);
							newPattern1.DayOfWeekMask = GetDayOfWeekMask(pattern._days[0].DayOfWeek);
							newPattern1.Instance = (WeekOfMonthEnum)pattern._days[0].Instance;
							if (newPattern1.Instance != WeekOfMonthEnum.First)
								newPattern1.RecurrenceType = RecurrenceTypeEnum.YearlyNth;
							newpat.Add(newPattern1);
							pattern._days.RemoveAt(0);
						}
					}
					// In yearly rules month days and months are applied after the day handling, so
					// month-day copies duplicate whatever the first pattern holds at this point; each
					// month is set on every pattern made so far.
					if (pattern._monthDays.Count > 0)
					{
						newPattern.DayOfMonth = pattern._monthDays[0];
						pattern._monthDays.RemoveAt(0);
						while (pattern._monthDays.Count > 0)
						{
							ICalPattern newPattern1 = new ICalPattern(newPattern);
							newPattern1.DayOfMonth = pattern._monthDays[0];
							newpat.Add(newPattern1);
							pattern._monthDays.RemoveAt(0);
						}
					}
					if (pattern._months.Count > 0)
					{
						// n is the number of patterns before months are applied, so each extra
						// month copies only those. With two day patterns and BYMONTH=3,6, both get
						// month 3 and two copies get month 6, four patterns in all.
						int n = newpat.Count;
						foreach (ICalPattern p in newpat)
							p.MonthOfYear = pattern._months[0];
						pattern._months.RemoveAt(0);
						while (pattern._months.Count > 0)
						{
							for (int j = 0; j < n; j++)
							{
								ICalPattern newPattern1 = new ICalPattern(newpat[j]);
								newPattern1.MonthOfYear = pattern._months[0];
								newpat.Add(newPattern1);
							}
							pattern._months.RemoveAt(0);
						}
					}
					break;
			}
			// The first time slot becomes the start time of the patterns already in the caller's
			// list, and each further slot appends a copy of each of them. currentEnd keeps the
			// appended copies from being copied again.
			if (pattern._seconds.Count > 0)
			{
				foreach (ICalPattern p in list)
					p.StartTime = pattern._seconds[0];
			}
			if (pattern._seconds.Count > 1)
			{
				int currentEnd = list.Count;
				for (int i = 1; i < pattern._seconds.Count; i++)
				{
					for (int i2 = 0; i2 < currentEnd; i2++)
					{
						ICalPattern p = new ICalPattern(list[i2]);
						p.StartTime = pattern._seconds[i];
						list.Add(p);
					}
				}
			}
			// A rule that splits into several patterns is refused when it has COUNT, and in that
			// case newpat is not added to the list.
			if (newpat.Count > 1 && pattern._count > 0)
				return false;
			list.AddRange(newpat);
			return true;
		}

		/// <summary>
		/// Maps a DayOfWeek to its WeekDaysEnum flag; any value outside the seven days gives None.
		/// </summary>
		public static WeekDaysEnum GetDayOfWeekMask(DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Friday:
					return WeekDaysEnum.Friday;
				case DayOfWeek.Monday:
					return WeekDaysEnum.Monday;
				case DayOfWeek.Saturday:
					return WeekDaysEnum.Saturday;
				case DayOfWeek.Sunday:
					return WeekDaysEnum.Sunday;
				case DayOfWeek.Thursday:
					return WeekDaysEnum.Thursday;
				case DayOfWeek.Tuesday:
					return WeekDaysEnum.Tuesday;
				case DayOfWeek.Wednesday:
					return WeekDaysEnum.Wednesday;
				default:
					return WeekDaysEnum.None;
			}
		}
		

		/// <summary>
		/// Trims and parses str, succeeding when the number lies within min..max, or when minus is
		/// set and the number is -1. A -1 is returned as 5, so for BYSETPOS the values -1 and 5 end
		/// up identical.
		/// </summary>
		static bool ParseInt(string str, int min, int max, bool minus, out int num)
		{
			str = str.ToLower().Trim();
			if (Int32.TryParse(str, out num))
			{
				if (minus && (num == -1) || (num >= min && num <= max))
				{
					if (num==-1)
						num = 5;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds each comma-separated value in order and returns false on the first bad one, leaving
		/// the values added before it in the list.
		/// </summary>
		static bool ParseList(string str, int min, int max, List<int> list, bool minus)
		{
			string[] vals = str.Split(',');
			int val;
			foreach (string str3 in vals)
			{
				if (ParseInt(str3, min, max, minus, out val))
					list.Add(val);
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts the two-letter codes in any case, with surrounding spaces; on failure day is
		/// left as Monday.
		/// </summary>
		static bool ParseWeekday(string str, out DayOfWeek day)
		{
			day = DayOfWeek.Monday;
			str=str.ToUpper().Trim();
			switch(str)
			{
				case "MO":
					day = DayOfWeek.Monday;
					break;
				case "SU":
					day = DayOfWeek.Sunday;
					break;
				case "TU":
					day = DayOfWeek.Tuesday;
					break;
				case "WE":
					day = DayOfWeek.Wednesday;
					break;
				case "TH":
					day = DayOfWeek.Thursday;
					break;
				case "FR":
					day = DayOfWeek.Friday;
					break;
				case "SA":
					day = DayOfWeek.Saturday;
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Builds one RRULE line from pat: monthly and yearly day rules carry BYMONTHDAY (plus
		/// BYMONTH for yearly), and the Nth types carry BYSETPOS plus BYDAY. Workdays is written as
		/// a weekly rule over the work days from pat.Info. For example, a yearly pattern on day 25
		/// of month 12 gives RRULE:FREQ=YEARLY;BYMONTHDAY=25;BYMONTH=12.
		/// </summary>
		internal static void WriteReccurrence(System.IO.StreamWriter sw, RecurrencePattern pat)
		{
			string res = "RRULE:FREQ=";
			switch (pat.RecurrenceType)
			{
				case RecurrenceTypeEnum.Daily:
					res += "DAILY";
					break;
				case RecurrenceTypeEnum.Monthly:
					res += "MONTHLY";
					res += ";BYMONTHDAY=" + pat.DayOfMonth.ToString();
					break;
				case RecurrenceTypeEnum.MonthlyNth:
					res += "MONTHLY";
					res += GetNthText(pat);
					res += GetWeekDaysText( pat.GetDaysOfWeek());
					break;
				case RecurrenceTypeEnum.Workdays:
					res += "WEEKLY";
					res += GetWeekDaysText(pat.Info.WorkDays);
					break;
				case RecurrenceTypeEnum.Weekly:
					res += "WEEKLY";
					res += GetWeekDaysText(pat.GetDaysOfWeek());
					break;
				case RecurrenceTypeEnum.Yearly: 
					res += "YEARLY";
					res += ";BYMONTHDAY=" + pat.DayOfMonth.ToString();
					res += ";BYMONTH=" + pat.MonthOfYear.ToString();
					break;
				case RecurrenceTypeEnum.YearlyNth:
					res += "YEARLY";
					res += ";BYMONTH=" + pat.MonthOfYear.ToString();
					res += GetNthText(pat);
					res += GetWeekDaysText(pat.GetDaysOfWeek());
					break;
			}
			// An interval of 1 is left out. The end is written only when the pattern has one, as
			// COUNT when an occurrence count is set and otherwise as UNTIL.
			if (pat.Interval > 1)
				res +=	";INTERVAL=" + pat.Interval.ToString();
			if (!pat.NoEndDate)
			{
				if (pat.Occurrences > 0)
					res += ";COUNT=" + pat.Occurrences.ToString();
				else 
					res += ";UNTIL=" + ICalUtils.GetDTString(pat.PatternEndDate);
			}

			sw.WriteLine(res);

			// Removed occurrences and exceptions are both listed in EXDATE, each as its date
			// combined with the parent appointment's time of day, and the trailing comma is cut
			// off before writing.
			if (pat.RemovedOccurrences.Count > 0 || pat.Exceptions.Count > 0)
			{
				res = "EXDATE;" + "TZID=" + ICalUtils.LocalTZID + ":";
				foreach (Appointment app in pat.RemovedOccurrences)
				{
					res += ICalUtils.GetDTString(app.Start.Date.Add(pat.ParentAppointment.Start.TimeOfDay)) + ",";
				}
				foreach (Appointment app in pat.Exceptions)
				{
					res += ICalUtils.GetDTString(app.Start.Date.Add(pat.ParentAppointment.Start.TimeOfDay)) + ",";
				}
				sw.WriteLine(res.Substring(0, res.Length - 1));
			}
			// Exceptions are written again in RDATE at their own start, so each one appears at its
			// actual time.
			if (pat.Exceptions.Count > 0)
			{
				res = "RDATE;" + "TZID=" + ICalUtils.LocalTZID + ":";
				foreach (Appointment app in pat.Exceptions)
				{
					res += ICalUtils.GetDTString(app.Start) + ",";
				}
				sw.WriteLine(res.Substring(0, res.Length - 1));
			}
		}

		/// <summary>
		/// Emits the days in the fixed order FR, MO, SA, SU, TH, TU, WE whatever the list order, so
		/// Monday and Friday give ;BYDAY=FR,MO; the last character is then removed.
		/// </summary>
		static string GetWeekDaysText(List<DayOfWeek> list)
		{
			string res = ";BYDAY=";
			if (list.Contains(DayOfWeek.Friday)) res += "FR,";
			if (list.Contains(DayOfWeek.Monday)) res += "MO,";
			if (list.Contains(DayOfWeek.Saturday)) res += "SA,";
			if (list.Contains(DayOfWeek.Sunday)) res += "SU,";
			if (list.Contains(DayOfWeek.Thursday)) res += "TH,";
			if (list.Contains(DayOfWeek.Tuesday)) res += "TU,";
			if (list.Contains(DayOfWeek.Wednesday)) res += "WE,";
			res = res.Substring(0, res.Length - 1);
			return res;
		}

		/// <summary>
		/// Returns the two-letter iCalendar code for a weekday, or an empty string for any other
		/// value.
		/// </summary>
		internal static string GetByDay(DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Friday:
					return "FR";
				case DayOfWeek.Monday:
					return "MO";
				case DayOfWeek.Saturday:
					return "SA";
				case DayOfWeek.Sunday:
					return "SU";
				case DayOfWeek.Thursday:
					return "TH";
				case DayOfWeek.Tuesday:
					return "TU";
				case DayOfWeek.Wednesday:
					return "WE";
			}
			return string.Empty;
		}

		/// <summary>
		/// WeekOfMonthEnum.Last is written as -1, and any other instance as its numeric enum value.
		/// </summary>
		static string GetNthText(RecurrencePattern pat)
		{
			string res;
			if (pat.Instance == WeekOfMonthEnum.Last)
				res = ";BYSETPOS=-1";
			else
				res = ";BYSETPOS=" + ((int)pat.Instance).ToString();
			return res;
		}
	}
}
