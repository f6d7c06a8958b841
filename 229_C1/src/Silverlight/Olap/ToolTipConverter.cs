/*
 * Turns chart data points into two-line tooltip text: a caption line, then the point's value
 * formatted with the format string kept in its series' Tag. The two converters differ only in the
 * caption, which is the series label for ordinary charts and the point name for pie charts.
 */
using System.Windows.Data;
using System;
using System.Text;
using C1.Silverlight.Chart;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using C1.Silverlight.Olap.Resources;
using C1.Silverlight;
using C1.Silverlight.FlexGrid;

namespace C1.Silverlight.Olap
{
    public class ToolTipConverter : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only DataPoint values are converted; anything else passes through unchanged. The
            // series must be a FrameworkElement whose Tag is a string or null. With Tag "n2" and a
            // value of 1234.5, the second line reads 1,234.50 under an English current culture,
            // because the culture argument is not used.
            var dp = value as DataPoint;
            if (dp != null)
            {
                var formatString = (string)((FrameworkElement)dp.Series).Tag;
                return string.Format("{0}\r\n{1}", dp.Series.Label, dp.Value.ToString(formatString));
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: a binding that writes back through this converter throws.
            throw new NotSupportedException();
        }

        #endregion
    }


    public class PieChartToolTipConverter : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dp = value as DataPoint;
            if (dp != null)
            {
                var formatString = (string)((FrameworkElement)dp.Series).Tag;
                // Pie slices show the point's own Name instead of the series label.
                return string.Format("{0}\r\n{1}", dp.Name, dp.Value.ToString(formatString));
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
