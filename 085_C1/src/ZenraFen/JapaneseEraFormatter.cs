/*
 * Supplies a table of built-in number format strings keyed by small ids, and formats dates with
 * format strings that may contain era tokens (g) and era-year tokens (e). Dates from the era start
 * onwards take their era name and year from the Japanese calendar. For earlier dates, e tokens
 * become a four-digit year and g tokens are left to DateTime.ToString.
 */
using System;

namespace C1.ZenraFen
{
	internal class JapaneseEraFormatter
	{
		private static System.Collections.IDictionary numberFormats = null;
		/// <summary>
		/// The three era arrays run in parallel and are indexed by the Japanese calendar's era
		/// number minus one, so only era numbers 1 to 5 fit.
		/// </summary>
		private static string[] eraNames = new string[]{"明治","大正","昭和","平成","令和"};
		private static string[] eraShortNames = new string[]{"明","大","昭","平","令"};
		/// <summary>
		/// Quoted so DateTime.ToString emits the letter literally instead of reading it as a format
		/// specifier.
		/// </summary>
		private static string[] eraLetters = new string[]{"'M'","'T'","'S'","'H'","'R'"};
		private static System.DateTime eraStart = new System.DateTime( 1868, 9, 8 );
		private static System.Globalization.Calendar calendar = null;
		static JapaneseEraFormatter()
		{
			// Id 14 takes the current culture's short date pattern once, when the type is
			// initialised. Keys are boxed Int16 values, so lookups must use Int16 keys; a boxed
			// int of the same value does not match.
			System.Globalization.DateTimeFormatInfo fi = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			System.Collections.Specialized.ListDictionary list = new System.Collections.Specialized.ListDictionary();
			list.Add((System.Int16)0, string.Empty);
			list.Add((System.Int16)1, @"0");
			list.Add((System.Int16)2, @"0.00");
			list.Add((System.Int16)3, @"#,##0");
			list.Add((System.Int16)4, @"#,##0.00");
			list.Add((System.Int16)5, @"""$""#,##0_);(""$""#,##0)");
			list.Add((System.Int16)6, @"""$""#,##0_);[Red](""$""#,##0)");
			list.Add((System.Int16)7, @"""$""#,##0.00_);(""$""#,##0.00)");
			list.Add((System.Int16)8, @"""$""#,##0.00_);[Red](""$""#,##0.00)");
			list.Add((System.Int16)9, @"0%");
			list.Add((System.Int16)10, @"0.00%");
			list.Add((System.Int16)11, @"0.00E+00");
			list.Add((System.Int16)12, @"# ?/?");
			list.Add((System.Int16)13, @"# ??/??");
			list.Add((System.Int16)14, fi.ShortDatePattern );
			list.Add((System.Int16)15, @"D-MMM-YY");
			list.Add((System.Int16)16, @"D-MMM");
			list.Add((System.Int16)17, @"MMM-YY");
			list.Add((System.Int16)18, @"h:mm AM/PM");
			list.Add((System.Int16)19, @"h:mm:ss AM/PM");
			list.Add((System.Int16)20, @"H:mm");
			list.Add((System.Int16)21, @"H:mm:ss");
			list.Add((System.Int16)22, @"M/D/YY H:mm");
			list.Add((System.Int16)37, @"_(#,##0_);(#,##0)");
			list.Add((System.Int16)38, @"_(#,##0_);[Red](#,##0)");
			list.Add((System.Int16)39, @"_(#,##0.00_);(#,##0.00)");
			list.Add((System.Int16)40, @"_(#,##0.00_);[Red](#,##0.00)");
			list.Add((System.Int16)41, @"_(""$""* #,##0_);_(""$""* (#,##0);_(""$""* ""-""_);_(@_)");
			list.Add((System.Int16)42, @"_(* #,##0_);_(* (#,##0);_(* ""-""_);_(@_)");
			list.Add((System.Int16)43, @"_(* #,##0.00_);_(* \(#,##0.00\);_(* ""-""??_);_(@_)");
			list.Add((System.Int16)44, @"_(""$""* #,##0.00_);_(""$""* \(#,##0.00\);_(""$""* ""-""??_);_(@_)");
			list.Add((System.Int16)45, @"mm:ss");
			list.Add((System.Int16)46, @"[h]:mm:ss");
			list.Add((System.Int16)47, @"mm:ss.0");
			list.Add((System.Int16)48, @"##0.0E+0");
			list.Add((System.Int16)49, @"@");
			list.Add((System.Int16)30, @"M/D/YY");
			list.Add((System.Int16)31, @"YYYY""年""M""月""D""日""");
			list.Add((System.Int16)32, @"hh""時""mm""分"";@");
			list.Add((System.Int16)33, @"hh""時""mm""分""ss""秒"";@");
			list.Add((System.Int16)55, @"YYYY""年""M""月""");
			list.Add((System.Int16)56, @"M""月""D""日"";@");
			list.Add((System.Int16)57, @"ge.M.D;@");
			list.Add((System.Int16)58, @"ggge""年""M""月""D""日"";@");
			numberFormats = list;
		}

		internal static System.Collections.IDictionary GetNumberFormats()
		{
			return numberFormats;
		}

		internal static string FormatDate( string format, System.DateTime date )
		{
			if( date >= eraStart )
			{
				// Created on first use and reused by every later call.
				if( calendar == null )
				{
					calendar = new System.Globalization.JapaneseCalendar();
				}
				int num = calendar.GetEra( date );
				// Tokens are passed longest first: ggg before gg before g, and ee before e.
				format = CellFormat.a( format, "ggg", eraNames[ num - 1 ] );
				format = CellFormat.a( format, "gg", eraShortNames[ num - 1 ] );
				format = CellFormat.a( format, "g", eraLetters[ num - 1 ] );
				// ee receives the era year padded to two digits and e the plain number, so era
				// year 5 gives 05 and 5.
				format = CellFormat.a( format, "ee", calendar.GetYear( date ).ToString( "00" ) );
				format = CellFormat.a( format, "e", calendar.GetYear( date ).ToString() );
				return date.ToString( format );
			}
			// ee must be replaced first. For "ee/M" this gives "yyyy/M", whereas replacing e first
			// would turn ee into eight y characters.
			format = format.Replace( "ee", "yyyy" );
			format = format.Replace( "e", "yyyy" );
			return date.ToString( format );
		}
	}
}
