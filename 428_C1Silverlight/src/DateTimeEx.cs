/*
 * Extension-method wrappers that convert between DateTime and OLE Automation date doubles by
 * calling the DateTime methods directly.
 */
using System;

namespace C1.Silverlight
{
    internal static class DateTimeEx
    {
        public static DateTime FromOADate(this double d)
        {
            return DateTime.FromOADate(d);
        }

        public static double ToOADate(this DateTime date)
        {
            return date.ToOADate();
        }
    }
}
