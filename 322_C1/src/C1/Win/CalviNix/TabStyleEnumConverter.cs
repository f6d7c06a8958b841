/*
 * Type converter for TabStyleEnum that leaves all conversion to EnumConverter and limits the
 * standard values offered, such as a property grid drop-down, to the six styles listed in
 * GetStandardValues.
 */
using System;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	public class TabStyleEnumConverter : EnumConverter
	{
		public TabStyleEnumConverter(Type type)
			: base(type)
		{
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// This array sets both which enum members are offered and the order they appear in.
			return new TypeConverter.StandardValuesCollection(
				new object[]{
                        TabStyleEnum.Classic,
                        TabStyleEnum.Sloping,
                        TabStyleEnum.Rounded,
                        TabStyleEnum.Rectangle,
                        TabStyleEnum.Office2007,
						TabStyleEnum.Office2010 });
		}
	}
}
