/*
 * Converts between appointments and iCalendar text. WriteEvent writes VEVENT and VALARM blocks
 * line by line through a StreamWriter, and the parse methods read date, duration and alarm values
 * back. FoldLines and UnfoldLines each copy a whole stream: one breaks long lines into
 * continuation lines and the other joins them back. That way each property sits on one line for
 * the writers and readers. WriteEvent builds each property with the small formatters here and
 * calls WriteAlarm and RecurrenceRule.WriteRecurrence. ParseDateTime resolves TZID parameters
 * through the shared ICalTimeZone.cache.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.MisaVia
{
	internal static class ICalFormatter
	{
		internal static void FoldLines(Stream source, Stream target)
		{
			StreamWriter streamWriter = new StreamWriter(target);
			StreamReader streamReader = new StreamReader(source);
			// Both streams are rewound before copying, so any earlier position in either stream
			// does not matter.
			source.Position = 0L;
			target.Position = 0L;
			string text;
			while ((text = streamReader.ReadLine()) != null)
			{
				// A line longer than 75 characters is cut after 74, and the rest gets a leading
				// space, which is the marker UnfoldLines removes. A 160-character line becomes 74
				// characters, then a space plus 73, then a space plus the last 13.
				while (text.Length > 75)
				{
					streamWriter.WriteLine(text.Substring(0, 74));
					text = " " + text.Substring(74);
				}
				streamWriter.WriteLine(text);
			}
			// The writer is flushed rather than disposed, so the target stream is left open for
			// the caller.
			streamWriter.Flush();
		}
		internal static void UnfoldLines(Stream source, Stream target)
		{
			StreamWriter streamWriter = new StreamWriter(target);
			StreamReader streamReader = new StreamReader(source);
			source.Position = 0L;
			target.Position = 0L;
			// The whole source is read into memory. Removing a CRLF followed by a space or tab
			// joins each continuation line onto the one before it. Only CRLF breaks are joined
			// this way.
			string text = streamReader.ReadToEnd();
			text = text.Replace("\r\n ", "");
			text = text.Replace("\r\n\t", "");
			streamWriter.Write(text);
			streamWriter.Flush();
			// The target is rewound so the caller can parse the unfolded text from its start.
			target.Position = 0L;
		}
		internal static string CurrentTimeZoneName
		{
			get
			{
				// Drops the trailing "Standard Time" phrase, so "Eastern Standard Time" becomes
				// "Eastern". Names without that phrase are returned unchanged.
				string standardName = TimeZone.CurrentTimeZone.StandardName;
				if (standardName.Contains("Standard Time"))
				{
					standardName = standardName.Substring(0, standardName.IndexOf("Standard Time")).Trim();
				}
				return standardName;
			}
		}
		internal static void WriteCalendarFooter(StreamWriter writer)
		{
			writer.WriteLine("END:VCALENDAR");
			writer.Flush();
		}
		internal static string EscapeText(string text)
		{
			// Puts a backslash before commas, semicolons and line breaks, so a text value stays on
			// one property line and its separators are not read as list or parameter delimiters.
			return text.Replace(",", "\\,").Replace(";", "\\;").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		internal static string FormatDuration(TimeSpan duration)
		{
			// A negative span is made positive and prefixed with a minus sign. Days appear only
			// when the span is at least one day, but hours, minutes and seconds are always
			// written, even when zero, and milliseconds are dropped. Minus 15 minutes gives
			// "-PT0H15M0S", and one day plus 2.5 hours gives "P1DT2H30M0S".
			string text = "";
			if (duration.Duration() != duration)
			{
				duration = duration.Duration();
				text += "-";
			}
			text += "P";
			if (duration.TotalDays >= 1.0)
			{
				text = text + ((int)duration.TotalDays).ToString() + "D";
			}
			text = text + "T" + duration.Hours.ToString() + "H" + duration.Minutes.ToString() + "M" + duration.Seconds.ToString() + "S";
			return text;
		}
		internal static string FormatDate(DateTime date)
		{
			// Returns the VALUE=DATE parameter together with the value, so callers join it to the
			// property name with a semicolon, as WriteEvent does.
			return "VALUE=DATE:" + date.ToString("yyyyMMdd");
		}
		internal static string FormatUtcDateTime(DateTime dateTime)
		{
			// Converts to UTC and appends Z, the marker ParseDateTime checks for. FormatDateTime
			// itself writes no zone.
			return ICalFormatter.FormatDateTime(dateTime.ToUniversalTime()) + "Z";
		}
		internal static string FormatDateTime(DateTime dateTime)
		{
			return dateTime.ToString("yyyyMMdd") + "T" + dateTime.ToString("HHmmss");
		}
		internal static bool ParseDateTime(string value, string parameters, out DateTime result)
		{
			// Reads fixed positions of a yyyyMMdd or yyyyMMddTHHmmss value: year at 0–3, month at
			// 4–5 and day at 6–7. When a T is present it also reads hour at 9–10, minute at 11–12
			// and second at 13–14. A date-only value gives midnight.
			value = value.ToUpper().Trim();
			int year = 0;
			int month = 0;
			int day = 0;
			int hour = 0;
			int minute = 0;
			int second = 0;
			result = DateTime.MinValue;
			if (!int.TryParse(value.Substring(0, 4), out year))
			{
				return false;
			}
			if (!int.TryParse(value.Substring(4, 2), out month))
			{
				return false;
			}
			if (!int.TryParse(value.Substring(6, 2), out day))
			{
				return false;
			}
			if (value.Contains("T"))
			{
				if (!int.TryParse(value.Substring(9, 2), out hour))
				{
					return false;
				}
				if (!int.TryParse(value.Substring(11, 2), out minute))
				{
					return false;
				}
				if (value.Length <= 13 || !int.TryParse(value.Substring(13, 2), out second))
				{
					return false;
				}
			}
			// A trailing Z marks UTC, and the result is converted to local time. Otherwise the
			// value is local unless a TZID parameter names a zone.
			if (value.EndsWith("Z"))
			{
				result = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc).ToLocalTime();
			}
			else
			{
				result = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local);
				if (parameters.Contains("TZID="))
				{
					// Everything after the first '=' is taken as the zone id. A zone in
					// ICalTimeZone.cache converts the time. Otherwise TimeZoneInfo.GetTimeZone is
					// tried, and if it returns null the parsed local time is kept.
					parameters = parameters.Substring(parameters.IndexOf('=') + 1);
					if (ICalTimeZone.cache.ContainsKey(parameters))
					{
						result = ICalTimeZone.cache[parameters].ToLocal(result);
					}
					else
					{
						TimeZoneInfo timeZone = TimeZoneInfo.GetTimeZone(parameters);
						if (timeZone != null)
						{
							result = timeZone.ToUniversalTime(result).ToLocalTime();
						}
					}
				}
			}
			return true;
		}
		internal static bool ParseDuration(string value, out TimeSpan duration)
		{
			// Everything up to and including the P is dropped, so a leading minus sign is lost:
			// "-PT15M" yields a positive 15 minutes. Weeks count as seven days and are added to
			// any D part.
			value = value.Trim().ToUpper();
			value = value.Substring(value.IndexOf('P') + 1);
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			if (value.Contains("W"))
			{
				num6 = value.IndexOf('W');
				// A part whose number fails to parse stays zero instead of failing the whole
				// parse.
				if (int.TryParse(value.Substring(0, num6), out num5))
				{
					num = num5 * 7;
				}
				value = value.Substring(num6 + 1);
			}
			if (value.Contains("D"))
			{
				num6 = value.IndexOf('D');
				if (int.TryParse(value.Substring(0, num6), out num5))
				{
					num += num5;
				}
				value = value.Substring(num6 + 1);
			}
			// Without a T, IndexOf gives -1 and Substring(0) keeps the whole remainder.
			value = value.Substring(value.IndexOf('T') + 1);
			if (value.Contains("H"))
			{
				num6 = value.IndexOf('H');
				if (int.TryParse(value.Substring(0, num6), out num5))
				{
					num2 = num5;
				}
				value = value.Substring(num6 + 1);
			}
			if (value.Contains("M"))
			{
				num6 = value.IndexOf('M');
				if (int.TryParse(value.Substring(0, num6), out num5))
				{
					num3 = num5;
				}
				value = value.Substring(num6 + 1);
			}
			if (value.Contains("S"))
			{
				num6 = value.IndexOf('S');
				if (int.TryParse(value.Substring(0, num6), out num5))
				{
					num4 = num5;
				}
			}
			duration = new TimeSpan(num, num2, num3, num4);
			return true;
		}
		internal static bool ParseDateList(string value, List<DateTime> dates, string parameters)
		{
			bool result = true;
			// Each comma-separated entry is parsed with the same parameters, and only those that
			// succeed are added. Parsing continues after a failure, and the result is false if any
			// entry failed.
			string[] array = value.Split(new char[] { ',' });
			for (int i = 0; i < array.Length; i++)
			{
				DateTime item;
				if (ICalFormatter.ParseDateTime(array[i], parameters, out item))
				{
					dates.Add(item);
				}
				else
				{
					result = false;
				}
			}
			return result;
		}
		internal static void WriteEvent(StreamWriter writerToICalStream, Appointment appointment)
		{
			writerToICalStream.WriteLine("BEGIN:VEVENT");
			writerToICalStream.WriteLine("UID:" + appointment.Id.ToString() + "@scheduler.example");
			DateTime value = appointment.Start;
			DateTime value2 = appointment.End;
			// For a recurrence master, the start is the pattern's start date plus the
			// appointment's time of day. The end is that start plus the appointment's duration.
			if (appointment.RecurrenceState == RecurrenceStateEnum.Master)
			{
				DateTime value3 = appointment.GetRecurrencePattern().PatternStartDate;
				value3 = value3.Date;
				value = value3.Add(appointment.Start.TimeOfDay);
				value2 = value.Add(appointment.Duration);
			}
			// All-day events are written as date-only values. Timed events are converted to UTC
			// with a Z suffix.
			if (appointment.AllDayEvent)
			{
				writerToICalStream.WriteLine("DTSTART;" + ICalFormatter.FormatDate(value));
				writerToICalStream.WriteLine("DTEND;" + ICalFormatter.FormatDate(value2));
			}
			else
			{
				writerToICalStream.WriteLine("DTSTART:" + ICalFormatter.FormatUtcDateTime(value));
				writerToICalStream.WriteLine("DTEND:" + ICalFormatter.FormatUtcDateTime(value2));
			}
			writerToICalStream.WriteLine("SEQUENCE:0");
			if (!string.IsNullOrEmpty(appointment.Body))
			{
				writerToICalStream.WriteLine("DESCRIPTION:" + ICalFormatter.EscapeText(appointment.Body));
			}
			if (!string.IsNullOrEmpty(appointment.Subject))
			{
				writerToICalStream.WriteLine("SUMMARY:" + ICalFormatter.EscapeText(appointment.Subject));
			}
			if (appointment.Private)
			{
				writerToICalStream.WriteLine("CLASS:PRIVATE");
			}
			else
			{
				writerToICalStream.WriteLine("CLASS:PUBLIC");
			}
			// Category and resource texts are joined with commas, the trailing comma is cut off,
			// and these texts are not passed through EscapeText.
			if (appointment.Categories.Count > 0)
			{
				string text = "CATEGORIES:";
				foreach (Category category in appointment.Categories)
				{
					text = text + category.Text + ",";
				}
				writerToICalStream.WriteLine(text.Substring(0, text.Length - 1));
			}
			if (appointment.Resources.Count > 0)
			{
				string text2 = "RESOURCES:";
				foreach (Resource resource in appointment.Resources)
				{
					text2 = text2 + resource.Text + ",";
				}
				writerToICalStream.WriteLine(text2.Substring(0, text2.Length - 1));
			}
			if (!string.IsNullOrEmpty(appointment.Location))
			{
				writerToICalStream.WriteLine("LOCATION:" + ICalFormatter.EscapeText(appointment.Location));
			}
			if (!string.IsNullOrEmpty(appointment.CustomData))
			{
				writerToICalStream.WriteLine("X-C1-CUSTOMDATA:" + ICalFormatter.EscapeText(appointment.CustomData));
			}
			if (!string.IsNullOrEmpty(appointment.AppointmentType))
			{
				writerToICalStream.WriteLine("X-C1-APPTYPE:" + ICalFormatter.EscapeText(appointment.AppointmentType));
			}
			// Importance maps to iCalendar priority 1, 5 or 9. Any other value writes no PRIORITY
			// line.
			switch (appointment.Importance)
			{
			case ImportanceEnum.High:
				writerToICalStream.WriteLine("PRIORITY:" + 1.ToString());
				break;
			case ImportanceEnum.Low:
				writerToICalStream.WriteLine("PRIORITY:" + 9.ToString());
				break;
			case ImportanceEnum.Normal:
				writerToICalStream.WriteLine("PRIORITY:" + 5.ToString());
				break;
			}
			// Only a status of type Busy makes the event opaque. Every other type marks it
			// transparent.
			if (appointment.BusyStatus != null)
			{
				writerToICalStream.WriteLine("X-C1-STATUS:" + appointment.BusyStatus.Id.ToString() + ":" + BasePersistableObject.a(appointment.BusyStatus.Text));
				if (appointment.BusyStatus.StatusType == StatusTypeEnum.Busy)
				{
					writerToICalStream.WriteLine("TRANSP:OPAQUE");
				}
				else
				{
					writerToICalStream.WriteLine("TRANSP:TRANSPARENT");
				}
			}
			if (appointment.Label != null && appointment.Label.Id != LabelCollection.NoneLabelId)
			{
				writerToICalStream.WriteLine("X-C1-LABEL:" + appointment.Label.Id.ToString() + ":" + BasePersistableObject.a(appointment.Label.Text));
			}
			foreach (Contact contact in appointment.Links)
			{
				writerToICalStream.WriteLine("CONTACT:" + contact.Text);
			}
			// The alarm and recurrence blocks are written inside the VEVENT, before its END line.
			if (appointment.ReminderSet)
			{
				ICalFormatter.WriteAlarm(writerToICalStream, appointment);
			}
			if (appointment.IsRecurring)
			{
				RecurrenceRule.WriteRecurrence(writerToICalStream, appointment.GetRecurrencePattern());
			}
			writerToICalStream.WriteLine("DTSTAMP:" + ICalFormatter.FormatUtcDateTime(DateTime.UtcNow));
			writerToICalStream.WriteLine("END:VEVENT");
		}
		/// <summary>
		/// TRIGGER is ReminderTimeBeforeStart negated (before the start). DESCRIPTION is written only for
		/// display alarms.
		/// </summary>
		internal static void WriteAlarm(StreamWriter writerToICalStream, Appointment appointment)
		{
			writerToICalStream.WriteLine("BEGIN:VALARM");
			if (appointment.ReminderPlaySound)
			{
				writerToICalStream.WriteLine("ACTION:AUDIO");
			}
			else
			{
				writerToICalStream.WriteLine("ACTION:DISPLAY");
				writerToICalStream.WriteLine("DESCRIPTION:" + appointment.Subject);
			}
			// A 15-minute reminder is written as TRIGGER:-PT0H15M0S. ParseDuration drops the sign,
			// so ReadAlarm reads it back as 15 minutes.
			writerToICalStream.WriteLine("TRIGGER:" + ICalFormatter.FormatDuration(appointment.ReminderTimeBeforeStart.Negate()));
			writerToICalStream.WriteLine("END:VALARM");
		}
		internal static bool ReadAlarm(StreamReader reader, Appointment appointment)
		{
			// Creates the reminder first, then reads lines from the reader's current position. It
			// returns true only at END:VALARM. A non-empty line without a colon, or the stream
			// ending first, returns false and leaves the reminder created.
			appointment.CreateReminder();
			string text = reader.ReadLine();
			while (text != null)
			{
				if (text.Length != 0)
				{
					// Splitting on ':' keeps only the text between the first and second colon in
					// array[1]. Properties other than ACTION, TRIGGER and END are ignored.
					string[] array = text.Split(new char[] { ':' });
					if (array.Length < 2)
					{
						return false;
					}
					string text2 = array[0].ToUpper();
					switch (text2)
					{
					case "ACTION":
						// Only an AUDIO action sets the sound flag. Other actions leave
						// ReminderPlaySound unchanged.
						if (array[1].ToUpper().Contains("AUDIO"))
						{
							appointment.ReminderPlaySound = true;
						}
						break;
					case "TRIGGER":
						TimeSpan trigger;
						ICalFormatter.ParseDuration(array[1], out trigger);
						appointment.ReminderTimeBeforeStart = trigger;
						break;
					case "END":
						if (array[1].ToUpper().Contains("VALARM"))
						{
							return true;
						}
						break;
					}
				}
				text = reader.ReadLine();
			}
			return false;
		}
	}
}
