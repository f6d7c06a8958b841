using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents a converter to convert boolean value to opacity value for value converter.
    /// </summary>
    public class OpacityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a bool value to the corresponding double value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture info.</param>
        /// <returns>A corresponding value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The int branch converts to double, so the result is always a boxed double: true
            // gives 1.0 and false gives 0.0. A null value or a non-bool value throws when unboxed.
            return (bool)value ? 1 : (double)0;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Nothing; always throws.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter, because any write back to the source
            // throws.
            throw new NotSupportedException();
        }
    }
}
