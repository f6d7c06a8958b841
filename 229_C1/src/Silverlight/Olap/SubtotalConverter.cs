/*
 * Converts a C1.Olap.Subtotal value into a display suffix taken from a '|'-separated resource
 * string, indexed by the enum's integer value. Conversion back is not supported.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.Olap;
using System;

namespace C1.Silverlight.Olap
{
    public class SubtotalConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// This IValueConverter converts the Subtotal enum values into display strings.
        /// </summary>
        /// <param name="value">The Subtotal value</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            C1.Olap.Subtotal f = (C1.Olap.Subtotal)value;
            string[] names = Resources.Resources.SubtotalFuncs.Split('|');
            // For example, enum value 2 selects the third segment, which is trimmed and returned
            // after a space, in parentheses.
            return string.Format(" ({0})", names[(int)f].Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
