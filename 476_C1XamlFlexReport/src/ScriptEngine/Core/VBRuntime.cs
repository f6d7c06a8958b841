// Written from their callers: the Basic runtime functions the script's built-in functions call (Expression.cs), each
// taking the culture the script runs in. They hand on to the Basic runtime of .NET (Microsoft.VisualBasic), which
// formats and parses with the current culture, so each call runs with the script's culture as the current one.
using System;
using System.Globalization;
using System.Threading;
using VB = Microsoft.VisualBasic;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal static class VBCulture
    {
        public static T Run<T>(CultureInfo culture, Func<T> func)
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = culture ?? saved;
                return func();
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }

    internal static class VBStrings
    {
        public enum TriState { UseDefault = -2, True = -1, False = 0 }
        public enum CompareMethod { Binary = 0, Text = 1 }
        public enum DateFormat { GeneralDate = 0, LongDate = 1, ShortDate = 2, LongTime = 3, ShortTime = 4 }

        public static int Asc(char c) { return VB.Strings.Asc(c); }
        public static char Chr(int code) { return VB.Strings.Chr(code); }
        public static string Left(string s, int length) { return VB.Strings.Left(s, length); }
        public static string Right(string s, int length) { return VB.Strings.Right(s, length); }
        public static string Mid(string s, int start) { return VB.Strings.Mid(s, start); }
        public static string Mid(string s, int start, int length) { return VB.Strings.Mid(s, start, length); }

        public static string FormatCurrency(object value, CultureInfo culture, int digits = -1, TriState leadingDigit = TriState.UseDefault,
            TriState parensForNegative = TriState.UseDefault, TriState groupDigits = TriState.UseDefault)
        {
            return VBCulture.Run(culture, () => VB.Strings.FormatCurrency(value, digits, (VB.TriState)leadingDigit, (VB.TriState)parensForNegative, (VB.TriState)groupDigits));
        }

        public static string FormatNumber(object value, CultureInfo culture, int digits = -1, TriState leadingDigit = TriState.UseDefault,
            TriState parensForNegative = TriState.UseDefault, TriState groupDigits = TriState.UseDefault)
        {
            return VBCulture.Run(culture, () => VB.Strings.FormatNumber(value, digits, (VB.TriState)leadingDigit, (VB.TriState)parensForNegative, (VB.TriState)groupDigits));
        }

        public static string FormatPercent(object value, CultureInfo culture, int digits = -1, TriState leadingDigit = TriState.UseDefault,
            TriState parensForNegative = TriState.UseDefault, TriState groupDigits = TriState.UseDefault)
        {
            return VBCulture.Run(culture, () => VB.Strings.FormatPercent(value, digits, (VB.TriState)leadingDigit, (VB.TriState)parensForNegative, (VB.TriState)groupDigits));
        }

        public static string FormatDateTime(DateTime value, CultureInfo culture, DateFormat format = DateFormat.GeneralDate)
        {
            return VBCulture.Run(culture, () => VB.Strings.FormatDateTime(value, (VB.DateFormat)format));
        }

        public static int InStr(string s1, string s2, CultureInfo culture)
        {
            return VBCulture.Run(culture, () => VB.Strings.InStr(s1, s2));
        }

        public static int InStr(int start, string s1, string s2, CultureInfo culture, CompareMethod compare = CompareMethod.Binary)
        {
            return VBCulture.Run(culture, () => VB.Strings.InStr(start, s1, s2, (VB.CompareMethod)compare));
        }

        public static int InStrRev(string s, string find, CultureInfo culture, int start = -1, CompareMethod compare = CompareMethod.Binary)
        {
            return VBCulture.Run(culture, () => VB.Strings.InStrRev(s, find, start, (VB.CompareMethod)compare));
        }

        public static string Replace(string s, string find, string replacement, CultureInfo culture, int start = 1, int count = -1,
            CompareMethod compare = CompareMethod.Binary)
        {
            return VBCulture.Run(culture, () => VB.Strings.Replace(s, find, replacement, start, count, (VB.CompareMethod)compare));
        }
    }

    internal static class VBDateAndTime
    {
        public enum FirstDayOfWeek { System = 0, Sunday = 1, Monday = 2, Tuesday = 3, Wednesday = 4, Thursday = 5, Friday = 6, Saturday = 7 }
        public enum FirstWeekOfYear { System = 0, Jan1 = 1, FirstFourDays = 2, FirstFullWeek = 3 }

        public static DateTime DateAdd(string interval, double number, object date, CultureInfo culture)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.DateAdd(interval, number, date));
        }

        public static long DateDiff(string interval, object date1, object date2, CultureInfo culture,
            FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.DateDiff(interval, date1, date2, (VB.FirstDayOfWeek)dayOfWeek, (VB.FirstWeekOfYear)weekOfYear));
        }

        public static int DatePart(string interval, object date, CultureInfo culture,
            FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday, FirstWeekOfYear weekOfYear = FirstWeekOfYear.Jan1)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.DatePart(interval, date, (VB.FirstDayOfWeek)dayOfWeek, (VB.FirstWeekOfYear)weekOfYear));
        }

        public static DateTime TimeSerial(int hour, int minute, int second)
        {
            return VB.DateAndTime.TimeSerial(hour, minute, second);
        }

        public static DateTime TimeValue(string time, CultureInfo culture)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.TimeValue(time));
        }

        public static int Weekday(DateTime date, CultureInfo culture, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.Sunday)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.Weekday(date, (VB.FirstDayOfWeek)dayOfWeek));
        }

        public static string WeekdayName(int weekday, CultureInfo culture, bool abbreviate = false, FirstDayOfWeek dayOfWeek = FirstDayOfWeek.System)
        {
            return VBCulture.Run(culture, () => VB.DateAndTime.WeekdayName(weekday, abbreviate, (VB.FirstDayOfWeek)dayOfWeek));
        }
    }

    internal static class VBMath
    {
        public static float Rnd() { return VB.VBMath.Rnd(); }
        public static float Rnd(float number) { return VB.VBMath.Rnd(number); }
    }

    internal static class Conversion
    {
        public static double Fix(double number) { return VB.Conversion.Fix(number); }
        public static string Oct(ulong number) { return VB.Conversion.Oct(number); }
    }
}
