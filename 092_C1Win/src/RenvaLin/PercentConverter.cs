/*
 * Edits a percentage stored as a fraction, so the text "50%" is kept as 0.5. Formatting for
 * display is left to GanttHelpers.FormatPercent.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	internal class PercentConverter : TypeConverter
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

            // Empty text means zero.
            if (sValue.Length == 0)
                return 0.0;

            // The sign is optional: "50", "50%" and " 50 % " all parse to 50, and scaling by one
            // hundredth gives 0.5.
            return Double.Parse(sValue.Replace('%', ' ').Trim(), culture) * .01;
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
                return GanttHelpers.FormatPercent((double)value, culture);

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
