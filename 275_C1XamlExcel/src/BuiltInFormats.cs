/*
 * Builds, once per process in the static constructor, a table from built-in number-format indices
 * to format strings and hands that shared table out through GetFormats. It also formats dates
 * whose patterns use Japanese era-year placeholders by turning those placeholders into quoted
 * literals before calling DateTime.ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
	internal class BuiltInFormats
	{
		static IDictionary _formats ;
		private static string[] _htEraGgg = new string[] {"明治" , "大正" , "昭和" , "平成"} ;
		private static string[] _htEraGg = new string[] {"明" , "大" , "昭" , "平"} ;
		private static string[] _htEraG = new string[] {"'M'" , "'T'" , "'S'" , "'H'"} ;
		private static System.DateTime _minJpDate = new System.DateTime(1868, 9, 8);

		static BuiltInFormats()
		{
			// A neutral UI culture uses its parent's date formats, or the invariant culture's
			// formats when there is no parent.
			DateTimeFormatInfo dfi = (CultureInfo.CurrentUICulture.IsNeutralCulture) ? ((CultureInfo.CurrentUICulture.Parent != null) ? CultureInfo.CurrentUICulture.Parent.DateTimeFormat : CultureInfo.InvariantCulture.DateTimeFormat) : CultureInfo.CurrentUICulture.DateTimeFormat;

			// Keys are boxed shorts, so lookups must pass a short. Indices not added here, such as
			// 23 to 29 or 50 to 54, have no entry.
			Dictionary<short,string> fmts = new Dictionary<short, string>();
			
			fmts.Add((short)0	, string.Empty);
			fmts.Add((short)1	, "0");
			fmts.Add((short)2	, "0.00");
			fmts.Add((short)3	, "#,##0");
			fmts.Add((short)4	, "#,##0.00");
			fmts.Add((short)5	, "\"$\"#,##0_);(\"$\"#,##0)");
			fmts.Add((short)6	, "\"$\"#,##0_);[Red](\"$\"#,##0)");
			fmts.Add((short)7	, "\"$\"#,##0.00_);(\"$\"#,##0.00)");
			fmts.Add((short)8	, "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)");
			fmts.Add((short)9	, "0%");
			fmts.Add((short)10	, "0.00%");
			fmts.Add((short)11	, "0.00E+00");
			fmts.Add((short)12	, "# ?/?");
			fmts.Add((short)13	, "# ??/??");
			// Index 14 follows the current UI culture's short date pattern, so its text can differ
			// from one machine to another.
			fmts.Add((short)14	, dfi.ShortDatePattern); 
			fmts.Add((short)15	, "D-MMM-YY");
			fmts.Add((short)16	, "D-MMM");
			fmts.Add((short)17	, "MMM-YY");
			fmts.Add((short)18	, "h:mm AM/PM");
			fmts.Add((short)19	, "h:mm:ss AM/PM");
			fmts.Add((short)20	, "H:mm");
			fmts.Add((short)21	, "H:mm:ss");
			fmts.Add((short)22	, "M/D/YY H:mm");
			fmts.Add((short)37	, "_(#,##0_);(#,##0)");
			fmts.Add((short)38	, "_(#,##0_);[Red](#,##0)");
			fmts.Add((short)39	, "_(#,##0.00_);(#,##0.00)");
			fmts.Add((short)40	, "_(#,##0.00_);[Red](#,##0.00)");
			fmts.Add((short)41	, "_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)");
			fmts.Add((short)42	, "_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
			fmts.Add((short)43	, "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)");
			fmts.Add((short)44	, "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)");
			fmts.Add((short)45	, "mm:ss");
			fmts.Add((short)46	, "[h]:mm:ss");
			fmts.Add((short)47	, "mm:ss.0");
			fmts.Add((short)48	, "##0.0E+0");
			fmts.Add((short)49	, "@");

			// Japanese date formats
			fmts.Add((short)30	, "M/D/YY");
			fmts.Add((short)31	, "YYYY\"年\"M\"月\"D\"日\"");
			fmts.Add((short)32	, "hh\"時\"mm\"分\";@");
			fmts.Add((short)33	, "hh\"時\"mm\"分\"ss\"秒\";@");
			fmts.Add((short)55	, "YYYY\"年\"M\"月\"");
			fmts.Add((short)56	, "M\"月\"D\"日\";@");
			fmts.Add((short)57	, "ge.M.D;@");
			fmts.Add((short)58	, "ggge\"年\"M\"月\"D\"日\";@");

			// GetFormats returns this same instance, so any change a caller makes to it is seen by
			// every later caller.
			_formats = fmts ;
		}
		internal static IDictionary GetFormats()
		{
			return _formats;
		}
		#region japanese era

		/// <summary>
		/// Replaces "ee" before "e"; reversing the order would turn "ee" into two era year
		/// fields.
		/// </summary>
		internal static string FormatJapaneseDateTime(string fmt, System.DateTime value)
		{
			// Dates before _minJpDate keep their Gregorian year. Later dates take the year within
			// their Japanese era.
			int eraYear = (value < _minJpDate) ? value.Year : new JapaneseCalendar().GetYear(value);
			fmt = fmt.Replace("ee", "'" + eraYear.ToString("00") + "'");
			// With an era year of 5, "ee" becomes '05' and "e" becomes '5'. The quotes make
			// ToString emit the digits as literal text.
			fmt = fmt.Replace("e", "'" + eraYear.ToString() + "'");
			return value.ToString(fmt);
		}

		#endregion
	}
}
