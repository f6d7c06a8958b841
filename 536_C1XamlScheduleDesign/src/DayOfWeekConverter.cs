/*
 * Converts between DayOfWeek values and day names for the designer. Input text is matched first
 * against the given culture's names, then against en-US names, and then handed to the enum's own
 * parsing. WorkDaysConverter uses it with the invariant culture for each day in a list.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Xaml.Schedule.Design
{
    class DayOfWeekConverter : EnumConverter
    {
        /// <summary>
        /// Names are tried in this Sunday-to-Saturday order, and the first match wins.
        /// </summary>
        public static DayOfWeek[] AllWeekDays = new DayOfWeek[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday };

        public DayOfWeekConverter()
            : base(typeof(DayOfWeek))
        {  }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Trimmed and lowercased so that an input like " MONDAY " still matches "Monday".
                var s = ((string)value).Trim().ToLower();

                foreach (DayOfWeek d in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(d).ToLower() == s)
                        return (d);
                }

                // This second pass lets English names work under any culture; the base call below
                // then receives this en-US culture, not the caller's.
                culture = new CultureInfo("en-US");
                foreach (DayOfWeek d in AllWeekDays)
                {
                    if (culture.DateTimeFormat.GetDayName(d).ToLower() == s)
                        return (d);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DayOfWeek)
            {
                // With the invariant culture, Monday becomes "Monday", which ConvertFrom reads
                // back to the same value.
                return culture.DateTimeFormat.GetDayName((DayOfWeek)value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

    }
}
