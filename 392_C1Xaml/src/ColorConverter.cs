// Written for the build from its callers (C1BrushBuilder, C1RadialSlider): the colour of a brush, or of a colour.
using System;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class ColorConverter
    {
        internal static object Convert(object value, Type targetType)
        {
            if (value is SolidColorBrush solid)
                return solid.Color;
            if (value is Color)
                return value;
            // Any other brush has no single colour.
            return Colors.Transparent;
        }
    }
}
