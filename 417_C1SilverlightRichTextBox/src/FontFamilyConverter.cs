using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;


namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represents the converter for Font Family.
    /// </summary>
    public class FontFamilyConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified font family value.
        /// </summary>
        /// <param name="value">The font family value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture of information.</param>
        /// <returns>Returns source.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only conversion to string is supported; any other target type or non-FontFamily
            // value gives null.
            if (targetType == typeof(string) && value is FontFamily)
            {
                // A font family string may carry a location prefix separated by '#'; only the part
                // after the last '#' is kept. For example, "fonts.zip#Arial" becomes "Arial", and
                // a name without '#' is returned whole.
                return ((FontFamily)value).ToString().Split('#').Last();
            }

            return null;
        }

        /// <summary>
        /// Converts the specified font family value back.
        /// </summary>
        /// <param name="value">The font family value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture of information.</param>
        /// <returns>Returns a new converted object if succeed, otherwise returns null.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is not supported and always gives null.
            return null;
        }
    }
}
