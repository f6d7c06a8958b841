/*
 * Converts a nullable DateTime to and from text. The localized DefaultDateTime text is shown for
 * "no date", and that text or an empty string is read back as null.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class NullableDateTimeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
                return true;

            return base.CanConvertFrom (context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sValue = value as string;
            if (sValue != null)
            {
                // Stays null for empty text or the DefaultDateTime text. Anything else goes to
                // DateTime.Parse with the given culture.
                DateTime? res = null;

                if (sValue.Length > 0 && sValue != Strings.Design.DefaultDateTime)
                    res = DateTime.Parse (sValue, culture);

                // A null DateTime? boxes to a null reference, so callers receive null for "no
                // date".
                return res;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(
            ITypeDescriptorContext context, 
            CultureInfo culture, 
            object value, 
            Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string))
            {
                // Null, a value that is not a date, and a date with no value all display as the
                // DefaultDateTime text.
                if (value == null || !(value is DateTime?) || !((DateTime?)value).HasValue)
                    return Strings.Design.DefaultDateTime;
                else
                {
                    DateTime val = ((DateTime?)value).Value;

                    // Only hours, minutes and seconds are checked. A time of 5:30 PM shows date
                    // and short time with "g"; midnight, or a time that differs only in
                    // milliseconds, shows just the short date with "d".
                    if (val.Hour > 0 || val.Minute > 0 || val.Second > 0)
                        return val.ToString("g", culture);
                    else
                        return val.ToString("d", culture);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
