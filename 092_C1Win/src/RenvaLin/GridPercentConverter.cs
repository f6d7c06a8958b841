/*
 * Edits a percentage stored as a whole number, so 75 means seventy-five percent, and shows it with
 * a percent sign. Zero and empty text map to each other.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	internal class GridPercentConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            return type == typeof(string) || base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sValue = value as string;
            if (sValue == null)
                return base.ConvertFrom(context, culture, value);

            if (sValue.Length == 0)
                return 0.0;

            // The sign is removed and spaces are trimmed, so "75%", "75 %" and "75" all parse to
            // 75 without scaling.
            return Double.Parse(sValue.Replace('%', ' ').Trim(), culture);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
			CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string) && value is double)
            {
                double val = (double)value;
                // Zero is shown as an empty cell, matching the empty-to-zero rule in ConvertFrom.
                if (val == 0.0)
                    return string.Empty;

                // The quoted percent sign is a literal, so the value is not multiplied by 100. It
                // is rounded to a whole number, so 42.6 shows as "43%".
                return val.ToString("#0'%'", culture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
