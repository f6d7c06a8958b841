/*
 * Turns raw cell text into display text and picks a DataColumn type, both keyed by a format
 * string. Names listed in NumberFormats.Names select a fixed conversion to a number, boolean word
 * or date/time text; any other string is used as a .NET format pattern, through the column's
 * PropertyDescriptor converter when one is given or else by parsing the text as a double.
 * FormatValue and ApplyColumnDataType share one lazily built static name table, and whichever runs
 * first fills it. Formatting failures come back as the text "???" rather than an exception.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace C1.Win.C1List.Util
{
	//--------------------------------------------------------------------------------------------
	// CellValueFormatter: applies named number formats to cell text and column types.

	internal class CellValueFormatter
	{
		/// <summary>
		/// Maps each format name to the NumberFormat enum value equal to its index in Names, so the
		/// two must stay in the same order.
		/// </summary>
		internal static Hashtable formatCodeMap = null;

		internal static string FormatValue(string value, string format, PropertyDescriptor descriptor)
		{
			if (null == formatCodeMap)
			{
				formatCodeMap = new Hashtable();
				// GetLength(0) is the first dimension; Hashtable.Add throws if two names repeat.
				for (int i = 0; i < NumberFormats.Names.GetLength(0); i++)
				{
					formatCodeMap.Add(NumberFormats.Names[i], (NumberFormats.NumberFormat)i);
				}
			}

			string result;
			if (formatCodeMap.Contains(format))
			{
				// Read outside the try, so value must be non-null for named formats; empty text
				// skips conversion.
				if (value.Length == 0) return "";
				try
				{
					switch ((NumberFormats.NumberFormat)formatCodeMap[format])
					{
						case NumberFormats.NumberFormat.Currency:
							result = Convert.ToDouble(value).ToString("c");
							break;
						case NumberFormats.NumberFormat.Fixed:
							result = Convert.ToDouble(value).ToString("f");
							break;
						case NumberFormats.NumberFormat.Standard:
							result = Convert.ToDouble(value).ToString("n");
							break;
						case NumberFormats.NumberFormat.Percent:
							result = Convert.ToDouble(value).ToString("p");
							break;
						case NumberFormats.NumberFormat.Scientific:
							result = Convert.ToDouble(value).ToString("e");
							break;
						case NumberFormats.NumberFormat.YesNo:
							// Convert.ToBoolean accepts only "True" or "False" in any case; "1"
							// throws FormatException and ends as "???".
							result = Convert.ToBoolean(value) ? "Yes" : "No";
							break;
						case NumberFormats.NumberFormat.TrueFalse:
							result = Convert.ToBoolean(value) ? "True" : "False";
							break;
						case NumberFormats.NumberFormat.OnOff:
							result = Convert.ToBoolean(value) ? "On" : "Off";
							break;
						case NumberFormats.NumberFormat.GeneralDate:
							result = Convert.ToDateTime(value).ToString("f");
							break;
						case NumberFormats.NumberFormat.LongDate:
							result = Convert.ToDateTime(value).ToLongDateString();
							break;
						case NumberFormats.NumberFormat.MediumDate:
							result = Convert.ToDateTime(value).ToString("dd-MMM-yy");
							break;
						case NumberFormats.NumberFormat.ShortDate:
							result = Convert.ToDateTime(value).ToShortDateString();
							break;
						case NumberFormats.NumberFormat.LongTime:
							result = Convert.ToDateTime(value).ToLongTimeString();
							break;
						case NumberFormats.NumberFormat.MediumTime:
							result = Convert.ToDateTime(value).ToString("hh:mm tt");
							break;
						case NumberFormats.NumberFormat.ShortTime:
							result = Convert.ToDateTime(value).ToShortTimeString();
							break;
						case NumberFormats.NumberFormat.PercentInteger:
							// The custom percent patterns scale by 100: "0.256" gives "26%" here
							// and "25.60%" for PercentDecimal, with separators from the current
							// culture.
							result = Convert.ToDouble(value).ToString("0%");
							break;
						case NumberFormats.NumberFormat.PercentDecimal:
							result = Convert.ToDouble(value).ToString("0.00%");
							break;
						default:
							result = value;
							break;
					}
				}
				catch (Exception)
				{
					// Any conversion failure, from bad numbers, booleans or dates, yields "???".
					result = "???";
				}
				return result;
			}

			try
			{
				// Unnamed formats are treated as .NET format patterns.
				if (value == "") return "";
				if (null != descriptor)
				{
					object converted = descriptor.Converter.ConvertFrom(value);
					// The converter turns text into the property's type, then a composite string
					// applies the pattern, e.g. format "N2" builds "{0:N2}"; a pattern with braces
					// throws and is caught.
					return string.Format("{0:" + format + "}", converted);
				}
				// Without a descriptor the text must parse as a double, e.g. "1234.5" with "N1"
				// gives "1,234.5" in a culture using commas.
				result = Convert.ToDouble(value).ToString(format);
			}
			catch (Exception)
			{
				result = "???";
			}
			return result;
		}

		internal static void ApplyColumnDataType(DataColumn column, string format)
		{
			// Same lazy table as FormatValue.
			if (null == formatCodeMap)
			{
				formatCodeMap = new Hashtable();
				for (int i = 0; i < NumberFormats.Names.GetLength(0); i++)
				{
					formatCodeMap.Add(NumberFormats.Names[i], (NumberFormats.NumberFormat)i);
				}
			}

			// Unknown names give a string column with an empty default.
			if (!formatCodeMap.Contains(format))
			{
				column.DataType = typeof(string);
				column.DefaultValue = "";
				return;
			}

			try
			{
				switch ((NumberFormats.NumberFormat)formatCodeMap[format])
				{
					case NumberFormats.NumberFormat.Standard:
					case NumberFormats.NumberFormat.Currency:
					case NumberFormats.NumberFormat.Fixed:
					case NumberFormats.NumberFormat.Percent:
					case NumberFormats.NumberFormat.Scientific:
					case NumberFormats.NumberFormat.PercentInteger:
					case NumberFormats.NumberFormat.PercentDecimal:
						// DataType is set before DefaultValue so the boxed 0 is checked against
						// decimal.
						column.DataType = typeof(decimal);
						column.DefaultValue = 0;
						break;
					case NumberFormats.NumberFormat.GeneralDate:
					case NumberFormats.NumberFormat.LongDate:
					case NumberFormats.NumberFormat.MediumDate:
					case NumberFormats.NumberFormat.ShortDate:
					case NumberFormats.NumberFormat.LongTime:
					case NumberFormats.NumberFormat.MediumTime:
					case NumberFormats.NumberFormat.ShortTime:
						column.DataType = typeof(DateTime);
						column.DefaultValue = DateTime.MinValue;
						break;
					case NumberFormats.NumberFormat.YesNo:
					case NumberFormats.NumberFormat.TrueFalse:
					case NumberFormats.NumberFormat.OnOff:
						column.DataType = typeof(bool);
						column.DefaultValue = false;
						break;
					default:
						column.DataType = typeof(string);
						column.DefaultValue = "";
						break;
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
