/*
 * Base type converter that handles only conversion between strings and a value type, leaving
 * parsing and formatting to subclasses through FromString and ToString; context and culture are
 * not passed to them.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.FenleVelClient
{
	internal abstract class TypeConverterBase : TypeConverter
	{
		protected abstract object FromString(string str);
		protected abstract string ToString(object o);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Non-string sources fall back to the base converter.
			if (value is string)
				return FromString((string) value);
			else
				return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null value is not passed to ToString but left to the base converter.
			if (destinationType == typeof(string) && value != null)
				return ToString(value);
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
