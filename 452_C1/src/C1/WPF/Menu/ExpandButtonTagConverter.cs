using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Converts the tag value to a double.
    /// </summary>
    public class ExpandButtonTagConverter : IValueConverter
    {
        /// <summary>
        /// Convert a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null tag gives 0.0. Any other value must be a boxed double, because unboxing
            // anything else throws InvalidCastException.
            if (value == null) { return 0d; }
            return (double)value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only. Writing a value back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
