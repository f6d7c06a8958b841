/*
 * Turns text into a BorderStyle by comparing it, ignoring case under the invariant culture, with
 * each member's name in turn. Any other input is passed to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{
    public class BorderStyleConverter : TypeConverter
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

                // Text must match a name exactly apart from case, so dashed or DASHED gives
                // Dashed; it is not trimmed, so a padded value falls through.
                if (stringValue.Equals (BorderStyle.Dashed.ToString(), StringComparison.InvariantCultureIgnoreCase ))
                    return BorderStyle.Dashed;

                if (stringValue.Equals(BorderStyle.Dotted.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Dotted;

                if (stringValue.Equals(BorderStyle.Double.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Double;

                if (stringValue.Equals(BorderStyle.Groove.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Groove;

                if (stringValue.Equals(BorderStyle.Inset.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Inset;

                if (stringValue.Equals(BorderStyle.None.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.None;

                if (stringValue.Equals(BorderStyle.NotSet.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.NotSet;

                if (stringValue.Equals(BorderStyle.Outset.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Outset;

                if (stringValue.Equals(BorderStyle.Ridge.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Ridge;

                if (stringValue.Equals(BorderStyle.Solid.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return BorderStyle.Solid;
            }

            // Unmatched strings and non-string values reach the base TypeConverter, which throws
            // NotSupportedException.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
