// Joined from Silverlight's rich text box (417_C1SilverlightRichTextBox/src/FontFamilyConverter.cs), for its WPF
// caller (C1FontTools.cs's font family tool names it C1.WPF.Core.FontFamilyConverter): a font family shown as its
// name. No C1.WPF.Core part holds it; it is internal to the ribbon here.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Converts a font family to its name.
    /// </summary>
    internal class FontFamilyConverter : IValueConverter
    {
        /// <summary>
        /// A font family converted to a string gives its name: what follows the last '#' of its source
        /// ("fonts.zip#Arial" gives "Arial"); any other value or target gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string) && value is FontFamily)
                return ((FontFamily)value).ToString().Split('#').Last();
            return null;
        }

        /// <summary>
        /// Conversion back is not supported and gives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
