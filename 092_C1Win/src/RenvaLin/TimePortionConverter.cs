using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Shows and parses the time part of a working time interval's bound (written from its callers).
	/// </summary>
	internal class TimePortionConverter : DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DateTime)
				return ((DateTime)value).ToString("t", culture ?? CultureInfo.CurrentCulture);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return DateTime.Today.Add(DateTime.Parse((string)value, culture ?? CultureInfo.CurrentCulture).TimeOfDay);
			return base.ConvertFrom(context, culture, value);
		}
	}
}
