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
            // The reference date is shifted through the local zone so that a local DateTime maps
            // to the correct absolute instant. The offset is applied for 2001-01-01, so a
            // different daylight-saving offset on the target date moves the result.
            var jan1 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(2001, 1, 1, 0, 0, 0));
            var diff = (date - jan1).TotalSeconds;
            var result = NSDate.FromTimeIntervalSinceReferenceDate(diff);
            return result;
        }
    }
}
