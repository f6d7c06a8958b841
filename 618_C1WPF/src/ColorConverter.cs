using System;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Converts between the forms a color is given in: a solid brush gives its color, a color its solid brush, a
    /// text its color. No part holds it; it is written from its caller, the radial slider's GetColor.
    /// </summary>
    internal static class ColorConverter
    {
        public static object Convert(object value, Type targetType)
        {
            if (targetType == typeof(Color))
            {
                if (value is SolidColorBrush brush)
                    return brush.Color;
                if (value is string text)
                    return System.Windows.Media.ColorConverter.ConvertFromString(text);
            }
            else if (typeof(Brush).IsAssignableFrom(targetType) && value is Color color)
            {
                return new SolidColorBrush(color);
            }
            return value;
        }
    }
}
