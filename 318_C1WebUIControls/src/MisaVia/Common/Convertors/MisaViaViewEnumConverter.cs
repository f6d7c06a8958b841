/*
 * Turns text into a ScheduleViewEnum, accepting either a view's name in any case or the single
 * digit from 0 to 4 assigned to each of the five views. Other input goes to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{

    public class MisaViaViewEnumConverter : TypeConverter
    {
        /// <summary>
        /// Only string is added as an accepted source type.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string stringValue = (string)value;
                // Digits are compared as text, not parsed, so 2 gives WeekViewWeekVertical but 02
                // or 2.0 do not match; no trimming is done either.
                if (stringValue.Equals("DayView", StringComparison.InvariantCultureIgnoreCase) || stringValue.Equals("0", StringComparison.InvariantCultureIgnoreCase))
                    return ScheduleViewEnum.DayView;

                if (stringValue.Equals("WeekViewWorkWeek", StringComparison.InvariantCultureIgnoreCase) || stringValue.Equals("1", StringComparison.InvariantCultureIgnoreCase))
                    return ScheduleViewEnum.WeekViewWorkWeek;

                if (stringValue.Equals("WeekViewWeekVertical", StringComparison.InvariantCultureIgnoreCase) || stringValue.Equals("2", StringComparison.InvariantCultureIgnoreCase))
                    return ScheduleViewEnum.WeekViewWeekVertical;

                if (stringValue.Equals("WeekViewWeekHorizontal", StringComparison.InvariantCultureIgnoreCase) || stringValue.Equals("3", StringComparison.InvariantCultureIgnoreCase))
                    return ScheduleViewEnum.WeekViewWeekHorizontal;

                if (stringValue.Equals("MonthView", StringComparison.InvariantCultureIgnoreCase) || stringValue.Equals("4", StringComparison.InvariantCultureIgnoreCase))
                    return ScheduleViewEnum.MonthView;
            }

            // No match ends in the base conversion, which throws NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
