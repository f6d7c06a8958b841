/*
 * Shows a CornerRadius as text and parses edited text back through WPF's ThicknessConverter. Left,
 * Top, Right and Bottom map to TopLeft, TopRight, BottomRight and BottomLeft.
 */
using System;
using System.Windows.Data;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// CornerRadius convertor
    /// </summary>
    public class CornerRadiusConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is System.Windows.CornerRadius)
            {
                return ((System.Windows.CornerRadius)value).ToString();
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                try
                {
                    var tc = new System.Windows.ThicknessConverter();
                    System.Windows.Thickness tick = (System.Windows.Thickness)tc.ConvertFromString(value.ToString());
                    // For example, "1,2,3,4" gives Thickness(1,2,3,4) and so
                    // CornerRadius(1,2,3,4), while "5" sets all four corners to 5.
                    return new System.Windows.CornerRadius(tick.Left, tick.Top, tick.Right, tick.Bottom);
                }
                catch
                { }
            }
            // Non-strings and unparsable text are returned unchanged.
            return value;
        }
    }

}
