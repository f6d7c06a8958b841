using System;
using System.Collections.Generic;
using System.IO;

namespace C1.MisaVia
{
	/// <summary>
	/// Class that encapsulats information about TimeZone zone
	/// </summary>
	internal class HistoricalZone
	{
		#region data members

		/// <summary>
		/// Date and time from DTSTART at which this offset takes effect; also the key in the owning
		/// zone table.
		/// </summary>
		internal DateTime _start;
		/// <summary>
		/// Offset in force from _start onward, e.g. +0100 for UTC plus one hour.
		/// </summary>
		internal TimeSpan _offsetto;
		internal TimeSpan _offsetfrom;
		/// <summary>
		/// Sorted extra start dates; each becomes its own zone with the same offsets when zones are
		/// generated.
		/// </summary>
		internal List<DateTime> _rdates;
		/// <summary>
		/// Only yearly rules survive reading; null in zones built by the copy constructor, which
		/// never recur themselves.
		/// </summary>
		internal List<ICalPattern> _rules;

		#endregion

		#region ctor
		private HistoricalZone()
		{
			_rules = new List<ICalPattern>();
			_rdates = new List<DateTime>();
		}
		/// <summary>
		/// Creates new instance of the HistoricalZone
		/// </summary>
		/// <param name="zone">model Zone</param>
		/// <param name="start">start of new zone</param>
		internal HistoricalZone(HistoricalZone zone, DateTime start)
		{
			_start = start;
			_offsetfrom = zone._offsetfrom;
			_offsetto = zone._offsetto;
			_rdates = new List<DateTime>();
		}
		#endregion ctor
		#region loading info
		/// <summary>
		/// Loads new zone from file.
		/// </summary>
		/// <param name="sr">stream reader from which data should be loaded</param>
		/// <param name="daylight">whether the zone is a daylight saving zone</param>
		/// <returns>New zone, or null if the data is invalid.</returns>
		internal static HistoricalZone Read(StreamReader sr, bool daylight)
		{
			HistoricalZone timezone = new HistoricalZone();
			string line = sr.ReadLine();
			List<ICalPattern> rules = new List<ICalPattern>();
			List<DateTime> rlist = new List<DateTime>();
			for (; line != null; line = sr.ReadLine())
			{
				if (line.Length == 0)
					continue;
				string[] tempStr = line.Split(new char[] { ':' });

				// Any non-empty property line without a colon invalidates the whole block.
				if (tempStr.Length < 2)
					return null;

				switch (tempStr[0].ToUpper())
				{
					case "DTSTART":
						DateTime start;
						// A zone block without a valid DTSTART leaves _start at DateTime.MinValue;
						// one with a bad DTSTART returns null.
						if (!ICalUtils.ParseTime(tempStr[1], "", out start))
							return null;
						timezone._start = start;
						break;
					case "TZOFFSETFROM":
						TimeSpan offsetfrom;
						if (!ParseTZOffset(tempStr[1], out offsetfrom))
							return null;
						timezone._offsetfrom = offsetfrom;
						break;
					case "TZOFFSETTO":
						TimeSpan offsetto;
						if (!ParseTZOffset(tempStr[1], out offsetto))
							return null;
						timezone._offsetto = offsetto;
						break;
					case "RRULE":
						if (!PatternInfo.ReadPattern(tempStr[1], rules))
						{
							return null;
						}
						break;
					case "RDATE":
						if (!ICalUtils.ParseTimeList(tempStr[1], rlist, ""))
						{
							return null;
						}
						break;
					// Any END line closes the block, whatever component name follows the colon.
					case "END":
						if (rules.Count > 0)
						{
							for (int i = 0; i < rules.Count; i++)
							{
								ICalPattern pattern = rules[i];

								#region checking
								//if frequency is daily or weekly it is not timezone rule, and is ignored
								if (pattern.RecurrenceType != RecurrenceTypeEnum.Yearly &&
									pattern.RecurrenceType != RecurrenceTypeEnum.YearlyNth)
								{
									// After RemoveAt the next rule shifts into index i, so i is
									// stepped back and that rule is checked next.
									rules.RemoveAt(i);
									i--;
									continue;
								}
								// Missing rule parts are filled from DTSTART, which runs before
								// this because END comes last; e.g. DTSTART 19701025 gives month
								// 10 and day 25.
								if ((pattern.RecurrenceType == RecurrenceTypeEnum.Yearly) && (pattern.DayOfMonth == 0))
									pattern.DayOfMonth = timezone._start.Day;
								if ((pattern.RecurrenceType == RecurrenceTypeEnum.YearlyNth) && (pattern.DayOfWeekMask == 0))
									pattern.DayOfWeekMask = PatternInfo.GetDayOfWeekMask(timezone._start.DayOfWeek);
								if (pattern.MonthOfYear == 0)
									pattern.MonthOfYear = timezone._start.Month;
								if (pattern.PatternStartDate == DateTime.MinValue)
									pattern.PatternStartDate = timezone._start.Date;
								#endregion checking
							}
							timezone._rules = rules;
						}
						if (rlist.Count > 0)
						{
							// Sorted so GenerateZones handles RDATEs in date order.
							rlist.Sort();
							timezone._rdates = rlist;
						}
						return timezone;
					default:
						break;
				}
			}
			return null;
		}
		/// <summary>
		/// Parses time zone offset from string
		/// </summary>
		/// <param name="str">offset string in form [+|-]hhmm</param>
		/// <param name="value">parsed offset</param>
		/// <returns><c>true</c> if parsed ok.</returns>
		private static bool ParseTZOffset(string str, out TimeSpan value)
		{
			// Offset is set to zero first so every failure path still assigns the out value.
			value = TimeSpan.FromMinutes(0);
			int hr = 0;
			int min = 0;
			str = str.Trim();
			bool negative = str.StartsWith("-");

			if (str.StartsWith("-") || str.StartsWith("+"))
				str = str.Substring(1);
			// Needs at least hhmm after the sign; any seconds after the first four digits are
			// ignored.
			if (str.Length < 4)
				return false;
			if (!int.TryParse(str.Substring(0, 2), out hr))
				return false;
			if (!int.TryParse(str.Substring(2, 2), out min))
				return false;
			// "-0530" gives 5*60+30 = 330 minutes, negated to -05:30.
			value = TimeSpan.FromMinutes(hr * 60 + min);
			if (negative)
				value = value.Negate();
			return true;
		}
		#endregion loading info
	}
}
