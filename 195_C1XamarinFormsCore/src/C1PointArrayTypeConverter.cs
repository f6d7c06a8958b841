/*
 * Turns a string of space-separated "x,y" pairs into a Point array for Xamarin.Forms properties.
 * String input is accepted by CanConvertFrom, and ConvertFromInvariantString goes through
 * TryConvert to the static Parse, which can also be called directly.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xamarin.Forms.Core
{
    public class C1PointArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(sourceType);
        }

        public override object ConvertFromInvariantString(string value)
        {
            if (TryConvert(value, out Point[] points))
            {
                return points;
            }
            return base.ConvertFromInvariantString(value);
        }

        /// <summary>
        /// A null value yields an empty array, and any string counts as converted even when none of
        /// its tokens form a valid point.
        /// </summary>
        private bool TryConvert(object value, out Point[] points)
        {
            if (value == null)
            {
                points = new Point[0];
                return true;
            }

            if (value is string)
            {
                var str = value as string;
                points = Parse(str);
                return true;
            }

            points = null;
            return false;
        }

        /// <summary>
        /// str must not be null because Split is called on it at once; TryConvert screens out null
        /// before calling here.
        /// </summary>
        public static Point[] Parse(string str)
        {
            Point[] points;

            // Splitting on single spaces keeps empty tokens, so "1,2  3,4" gives "1,2", "", "3,4";
            // the empty token fails the two-part check and is dropped, as are tokens like "1,2,3"
            // or "a,b". Tokens are consumed front to back, so points keep their order, and
            // invariant-culture parsing reads "0.5,1" the same everywhere.
            var parts = str.Split(' ').ToList();

            var lst = new List<Point>();

            while (parts.Count > 0)
            {
                var p = parts[0];

                var pos = p.Split(',');

                double x;
                double y;

                if (pos.Length == 2 && double.TryParse(pos[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out x) &&
                    double.TryParse(pos[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out y))
                {
                    lst.Add(new Point(x, y));
                }

                parts.RemoveAt(0);
            }

            points = lst.ToArray();

            return points;
        }
    }
}
