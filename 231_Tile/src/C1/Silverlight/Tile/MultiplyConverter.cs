/*
 * Binding converter that multiplies a numeric source value by the converter parameter, parsed with
 * the invariant culture into the value's own type; for example 2.5 with "0.5" gives 1.25, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.Silverlight.Tile
{
	public class MultiplyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetConverted(value, parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}

		private static object GetConverted(object val, object parameter)
		{
			if (val == null)
			{
				return null;
			}

			// A null parameter, unparsable text or a decimal overflow ends in the catch, which
			// returns the value unchanged, as do unlisted types such as byte.
			try
			{
				if (val is float)
				{
					return (float) val*float.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is double)
				{
                    // A NaN double yields the boxed int 0, not 0.0.
                    if (double.IsNaN((double)val))
                        return 0;
					return (double) val*double.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				// Products of short or ushort are computed as int, so these branches return a
				// boxed int.
				if (val is short)
				{
					return (short) val*short.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is int)
				{
					return (int) val*int.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is long)
				{
					return (long) val*long.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is ushort)
				{
					return (ushort) val*ushort.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is uint)
				{
					return (uint) val*uint.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
				if (val is decimal)
				{
					return (decimal) val*decimal.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}
			}
			catch
			{
				return val;
			}
			return val;
		}
	}
}
