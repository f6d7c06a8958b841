/*
 * Holds a time span read from iCalendar period text of the form start/end or start/duration.
 * FromString first tries the second part as a time and otherwise reads it as a duration added to
 * the start. It returns null when there is no slash or a part fails to parse. ParsePeriodList adds
 * each valid comma-separated period and returns false if any was skipped.
 */
using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	internal class Period
	{
		DateTime _start;
		DateTime _end;

		private Period()
		{
			_start = _end = DateTime.MinValue;
		}

		internal static Period FromString(string value, string tzid)
		{
			Period period = new Period();
			string[] parts = value.Split('/');
			if (parts.Length < 2)
				return null;
			if (!ICalUtils.ParseTime(parts[0], tzid, out period._start))
				return null;
			if (!ICalUtils.ParseTime(parts[1], tzid, out period._end))
			{
				TimeSpan length;
				if (!ICalUtils.ParseDuration(parts[1], out length))
					return null;
				period._end = period._start.Add(length);
			}
			return period;
		}

		internal static bool ParsePeriodList(string value, List<Period> list, string tzid)
		{
			bool res = true;
			string[] parts = value.Split(',');
			foreach (string str in parts)
			{
				Period period = FromString(str, tzid);
				if (period != null)
					list.Add(period);
				else
					res = false;
			}
			return res;
		}

		public DateTime Start
		{
			get
			{
				return _start;
			}
		}

		public DateTime End
		{
			get
			{
				return _end;
			}
		}
	}
}
