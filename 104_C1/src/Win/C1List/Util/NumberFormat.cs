/*
 * Turns a cell value into display text from a format name, and picks a DataColumn type and default
 * from the same name. Named formats come from NumberFormatOptions.formatList and map by position
 * to FormatEnum, so the list's order must match the enum's; both methods build this shared static
 * table on first use. A name not in the table is used as a .NET format specifier for the value.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// Summary description for NumberFormat.
	/// </summary>
	internal class NumberFormat
	{
		public NumberFormat()
		{
		}

		/// <summary>
		/// Keys are format names, values the FormatEnum at the same index; a name repeated in
		/// formatList would make Add throw while the table is built.
		/// </summary>
		static internal System.Collections.Hashtable m_formats;

		static internal string DoFormat(object Source, string fmt)
		{
			// null, DBNull and an empty string return at once, before the table is even built.
			if (Source == null || Source is System.DBNull || (Source is string && string.IsNullOrEmpty(Source.ToString())))
				return "";

			// Create the hashtable

			if (m_formats == null)
			{
				m_formats = new System.Collections.Hashtable();

				for (int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
				{
					m_formats.Add(NumberFormatOptions.formatList[i], (NumberFormatOptions.FormatEnum) i);
				}
			}

			if (m_formats.Contains(fmt))
				try
				{
					NumberFormatOptions.FormatEnum format = (NumberFormatOptions.FormatEnum) m_formats[fmt];

					// Date and time formats applied to a time span use today's date
					if (format >= NumberFormatOptions.FormatEnum.GeneralDate && format <= NumberFormatOptions.FormatEnum.ShortTime && Source is TimeSpan)
						Source = DateTime.Now.Date.Add((TimeSpan) Source);

					// The TimeSpan check relies on every date and time member lying between
					// GeneralDate and ShortTime in FormatEnum; a TimeSpan of 1:30 becomes 01:30
					// today, so ShortTime shows that time of day.
					switch (format)
					{
						case NumberFormatOptions.FormatEnum.Standard:
							return Convert.ToDouble(Source).ToString("n");
						case NumberFormatOptions.FormatEnum.Currency:
							return Convert.ToDouble(Source).ToString("c");
						case NumberFormatOptions.FormatEnum.Fixed:
							return Convert.ToDouble(Source).ToString("f");
						case NumberFormatOptions.FormatEnum.Percent:
							return Convert.ToDouble(Source).ToString("p");
						case NumberFormatOptions.FormatEnum.Scientific:
							return Convert.ToDouble(Source).ToString("e");
						// Convert.ToBoolean accepts booleans, numbers (nonzero is true) and the
						// strings True or False; other text throws and yields "???".
						case NumberFormatOptions.FormatEnum.Yes_No:
							return (Convert.ToBoolean(Source) == true ? "Yes" : "No");
						case NumberFormatOptions.FormatEnum.True_False:
							return (Convert.ToBoolean(Source) == true ? "True" : "False");
						case NumberFormatOptions.FormatEnum.On_Off:
							return (Convert.ToBoolean(Source) == true ? "On" : "Off");
						case NumberFormatOptions.FormatEnum.GeneralDate:
							return Convert.ToDateTime(Source).ToString("f");
						case NumberFormatOptions.FormatEnum.LongDate:
							return Convert.ToDateTime(Source).ToLongDateString();
						case NumberFormatOptions.FormatEnum.MediumDate:
							return Convert.ToDateTime(Source).ToString("dd-MMM-yy");
						case NumberFormatOptions.FormatEnum.ShortDate:
							return Convert.ToDateTime(Source).ToShortDateString();
						case NumberFormatOptions.FormatEnum.LongTime:
							return Convert.ToDateTime(Source).ToLongTimeString();
						case NumberFormatOptions.FormatEnum.MediumTime:
							return Convert.ToDateTime(Source).ToString("hh:mm tt");
						case NumberFormatOptions.FormatEnum.ShortTime:
							return Convert.ToDateTime(Source).ToShortTimeString();
						case NumberFormatOptions.FormatEnum.ZeroPercent:
							// The custom percent formats multiply by 100 and round: 0.256 gives
							// 26% here and 25.60% below.
							return Convert.ToDouble(Source).ToString("0%");
						case NumberFormatOptions.FormatEnum.ZerozeroPercent:
							return Convert.ToDouble(Source).ToString("0.00%");
						default:
							return Source.ToString();
					}
				}
				catch (Exception)
				{
					return "???";
				}
			else
				try
				{
					// The name is spliced in as a format item, so fmt "0.00" with 3.14159 gives
					// "3.14"; a name containing braces makes a malformed format string and ends in
					// the catch.
					string s = string.Format("{0:" + fmt + "}", Source);
					return s;
				}
				catch (Exception)
				{
					return "???";
				}
		}

		static internal void InitDataColumnType(System.Data.DataColumn dc, string fmt)
		{
			// Create the hashtable

			if (m_formats == null)
			{
				m_formats = new System.Collections.Hashtable();

				for (int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
				{
					m_formats.Add(NumberFormatOptions.formatList[i], (NumberFormatOptions.FormatEnum) i);
				}
			}

			// Column types follow the groups of DoFormat: numeric names get Decimal, date and time
			// names DateTime, yes/no-style names Boolean, the rest String.
			if (m_formats.Contains(fmt))
				try
				{
					// If setting DataType or DefaultValue throws, the catch swallows it and the
					// column keeps whatever it had reached.
					switch ((NumberFormatOptions.FormatEnum) m_formats[fmt])
					{
						case NumberFormatOptions.FormatEnum.Standard:
						case NumberFormatOptions.FormatEnum.Currency:
						case NumberFormatOptions.FormatEnum.Fixed:
						case NumberFormatOptions.FormatEnum.Percent:
						case NumberFormatOptions.FormatEnum.Scientific:
						case NumberFormatOptions.FormatEnum.ZeroPercent:
						case NumberFormatOptions.FormatEnum.ZerozeroPercent:
							dc.DataType = System.Type.GetType("System.Decimal");
							dc.DefaultValue = 0;
							break;

						case NumberFormatOptions.FormatEnum.GeneralDate:
						case NumberFormatOptions.FormatEnum.LongDate:
						case NumberFormatOptions.FormatEnum.MediumDate:
						case NumberFormatOptions.FormatEnum.ShortDate:
						case NumberFormatOptions.FormatEnum.LongTime:
						case NumberFormatOptions.FormatEnum.MediumTime:
						case NumberFormatOptions.FormatEnum.ShortTime:
							dc.DataType = System.Type.GetType("System.DateTime");
							dc.DefaultValue = DateTime.MinValue;
							break;

						case NumberFormatOptions.FormatEnum.Yes_No:
						case NumberFormatOptions.FormatEnum.True_False:
						case NumberFormatOptions.FormatEnum.On_Off:
							dc.DataType = System.Type.GetType("System.Boolean");
							dc.DefaultValue = false;
							break;

						default:
							dc.DataType = System.Type.GetType("System.String");
							dc.DefaultValue = "";
							break;
					}
				}
				catch (Exception)
				{
				}
			else
			{
				dc.DataType = System.Type.GetType("System.String");
				dc.DefaultValue = "";
			}
		}
	}
}
