using System.Globalization;

internal static class CalendarHelper
{
	/// <summary>
	/// Return the first day in month.
	/// </summary>
	public static System.DateTime GetFirstDayOfMonth(System.DateTime date, Calendar calendar)
	{
		// Steps back by (day of month - 1) days; for example, day 15 moves back 14 days. The
		// calendar decides the day number.
		return date.AddDays(1 - GetDayOfMonthNumber(date, calendar));
	}

	/// <summary>
	/// Return month's index.
	/// </summary>
	public static int GetMonthNumber(System.DateTime date, Calendar calendar)
	{
		return calendar.GetMonth(date);
	}

	/// <summary>
	/// Return year.
	/// </summary>
	public static int GetYearNumber(System.DateTime date, Calendar calendar)
	{
		return calendar.GetYear(date);
	}

	/// <summary>
	/// Return day's index.
	/// </summary>
	public static int GetDayOfMonthNumber(System.DateTime date, Calendar calendar)
	{
		return calendar.GetDayOfMonth(date);
	}

	/// <summary>
	/// Return month name.
	/// </summary>
	public static string GetMonthName(System.DateTime date, Calendar calendar, CultureInfo culture)
	{
		return GetMonthNameFromNumber(GetMonthNumber(date, calendar), calendar, culture);
	}

	private static string[] _HijriMonthNamesInEngTerms = new string[] { "Muharram", "Safar", "Rabi I", "Rabi II", "Jumada I", "Jumada II", "Rajab", "Shaban", "Ramadan", "Shawwal", "Zulkadah", "Zulhijjah", "" };

	/// <summary>
	/// Return month name from month index.
	/// </summary>
	public static string GetMonthNameFromNumber(int month, Calendar calendar, CultureInfo culture)
	{
		string calendarName = calendar.GetType().Name;
		// With an English UI, Hijri and Um Al Qura months use these fixed English names. Months
		// outside 1..12 fall through to the culture's own names.
		if ((calendarName == "UmAlQuraCalendar" || calendarName == "HijriCalendar")
			&& CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" && 1 <= month && month <= 12)
			return _HijriMonthNamesInEngTerms[month - 1];

		return culture.DateTimeFormat.GetMonthName(month);
	}

	/// <summary>
	/// Compare two dates to day.
	/// </summary>
	public static bool IsSameDate(System.DateTime x, System.DateTime y, Calendar calendar)
	{
		return GetDayOfMonthNumber(x, calendar) == GetDayOfMonthNumber(y, calendar)
			&& GetMonthNumber(x, calendar) == GetMonthNumber(y, calendar) && GetYearNumber(x, calendar) == GetYearNumber(y, calendar);
	}

	/// <summary>
	/// Compare day and month of two dates.
	/// </summary>
	public static bool IsSameMonthAndDay(System.DateTime x, System.DateTime y, Calendar calendar)
	{
		return GetDayOfMonthNumber(x, calendar) == GetDayOfMonthNumber(y, calendar)
			&& GetMonthNumber(x, calendar) == GetMonthNumber(y, calendar);
	}

	/// <summary>
	/// Compare two dates to day in month.
	/// </summary>
	public static bool IsSameDayOfMonth(System.DateTime x, System.DateTime y, Calendar calendar)
	{
		return GetDayOfMonthNumber(x, calendar) == GetDayOfMonthNumber(y, calendar);
	}

	/// <summary>
	/// Increment date on the specified days.
	/// </summary>
	public static System.DateTime AddDays(System.DateTime date, int days, Calendar calendar)
	{
		return calendar.AddDays(date, days);
	}

	/// <summary>
	/// Increment date on the specified months.
	/// </summary>
	public static System.DateTime AddMonths(System.DateTime date, int months, Calendar calendar)
	{
		return calendar.AddMonths(date, months);
	}

	/// <summary>
	/// Increment date on the specified years.
	/// </summary>
	public static System.DateTime AddYears(System.DateTime date, int years, Calendar calendar)
	{
		return calendar.AddYears(date, years);
	}

	/// <summary>
	/// Convert digits to native digits.
	/// </summary>
	/// <param name="s">The string is convert.</param>
	/// <returns>The replaced string with native digits by current user interface culture.</returns>
	public static string ToNativeDigits(string s)
	{
		string[] aNativeDigits = CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;
		// Each ASCII digit is replaced by the UI culture's native digit at the same index, digit
		// by digit.
		for (int digit = 0; digit <= 9; ++digit)
			s = s.Replace(digit.ToString(), aNativeDigits[digit]);
		return s;
	}
}
