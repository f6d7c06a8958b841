using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a type converter for converting <see cref="VisualInterval"/> to string.
    /// </summary>
    public class VisualIntervalToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="VisualInterval"/> to string.
        /// </summary>
        /// <param name="value">An interval to convert.</param>
        /// <param name="targetType">The type being converted to.</param>
        /// <param name="parameter">Additional parameter.</param>
        /// <param name="language">Language to use.</param>
        /// <returns>Returns string value of the <see cref="VisualInterval"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            VisualInterval visualInterval = value as VisualInterval;
            if (visualInterval != null)
            {
                MisaViar scheduler = visualInterval.Scheduler;
                if (scheduler != null)
                {
                    String format;
                    // Known keys choose the scheduler's header format properties. Any other
                    // parameter is taken as a literal format string. A non-string parameter makes
                    // the cast throw.
                    switch ((string)parameter)
                    {
                        case "DayViewDayHeaderFormat":
                            format = scheduler.DayViewDayHeaderFormat;
                            break;

                        case "WeekViewDayHeaderFormat":
                            format = scheduler.WeekViewDayHeaderFormat;
                            break;

                        case "MonthViewDayHeaderMonthFormat":
                            format = scheduler.MonthViewDayHeaderMonthFormat;
                            break;

                        case "MonthViewDayHeaderDayFormat":
                            format = scheduler.MonthViewDayHeaderDayFormat;
                            break;

                        case "MonthViewHeaderFormat":
                            format = scheduler.MonthViewHeaderFormat;
                            break;

                        default:
                            // A null or empty parameter falls back to the culture's short date
                            // pattern.
                            if (string.IsNullOrEmpty((string)parameter))
                                format = visualInterval.Culture.DateTimeFormat.ShortDatePattern;
                            else
                                format = (string)parameter;
                            break;
                    }
                    return visualInterval.StartTime.ToString(format, visualInterval.Culture);
                }
            }
            // An interval whose scheduler has been disposed gives empty text.
            return string.Empty;
        }
        /// <summary>
        /// This method is not supported.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="language">This parameter is not used.</param>
        /// <returns>Returns an empty string.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return "";
        }

        /// <summary>
        /// Gets the static instance of the converter class.
        /// </summary>
        public static readonly VisualIntervalToStringConverter Default = new VisualIntervalToStringConverter();
    }
}
