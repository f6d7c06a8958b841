/*
 * Builds a "low - high" tooltip string for a point in a high-low (Gantt) series. It reads the
 * series' low and high binding paths, then reads those property values from the entity behind the
 * point. Dates are shown in the general date/time format and other values with ToString.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using C1.Silverlight.Chart;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Details;

namespace C1.LightSwitch.Chart.Presentation.Controls
{
	public class GanttToolTipConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var dp = value as XYDataSeries.XYDataPoint;
			// The value must be an XYDataPoint whose series is a HighLowSeries, or the cast
			// throws.
			var ser = (HighLowSeries)dp.Series;
			// The binding paths are the names of the entity properties that hold the span ends.
			var lowField = ser.LowValueBinding.Path.Path;
			var highField = ser.HighValueBinding.Path.Path;

			// Raw entity values are read instead of plotted doubles, so a DateTime keeps its type.
			var entity = (IEntityObject)((XYDataSeries.XYDataPoint)dp).DataObject;
			object low = ((IProperty)entity.Details.Properties[lowField]).Value;
			object high = ((IProperty)entity.Details.Properties[highField]).Value;

			// The low value's type decides the branch; when it is a DateTime the high value is
			// cast to DateTime too.
			if (low is DateTime)
			{
				// Both ends of the span use the general date/time format.
				var format = "G";

				return ((DateTime)low).ToString(format) + " - " + ((DateTime)high).ToString(format);
			}
			else
			{
				// Example: low 3 and high 7 give "3 - 7".
				return low.ToString() + " - " + high.ToString();
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only: converting back throws.
			throw new NotImplementedException();
		}
	}
}
