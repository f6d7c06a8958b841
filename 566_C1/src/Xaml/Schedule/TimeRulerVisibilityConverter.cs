using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// The data converter for determining whether the time ruler is visible, depending on the length of the displayed interval.
	/// </summary>
	public class TimeRulerVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Gets the singleton instance of the <see cref="TimeRulerVisibilityConverter"/>.
		/// </summary>
		public static readonly TimeRulerVisibilityConverter Default = new TimeRulerVisibilityConverter();

		/// <summary>
		/// Returns <see cref="Visibility.Collapsed"/> for a <see cref="TimeSpan"/> of one day or longer and <see cref="Visibility.Visible"/> otherwise.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			// Only a TimeSpan can hide the ruler. Any other value, including null, leaves it
			// visible.
			if (value is TimeSpan)
				return ((TimeSpan)value).TotalDays < 1d ? Visibility.Visible : Visibility.Collapsed;
			return Visibility.Visible;
		}

		/// <summary>
		/// Required by <see cref="IValueConverter"/> interface.
		/// </summary>
		/// <exception cref="NotSupportedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotSupportedException();
		}
	}
}
