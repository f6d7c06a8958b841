/*
 * Makes TranslateValues expand in a property grid so its members can be edited one by one, while
 * showing an empty string as its own text; every other conversion goes to the base converter.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System;

namespace C1.Win.GaldaZo
{

	internal class TranslateValuesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return "";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return base.ConvertFrom(context, culture, value);
		}
	}
}
