using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
	/// <summary>
	/// Represents a converter class used to convert values from after "rotate" angle to before "rotate" angle or vice versa.
	/// </summary>
    public class AngleConverter : IValueConverter
    {
        /// <summary>
        /// Converts a after "rotate" angle value into a before "rotate" angle value.
        /// </summary>
        /// <param name="value">The output after "rotate angle value</param>
        /// <param name="targetType">The target angle type to convert to.</param>
        /// <param name="parameter">A minus one value is passed.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>Before "rotate" angle</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a double value with a non-null parameter is scaled. Anything else, including an
            // empty string parameter, passes through unchanged.
            if (value is double && parameter != null)
            {
                var p = double.NaN;
                if (parameter is double)
                {
                    p = (double)parameter;
                }
                else if (parameter is string && !string.IsNullOrEmpty(parameter as string))
                {
                    // The invariant culture is tried first, so "-1" parses the same everywhere.
                    // The current culture is tried only if that fails. For example, 30 with "-1"
                    // gives -30.
                    if (!double.TryParse(parameter as string, NumberStyles.Float, CultureInfo.InvariantCulture, out p))
                    {
                        // A failed parse leaves p at 0 rather than NaN, so an unparsable string
                        // makes the result 0.
                        double.TryParse(parameter as string, out p);
                    }
                }
                if (!double.IsNaN(p))
                {
                    return (double)value * p;
                }
            }
            return value;
        }

        /// <summary>
        /// Converts a before "rotate" angle value into a after "rotate" angle value.
        /// </summary>
        /// <param name="value">The before "rotate" angle.</param>
        /// <param name="targetType">The target angle type to convert to.</param>
        /// <param name="parameter">A minus one value is passed.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>after "rotate" angle</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value unchanged. No inverse scaling is applied.
            return value;
        }
    }

	/// <summary>
	/// Represents a converter class used to convert <see cref="C1RadialMenu"/> item type: <see cref="double"/> to a type <see cref="Thickness"/>.
	/// </summary>
    public class DoubleToThicknessConverter : IValueConverter
    {
        /// <summary>
        /// Converts a <see cref="double"/> value to a type <see cref="Thickness"/>.
        /// </summary>
        /// <param name="value">The output value from <see cref="C1RadialMenu"/>.</param>
        /// <param name="targetType">The type of binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>A converted value of type <see cref="Thickness"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Produces a uniform thickness: 4.0 becomes 4 on all four sides. A boxed int is not a
            // double and passes through unchanged.
            if (value is double)
            {
                return new Thickness((double)value);
            }
            return value;
        }
        /// <summary>
        /// Returns the value unchanged.
        /// </summary>
        /// <param name="value">The <see cref="Thickness"/> value.</param>
        /// <param name="targetType">The type of binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>The original value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
