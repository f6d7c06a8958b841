using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// A value converter that transforms numerical data to the format
    /// supported by <see cref="DataGridNumericColumn"/>.
    /// </summary>
    public class DataGridNumericConverter : DataGridBoundConverter
    {
        /// <summary>
        /// Converts value into format supported by <see cref="DataGridNumericColumn"/>.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>value</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-numeric input such as text is first parsed through ConvertBack; a non-numeric
            // target type falls back to parsing as double?.
            if (value != null && value != DBNull.Value
                    && !value.GetType().GetNonNullableType().IsNumeric())
            {
                value = this.ConvertBack(value, targetType.GetNonNullableType().IsNumeric() ? targetType : typeof(double?), parameter, culture);
            }
            if (value == null || value == DBNull.Value)
            {
                // A missing value becomes NaN only for a non-nullable double target, because a
                // double cannot hold null.
                if (targetType.GetNonNullableType() == typeof(double) && !targetType.IsNullableType())
                    value = double.NaN;
            }
            return base.Convert(value, targetType, parameter, culture);
        }

        /// <summary>
        /// Converts back from supported format.
        /// </summary>
        /// <param name="value">The value to convert (usually double).</param>
        /// <param name="targetType">The type of the property to which the converter is bound.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                double doubleValue = (double)value;

                if (double.IsNaN(doubleValue))
                {
                    // NaN stands for "no value": it becomes null whenever the target can hold null
                    // or is not numeric.
                    if (
                    (!targetType.GetNonNullableType().IsNumeric() || targetType.IsNullableType()))
                        return null;
                }

                // A NaN cannot be stored in a non-nullable int, so DBNull is returned to mark it
                // as empty.
                if (double.IsNaN(doubleValue) && targetType == typeof(int))
                {
                    return DBNull.Value;
                }
            }
            
            if (targetType.GetNonNullableType() == typeof(double))
            {
                if (value is string)
                {
                    double result;
                    if (double.TryParse((string)value,
                        NumberStyles.Any, culture.NumberFormat, out result))
                        return result;

                    // Unparseable text gives null for double? and NaN for double, so a bad entry
                    // reads as empty rather than as zero.
                    return targetType.IsNullableType() ? default(double?) : new double?(double.NaN);
                }
            }
            else if (targetType.GetNonNullableType() == typeof(int))
            {
                if (value is string)
                {
                    int result;
                    // For int targets, text that fails to parse is returned unchanged as a string.
                    if (int.TryParse((string)value,
                        NumberStyles.Any, culture.NumberFormat, out result))
                        return result;
                }
            }

            // A DBNull headed for a double target reads as NaN, the same empty marker Convert
            // produces, or as null when the target can hold null.
            if (value is DBNull && targetType.GetNonNullableType() == typeof(double))
            {
                return targetType.IsNullableType() ? null : (object)double.NaN;
            }

            return value;
        }
    }
}
