/*
 * Lets a property grid expand a style object into its sub-properties while showing it as a short
 * caption in parentheses. String input is refused, so the value can't be entered as text. A null
 * value, or any target type other than string, is handled by the base converter.
 */
using System.ComponentModel;
using System;
using System.Globalization;

namespace C1.Win.CalviNix
{
	internal class C1GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return false; 
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
			{
				string typeName = value.GetType().ToString();
				// Keeps only the short type name, e.g. "C1.Win.CalviNix.NavBarGripStyle" becomes
				// "(NavBarGripStyle)".
				int i = typeName.LastIndexOf('.');
				if (i != -1)
				{
					typeName = typeName.Substring(i + 1);
				}
				return "(" + typeName + ")";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
