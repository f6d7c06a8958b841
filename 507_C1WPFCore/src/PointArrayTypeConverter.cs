using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines a <see cref="System.ComponentModel.TypeConverter"/> of <see cref="Point"/> array.
    /// </summary>
    public class PointArrayTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the specified type to the 
        /// type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> object that provides a format context.
        /// </param>
        /// <param name="sourceType">
        /// A <see cref="Type"/> that specifies the type you want to convert from.
        /// </param>
        /// <returns>
        /// A value indicating whether the specified source object can be converted to 
        /// an instance of the type represented by this type converter.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted here; other source types defer to the base rules.
            return (sourceType == typeof(string)) ? true : base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value to the type of this converter.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext"/> object that provides a format context.
        /// </param>
        /// <param name="culture">
        /// An <see cref="CultureInfo"/> that specifies the language and cultural conventions 
        /// to be associated with values converted from the string representation.
        /// </param>
        /// <param name="value">
        /// The <see cref="object"/> to convert.
        /// </param>
        /// <returns>
        /// A <see cref="object"/> that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            Point[] points;
            if (TryConvert(value, out points))
            {
                return points;
            }
            else
            {
                // For types it cannot handle, the base TypeConverter throws NotSupportedException.
                return base.ConvertFrom(context, culture, value);
            }
        }

        private bool TryConvert(object value, out Point[] points)
        {
            // Null converts to an empty array, not to null.
            if (value == null)
            {
                points = new Point[] { };
                return true;
            }
            else if (value is string)
            {
                string str = value as string;
                points = PointArrayTypeConverter.Parse(str);
                return true;
            }
            points = null;
            return false;
        }

        /// <summary>
        /// Parses <see cref="Point"/> from string.
        /// </summary>
        /// <param name="str"> Numbers separated by spaces or commas</param>
        /// <returns>The parsed <see cref="Point"/> array.</returns>
        public static Point[] Parse(string str)
        {
            // Tokens are "x,y" pairs separated by single spaces. For example, "1,2 3.5,-4" gives
            // (1,2) and (3.5,-4). A malformed token, or the empty token left by a double space, is
            // skipped silently, and a null string throws.
            List<string> list = str.Split(' ').ToList();
            List<Point> points = new List<Point>();
            while (list.Count > 0)
            {
                string[] xy = list[0].Split(',');
                // Uses InvariantCulture, so '.' is always the decimal mark regardless of the
                // user's locale.
                if (xy.Length == 2 && double.TryParse(xy[0], NumberStyles.Any, CultureInfo.InvariantCulture, out double x) && double.TryParse(xy[1], NumberStyles.Any, CultureInfo.InvariantCulture, out double y))
                    points.Add(new Point(x, y));
                list.RemoveAt(0);
            }
            return points.ToArray();
        }
    }
}
