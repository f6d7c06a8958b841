/*
 * Converts TimeScaleEnum values to display text and back. OneHour is shown through the localizer,
 * and each minute member is shown as its integer value followed by minutes. Parsing trims and
 * lowercases the input and checks it against the same texts, so both directions round-trip.
 * Anything this class does not recognise is left to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using C1.MisaVia;
using C1.Util.Localization;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{
    public class TimeScaleEnumConverter : EnumConverter
    {
        /// <summary>
        /// The base EnumConverter is bound to TimeScaleEnum, so its fallback parsing and formatting
        /// use that type.
        /// </summary>
        public TimeScaleEnumConverter()
            : base(typeof(TimeScaleEnum))
        {
        }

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
                // Input is trimmed and lowercased, so " 1 Hour " matches; the minute texts are
                // already lowercase, so no further case handling is needed.
                string s = ((string)value).Trim().ToLower();
                // Parsing accepts the fixed text "1 hour" and the localized string that
                // ConvertTo emits.
                if ("1 hour" == s || C1Localizer.GetString("1 hour").Trim().ToLower() == s)
                    return TimeScaleEnum.OneHour;

                // Minute texts are built from the member's integer value, so changing that value
                // changes both the text parsed here and the text emitted by ConvertTo.
                if (String.Format("{0} minutes", (int)TimeScaleEnum.FiveMinutes) == s)
                    return TimeScaleEnum.FiveMinutes;

                if (String.Format("{0} minutes", (int)TimeScaleEnum.SixMinutes) == s)
                    return TimeScaleEnum.SixMinutes;
                
				if (String.Format("{0} minutes", (int)TimeScaleEnum.TenMinutes) == s)
                    return TimeScaleEnum.TenMinutes;
                
				if (String.Format("{0} minutes", (int)TimeScaleEnum.FifteenMinutes) == s)
                    return TimeScaleEnum.FifteenMinutes;

                if (String.Format("{0} minutes", (int)TimeScaleEnum.TwentyMinutes) == s)
                    return TimeScaleEnum.TwentyMinutes;

                if (String.Format("{0} minutes", (int)TimeScaleEnum.ThirtyMinutes) == s)
                    return TimeScaleEnum.ThirtyMinutes;
            }

            // Other strings fall to EnumConverter, which parses member names.
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            // TimeScaleEnum itself is reported as a destination type; other destinations, string
            // included, get the base answer.
            if (sourceType == typeof(TimeScaleEnum))
                return true;

            return base.CanConvertTo(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only conversion to string is handled here; the minute texts are not localized,
            // unlike OneHour.
            if (destinationType == typeof(string))
            {
                if (value is TimeScaleEnum)
                {
                    switch ((TimeScaleEnum)value)
                    {
                        case TimeScaleEnum.OneHour:
                            return C1Localizer.GetString ("1 hour");

                        case TimeScaleEnum.FiveMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.FiveMinutes);

                        case TimeScaleEnum.SixMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.SixMinutes);

                        case TimeScaleEnum.TenMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.TenMinutes);

                        case TimeScaleEnum.FifteenMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.FifteenMinutes);

                        case TimeScaleEnum.TwentyMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.TwentyMinutes);

                        case TimeScaleEnum.ThirtyMinutes:
                            return String.Format("{0} minutes", (int)TimeScaleEnum.ThirtyMinutes);
                    }
                }
            }

            // Other destinations, and values that are not a TimeScaleEnum, fall back to
            // EnumConverter.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
