using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// Provides convertion for <see cref="DateTime"/>.
    /// </summary>
    public class DataGridDateTimeConverter : DataGridBoundConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not DateTime are first turned into one with ConvertBack, so a string
            // or double source can still be shown and sorted.
            if (value != null && TypeEx.GetNonNullableType(value.GetType()) != typeof(DateTime))
            {
                value = ConvertBack(value, typeof(DateTime), parameter, culture);
            }
            if (targetType == typeof(double))
            {
                // Null maps to NaN so a missing date can still be carried as a double.
                if (value == null || TypeEx.IsNullableType(value.GetType()))
                {
                    var dt = value as DateTime?;
                    return (dt != null) ? dt.Value.Ticks : Double.NaN;
                }
                else
                {
                    return (double)((DateTime)value).Ticks;
                }
            }
            return base.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A string is parsed first with the exact format passed as parameter, then with
            // general parsing; text that fits neither becomes null.
            if (TypeEx.GetNonNullableType(targetType) == typeof(DateTime) && value is string)
            {
                DateTime dt;
                if (parameter is string && DateTime.TryParseExact((string)value, (string)parameter, culture.DateTimeFormat, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
                if (DateTime.TryParse((string)value, culture, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
                return null;
            }
            else if (TypeEx.GetNonNullableType(targetType) == typeof(DateTime) && value is Double)
            {
                var d = (double)value;
                if (TypeEx.IsNullableType(targetType))
                {
                    // For a nullable target, NaN becomes null and other values are clamped to the
                    // DateTime tick range before constructing the date.
                    return Double.IsNaN(d) ? (DateTime?)null : new DateTime((long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, (long)d)));
                }
                else
                {
                    // For a non-nullable target, NaN becomes DateTime.MinValue and the ticks are
                    // clamped to the DateTime tick range.
                    return Double.IsNaN(d) ? DateTime.MinValue : new DateTime((long)Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, (long)d)));
                }
            }
            else
            {
                // Any other value or target type is passed through unchanged.
                return value;
            }
        }
    }
}
