using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Convert a Orientation to a RotateTransform
    /// </summary>
    public class OrientationConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="Orientation"/> to a <see cref="RotateTransform"/>
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Orientation orientation)
            {
                // Vertical gives -90 degrees and horizontal gives 0. A new transform is created on
                // each call.
                return new RotateTransform { Angle = orientation == Orientation.Vertical ? -90 : 0 };
            }
            else
            {
                // Values that are not an Orientation pass through unchanged, and ConvertBack also
                // passes everything through.
                return value;
            }
        }

        /// <summary>
        /// Replies the provided value
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
