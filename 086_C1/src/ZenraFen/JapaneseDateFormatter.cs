using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
#if !EXCEL_LIGHT
#endif

namespace C1.ZenraFen
{
	#region DateTime
	internal class JapaneseDateFormatter
	{
		private static System.Collections.IDictionary _builtinNumberIdx_To_NumberFormat = null;
		private static string[] _japanEraName_Full = new string[] { "明治", "大正", "昭和","平成","令和"};
		private static string[] _japanEraName_Simple = new string[] { "明", "大", "昭","平","令"};//ShortEraName
		private static string[] _japanEraName_One = new string[] { "'M'", "'T'", "'S'","'H'","'R'"};//Rarely used
		private static System.DateTime _minDateTimeForEra = new System.DateTime(1868, 9, 8);

		private static System.Globalization.Calendar _jpnCalendar;

		static JapaneseDateFormatter()
		{
			System.Globalization.DateTimeFormatInfo formatinfo;
			if (System.Globalization.CultureInfo.CurrentUICulture.IsNeutralCulture)
			{
				if (System.Globalization.CultureInfo.CurrentUICulture.Parent != null)
				{
					formatinfo = System.Globalization.CultureInfo.CurrentUICulture.Parent.DateTimeFormat;
				}
				else
				{
					formatinfo = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat;
				}
			}
			else
			{
				formatinfo = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat;
			}

			//Excel "g/e/y/m/d" DateTime number format. "g" Era, "e" YearInEra, "y" Year, "m" Month, "d" Day
			Dictionary<short, string> idx_To_NumberFormat = new Dictionary<short, string>();
			idx_To_NumberFormat.Add(0x00, string.Empty);
			idx_To_NumberFormat.Add(0x01, "0");
			idx_To_NumberFormat.Add(0x02, "0.00");
			idx_To_NumberFormat.Add(0x03, "#,##0");
			idx_To_NumberFormat.Add(0x04, "#,##0.00");

			idx_To_NumberFormat.Add(0x05, "\"$\"#,##0_);(\"$\"#,##0)");
			idx_To_NumberFormat.Add(0x06, "\"$\"#,##0_);[Red](\"$\"#,##0)");
			idx_To_NumberFormat.Add(0x07, "\"$\"#,##0.00_);(\"$\"#,##0.00)");
			idx_To_NumberFormat.Add(0x08, "\"$\"#,##0.00_);[Red](\"$\"#,##0.00)");
			idx_To_NumberFormat.Add(0x09, "0%");
			idx_To_NumberFormat.Add(0x0A, "0.00%");

			idx_To_NumberFormat.Add(0x0B, "0.00E+00");
			idx_To_NumberFormat.Add(0x0C, "# ?/?");
			idx_To_NumberFormat.Add(0x0D, "# ??/??");

			idx_To_NumberFormat.Add(0x0E, formatinfo.ShortDatePattern);
			idx_To_NumberFormat.Add(0x0F, "D-MMM-YY");
			idx_To_NumberFormat.Add(0x10, "D-MMM");
			idx_To_NumberFormat.Add(0x11, "MMM-YY");
			idx_To_NumberFormat.Add(0x12, "h:mm AM/PM");
			idx_To_NumberFormat.Add(0x13, "h:mm:ss AM/PM");
			idx_To_NumberFormat.Add(0x14, "H:mm");
			idx_To_NumberFormat.Add(0x15, "H:mm:ss");
			idx_To_NumberFormat.Add(0x16, "M/D/YY H:mm");

			idx_To_NumberFormat.Add(0x25, "_(#,##0_);(#,##0)");
			idx_To_NumberFormat.Add(0x26, "_(#,##0_);[Red](#,##0)");
			idx_To_NumberFormat.Add(0x27, "_(#,##0.00_);(#,##0.00)");
			idx_To_NumberFormat.Add(0x28, "_(#,##0.00_);[Red](#,##0.00)");
			idx_To_NumberFormat.Add(0x29, "_(\"$\"* #,##0_);_(\"$\"* (#,##0);_(\"$\"* \"-\"_);_(@_)");
			idx_To_NumberFormat.Add(0x2A, "_(* #,##0_);_(* (#,##0);_(* \"-\"_);_(@_)");
			idx_To_NumberFormat.Add(0x2B, "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)");
			idx_To_NumberFormat.Add(0x2C, "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)");
			
			idx_To_NumberFormat.Add(0x2D, "mm:ss");
			idx_To_NumberFormat.Add(0x2E, "[h]:mm:ss");
			idx_To_NumberFormat.Add(0x2F, "mm:ss.0");
			idx_To_NumberFormat.Add(0x30, "##0.0E+0");
			idx_To_NumberFormat.Add(0x31, "@");


			idx_To_NumberFormat.Add(0x1E, "M/D/YY");
			idx_To_NumberFormat.Add(0x1F, "YYYY\"年\"M\"月\"D\"日\"");
			idx_To_NumberFormat.Add(0x20, "hh\"時\"mm\"分\";@");
			idx_To_NumberFormat.Add(0x21, "hh\"時\"mm\"分\"ss\"秒\";@");

			idx_To_NumberFormat.Add(0x37, "YYYY\"年\"M\"月\"");
			
			//The following two Names don't appear in Excel Normal DateTime NumberTable. But Kanji support.
			idx_To_NumberFormat.Add(0x38, "M\"月\"D\"日\";@");//MD Format@
			idx_To_NumberFormat.Add(0x39, "ge.M.D;@");//EraName.M.D@

			//This Name don't apear in Excel Normal DateTime NumberTable. But Kanji support.
			idx_To_NumberFormat.Add(0x3A, "ggge\"年\"M\"月\"D\"日\";@");//Format: [$-ja-JP]ggge年m月d日;@
			
			JapaneseDateFormatter._builtinNumberIdx_To_NumberFormat = idx_To_NumberFormat;
		}

		public JapaneseDateFormatter(){}

		internal static System.Collections.IDictionary GetBuiltInFormats()
		{
			return JapaneseDateFormatter._builtinNumberIdx_To_NumberFormat;
		}

		internal static string FormatJapaneseDate(string numberFmt, DateTime date)
		{
			if (date >= _minDateTimeForEra)
			{
				if (_jpnCalendar == null) _jpnCalendar = new System.Globalization.JapaneseCalendar();
				int era = _jpnCalendar.GetEra(date);

				numberFmt = SellaRex2.ReplaceOutsideQuotes(numberFmt, @"ggg", JapaneseDateFormatter._japanEraName_Full[era - 1]);
				numberFmt = SellaRex2.ReplaceOutsideQuotes(numberFmt, @"gg", JapaneseDateFormatter._japanEraName_Simple[era - 1]);
				numberFmt = SellaRex2.ReplaceOutsideQuotes(numberFmt, @"g", JapaneseDateFormatter._japanEraName_One[era - 1]);

				numberFmt = SellaRex2.ReplaceOutsideQuotes(numberFmt, @"ee", _jpnCalendar.GetYear(date).ToString("00"));
				numberFmt = SellaRex2.ReplaceOutsideQuotes(numberFmt, @"e", _jpnCalendar.GetYear(date).ToString());
				return date.ToString(numberFmt);
			}
			else
			{
				numberFmt = numberFmt.Replace("ee", "yyyy");
				numberFmt = numberFmt.Replace("e", "yyyy");

				return date.ToString(numberFmt);
			}
		}
	}
	#endregion
}
