/*
 * Formats a chart data point's value for its tooltip using the axis annotation format of the
 * enclosing DorviRo chart. The format is looked up once per converter instance and cached in
 * fields shared by all later conversions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using C1.Silverlight.Chart;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
	public class ToolTipConverter : IValueConverter
	{
		/// <summary>
		/// Set once a chart has been found; until then every call retries the lookup.
		/// </summary>
		bool formatKnown;
		string format;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var dp = value as DataPoint;
			// A missing chart leaves formatKnown false, so a later call can still find one.
			if (!formatKnown && dp != null)
			{
				var chart = dp.Series.Parent.GetParentOfType(typeof(DorviRo)) as DorviRo;
				if (chart != null)
				{
					switch (chart.ChartType)
					{
						// For the XY, bubble and Gantt chart types, the value is read against the
						// X axis format.
						case ChartType.XYPlot:
						case ChartType.Bubble:
						case ChartType.Gantt:
							// for XY charts dealing with X axis
							format = chart.View.AxisX.AnnoFormat;
							break;
						default:
							// for other charts - with Y axis
							format = chart.View.AxisY.AnnoFormat;
							break;
					}

					formatKnown = true;
				}
			}

			// An empty or whitespace format falls through, returning the input object unchanged.
			if (dp != null && formatKnown && !string.IsNullOrWhiteSpace(format))
			{
				// Example: format "0.00" and value 3.14159 give "3.14".
				return dp.Value.ToString(format);
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting back is unsupported and throws.
			throw new NotImplementedException();
		}
	}
}
