/*
 * Converts a comma-separated string of numbers into a double array, parsed with the invariant
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    public class C1DoubleCollectionTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFromInvariantString(string value)
        {
            List<double> list = new List<double>();
            // Items that fail to parse are skipped without error: "1, x,3" gives [1, 3], and the
            // space is allowed because NumberStyles.Float accepts leading and trailing white
            // space.
            foreach (string item in value.Split(','))
            {
                double d;
                if (double.TryParse(item, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
                {
                    list.Add(d);
                }
            }

            return list.ToArray();
        }
    }
}
