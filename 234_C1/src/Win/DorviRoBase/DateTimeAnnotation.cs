// Written from its callers (stood in no part): the time steps of a date/time axis. Values are OLE automation dates
// (days); the axis asks for a default label format for its range, for the smallest step its format can show (or a
// step for a given range) and for a value snapped to the step grid.
using System;

namespace C1.Win.DorviRoBase
{
	internal static class DateTimeAnnotation
	{
		const double Second = 1.0 / 86400, Minute = 1.0 / 1440, Hour = 1.0 / 24, Day = 1, Month = 30, Year = 365;

		/// <summary>The steps an axis may take, from a second to a year.</summary>
		static readonly double[] Steps =
		{
			Second, 5 * Second, 15 * Second, 30 * Second, Minute, 5 * Minute, 15 * Minute, 30 * Minute,
			Hour, 3 * Hour, 6 * Hour, 12 * Hour, Day, 2 * Day, 7 * Day, Month, 3 * Month, 6 * Month, Year
		};

		/// <summary>A label format that shows what changes across the range.</summary>
		internal static string getDefDateFormatString(double max, double min)
		{
			double span = Math.Abs(max - min);
			if (span > 2 * Year) return "yyyy";
			if (span > 2 * Month) return "MMM yyyy";
			if (span > 2 * Day) return "d MMM";
			if (span > 2 * Hour) return "d MMM HH:mm";
			if (span > 2 * Minute) return "HH:mm";
			return "HH:mm:ss";
		}

		/// <summary>
		/// The step for labels the given range apart: the smallest step the format shows when range is 0, else the first
		/// step of the list that is at least the range and that unit (whole years beyond).
		/// </summary>
		internal static double getMinDt(double range, AnnotationFormatEnum format, string formatString)
		{
			double unit = SmallestUnit(format, formatString);
			double wanted = Math.Max(range, unit);
			foreach (double step in Steps)
				if (step >= wanted)
					return step;
			return Math.Ceiling(wanted / Year) * Year;
		}

		/// <summary>The value snapped to the nearest multiple of the step.</summary>
		internal static double getClosestTime(double value, double step, bool up)
		{
			if (step <= 0)
				return value;
			return Math.Round(value / step) * step;
		}

		static double SmallestUnit(AnnotationFormatEnum format, string formatString)
		{
			switch (format)
			{
				case AnnotationFormatEnum.DateYear: return Year;
				case AnnotationFormatEnum.DateMonth: return Day;
				case AnnotationFormatEnum.DateShort:
				case AnnotationFormatEnum.DateLong: return Day;
				case AnnotationFormatEnum.DateShortTime:
				case AnnotationFormatEnum.DateFullShortTime:
				case AnnotationFormatEnum.DateGeneralShortTime: return Minute;
				case AnnotationFormatEnum.DateManual:
					string f = formatString ?? "";
					if (f.IndexOf('s') >= 0) return Second;
					if (f.IndexOf('m') >= 0) return Minute;
					if (f.IndexOfAny(new char[] { 'h', 'H' }) >= 0) return Hour;
					if (f.IndexOf('d') >= 0) return Day;
					if (f.IndexOf('M') >= 0) return Month;
					return Year;
				default: return Second;
			}
		}
	}
}
