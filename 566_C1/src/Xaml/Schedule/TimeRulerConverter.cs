using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// The data converter for displaying datetime values in the <see cref="ViewBase"/> control.
	/// </summary>
	/// <remarks>
	/// See the <see cref="TimeRulerHelper"/> and <see cref="DateTimeInfo"/> classes
	/// for description of result values.
	/// </remarks>
	public class TimeRulerConverter : IValueConverter
	{
		/// <summary>
		/// Gets the singleton instance of the <see cref="TimeRulerConverter"/>.
		/// </summary>
		public static readonly TimeRulerConverter Default = new TimeRulerConverter();

		/// <summary>
		/// Converts a <see cref="DateTimeInfo"/> value to the text displayed in the time ruler.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			string result = "";
			// An unset or null binding value yields an empty label rather than an error.
			if (value == null || value == DependencyProperty.UnsetValue)
			{
				return result;
			}
			DateTimeInfo date = value as DateTimeInfo;
			if (date != null)
			{
				DateTime dt = date.BaseDateTime;
				// Cultures with no AM/PM designator give an empty string, so the code below is
				// skipped and the label stays empty.
				result = dt.ToString("tt", date.CalendarHelper.Culture).ToLower();
				if (!String.IsNullOrEmpty(result))
				{
					// The "tt" parameter asks for the designator itself at every hour; without it
					// the designator is shown only at 0 and 12 o'clock.
					if (parameter == null || (!parameter.ToString().Equals("tt", StringComparison.OrdinalIgnoreCase)))
					{
						if (date.BaseDateTime.Hour != 0 && date.BaseDateTime.Hour != 12)
						{
							// At other hours the minutes text "00" stands in place of the
							// designator, so a 12-hour ruler shows "am" only at the start of each
							// half-day.
							result = "00";
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Required by <see cref="IValueConverter"/> interface.
		/// </summary>
		/// <exception cref="System.NotSupportedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotSupportedException();
		}
	}
}
