/*
 * Converts text into a C1TextAlign value for the component model. CanConvertFrom accepts strings,
 * and ConvertFrom matches five fixed names, ignoring case under the invariant culture.
 */
using System;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Web.GaldaZo.Common
{
	public class C1TextAlignConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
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
				// The names are literal strings, not tied to the enum's member names; "center" or
				// "CENTER" gives C1TextAlign.Center.
				if (strvalue.Equals("Center", StringComparison.InvariantCultureIgnoreCase))
					return C1TextAlign.Center;
				if (strvalue.Equals("Justify", StringComparison.InvariantCultureIgnoreCase)) 
					return C1TextAlign.Justify;
				if (strvalue.Equals("Left", StringComparison.InvariantCultureIgnoreCase))
					return C1TextAlign.Left;
				if (strvalue.Equals("NotSet", StringComparison.InvariantCultureIgnoreCase))
					return C1TextAlign.NotSet;
				if (strvalue.Equals("Right", StringComparison.InvariantCultureIgnoreCase))
					return C1TextAlign.Right;
			}
			// Anything unmatched, such as "middle" or a non-string value, falls to the base
			// converter, which throws NotSupportedException.
			return base.ConvertFrom(context, culture, value);
		}
	}

}
