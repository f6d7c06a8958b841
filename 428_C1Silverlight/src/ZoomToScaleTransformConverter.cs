using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
    /// <summary>
    /// Enables users to convert a value zooming to a ScaleTransform.
    /// </summary>
    public class ZoomToScaleTransformConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a double converts, and only when the target can hold a ScaleTransform, such as
            // a Transform or object property; anything else yields null.
            if (value is double && targetType.IsAssignableFrom(typeof(ScaleTransform)))
            {
                double zoom = (double)value;
                // Uniform scaling: zoom 1.5 gives ScaleX = ScaleY = 1.5.
                return new ScaleTransform() { ScaleX = zoom, ScaleY = zoom };
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ScaleTransform && targetType.IsAssignableFrom(typeof(double)))
            {
                ScaleTransform transform = value as ScaleTransform;
                // Only ScaleX is read; a round trip is exact for the uniform transforms made by
                // Convert.
                return transform.ScaleX;
            }

            return null;
        }
    }
}
