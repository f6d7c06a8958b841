/*
 * Changes DateTime text conversion for an object that exposes a boolean DateIsNull property, which
 * is read by name through PropertyDescriptorUtil. While DateIsNull is true, string input is
 * reported as unsupported and the value shows as an empty string. In that state ConvertFrom
 * ignores its input and yields today's date with no time. Otherwise, and whenever there is no
 * context instance, each call falls back to DateTimeConverter.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Summary description for DatePropertyConverter.
	/// </summary>
	internal class DatePropertyConverter : System.ComponentModel.DateTimeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type type)
		{
			if (context != null && context.Instance != null && type.Equals(typeof(string)))
			{
				return !C1.Util.Componentmodel.PropertyDescriptorUtil.GetPropertyValue<bool>(context.Instance, "DateIsNull");
			}
			else
			{
				return base.CanConvertFrom(context, type);
			}
		}	
	
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (context != null && context.Instance != null)
			{
                if (C1.Util.Componentmodel.PropertyDescriptorUtil.GetPropertyValue<bool>(context.Instance, "DateIsNull"))
				{
					return "";
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (context != null && context.Instance != null)
			{
				if (C1.Util.Componentmodel.PropertyDescriptorUtil.GetPropertyValue<bool>(context.Instance, "DateIsNull"))
				{
					// DateTime.Now.Date drops the time of day, so a call at 15:30 gives that same
					// day at 00:00.
					return DateTime.Now.Date;
				}
				return base.ConvertFrom(context, culture, value);
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}
		}
	}
}
