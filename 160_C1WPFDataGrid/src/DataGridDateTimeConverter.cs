using System;
using System.Windows;

using System.Globalization;

namespace C1.WPF.DataGrid
{
    /// <summary>
    /// Provides methods to convert <see cref="System.DateTime"/> values.
    /// </summary>
    public class DataGridDateTimeConverter : DataGridBoundConverter
    {
        /// <summary>
        /// Converts a <see cref="System.DateTime"/> value into a string.
        /// </summary>
        /// <param name="value">
        /// Value produced by the binding source.
        /// </param>
        /// <param name="targetType">
        /// The type of the binding target property.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name="culture">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-DateTime values are first turned into DateTime through ConvertBack: strings are
            // parsed and doubles are read as ticks. Values that cannot be converted pass through
            // unchanged or become null.
            if (value != null && TypeEx.GetNonNullableType(value.GetType()) != typeof(DateTime))
                value = ConvertBack(value, typeof(DateTime), parameter, culture);

            // A double target gets raw ticks, for example 2000-01-01 00:00 gives
            // 630822816000000000. Null gives NaN.
            if (targetType == typeof(double))
            {
                if (value == null || TypeEx.IsNullableType(value.GetType()))
                {
                    DateTime? nullableValue = value as DateTime?;
                    return nullableValue != null ? nullableValue.Value.Ticks : Double.NaN;
                }
                else
                    return (double)((DateTime)value).Ticks;
            }

            // All other target types, such as display strings, go to the base converter.
            return base.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Converts a string value into a <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="value">
        /// String value to convert back.
        /// </param>
        /// <param name="targetType">
        /// The type of binding target property.
        /// </param>
        /// <param name="parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name="culture">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // When the parameter is a string, it is tried as an exact format with the given
            // culture. Otherwise, or if that parse fails, a general parse with the current culture
            // is tried. If both fail the result is null.
            if (TypeEx.GetNonNullableType(targetType) == typeof(DateTime) && value is string)
            {
                DateTime result;
                if (parameter is string && DateTime.TryParseExact((string)value, (string)parameter, (IFormatProvider)culture.DateTimeFormat, DateTimeStyles.None, out result))
                    return result;
                else
                    if (DateTime.TryParse((string)value, out result))
                        return result;
                    else
                        return null;
            }
            else if (TypeEx.GetNonNullableType(targetType) == typeof(DateTime) && value is double)
            {
                // Casting to long drops any fractional tick.
                double dblValue = (double)value;
                // NaN gives null for a nullable target and DateTime.MinValue otherwise. Other values
                // are clamped into the DateTime range first.
                if (Double.IsNaN(dblValue))
                    return TypeEx.IsNullableType(targetType) ? null : (object)DateTime.MinValue;
                return new DateTime(Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, (long)dblValue)));
            }
            else
                return value;
        }
    }
}
