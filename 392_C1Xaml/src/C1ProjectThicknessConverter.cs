// Joined from 415_C1Xaml's DataBinding.cs, the one class of it that 392_C1Xaml's converters lack.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
	public class C1ProjectThicknessConverter : IValueConverter
	{
		object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
		{
			Thickness thickness = (Thickness)value;
			// The parameter is required and is split on '-', e.g. "left-ratio:0.5-negate" gives
			// ["left", "ratio:0.5", "negate"]; a null parameter throws here.
			var p = new List<string>(((string)parameter).ToLower().Split('-'));

			// scaling
			var ratio = 1.0;
			foreach (var pp in p)
			{
				if (pp.StartsWith("ratio:"))
				{
					// Skips the six-character "ratio:" prefix; the number is parsed with the
					// invariant culture so "0.5" reads the same everywhere. A later ratio token
					// overrides an earlier one.
					ratio = Double.Parse(pp.Substring(6), CultureInfo.InvariantCulture);
				}
			}
			if (p.Contains("negate"))
			{
				ratio = -ratio;
			}

			// Returns a single double, not a Thickness; when several sides are named, the first in
			// the order left, top, right, bottom wins. For Left = 10 with "left-ratio:0.5-negate"
			// the result is -5.
			if (p.Contains("left"))
			{
				return thickness.Left * ratio;
			}
			if (p.Contains("top"))
			{
				return thickness.Top * ratio;
			}
			if (p.Contains("right"))
			{
				return thickness.Right * ratio;
			}
			if (p.Contains("bottom"))
			{
				return thickness.Bottom * ratio;
			}
			// A parameter naming no side is rejected.
			throw new ArgumentException();
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}
}
