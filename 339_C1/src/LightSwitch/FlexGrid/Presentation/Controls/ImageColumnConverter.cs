/*
 * Turns image bytes into a bitmap for display in image cells, and passes every other value through
 * untouched.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public class ImageColumnConverter : IValueConverter
    {
        /// <summary>
        /// Static, so a single value is shared by every instance and every grid.
        /// </summary>
        public static FrameworkElement CurrentEditor;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a byte array bound to an ImageSource target is decoded. Other types or targets
            // return the value unchanged.
            if (value is byte[] && targetType.Equals(typeof(ImageSource)))
            {
                byte[] buffer = (byte[])value;
                using (MemoryStream stream = new MemoryStream(buffer, 0, buffer.Length))
                {
                    BitmapImage bm = new BitmapImage();
                    // SetSource runs inside the using block, so the bitmap reads the stream before
                    // it is disposed.
                    bm.SetSource(stream);
                    return bm;
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
