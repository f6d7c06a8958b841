using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines an <see cref="IValueConverter"/> to convert angle based on <see cref="Orientation"/>.
    /// </summary>
    public class OrientationConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets whether the <see cref="Orientation"/> is opposite.
        /// </summary>
        public bool Opposite { get; set; }

        /// <summary>
        /// Converts orientation to angle.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Orientation values are mapped; any other value passes through unchanged.
            if (value is Orientation)
            {
                var orientation = (Orientation)value;
                // Vertical gives -90 degrees, or 90 when Opposite is set; Horizontal always gives
                // 0.
                return new RotateTransform {
                    Angle = orientation == Orientation.Vertical
                        ? Opposite ? 90 : -90
                        : 0
                };
            }
            return value;
        }

        /// <summary>
        /// Converts the value.
        /// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the value unchanged in both directions.
            return value;
        }
    }
}
