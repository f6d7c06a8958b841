/*
 * A converter that turns a double zoom factor into a uniform ScaleTransform and reads ScaleX back
 * out. Any other input or target type gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Converts zoom factor value to scale transform value.
    /// </summary>
    public class ZoomToScaleTransformConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // IsAssignableFrom also lets targets typed as Transform or object receive the
            // ScaleTransform. Example: 1.5 gives ScaleX = ScaleY = 1.5.
            if (value is double && targetType.IsAssignableFrom(typeof(ScaleTransform)))
            {
                var scale = (double)value;
                return new ScaleTransform
                {
                    ScaleX = scale,
                    ScaleY = scale
                };
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var transform = value as ScaleTransform;
            if (transform != null && targetType.IsAssignableFrom(typeof(double)))
            {
                // Only ScaleX is read, since Convert sets both axes equal; a non-uniform transform
                // loses its ScaleY here.
                return transform.ScaleX;
            }
            return null;
        }

        #endregion
    }
}
