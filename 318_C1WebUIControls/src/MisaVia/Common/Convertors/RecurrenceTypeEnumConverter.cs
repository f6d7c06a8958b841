/*
 * Turns text into a RecurrenceTypeEnum by comparing it, case-insensitively under the invariant
 * culture, with the names of seven members. Anything unmatched goes to the base TypeConverter.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using C1.MisaVia;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{
    public class RecurrenceTypeEnumConverter: TypeConverter
    {
        /// <summary>
        /// Strings are declared convertible; other source types get the base class's answer.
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
                // Accepted texts come from ToString on each member, so renaming a member changes
                // what is parsed; for example, monthlynth gives MonthlyNth. The input is not
                // trimmed.
                if (stringValue.Equals(RecurrenceTypeEnum.Daily.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.Daily;

                if (stringValue.Equals(RecurrenceTypeEnum.Monthly.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.Monthly;

                if (stringValue.Equals(RecurrenceTypeEnum.MonthlyNth.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.MonthlyNth;

                if (stringValue.Equals(RecurrenceTypeEnum.Weekly.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.Weekly;

                if (stringValue.Equals(RecurrenceTypeEnum.Workdays.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.Workdays;

                if (stringValue.Equals(RecurrenceTypeEnum.Yearly.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.Yearly;

                if (stringValue.Equals(RecurrenceTypeEnum.YearlyNth.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return RecurrenceTypeEnum.YearlyNth;
            }

            // Unmatched or non-string input reaches the base TypeConverter, which throws
            // NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
