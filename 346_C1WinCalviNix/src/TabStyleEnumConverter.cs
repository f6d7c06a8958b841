/*
 * A type converter for TabStyleEnum. Converting VS2003 to a string gives the fixed text "VS2003",
 * and other values fall through to EnumConverter. The standard values offered for selection are
 * limited to five styles.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// TabStyleEnumConverter
	/// </summary>
	public class TabStyleEnumConverter : EnumConverter
	{
		/// <summary>
		/// TabStyleEnumConverter
		/// </summary>
		public TabStyleEnumConverter(Type type)
			: base(type)
		{

		}

		/// <summary>
		/// ConvertTo
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A null value gives a null nullable, which fails the comparison and falls through
				// to the base conversion.
				TabStyleEnum? val = (TabStyleEnum?)value;
				if (val == TabStyleEnum.VS2003)
				{
					return "VS2003";
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// VS2003 is not in this list, so it is not offered as a choice, although ConvertTo
			// still renders it.
			return new TypeConverter.StandardValuesCollection(new object[]{TabStyleEnum.Classic, 
							 TabStyleEnum.Sloping,
							 TabStyleEnum.Rounded,
							 TabStyleEnum.Office2007,
							 TabStyleEnum.Office2010
						 });
		}
	}
}
