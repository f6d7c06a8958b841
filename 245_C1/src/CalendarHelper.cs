using System;
using System.Globalization;
using System.Resources;

/// <summary>
/// Calendar supporting Hijri/UmAlQura calendar (lunar calendar); actually relies on System.Globalization.Calendar functionality.
/// </summary>
internal static class CalendarHelper
{
	// Returns the first day of the month.
	public static DateTime GetMonthStart(DateTime date, System.Globalization.Calendar calendar)
	{
		// Steps back to day 1 of the given calendar's month. For example, day 17 moves back 16
		// days.
		return date.AddDays(-GetDayOfMonth(date, calendar) + 1);
	}
	
	// Returns the month number.
	public static int GetMonth(DateTime date, System.Globalization.Calendar calendar)
	{
		return calendar.GetMonth(date);
	}

	// Returns the year.
	public static int GetYear(DateTime date, System.Globalization.Calendar calendar)
	{
		return calendar.GetYear(date);
	}

	// Returns the day of the month.
	public static int GetDayOfMonth(DateTime date, System.Globalization.Calendar calendar)
	{
		return calendar.GetDayOfMonth(date);
	}
	
	public static string GetMonthName(DateTime date, System.Globalization.Calendar calendar, CultureInfo format)
	{
		return GetMonthNameByNumber(GetMonth(date, calendar), calendar, format);
	}

	// English names of the Hijri months.
	private static string[] s_arMonths = {"Muharram" ,"Safar" ,"Rabi I" ,"Rabi II" ,"Jumada I" ,"Jumada II" ,"Rajab" ,"Shaban" ,"Ramadan" ,"Shawwal" ,"Zulkadah" ,"Zulhijjah", ""};
	
	public static string GetMonthNameByNumber(int month, System.Globalization.Calendar calendar, CultureInfo format)
	{
		string sCalendarName = calendar.GetType().Name;
		// The calendar is identified by its type name, so a subclass with a different name falls
		// back to the culture's names.
		if (sCalendarName == "UmAlQuraCalendar" || sCalendarName == "HijriCalendar")
		{
			// The built-in English names are used only under an English UI culture and for months
			// 1 to 12; month 13 and other cultures use the format's names.
			if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en")
				if (month >= 1 && month <= 12)
					return s_arMonths[month - 1];
		}
		// The culture's month names belong to the format's own calendar, which may differ from the
		// calendar passed in.
		return format.DateTimeFormat.GetMonthName(month);
	}
	
	// Compares year, month and date.
	public static bool IsSameDay(DateTime date1, DateTime date2, System.Globalization.Calendar calendar)
	{
		// Each part is read through the calendar, so dates can be equal in one calendar's terms
		// while differing in another's.
		return GetDayOfMonth(date1, calendar) == GetDayOfMonth(date2, calendar) &&
			GetMonth(date1, calendar) == GetMonth(date2, calendar) &&
			GetYear(date1, calendar) == GetYear(date2, calendar);
	}

	// Compares month and day.
	public static bool IsSameMonthAndDay(DateTime date1, DateTime date2, System.Globalization.Calendar calendar)
	{
		return GetDayOfMonth(date1, calendar) == GetDayOfMonth(date2, calendar) && 
			GetMonth(date1, calendar) == GetMonth(date2, calendar);
	}

	// Compares day of the month.
	public static bool IsSameDayOfMonth(DateTime date1, DateTime date2, System.Globalization.Calendar calendar)
	{
		return (GetDayOfMonth(date1, calendar) == GetDayOfMonth(date2, calendar));
	}

	//
	// Calculations.
	//
	public static DateTime AddDaysToDate(DateTime date, int value, System.Globalization.Calendar calendar)
	{
		return calendar.AddDays(date, value);
	}

	public static DateTime AddMonthsToDate(DateTime date, int value, System.Globalization.Calendar calendar)
	{
		return calendar.AddMonths(date, value);
	}
	public static DateTime AddYearsToDate(DateTime date, int value, System.Globalization.Calendar calendar)
	{
		return calendar.AddYears(date, value);
	}

	//
	// String manipulation
	//

	public static string ToNativeDigits(string strToConvert)
	{
		// Native digits of the current UI culture.
		string[] curDigits = CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;
		// Digits are replaced one at a time with the UI culture's native digits; the array must
		// hold at least ten entries.
		for (int i = 0; i <= 9; i++)
			strToConvert = strToConvert.Replace(i.ToString(), curDigits[i]);
		return strToConvert;
	}
}
