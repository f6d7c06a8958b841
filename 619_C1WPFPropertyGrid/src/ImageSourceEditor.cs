/*
 * Converts image sources to and from text for a text-box property editor. ImageSourceEditor plugs
 * in ImageSourceValueConverter: Convert turns an image into its source or text, and ConvertBack
 * builds a BitmapImage from typed text resolved through UriEx.GetAbsoluteUri.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides an editor for <see cref="ImageSource"/> property types.
    /// </summary>
    public class ImageSourceEditor : StringEditor<ImageSource>
    {
        /// <summary>
        /// Context-dependent conversion (<see cref="string"/> to <see cref="ImageSource"/> and vice-versa).
        /// </summary>
        protected override IValueConverter Converter
        {
            // One converter instance is made per editor and reused, while the base getter makes a
            // new one on each read.
            get;
        } = new ImageSourceValueConverter();
    }

    internal class ImageSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // A BitmapImage yields its UriSource, which is a Uri rather than a string; any other
            // image source falls back to ToString.
            if (value is BitmapImage image)
                return image.UriSource;

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a string reaches UriEx.GetAbsoluteUri as null.
            return new BitmapImage(UriEx.GetAbsoluteUri(value as string));
        }
    }
}
