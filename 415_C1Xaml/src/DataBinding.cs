/*
 * Value converters for XAML bindings. Three of them pick sides out of a Thickness or CornerRadius,
 * steered by a case-insensitive parameter string of dash-separated keywords with an optional
 * ratio:N scale. CustomConverter wraps caller-supplied delegates, and VisibilityConverter maps
 * between bool and Visibility in either direction. The side converters implement only the forward
 * direction, and ConvertBack throws.
 */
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
		/// <summary>
		/// Returns one side as a double, not a Thickness. Example: "Left-Ratio:0.5-Negate" on a
		/// left of 10 is lowercased and split into left, ratio:0.5 and negate, so the ratio becomes
		/// -0.5 and the result is -5.0.
		/// </summary>
		object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
		{
			Thickness thickness = (Thickness)value;
			// The parameter must be a non-null string. Lowercasing makes the keywords
			// case-insensitive.
			var p = new List<string>(((string)parameter).ToLower().Split('-'));

			// scaling
			var ratio = 1.0;
			foreach (var pp in p)
			{
				if (pp.StartsWith("ratio:"))
				{
					// Parsed with the invariant culture, so the decimal separator is '.'. If
					// several ratio: parts appear, the last one wins.
					ratio = Double.Parse(pp.Substring(6), CultureInfo.InvariantCulture);
				}
			}
			if (p.Contains("negate"))
			{
				ratio = -ratio;
			}

			// Sides are tested in this order, so a parameter naming several sides yields the first
			// of left, top, right, bottom. Naming none throws ArgumentException.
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
			throw new ArgumentException();
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}

	public class C1SideRadiusConverter : IValueConverter
	{
		/// <summary>
		/// The value may be a CornerRadius or a double, which is applied to all four corners;
		/// anything else leaves every corner zero. Example: 4.0 with "TopLeft TopRight ratio:2"
		/// gives (8, 8, 0, 0). This converter has no negate keyword.
		/// </summary>
		object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
		{
			CornerRadius radius = new CornerRadius();
			if (value is CornerRadius)
			{
				radius = (CornerRadius)value;
			}
			else
				if (value is Double)
					radius = new CornerRadius((Double)value);

			// Space is also a separator here, unlike in the two thickness converters.
			var pars = new List<string>(((string)parameter).ToLower().Split(new char[] { '-', ' ' }));

			var ratio = 1.0;
			foreach (var pp in pars)
			{
				if (pp.StartsWith("ratio:"))
				{
					ratio = Double.Parse(pp.Substring(6), CultureInfo.InvariantCulture);
				}
			}
			return new CornerRadius
			(
				pars.Contains("topleft") ? radius.TopLeft * ratio : 0,
				pars.Contains("topright") ? radius.TopRight * ratio : 0,
				pars.Contains("bottomright") ? radius.BottomRight * ratio : 0,
				pars.Contains("bottomleft") ? radius.BottomLeft * ratio : 0
			);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}

	public class C1SideThicknessConverter : IValueConverter
	{
		object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
		{
			Thickness thickness = (Thickness)value;
			var p = new List<string>(((string)parameter).ToLower().Split('-'));

			// scaling
			var ratio = 1.0;
			foreach (var pp in p)
			{
				if (pp.StartsWith("ratio:"))
				{
					ratio = Double.Parse(pp.Substring(6), CultureInfo.InvariantCulture);
				}
			}
			if (p.Contains("negate"))
			{
				ratio = -ratio;
			}

			// A side is kept and scaled when ContainsAny matches its name or all, and is zero
			// otherwise. For example, "top-bottom-negate" on (1,2,3,4) gives (0,-2,0,-4).
			var left = p.ContainsAny("left", "all") ? thickness.Left * ratio : 0;
			var top = p.ContainsAny("top", "all") ? thickness.Top * ratio : 0;
			var right = p.ContainsAny("right", "all") ? thickness.Right * ratio : 0;
			var bottom = p.ContainsAny("bottom", "all") ? thickness.Bottom * ratio : 0;

			return new Thickness(left, top, right, bottom);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}

	public class CustomConverter : IValueConverter
	{
		private Func<object, Type, object, string, object> _converterFunction;
		private Func<object, Type, object, string, object> _converterBackFunction;

		private CustomConverter(Func<object, Type, object, string, object> converterFunction,
		   Func<object, Type, object, string, object> converterBackFunction)
		{
			_converterFunction = converterFunction;
			_converterBackFunction = converterBackFunction;
		}

		/// <summary>
		/// The same delegate serves both directions, so it must also cope with ConvertBack calls.
		/// </summary>
		public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction)
		{
			return new CustomConverter(converterFunction, converterFunction);
		}
		public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction,
		   Func<object, Type, object, string, object> converterBackFunction)
		{
			return new CustomConverter(converterFunction, converterBackFunction);
		}

		public object Convert(object value, Type targetType, object parameter, string language)
		{
			// A null delegate makes the converter return null rather than throw.
			if (_converterFunction != null)
				return _converterFunction(value, targetType, parameter, language);
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			if (_converterBackFunction != null)
				return _converterBackFunction(value, targetType, parameter, language);
			return null;
		}
	}

	public class VisibilityConverter : IValueConverter
	{
		public VisibilityConverter()
		{
			Opposite = false;
		}

		public bool Opposite { get; set; }

		public object Convert(object value, Type targetType, object parameter, string language)
		{
			// Either the "not" parameter or the Opposite property inverts the mapping; having both
			// set still inverts only once.
			var inverse = Object.Equals(parameter, "not") || Opposite;
			if ((value is bool) && targetType == typeof(Visibility))
			{
				// Collapsed when the value equals inverse: true gives Visible normally and
				// Collapsed when inverted.
				return ((bool)value) == inverse ? Visibility.Collapsed : Visibility.Visible;
			}
			else if ((value is Visibility) && TypeEx.GetNonNullableType(targetType) == typeof(bool))
			{
				// Only Collapsed counts as hidden, so a visible element yields true unless the
				// mapping is inverted.
				return ((Visibility)value != Visibility.Collapsed) == inverse ? false : true;
			}

			// Any other pair of value and target type passes the value through unchanged.
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string culture)
		{
			// The mapping is symmetric, so back-conversion reuses Convert and the target type
			// picks the direction.
			return Convert(value, targetType, parameter, culture);
		}
	}
}
