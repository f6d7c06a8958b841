/*
 * Turns a string into a WeekViewStyleEnum. It accepts the member name or the bare year, in any
 * case, so "2007" and "office2007" both give Office2007.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.MisaVia;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{
	/// <summary>
	/// Type convertor from a string value to a WeekViewStyleEnum value.
	/// </summary>
	public class WeekViewStyleEnumConverter : TypeConverter
	{
		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			if (value is string)
			{
				string s = (string)value;
				if (s.Equals(WeekViewStyleEnum.Office2003.ToString(), StringComparison.InvariantCultureIgnoreCase) ||  s.Equals("2003", StringComparison.InvariantCultureIgnoreCase))
				{
					return WeekViewStyleEnum.Office2003;
				}
				else if (s.Equals(WeekViewStyleEnum.Office2007.ToString(), StringComparison.InvariantCultureIgnoreCase) || s.Equals("2007", StringComparison.InvariantCultureIgnoreCase))
				{
					return WeekViewStyleEnum.Office2007;
				}
			}
			// Non-string values, and strings that match neither style (such as "2010"), go to the
			// base converter.
			return base.ConvertFrom(context, culture, value);
		}
	}
}
