/*
 * Formats values for a culture and replaces Japanese era and year tokens in DateTime formats with
 * era names and years from JapaneseCalendarEx.DefaultInstance. GetFormat returns this object for
 * ICustomFormatter requests, so formatting calls reach Format. Format blanks the era and year
 * tokens, lets the culture format the rest, then inserts the era and year text at the recorded
 * positions.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace C1.Win.GaldaZo
{
	class JapaneseFormatProvider : IFormatProvider, ICustomFormatter
	{
		private CultureInfo m_culture;

		public JapaneseFormatProvider(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}
			m_culture = culture;
		}

		public object GetFormat(Type formatType)
		{
			if (formatType == typeof(ICustomFormatter))
			{
				return this;
			}
			return m_culture.GetFormat(formatType);
		}

		public string Format(string fmt, object arg, IFormatProvider formatProvider)
		{
			if (!(arg is DateTime))
			{
				// Non-DateTime arguments are cast to IFormattable and formatted with the wrapped
				// culture; formatProvider is ignored.
				return ((IFormattable)arg).ToString(fmt, m_culture);
			}

			DateTime value = (DateTime)arg;
			JapaneseCalendarEx calendar = JapaneseCalendarEx.DefaultInstance;
			string str = "";

			//check if era index is valid
			int era = calendar.GetEra(value);
			// A date with no era index (-1) is formatted by the culture with the format left
			// unchanged.
			if (era == -1)
			{
				return ((IFormattable)arg).ToString(fmt, m_culture);
			}

			//get the era information
			EraInfo info = calendar.GetEraInfo(era);

			//clean the format, remove unsupported symbols
			fmt = fmt.Replace("gggg", "gg").Replace("ggg", "gg");

			//calc symbol format
			int indexOfG = fmt.IndexOf('g');
			int symbolCount = 0;
			bool use_dot = false;
			if (indexOfG >= 0)
			{
				// Counts every 'g' in the normalized format, so "gg" gives 2, the width removed
				// before a full or symbol era name is inserted.
				symbolCount = fmt.Split(new char[] { 'g' }).Length - 1;
				if (fmt.Contains("g."))
				{
					use_dot = true;
					fmt = fmt.Replace("g.", "g");
				}
			}
			int yy4 = fmt.IndexOf("yyyy");
			// Only the longest year token is used: "yyyy" wins over "yy", which wins over "y".
			int yy2 = yy4 >= 0 ? -1 : fmt.IndexOf("yy");
			int yy1 = yy2 >= 0 ? -1 : fmt.IndexOf("y");
			int yf = yy2 >= 0 ? -1 : fmt.IndexOf("E");
			bool formatEraFullName = indexOfG >= 0 && fmt.Length > (indexOfG + 1) && fmt[indexOfG + 1] == 'g';

			//format date time
			str = fmt.Replace('g', ' ').Replace('y', ' ').Replace('E', ' ');
			// Blanking the tokens to spaces keeps their positions, and the culture formats only if
			// other date or time symbols remain.
			if (str.IndexOfAny(new char[] { 'd', 'D', 'm', 'M', 'h', 'H', 's', 'z' }) > -1)
			{
				str = value.ToString(str, m_culture);
			}

			//format era string
			if (indexOfG >= 0)
			{
				if (formatEraFullName)
				{
					str = str.Remove(indexOfG, symbolCount);
					str = str.Insert(indexOfG, info.EraName);
				}
				else if (use_dot)
				{
					str = str.Remove(indexOfG, symbolCount);
					str = str.Insert(indexOfG, info.SymbolEraName);
				}
				else
				{
					str = str.Remove(indexOfG, 1);
					str = str.Insert(indexOfG, info.AbbreviatedEraName);
				}
			}

			//format year
			if (yy4 >= 0)
			{
				str = str.Remove(yy4, 4);
				str = str.Insert(yy4, calendar.GetYear(value).ToString("d4"));
			}
			else if (yy2 >= 0)
			{
				str = str.Remove(yy2, 2);
				str = str.Insert(yy2, calendar.GetYear(value).ToString("d2"));
			}
			else if (yy1 >= 0)
			{
				str = str.Remove(yy1, 1);
				str = str.Insert(yy1, calendar.GetYear(value).ToString());

			}
			else if (yf >= 0)
			{
				str = str.Remove(yf, 1);
				int y = calendar.GetYear(value);
				// 'E' writes an era's first year as 元 and later years as two digits, so year 5
				// gives "05".
				str = str.Insert(yf, y == 1 ? "元" : y.ToString("d2"));
			}
			return str;
		}
	}
}
