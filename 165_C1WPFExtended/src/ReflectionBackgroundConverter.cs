/*
 * Turns a LinearGradientBrush with at least one stop into a solid brush of one stop's color. Other
 * brushes are returned unchanged and non-brushes become null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.Extended
{
    public class ReflectionBackgroundConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LinearGradientBrush brush;
            // For a top-to-bottom gradient, the stop with the highest offset wins. For a
            // bottom-to-top gradient, the lowest wins. For a horizontal gradient every key is 0,
            // so the first stop wins.
            if ((brush = value as LinearGradientBrush) != null && brush.GradientStops.Count > 0)
            {
                var stops = brush.GradientStops;
                return new SolidColorBrush(
                    stops.OrderByDescending(g => g.Offset * (brush.EndPoint.Y - brush.StartPoint.Y)).
                    First().Color);
            }
            return value as Brush;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
