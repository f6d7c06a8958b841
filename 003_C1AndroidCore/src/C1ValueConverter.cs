/*
 * One-way converter that turns a bound value into display text according to its DataType. Numbers
 * and dates are formatted with an optional .NET format string passed as the parameter, and any
 * other type falls back to ToString. A formatting failure never escapes: it returns the value's
 * own string instead.
 */
using Android.Icu.Text;
using Android.Widget;
using Java.Lang;
using Java.Text;
using Java.Util;
using System;

namespace C1.Android.Core
{
	/// <summary>
	/// C1Settings.ValueConverter.
	/// </summary>
	internal class C1ValueConverter : IValueConverter
	{
		public C1ValueConverter(C1DataType dataType)
		{
			DataType = dataType;
		}

		public C1DataType DataType { get; private set; }

		/// <summary>
		/// ValueConverter.Convert
		/// </summary>
		public object Convert(object value, System.Type targetType, object parameter, string language)
		{
			// A null value yields null, whatever the DataType is.
			if (value != null)
			{
				string parameterSting = parameter as string;

				switch (DataType)
				{
					case C1DataType.Number:
						return FormatNumber(value, parameterSting);
					case C1DataType.Date:
						// Date values must be Java.Util.Date, otherwise the cast throws and no
						// fallback applies.
						return FormatDate((Java.Util.Date)value, parameterSting);
					default:
						break;
				}

				return value.ToString();
			}
			return null;
		}

		/// <summary>
		/// ValueConverter.ConvertBack
		/// </summary>
		public object ConvertBack(object value, System.Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}

		string FormatDate(Java.Util.Date date, string format)
		{
			var dateTimeOffset = date.FromAndroid();

			try
			{
				if (string.IsNullOrWhiteSpace(format))
				{
					// "d" is the short date pattern of the current culture.
					return dateTimeOffset.ToString("d");
				}

				return  dateTimeOffset.ToString(format);
			}
			catch { }

			return date.ToString();
		}

		string FormatNumber(object number, string format)
		{
			if (string.IsNullOrWhiteSpace(format))
			{
				// With the current culture set to en-US, the default "n2" turns 1234.5 into
				// "1,234.50".
				format = "n2";
			}

			try
			{
				// Decimal and hex formats accept only integers, so the value goes through long.
				// With "x", 255 gives "ff", and with "D5", 42 gives "00042".
				switch (format[0])
				{
					case 'd':
					case 'D':
					case 'x':
					case 'X':
						if (number is Java.Lang.Number)
						{
							return ((Java.Lang.Number)number).LongValue().ToString(format);
						}
						else
						{
							return System.Convert.ToInt64(number).ToString(format);
						}

					default:
						if (number is Java.Lang.Number)
						{
							return ((Java.Lang.Number)number).DoubleValue().ToString(format);
						}
						else
						{
							return System.Convert.ToDouble(number).ToString(format);
						}
				}
			}
			catch
			{
				// An invalid format or a value that can't be converted returns its plain string.
				return number.ToString();
			}
		}
	}
}
