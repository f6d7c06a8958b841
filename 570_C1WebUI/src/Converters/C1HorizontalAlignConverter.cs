/*
 * Lets a designer or markup parser turn a string into a HorizontalAlign value, accepting the five
 * names Center, Justify, Left, NotSet and Right.
 */
using System;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Converters
{
	public class C1HorizontalAlignConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				string s = (string)value;
				// Matching ignores case under the invariant culture, so "center" and "CENTER" both
				// give Center; any other string, or a value that is not a string, goes to the base
				// converter.
				if (s.Equals("Center", System.StringComparison.InvariantCultureIgnoreCase))
					return HorizontalAlign.Center;
				if (s.Equals("Justify", System.StringComparison.InvariantCultureIgnoreCase))
					return HorizontalAlign.Justify;
				if (s.Equals("Left", System.StringComparison.InvariantCultureIgnoreCase))
					return HorizontalAlign.Left;
				if (s.Equals("NotSet", System.StringComparison.InvariantCultureIgnoreCase))
					return HorizontalAlign.NotSet;
				if (s.Equals("Right", System.StringComparison.InvariantCultureIgnoreCase))
					return HorizontalAlign.Right;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
