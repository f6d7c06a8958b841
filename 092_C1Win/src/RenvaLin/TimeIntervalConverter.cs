/*
 * Shows a TimeInterval as one line in the property grid. An Empty interval shows the localized
 * empty text; otherwise From and To are placed into the localized TimeIntervalFormat with the
 * given culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class TimeIntervalConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType.Equals(typeof(string)) && value is TimeInterval)
            {
                TimeInterval ti = (TimeInterval)value;
                if (ti.Empty)
                    return Strings.Design.EmptyTimeInterval;
                else
                    return String.Format (culture, Strings.WorkTime.TimeIntervalFormat, ti.From, ti.To);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
