/*
 * Edits a TimeSpan as a signed hours-and-minutes offset. For one selected object, typed text is
 * accepted only when CurrentTimeZone reads false through Util.GetValueOfBooleanProperty. Parsing
 * strips a leading plus sign and hands the rest to TimeSpanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace C1.Win.GaldaZo.Design
{
	internal class GMTOffsetPropertyConverter : TimeSpanConverter
	{
		#region "Overrider methods"
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (context != null)
			{
				object obj = context.Instance;

				if ((obj != null) && (!(obj is object[])) && type.Equals(typeof(string)))
					return !Util.GetValueOfBooleanProperty(obj, "CurrentTimeZone");
			}

			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string val = ((string)value).Trim();

				// +05:30 becomes 05:30, while a lone + is passed on unchanged.
				if (val.Length > 1 && val[0] == '+')
					val = val.Substring(1);

				return base.ConvertFrom(context, culture, val);
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");

			if ((destinationType == typeof(string)) && value is TimeSpan)
			{
				TimeSpan ts = (TimeSpan)value;

				StringBuilder str = new StringBuilder(6);

				// The sign is written first and then the span is negated, so -5.5 hours gives
				// -05:30 and zero gives +00:00. Only the Hours and Minutes components print, so
				// days and seconds do not appear.
				if (ts.Ticks < 0)
				{
					str.Append('-');
					ts = ts.Negate();
				}
				else
					str.Append('+');

				str.Append(ts.Hours.ToString("d2", CultureInfo.InvariantCulture));
				str.Append(':');
				str.Append(ts.Minutes.ToString("d2", CultureInfo.InvariantCulture));

				return str.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		#endregion
	}
}
