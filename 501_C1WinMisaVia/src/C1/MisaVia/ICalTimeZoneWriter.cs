// Writes the VTIMEZONE block of the local time zone that ICalExchanger puts before recurring
// appointments: written from its caller (ICalExchanger.WriteHeader calls it as
// ICalTimeZoneInfo.WriteTimeZone, a member no part holds; the reader ICalTimeZoneInfo and
// HistoricalZone stand in the UWP schedule's 566_C1, which is not this assembly's to extend). The block
// names the zone as ICalUtils.LocalTZID does and gives its standard and daylight offsets with the
// yearly rules of the current adjustment rule.
using System;
using System.Globalization;
using System.IO;

namespace C1.MisaVia
{
	internal static class ICalTimeZoneWriter
	{
		internal static void WriteTimeZone(StreamWriter sw)
		{
			TimeZoneInfo zone = TimeZoneInfo.Local;
			TimeSpan standard = zone.BaseUtcOffset;
			TimeZoneInfo.AdjustmentRule rule = null;
			DateTime today = DateTime.Today;
			foreach (TimeZoneInfo.AdjustmentRule r in zone.GetAdjustmentRules())
				if (r.DateStart <= today && r.DateEnd >= today)
					rule = r;

			sw.WriteLine("BEGIN:VTIMEZONE");
			sw.WriteLine("TZID:" + ICalUtils.LocalTZID);
			if (rule == null || rule.DaylightDelta == TimeSpan.Zero)
			{
				WriteZone(sw, "STANDARD", new DateTime(1601, 1, 1), standard, standard, null);
			}
			else
			{
				TimeSpan daylight = standard + rule.DaylightDelta;
				WriteZone(sw, "STANDARD", Start(rule.DaylightTransitionEnd), daylight, standard, rule.DaylightTransitionEnd);
				WriteZone(sw, "DAYLIGHT", Start(rule.DaylightTransitionStart), standard, daylight, rule.DaylightTransitionStart);
			}
			sw.WriteLine("END:VTIMEZONE");
		}

		static DateTime Start(TimeZoneInfo.TransitionTime t)
		{
			DateTime time = t.TimeOfDay;
			return new DateTime(1601, t.Month, 1, time.Hour, time.Minute, time.Second);
		}

		static void WriteZone(StreamWriter sw, string kind, DateTime start, TimeSpan from, TimeSpan to, TimeZoneInfo.TransitionTime? transition)
		{
			sw.WriteLine("BEGIN:" + kind);
			sw.WriteLine("DTSTART:" + start.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture));
			sw.WriteLine("TZOFFSETFROM:" + Offset(from));
			sw.WriteLine("TZOFFSETTO:" + Offset(to));
			if (transition.HasValue)
			{
				TimeZoneInfo.TransitionTime t = transition.Value;
				string rule = "RRULE:FREQ=YEARLY;BYMONTH=" + t.Month.ToString(CultureInfo.InvariantCulture);
				if (t.IsFixedDateRule)
					rule += ";BYMONTHDAY=" + t.Day.ToString(CultureInfo.InvariantCulture);
				else
					rule += ";BYDAY=" + (t.Week == 5 ? "-1" : t.Week.ToString(CultureInfo.InvariantCulture)) + PatternInfo.GetByDay(t.DayOfWeek);
				sw.WriteLine(rule);
			}
			sw.WriteLine("END:" + kind);
		}

		static string Offset(TimeSpan offset)
		{
			string sign = offset < TimeSpan.Zero ? "-" : "+";
			offset = offset.Duration();
			return sign + offset.Hours.ToString("00", CultureInfo.InvariantCulture) + offset.Minutes.ToString("00", CultureInfo.InvariantCulture);
		}
	}
}
