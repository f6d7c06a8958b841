/*
 * One-way converter that turns a value into display text according to the data type given at
 * construction, with the parameter as an optional .NET format string. Numbers and NSDate values
 * are formatted, other types use ToString, null stays null, and ConvertBack always throws.
 */
using System;
using Foundation;

namespace C1.iOS.Core
{
	internal class C1ValueConverter : IValueConverter
	{
		public C1ValueConverter(C1DataType dataType)
		{
			DataType = dataType;
		}

		public C1DataType DataType { get; private set; }

		public object Convert(object value, Type targetType, object parameter, string language)
        {
			if (value != null)
			{
				string strFmt = parameter as string;
				switch (DataType)
				{
					case C1DataType.Number:
						return FormatNumber(value, strFmt);
					case C1DataType.Date:
						// Date mode needs an NSDate value, because this cast lies outside any
						// catch.
						return FormatDate((NSDate)value, strFmt);
					default:
						return value.ToString();
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotSupportedException();
		}

		private string FormatDate(NSDate date, string format)
		{
			DateTime start = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			// NSDate counts seconds from the reference start built above, so adding them to that
			// UTC start and converting to local time gives the matching DateTime.
			DateTime val = TimeZone.CurrentTimeZone.ToLocalTime(start.AddSeconds(date.SecondsSinceReferenceDate));
			try
			{
				if (string.IsNullOrWhiteSpace(format))
				{
					// Without a format, the current culture's short date pattern is used.
					return val.ToString("d");
				}
				else
				{
					return val.ToString(format);
				}
			}
			catch
			{
			}

			// Reached only when formatting throws, and then falls back to the NSDate's own text.
			return date.ToString();
		}

		private string FormatNumber(object number, string format)
		{
			if (string.IsNullOrWhiteSpace(format))
			{
				// The default gives two decimals with group separators, e.g. 1234.5 becomes
				// 1,234.50 in an English culture.
				format = "n2";
			}

			try
			{
				// Integer specifiers d and x need a long because they throw on a double, while
				// every other format goes through double. For example, format x4 on 255 gives
				// 00ff.
				switch (format[0])
				{
					case 'd':
					case 'D':
					case 'x':
					case 'X':
						return (
							(number is NSNumber) ?
							NumberEx.LongValue((NSNumber)number).ToString(format) :
							System.Convert.ToInt64(number).ToString(format)
							);
				}

				return (
					(number is NSNumber) ?
						NumberEx.DoubleValue((NSNumber)number).ToString(format) :
						System.Convert.ToDouble(number).ToString(format)
					);
			}
			catch
			{
				// Any failure, such as a value that is no number or an invalid format, falls back
				// to the value's plain ToString.
				return number.ToString();
			}
		}
    }
}
