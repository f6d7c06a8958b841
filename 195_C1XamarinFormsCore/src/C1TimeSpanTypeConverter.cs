/*
 * Converts a string holding a number of milliseconds into a TimeSpan.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1TimeSpanTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(Type sourceType)
        {
            return sourceType == typeof(string);

        }

        public override object ConvertFromInvariantString(string value)
        {
            double d;
            // With the invariant culture, "1500" gives 1.5 seconds; text that does not parse gives
            // TimeSpan.Zero rather than an exception.
            if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
            {
                return TimeSpan.FromMilliseconds(d);
            }

            return TimeSpan.Zero;
        }
    }
}
