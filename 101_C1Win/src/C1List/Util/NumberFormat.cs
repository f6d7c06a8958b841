/*
 * Turns a value string into display text using either a named format from
 * NumberFormatOptions.formatList or a .NET format string. Named formats are resolved through a
 * static table built on the first call, mapping each list entry to the FormatEnum equal to its
 * position; any other format is applied to Source parsed as a double in the invariant culture. Any
 * conversion failure yields "???".
 */
using System;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// NumberFormat provides formatting utilities
	/// 
	/// </summary>
	internal class NumberFormat
	{

		/// <summary>
		/// Shared by every call; a duplicate entry in formatList would make Hashtable.Add throw
		/// while it is built.
		/// </summary>
		internal static System.Collections.Hashtable m_formats=null;

		public NumberFormat()
		{
		}

		/// <summary>
		/// DoFormat Formats a source string to match a formatter
		/// </summary>
		internal static string DoFormat(string Source, string fmt)
		{
			if(m_formats==null)
			{
				m_formats=new System.Collections.Hashtable();
				for(int i=0;i<NumberFormatOptions.formatList.GetLength(0);i++)
				{
					m_formats.Add(NumberFormatOptions.formatList[i],(NumberFormatOptions.FormatEnum)i);
				}
			}

			if(m_formats.Contains(fmt))
			{
				try
				{
					// Source is parsed with the current culture here; output uses the invariant
					// culture except Currency, whose symbol and separators follow the current
					// thread culture.
					switch((NumberFormatOptions.FormatEnum)m_formats[fmt])
					{
						case NumberFormatOptions.FormatEnum.Currency: // c                    
							// using cultureinfo saves time switching threads. 
							return Convert.ToDouble(Source).ToString("c", System.Threading.Thread.CurrentThread.CurrentCulture);
						case NumberFormatOptions.FormatEnum.Fixed:    // f  
							return Convert.ToDouble(Source).ToString("f", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.Standard: // n                    
							return Convert.ToDouble(Source).ToString("n", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.Percent:   // p  
							return Convert.ToDouble(Source).ToString("p", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.Scientific: //e                    
							return Convert.ToDouble(Source).ToString("e", System.Globalization.CultureInfo.InvariantCulture);
						// Convert.ToBoolean accepts "True" or "False" in any case, so "true" gives
						// "Yes"; any other text throws and ends as "???".
						case NumberFormatOptions.FormatEnum.Yes_No:  
							if(!Convert.ToBoolean(Source, System.Globalization.CultureInfo.InvariantCulture))
								return "No";
							return "Yes";
						case NumberFormatOptions.FormatEnum.True_False:       
							if(!Convert.ToBoolean(Source, System.Globalization.CultureInfo.InvariantCulture))
								return "False";
							return "True";
						case NumberFormatOptions.FormatEnum.On_Off:     
							if(!Convert.ToBoolean(Source, System.Globalization.CultureInfo.InvariantCulture))
								return "Off";
							return "On";
						case NumberFormatOptions.FormatEnum.GeneralDate:     
							return Convert.ToDateTime(Source).ToString("f", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.LongDate:     
							return Convert.ToDateTime(Source).ToString("D", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.MediumDate:     
							return Convert.ToDateTime(Source).ToString("dd-MMM-yy", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.ShortDate:     
							return Convert.ToDateTime(Source).ToString("d", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.LongTime:     
							return Convert.ToDateTime(Source).ToString("T", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.MediumTime:     
							// Example: 14:05 gives "02:05 PM".
							return Convert.ToDateTime(Source).ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.ShortTime:     
							return Convert.ToDateTime(Source).ToString("t", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.ZeroPercent:     
							// Percent patterns multiply by 100: 0.256 gives "26%" here and
							// "25.60%" with the next pattern.
							return Convert.ToDouble(Source).ToString("0%", System.Globalization.CultureInfo.InvariantCulture);
						case NumberFormatOptions.FormatEnum.ZerozeroPercent:     
							return Convert.ToDouble(Source).ToString("0.00%", System.Globalization.CultureInfo.InvariantCulture);
						default:
							return Source;
					}
				}
				catch(Exception)
				{
					// Any parse or format failure, including empty text in these branches, is
					// shown as "???".
					return "???";
				}
			}
			else
			{
				try
				{
					// Empty text stays empty for custom formats instead of showing "???".
					if (Source == "") return "";
					// Example: fmt "0.0" with Source "3.14159" gives "3.1".
					return System.Convert.ToDouble(Source, System.Globalization.CultureInfo.InvariantCulture).ToString(fmt, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch(Exception)
				{
					return "???";
				}
			}
		}
	}
}
