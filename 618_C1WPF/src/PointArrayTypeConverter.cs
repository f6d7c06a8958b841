/*
 * Turns a space-separated string of numbers into an array of WPF Points, taking the numbers two at
 * a time as x and y and parsing them with the invariant culture. A null value gives an empty
 * array; values that are not strings go to the base converter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace C1.WPF
{

    public class PointArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null) return new System.Windows.Point[] { };
            if (value is string)
            {
                string s = (value as string);
                // The split is on single spaces, so a double space yields an empty token that
                // takes a slot. For example, "1  2" splits into "1", "" and "2" and yields no
                // point.
                List<string> coords = s.Split(' ').ToList();
                List<System.Windows.Point> points = new List<System.Windows.Point>();
                // Each pass consumes one pair whether or not it parses. For example, "1 2 3 x 5 6"
                // gives (1,2) and (5,6), and a final unpaired number is ignored.
                while (coords.Count >= 2)
                {
                    double x;
                    if (double.TryParse(coords[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x))
                    {
                        double y;
                        if (double.TryParse(coords[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y))
                        {
                            points.Add(new System.Windows.Point(x, y));
                        }
                    }
                    coords.RemoveAt(1);
                    coords.RemoveAt(0);
                }
                return points.ToArray();
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
