using Foundation;
using System;

namespace C1.iOS.Core
{
    internal static class NSDateEx
    {
        /// <summary>
        /// Reads the Gregorian components in the calendar's default (current) time zone and drops
        /// fractional seconds; the result has DateTimeKind Unspecified.
        /// </summary>
        public static DateTime ToDateTime(this NSDate date)
        {
            var deconstruct = new NSCalendar(NSCalendarType.Gregorian).Components(
                NSCalendarUnit.Year | NSCalendarUnit.Month | NSCalendarUnit.Day |
                NSCalendarUnit.Hour | NSCalendarUnit.Minute | NSCalendarUnit.Second,
                date);
            var result = new DateTime((int)deconstruct.Year, (int)deconstruct.Month, (int)deconstruct.Day,
                (int)deconstruct.Hour, (int)deconstruct.Minute, (int)deconstruct.Second);

            return result;
        }

        public static NSDate FromDateTime(this DateTime date)
        {
            // The date is converted to universal time through the local zone so that a local DateTime maps
            // to the correct absolute instant. The offset in effect on the target date is applied.
            var jan1 = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var diff = (TimeZone.CurrentTimeZone.ToUniversalTime(date) - jan1).TotalSeconds;
            var result = NSDate.FromTimeIntervalSinceReferenceDate(diff);
            return result;
        }
    }
}
