using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Convert the double value to a thickness(value, value, value, value).
    /// </summary>
    public class DoubleToThicknessConverter : IValueConverter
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
            // Example: 4 becomes a Thickness of 4 on all four sides. Only a boxed double converts;
            // an int or any other value passes through unchanged.
            if(value is double)
            {
                return new Thickness((double)value);
            }
            return value;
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
            // Returns the value as given, so a Thickness is not turned back into a double.
            return value;
        }
    }
}
