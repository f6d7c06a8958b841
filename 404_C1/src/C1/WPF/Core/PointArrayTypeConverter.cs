using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;

namespace C1.WPF.Core
{
    /// <summary>
    /// Converts a string to an array of points. Example input: "15,15 30,15 30,30 15,30"
    /// </summary>
    public class PointArrayTypeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of 
        /// the given type to the type of this converter, using the 
        /// specified context.</summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that 
        /// provides a format context</param>
        /// <param name="sourceType">A System.Type that represents 
        /// the type you want to convert from.</param>
        /// <returns>True if this converter can convert from the provided type, 
        /// false if it cannot.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Can convert from string
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the specified object to an array of points.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext 
        /// that provides a format context.</param>
        /// <param name="culture">A System.Globalization.CultureInfo that specifies the 
        /// culture to represent the color.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>An <see cref="System.Array"/> of type <see cref="Point"/>, otherwise null.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (TryConvert(value, out Point[] points))
                return points;
            // This is reached only for values that are neither null nor a string.
            return base.ConvertFrom(context, culture, value);
        }

        private bool TryConvert(object value, out Point[] points)
        {
            // If no value is specified use an empty points array.
            if (value == null)
            {
                points = Array.Empty<Point>();
                return true;
            }
            // If the value is specified in xaml as a string.
            // Parse the string into an array of points.
            if (value is string)
            {
                string pointsString = value as string;

                points = Parse(pointsString);
                return true;
            }

            points = null;
            return false;
        }

        /// <summary>
        /// Parses the given string to an <see cref="Array"/> of <see cref="Point"/>
        /// </summary>
        /// <returns>An <see cref="Array"/> of <see cref="Point"/></returns>
        public static Point[] Parse(string str)
        {
            // Split uses single spaces. Empty tokens from repeated spaces, tokens without exactly
            // one comma, and unparsable numbers are all dropped silently. For example, "15,15 bad
            // 30,15" gives two points, and "" gives an empty array. str must not be null.
            List<string> pointsList = str.Split(' ').ToList<string>();
            List<Point> points = new List<Point>();

            while (pointsList.Count > 0)
            {
                string s = pointsList[0];
                var subPoints = s.Split(',');

                if (subPoints.Length == 2)
                {
                    // Numbers are parsed with the invariant culture, so '.' is always the decimal
                    // separator whatever the current culture.
                    if (double.TryParse(subPoints[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double x))
                    {
                        if (double.TryParse(subPoints[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double y))
                        {
                            points.Add(new Point(x, y));
                        }
                    }
                }
                // Tokens are taken from the front, so the points keep their input order.
                pointsList.RemoveAt(0);
            }
            return points.ToArray();
        }
    }
}
