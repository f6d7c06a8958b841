/*
 * Turns text into a System.Web.UI.WebControls.BorderStyle value for the component model, for
 * example when a property is set from markup or a property grid. CanConvertFrom reports strings as
 * convertible. ConvertFrom compares the text with each enum member's name, ignoring case under the
 * invariant culture.
 */
using System;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Web.GaldaZo.Common
{
	public class BorderStyleConverter : TypeConverter		
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			// Only string sources are claimed here; for any other source type, the base
			// converter's answer is returned.
			if (sourceType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) 
		{
			if (value is string) 
			{
				string strvalue = (string)value;
				// Each test compares against the member's own ToString name, so "dashed" and
				// "DASHED" both give BorderStyle.Dashed; the names are distinct, so the order of
				// the tests does not matter.
				if (strvalue.Equals(BorderStyle.Dashed.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Dashed;
				if (strvalue.Equals(BorderStyle.Dotted.ToString(), StringComparison.InvariantCultureIgnoreCase)) 
					return BorderStyle.Dotted;
				if (strvalue.Equals(BorderStyle.Double.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Double;
				if (strvalue.Equals(BorderStyle.Groove.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Groove;
				if (strvalue.Equals(BorderStyle.Inset.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Inset;
				if (strvalue.Equals(BorderStyle.None.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.None;
				if (strvalue.Equals(BorderStyle.NotSet.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.NotSet;
				if (strvalue.Equals(BorderStyle.Outset.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Outset;
				if (strvalue.Equals(BorderStyle.Ridge.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Ridge;
				if (strvalue.Equals(BorderStyle.Solid.ToString(), StringComparison.InvariantCultureIgnoreCase))
					return BorderStyle.Solid;
			}
			// Non-string values, and text that matches no member such as "thick", go to
			// TypeConverter.ConvertFrom, which throws NotSupportedException for them.
			return base.ConvertFrom(context, culture, value);
		}
	}
}
