using System;
using WX = Windows.UI.Xaml;
using WXD = Windows.UI.Xaml.Data;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the time ruler visibility converter: day is only visible when TimeScale property is less then one day.
    /// </summary>
	public class TimeRulerVisibilityConverter : WXD.IValueConverter
    {
        static public readonly TimeRulerVisibilityConverter Default = new TimeRulerVisibilityConverter();
       

        public object Convert(object value, Type targetType, object parameter, System.String language)
        {
            if (value is TimeSpan)
            {
                // For example, a scale of 30 minutes shows the ruler, and a scale of 1 day hides
                // it. A value that is not a TimeSpan stays visible.
                return ((TimeSpan)value).TotalDays < 1 ? WX.Visibility.Visible : WX.Visibility.Collapsed;                
            }
            return WX.Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.String language)
        {
            throw new NotSupportedException();
        }
    }
}
