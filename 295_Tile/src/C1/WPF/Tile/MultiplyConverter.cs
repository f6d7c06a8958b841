/*
 * Multiplies a numeric binding value by the converter parameter, which is parsed with the
 * invariant culture as the value's own type. ConvertBack returns DependencyProperty.UnsetValue, so
 * the converter works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Tile
{
	/// <summary>
	/// Represents a simple multiply converter.
	/// </summary>
	public class MultiplyConverter : IValueConverter
	{
		/// <summary>
		/// Converts a value using assigned multiplier.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetConverted(value, parameter);
		}

		/// <summary>
		/// Returns DependencyProperty.UnsetValue.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}

        private static object GetConverted(object val, object parameter)
		{
			// Null values stay null.
			if (val == null)
				return null;

			// Any failure, such as a null or unparsable parameter or an out-of-range parse,
			// returns the input unchanged.
			try
			{
				if(val is float)
					return (float)val * Single.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				if (val is double)
				{
					if (Double.IsNaN((double)val)) return 0.0; //if width is double NaN then to be used as 0
					return (double)val * Double.Parse(parameter.ToString(), CultureInfo.InvariantCulture);
				}

				// C# promotes short arithmetic to int, so a short 3 with parameter 2 returns the
				// int 6. Ushort values behave the same way.
				if (val is short)
					return (Int16)val * Int16.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				if (val is int)
					return (Int32)val * Int32.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				if (val is Int64)
					return (Int64)val * Int64.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				if (val is ushort)
					return (UInt16)val * UInt16.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				if (val is uint)
					return (UInt32)val * UInt32.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				if (val is decimal)
					return (decimal)val * decimal.Parse(parameter.ToString(), CultureInfo.InvariantCulture);

				// Other types, such as byte, ulong or string, come back unchanged.
				return val;
			}
			catch
			{
				return val;
			}
		}
	}
}
