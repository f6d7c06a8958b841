using System;
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Converts header level text such as "h2", ignoring case, into a HeaderType for design-time
	/// and markup parsing.
	/// </summary>
	internal class HeaderTypeConverter : TypeConverter
	{
		/// <summary>
		/// Overrides TypeConverter.CanConvertFrom.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{

			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}
		/// <summary>
		/// Overrides TypeConverter.ConvertFrom.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				return StringToHeaderType((string)value);
			}

			return base.ConvertFrom(context, culture, value);
		}
		#region --Public methods---

		/// <summary>
		/// Converts from type of HeaderType to string literal.
		/// </summary>
		/// <param name="headerType">Type of converted instance of HeaderType.</param>
		/// <returns>string literals.</returns>
		public static string HeaderTypeToString(HeaderType headerType)
		{
			// Any value outside H1 to H6 is written as "H3".
			switch (headerType)
			{
				case HeaderType.H1: return "H1";
				case HeaderType.H2: return "H2";
				case HeaderType.H3: return "H3";
				case HeaderType.H4: return "H4";
				case HeaderType.H5: return "H5";
				case HeaderType.H6: return "H6";
			}
			return "H3";
		}

		/// <summary>
		/// Converts from string to type of HeaderType.
		/// </summary>
		/// <param name="value">The string that you wanted to convert.</param>
		/// <returns>The type of instance of HeaderType.</returns>
		public static HeaderType StringToHeaderType(string value)
		{
			// Comparison is invariant and ignores case, so "h4" and "H4" give the same result. A
			// null value throws here.
			if (value.Equals("H1", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H1;
			if (value.Equals("H2", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H2;
			if (value.Equals("H3", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H3;
			if (value.Equals("H4", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H4;
			if (value.Equals("H5", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H5;
			if (value.Equals("H6", StringComparison.InvariantCultureIgnoreCase)) return HeaderType.H6;
			// Unrecognized text falls back to H2, which differs from the H3 fallback used in
			// HeaderTypeToString, so a round trip of an unknown value is not stable.
			return HeaderType.H2;
		}
		#endregion
	}

}
