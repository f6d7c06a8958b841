using System;
using System.IO;
using C1.MisaVia;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Utility class for iCalendar formats.
	/// </summary>
	internal static class ICalUtils
	{
		/// <summary>
		/// Folds the data in input stream and places it to output according to iEalendar specifications
		/// </summary>
		/// <param name="inStream">Input stream</param>
		/// <param name="outStream">Output stream</param>
		internal static void Fold(Stream inStream, Stream outStream)
		{
			StreamWriter sw = new StreamWriter(outStream);
			StreamReader sr = new StreamReader(inStream);
			inStream.Position = 0;
			outStream.Position = 0;
			string line;
			while ((line = sr.ReadLine()) != null)
			{
				// Lines over 75 characters are split into 74-character pieces; each continuation
				// starts with a space that the Unfold join removes.
				while (line.Length > 75)
				{
					sw.WriteLine(line.Substring(0, 74));
					line = " " + line.Substring(74);
				}
				sw.WriteLine(line);
			}
			sw.Flush();
		}
		/// <summary>
		/// Unfolds the data in input stream and places it to output according to iCalendar specifications
		/// </summary>
		/// <param name="inStream">Input stream</param>
		/// <param name="outStream">Output stream</param>

		internal static void Unfold(Stream inStream, Stream outStream)
		{
			StreamWriter sw = new StreamWriter(outStream);
			StreamReader sr = new StreamReader(inStream);
			inStream.Position = 0;
			outStream.Position = 0;
			string data = sr.ReadToEnd();
			// Only CRLF followed by a space or tab is treated as a fold; a bare LF fold is left as
			// is.
			data = data.Replace("\r\n ", "");
			data = data.Replace("\r\n\t", "");
			sw.Write(data);
			sw.Flush();
			// Rewound so the caller can read the unfolded data at once.
			outStream.Position = 0;
		}
		/// <summary>
		/// Formats TZID String
		/// </summary>
		internal static string LocalTZID
		{
			get
			{
				string str = TimeZoneInfo.Local.DisplayName;
				// Removes every parenthesised part, e.g. "(UTC+01:00) Central Europe Standard
				// Time" becomes "Central Europe Standard Time" before the suffix is stripped.
				while (true)
				{
					int start = str.IndexOf("(");
					int end = str.IndexOf(")");
					if (start >= 0 && end >= 0)
					{
						// If ")" comes before "(", nothing is removed and the same indexes are
						// found again on the next pass.
						if(end > start)
							str = str.Remove(start, end - start + 1).Trim();
					}
					else
						break;
				}
				if (str.Contains("Standard Time"))
					str = str.Substring(0, str.IndexOf("Standard Time")).Trim();
				return str;
			}
		}
		/// <summary>
		/// Writes the calendar footer.
		/// </summary>
		/// <param name="sw">Stream</param>
		internal static void WriteFooter(StreamWriter sw)
		{
			sw.WriteLine("END:VCALENDAR");
			sw.Flush();
		}
		/// <summary>
		/// Escapes string
		/// </summary>
		/// <param name="str">String to escape</param>
		/// <returns>Escaped string</returns>
		internal static string EscapeString(string str)
		{
			// Backslashes are not escaped, so a backslash in the text is written unchanged.
			string tmp = str.Replace(",", "\\,");
			tmp = tmp.Replace(";", "\\;");
			tmp = tmp.Replace("\n", "\\n");
			tmp = tmp.Replace("\r", "\\r");
			return tmp;
		}
		/// <summary>
		/// Writes a duration string
		/// </summary>
		/// <param name="value">TimeSpan value</param>
		/// <returns>formated string</returns>
		internal static string GetDurationString(TimeSpan value)
		{
			string str = "";
			// Duration() differs from the value only when it is negative; the sign is written
			// before P.
			if (value.Duration() != value)
			{
				value = value.Duration();
				str = str + "-";
			}
			str = str + "P";
			if (value.TotalDays >= 1)
				str = str + (int)value.TotalDays + "D";
			// Time parts are always written, e.g. 1 day 2 hours gives "P1DT2H0M0S" and 15 minutes
			// gives "PT0H15M0S".
			str = str + "T" + value.Hours + "H" + value.Minutes + "M" + value.Seconds + "S"; 
			return str;
		}
		/// <summary>
		/// Converts a DateTime to string.
		/// </summary>
		/// <param name="date">DateTime</param>
		/// <returns>String representing DateTime</returns>
		internal static string GetDateString(DateTime date)
		{
			return "VALUE=DATE:" + date.ToString("yyyyMMdd");
		}
		/// <summary>
		/// Converts a DateTime to UTCDateTime string.
		/// </summary>
		/// <param name="date">DateTime</param>
		/// <returns>String representing DateTime</returns>
		internal static string GetUTCDTString(DateTime date)
		{
			// ToUniversalTime treats an Unspecified kind as local time.
			DateTime result = date.ToUniversalTime();
			return GetDTString(result) + "Z";
		}
		/// <summary>
		/// Converts a DateTime to local DateTime string.
		/// </summary>
		/// <param name="date">DateTime</param>
		/// <returns>String representing DateTime</returns>
		internal static string GetDTString(DateTime date)
		{
			return date.ToString("yyyyMMdd") + "T" + date.ToString("HHmmss");
		}
		/// <summary>
		/// Parses time from string.
		/// </summary>
		/// <param name="value">formatted iCalendar time string</param>
		/// <param name="tzid">TZID that is applied for this time if TZID isn't contained in value string</param>
		/// <param name="date">result</param>
		/// <returns><c>true</c> if parsed ok.</returns>
		internal static bool ParseTime(string value, string tzid, out DateTime date)
		{
			value = value.ToUpper().Trim();
			int yr = 0;
			int mn = 0;
			int dy = 0;
			int hr = 0;
			int min = 0;
			int sec = 0;
			date = DateTime.MinValue;
			// Substring throws on values shorter than 8 characters instead of returning false.
			if (!int.TryParse(value.Substring(0, 4), out yr))
				return false;
			if (!int.TryParse(value.Substring(4, 2), out mn))
				return false;
			if (!int.TryParse(value.Substring(6, 2), out dy))
				return false;
			// Needs the form yyyyMMddTHHmmss; a T with no seconds is refused rather than
			// defaulting to zero.
			if (value.Contains("T"))
			{
				if (!int.TryParse(value.Substring(9, 2), out hr))
					return false;
				if (!int.TryParse(value.Substring(11, 2), out min))
					return false;
				if (value.Length > 13)
				{
					if (!int.TryParse(value.Substring(13, 2), out sec))
						return false;
				}
				else
					return false;
			}
			// UTC input is returned as local time, so callers always get local or zone-converted
			// times.
			if (value.EndsWith("Z"))
				date = new DateTime(yr, mn, dy, hr, min, sec, DateTimeKind.Utc).ToLocalTime();
			else
			{
                date = new DateTime(yr, mn, dy, hr, min, sec, DateTimeKind.Unspecified);
				// tzid is expected as a parameter such as "TZID=name"; an unknown zone name leaves
				// the time unconverted.
				if (tzid.Contains("TZID="))
				{
					tzid = tzid.Substring(tzid.IndexOf('=') + 1);
					if (ICalTimeZoneInfo._zones.ContainsKey(tzid))
						date = ICalTimeZoneInfo._zones[tzid].GetLocalTime(date);
				}
			}
			return true;
		}
		/// <summary>
		/// Parses duration from string.
		/// </summary>
		/// <param name="value">formatted iCalendar duration string</param>
		/// <param name="duration">TimeEpan result</param>
		/// <returns><c>true</c> if parsed ok.</returns>
		internal static bool ParseDuration(string value, out TimeSpan duration)
		{
			value = value.Trim().ToUpper();
			// The sign before P is dropped, so "-PT15M" and "PT15M" both give 15 minutes.
			value = value.Substring(value.IndexOf('P') + 1);
			int dy = 0;
			int hr = 0;
			int min = 0;
			int sec = 0;
			int num = 0;
			int index = 0;

			if (value.Contains("W"))
			{
				index = value.IndexOf('W');
				if (int.TryParse(value.Substring(0, index), out num))
					dy = num * 7;
				value = value.Substring(index + 1);
			}
			if (value.Contains("D"))
			{
				index = value.IndexOf('D');
				if (int.TryParse(value.Substring(0, index), out num))
					dy += num;
				value = value.Substring(index + 1);
			}
			// IndexOf returns -1 when there is no T, so Substring(0) keeps the whole remainder.
			value = value.Substring(value.IndexOf('T') + 1);

			if (value.Contains("H"))
			{
				index = value.IndexOf('H');
				if (int.TryParse(value.Substring(0, index), out num))
					hr = num;
				value = value.Substring(index + 1);
			}
			// Safe to search for M here because the day part, where M could not appear anyway, has
			// already been cut off.
			if (value.Contains("M"))
			{
				index = value.IndexOf('M');
				if (int.TryParse(value.Substring(0, index), out num))
					min = num;
				value = value.Substring(index + 1);
			}
			if (value.Contains("S"))
			{
				index = value.IndexOf('S');
				if (int.TryParse(value.Substring(0, index), out num))
					sec = num;
			}
			duration = new TimeSpan(dy, hr, min, sec);
			return true;
		}
		/// <summary>
		/// parses list of datetimes from string
		/// </summary>
		/// <param name="value">formatted iCalendar time list srting</param>
		/// <param name="list">list to be populated</param>
		/// <param name="tzid">TZID that is applied for this time if TZID isn't contained in value string</param>
		/// <returns><c>true</c> if all values parsed ok.</returns>
		internal static bool ParseTimeList(string value, List<DateTime> list, string tzid)
		{
			bool result = true;
			// Each entry is parsed separately; valid entries are added even when another fails and
			// the result is false.
			string[] tempTimeStrings = value.Split(new char[] { ',' });
			DateTime tempDate;
			foreach (string str in tempTimeStrings)
				if (ParseTime(str, tzid, out tempDate))
					list.Add(tempDate);
				else
					result = false;
			return result;
		}
		/// <summary>
		/// Writea an Appointment data
		/// </summary>
		/// <param name="sw">Stream</param>
		/// <param name="app">Appointment object</param>
		internal static void WriteAppointment(StreamWriter sw, Appointment app)
		{
			sw.WriteLine("BEGIN:VEVENT");
			sw.WriteLine("UID:" + app.Id.ToString() + "@scheduler.example");
			DateTime start = app.Start;
			DateTime end = app.End;
			// For a recurring master the pattern start date plus the appointment's time of day is
			// written as DTSTART, so the series begins at its first occurrence.
			if (app.RecurrenceState == RecurrenceStateEnum.Master)
			{
				DateTime pstart = app.GetRecurrencePattern().PatternStartDate;
				DateTime ps = pstart.Date;
				start = ps.Add(app.Start.TimeOfDay);
				end = start.Add(app.Duration);
			}

			if (app.AllDayEvent)
			{
				sw.WriteLine("DTSTART;" + GetDateString(start));
				sw.WriteLine("DTEND;" + GetDateString(end));
			}
			else
			{
				// Timed events are written in UTC with a Z suffix; all-day events use plain dates
				// so they do not move between zones.
				sw.WriteLine("DTSTART:" + GetUTCDTString(start));
				sw.WriteLine("DTEND:" + GetUTCDTString(end));
			}

			sw.WriteLine("SEQUENCE:0");
			if (!string.IsNullOrEmpty(app.Body))
			{
				sw.WriteLine("DESCRIPTION:" + EscapeString(app.Body));
			}
			if (!string.IsNullOrEmpty(app.Subject))
			{
				sw.WriteLine("SUMMARY:" + EscapeString(app.Subject));
			}

			if (app.Private)
			{
				sw.WriteLine("CLASS:PRIVATE");
			}
			else
			{
				sw.WriteLine("CLASS:PUBLIC");
			}

			if (app.Categories.Count > 0)
			{
				string data = "CATEGORIES:";
				foreach (Category c in app.Categories)
				{
					data = data + c.Text + ",";
				}
				// Drops the trailing comma; category and resource names are written without
				// escaping.
				sw.WriteLine(data.Substring(0, data.Length - 1));
			}
			if (app.Resources.Count > 0)
			{
				string data = "RESOURCES:";
				foreach (Resource r in app.Resources)
				{
					data = data + r.Text + ",";
				}
				sw.WriteLine(data.Substring(0, data.Length - 1));
			}
			if (!string.IsNullOrEmpty(app.Location))
			{
				sw.WriteLine("LOCATION:" + EscapeString(app.Location));
			}
			if (!string.IsNullOrEmpty(app.CustomData))
			{
				sw.WriteLine("X-C1-CUSTOMDATA:" + EscapeString(app.CustomData));
			}
			if (!string.IsNullOrEmpty(app.AppointmentType))
			{
				sw.WriteLine("X-C1-APPTYPE:" + EscapeString(app.AppointmentType));
			}

			switch (app.Importance)
			{
				case ImportanceEnum.High:
					sw.WriteLine("PRIORITY:" + (1).ToString());
					break;
				case ImportanceEnum.Low:
					sw.WriteLine("PRIORITY:" + (9).ToString());
					break;
				case ImportanceEnum.Normal:
					sw.WriteLine("PRIORITY:" + (5).ToString());
					break;
			}
			if (app.BusyStatus != null)
			{
				sw.WriteLine("X-C1-STATUS:" + app.BusyStatus.Id.ToString() + ":" + BasePersistableObject.GetValidString(app.BusyStatus.Text));
				// TRANSP marks only Busy statuses as opaque; every other status type is written as
				// transparent.
				if (app.BusyStatus.StatusType == StatusTypeEnum.Busy)
				{
					sw.WriteLine("TRANSP:OPAQUE");
				}
				else
				{
					sw.WriteLine("TRANSP:TRANSPARENT");
				}
			}
			if (app.Label != null && app.Label.Id != LabelCollection.NoneLabelId)
			{
				sw.WriteLine("X-C1-LABEL:" + app.Label.Id.ToString() + ":" + BasePersistableObject.GetValidString(app.Label.Text));
			}
			foreach (Contact c in app.Links)
			{
				sw.WriteLine("CONTACT:" + c.Text);
			}
			if (app.ReminderSet)
			{
				WriteAlarm(sw, app);
			}
			if (app.IsRecurring)
			{
				PatternInfo.WriteReccurrence(sw, app.GetRecurrencePattern());
			}
			sw.WriteLine("DTSTAMP:" + GetUTCDTString(DateTime.UtcNow));
			sw.WriteLine("END:VEVENT");
		}
		internal static void WriteAlarm(StreamWriter sw, Appointment app)
		{
			sw.WriteLine("BEGIN:VALARM");
			if (app.ReminderPlaySound)
			{
				sw.WriteLine("ACTION:AUDIO");
			}
			else
			{
				sw.WriteLine("ACTION:DISPLAY");
				sw.WriteLine("DESCRIPTION:" + app.Subject);
			}
			// The reminder lead time is written as a negative duration, and ParseDuration reads
			// back the same value because it ignores the sign.
			sw.WriteLine("TRIGGER:" + GetDurationString(app.ReminderTimeBeforeStart.Negate()));
			sw.WriteLine("END:VALARM");
		}
		internal static bool ReadAlarm(StreamReader sr, Appointment app)
		{
			// SetReminder runs before parsing, so the reminder stays set even when the alarm block
			// turns out to be invalid.
			app.SetReminder();
			for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
			{
				if (line.Length == 0)
					continue;

				string[] tempStr = line.Split(new char[] { ':' });
				if (tempStr.Length < 2)
					return false;
				switch (tempStr[0].ToUpper())
				{
					case "ACTION"://only Audio or Display are supported now
						if (tempStr[1].ToUpper().Contains("AUDIO"))
							app.ReminderPlaySound = true;
						break;
					case "TRIGGER"://Relative trigger time
						TimeSpan triggertime;
						// ParseDuration always returns true, and text it cannot read yields zero.
						ParseDuration(tempStr[1], out triggertime);
						app.ReminderTimeBeforeStart = triggertime;
						break;
					case "END":
						if (tempStr[1].ToUpper().Contains("VALARM"))
							return true;
						break;
					default:
						break;
				}
			}
			return false;
		}
	}
}
