using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a type converter for converting <see cref="VisualInterval"/> to month string.
    /// </summary>
    public class MonthToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert <see cref="VisualInterval"/> to month string.
        /// </summary>
        /// <param name="value">An interval to convert.</param>
        /// <param name="targetType">The type being converted to.</param>
        /// <param name="parameter">Additional parameter.</param>
        /// <param name="language">Language to use.</param>
        /// <returns>
        /// Returns a month string value containing the month name or null.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            VisualInterval visualInterval = value as VisualInterval;
            if (visualInterval != null)
            {
                DateTime date = visualInterval.StartTime.Date;
                // The view's visible dates are preferred, with the scheduler's as a fallback.
                var vd = (visualInterval.OwnerGroup != null &&
                    visualInterval.OwnerGroup._view != null) ?
                    visualInterval.OwnerGroup._view.VisibleDates : (visualInterval.Scheduler != null ? visualInterval.Scheduler.VisibleDates : null);
                // NOTE: we do not show the names more than once.
                if (date.Day == 1 || (vd != null && vd.Count > 0 && date == vd[0].Date))
                    return date.ToString("MMMM", visualInterval.Culture);
            }
            return string.Empty;
        }

        /// <summary>
        /// This method is not supported.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="language">This parameter is not used.</param>
        /// <returns>
        /// Returns an empty string.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return "";
        }

        /// <summary>
        /// Gets the static instance of the converter class.
        /// </summary>
        public static readonly MonthToStringConverter Default = new MonthToStringConverter();
    }
}
