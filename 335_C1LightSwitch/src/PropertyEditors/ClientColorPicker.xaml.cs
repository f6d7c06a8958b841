/*
 * Holds the code-behind for the color picker control, which only loads its markup, and a converter
 * between hex color strings and Color values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.LightSwitch.PropertyEditors
{
    public partial class ClientColorPicker : UserControl
    {
        public ClientColorPicker()
        {
            InitializeComponent();
        }
    }

    public class ColorConverter : IValueConverter
    {
        /// <summary>
        /// Reads four two-digit hex fields in alpha, red, green, blue order after an optional
        /// leading '#'. For example, "#80FF0000" gives A=0x80, R=0xFF, G=0, B=0. Fewer than eight
        /// characters after the '#' make Substring throw, and non-hex digits make byte.Parse throw.
        /// </summary>
        public static Color ParseColor(string color)
        {
            int skipChars = color.StartsWith("#") ? 1 : 0;
            byte t = byte.Parse(color.Substring(skipChars, 2), System.Globalization.NumberStyles.HexNumber);
            byte r = byte.Parse(color.Substring(2 + skipChars, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(color.Substring(4 + skipChars, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(color.Substring(6 + skipChars, 2), System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(t, r, g, b);
        }
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source maps to Transparent. Any other value is cast to string, so a source of
            // another type throws.
            return value != null ? ParseColor((string)value) : Colors.Transparent;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Color.ToString yields the "#AARRGGBB" form that ParseColor reads back, and values
            // that are not a Color pass through unchanged.
            return value is Color ? ((Color)value).ToString() : value;
        }

        #endregion
    }
}
