using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Convert an angle to a calculated position.
    /// </summary>
    public class AngleConverter : IValueConverter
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
            // Scales a double by the factor given as parameter, either as a double or as a string.
            // Example: 120 with "0.5" gives 60. A non-double value or a null parameter returns
            // value unchanged.
            if(value is double && parameter != null)
            {
                double x = double.NaN;
                if (parameter is double)
                {
                    x = (double)parameter;
                } 
                else if(parameter is string && !string.IsNullOrEmpty((string)parameter))
                {
                    // Invariant culture is tried first, so "0.5" reads the same everywhere. The
                    // second try accepts the current thread culture's format.
                    if(!double.TryParse((string)parameter, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                    {
                        double.TryParse((string)parameter, out x);
                    }
                }

                if (!double.IsNaN(x))
                {
                    return (double)value * x;
                }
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
            // One-way only: the scaling is not undone.
            return value;
        }
    }
}
