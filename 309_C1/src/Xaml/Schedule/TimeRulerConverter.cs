using System;
using WX = Windows.UI.Xaml;
using WXD = Windows.UI.Xaml.Data;
using C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the time ruler converter that display of only start of hours (00:00, 01:00, 02:00 and are etc.) and only
    /// when the time interval by minutes instead of days.
    /// </summary>
	public class TimeRulerConverter : WXD.IValueConverter
    {
        static public readonly TimeRulerConverter Default = new TimeRulerConverter();

        public object Convert(object value, Type targetType, object parameter, string language)
        {
			string result = "";
			if (value == null || value == WX.DependencyProperty.UnsetValue)
			{
				return result;
			}

        	var helper = value as DateTimeInfo;
        	if (helper != null)
        	{
				// The AM/PM designator is empty in cultures without one, and then an empty string
				// is returned.
				result = helper.BaseDateTime.ToString("tt", helper.CalendarHelper.Culture).ToLower();
				if (!String.IsNullOrEmpty(result))
				{
					if (parameter != null && parameter.ToString().Equals("tt", StringComparison.CurrentCultureIgnoreCase))
					{
						return result;
					}

					// Hours other than 0 and 12 show "00"; midnight and noon show the designator
					// in its place.
					if (helper.BaseDateTime.Hour != 0 && helper.BaseDateTime.Hour != 12)
					{
						result = "00";
					}
				}
        	}
        	return result;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.String language)
        {
            throw new NotSupportedException();
        }
    }
}
