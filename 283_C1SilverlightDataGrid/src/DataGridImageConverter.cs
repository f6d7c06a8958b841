/*
 * Turns a bound value into an image source when the target is an ImageSource: a Uri or string
 * becomes a BitmapImage, and null falls back to the parameter image; any other target gets the
 * value back unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.Silverlight.DataGrid
{
    internal class DataGridImageConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Compares only the simple type name, so any target type named ImageSource takes this
            // path.
            if (targetType.Name == "ImageSource")
            {
                if (value is Uri)
                {
                    return new BitmapImage(value as Uri);
                }
                if (value is string)
                {
                    // RelativeOrAbsolute accepts both relative paths such as "images/a.png" and
                    // full URIs.
                    return new BitmapImage(new Uri((string)value, UriKind.RelativeOrAbsolute));
                }
                if (value == null && parameter is ImageSource)
                {
                    return parameter; // no valid image, try default
                }
            }
            // Other non-null values, such as an existing ImageSource, pass through as they are.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
