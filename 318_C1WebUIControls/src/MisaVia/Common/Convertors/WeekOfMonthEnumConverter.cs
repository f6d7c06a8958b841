/*
 * Turns a string or an int into a WeekOfMonthEnum. "1" to "4", or a member name in any case, map
 * to First through Fourth, and "Last" maps to Last. convertToString gives the reverse form, and
 * its output parses back through ConvertFrom. CanConvertFrom only reports string as a source.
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
	/// Type convertor from a string or integer value to a WeekOfMonthEnum value.
	/// </summary>
	public class WeekOfMonthEnumConverter : TypeConverter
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
			// Any other type leaves s empty, so nothing matches and the value goes to the base
			// converter. Digit checks are exact: "01", " 1" or the int 5 fall through to base.
			string s = "";
			if (value  is int)
			{
				s = value.ToString();
			}
			if (value is string)
			{
				s = (string)value;
			}

			if (s.Equals("1") || s.Equals(WeekOfMonthEnum.First.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				return WeekOfMonthEnum.First;
			}
			if (s.Equals("2") || s.Equals(WeekOfMonthEnum.Second.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				return WeekOfMonthEnum.Second;
			}
			if (s.Equals("3") || s.Equals(WeekOfMonthEnum.Third.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				return WeekOfMonthEnum.Third;
			}
			if (s.Equals("4") || s.Equals(WeekOfMonthEnum.Fourth.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				return WeekOfMonthEnum.Fourth;
			}
            if (s.Equals("Last", StringComparison.InvariantCultureIgnoreCase) ||  s.Equals(WeekOfMonthEnum.Last.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				return WeekOfMonthEnum.Last;
			}
			return base.ConvertFrom(context, culture, value);
		}
		internal static string convertToString(WeekOfMonthEnum weekOfMonthEnum)
		{
			switch (weekOfMonthEnum)
			{
				case WeekOfMonthEnum.First:
					return "1";
				case WeekOfMonthEnum.Second:
					return "2";
				case WeekOfMonthEnum.Third:
					return "3";
				case WeekOfMonthEnum.Fourth:
					return "4";
				case WeekOfMonthEnum.Last:
					return "Last";
				// Any other value gives an empty string, and ConvertFrom does not parse that back.
				default:
					return "";
			}
		}
	}
}
