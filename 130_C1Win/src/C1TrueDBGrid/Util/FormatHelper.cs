/*
 * Turns display format names into .NET format strings and formats cell text with them.
 * GetStandardFormat maps a named format such as "Short Date" to its format specifier. FormatValue
 * parses the text into a number, boolean or date and renders it. Each method builds its lookup
 * table lazily on its first call and reuses it afterwards.
 */
namespace C1.Win.C1TrueDBGrid.Util
{
	using System;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Collections;
	using System.ComponentModel;
		
	internal class FormatHelper
	{
		internal static string GetStandardFormat(string d)
		{
			// The table is built once and kept in the shared static
			// FormatRegistry.StandardFormats. Its numbers serve only as case labels for the switch
			// below.
			if (FormatRegistry.StandardFormats == null)
			{
				Hashtable hash = new Hashtable(28,0.5f);
				hash.Add("Currency", 0);
				hash.Add("Fixed", 1);
				hash.Add("Standard", 2);
				hash.Add("Percent", 3);
				hash.Add("Scientific", 4);
				hash.Add("General Date", 5);
				hash.Add("Long Date", 6);
				hash.Add("Medium Date", 7);
				hash.Add("Short Date", 8);
				hash.Add("Long Time", 9);
				hash.Add("Medium Time", 10);
				hash.Add("Short Time", 11);
				hash.Add("ZeroPercent", 12);
				hash.Add("ZeroZeroPercent", 13);
				FormatRegistry.StandardFormats = hash;
			}
			// An empty name yields an empty format. A name that is not in the table is returned
			// unchanged, so a custom pattern such as "0.000" passes straight through.
			if(d.Length < 1)
				return "";

			string s = d;
			object kind = FormatRegistry.StandardFormats[d];
			if (kind != null)
			{
				// For example, "Medium Date" is found with value 7 and becomes "dd-MMM-yy". Both
				// "General Date" and "Fixed" map to "f". For a DateTime, "f" means full date with
				// short time; for a number, it means fixed-point.
				switch((int)kind)
				{
					case 0:
						s = "c";
						break;
					case 1:
						s = "f";
						break;
					case 2:
						s = "n";
						break;
					case 3:
						s = "p";
						break;
					case 4:
						s = "e";
						break;
					case 5:
						s = "f";
						break;
					case 6:
						s = "D";
						break;
					case 7:
						s = "dd-MMM-yy";
						break;
					case 8:
						s = "d";
						break;
					case 9:
						s = "T";
						break;
					case 10:
						s = "hh:mm tt";
						break;
					case 11:
						s = "t";
						break;
					case 12:
						s = "0%";
						break;
					case 13:
						s = "0.00%";
						break;
					default:
						break;
				}
			}
			return s;
		}

		// Converts the string source to a string using the format.
		internal static string FormatValue(string c, string d, PropertyDescriptor z)
		{
			// Each name in FormatData.FormatNames is keyed to the FormatKind at the same position,
			// so that array must follow the enum's order. A repeated name would make Add throw.
			if(FormatNameMap == null)
			{
				FormatNameMap = new Hashtable();
				for(int j = 0; j < FormatData.FormatNames.GetLength(0); j++)
					FormatNameMap.Add(FormatData.FormatNames[j], (FormatData.FormatKind)j);
			}

			FormatData.FormatKind k;
			object baseObject;
			string test;
			string mask1;

			if(FormatNameMap.Contains(d))
			{
				if(c.Length == 0)
					return "";

				try
				{
					k = (FormatData.FormatKind)(FormatNameMap[d]);

					switch(k)
					{
						case FormatData.FormatKind.Currency:
							mask1 = Convert.ToDouble(c).ToString("c");
							break;
						case FormatData.FormatKind.Fixed:
							mask1 = Convert.ToDouble(c).ToString("f");
							break;
						case FormatData.FormatKind.Standard:
							mask1 = Convert.ToDouble(c).ToString("n");
							break;
						case FormatData.FormatKind.Percent:
							mask1 = Convert.ToDouble(c).ToString("p");
							break;
						case FormatData.FormatKind.Scientific:
							mask1 = Convert.ToDouble(c).ToString("e");
							break;
						case FormatData.FormatKind.AbbreviatedYesNo:
							// Convert.ToBoolean accepts only "True" or "False" text. Other text,
							// such as "1", throws and is shown as "???".
							if(!Convert.ToBoolean(c))
								mask1 = "No";
							else
								mask1 = "Yes";
							break;
						case FormatData.FormatKind.AbbreviatedTrueFalse:
							if(!Convert.ToBoolean(c))
								mask1 = "False";
							else
								mask1 = "True";
							break;
						case FormatData.FormatKind.AbbreviatedOnOff:
							if(!Convert.ToBoolean(c))
								mask1 = "Off";
							else
								mask1 = "On";
							break;
						case FormatData.FormatKind.GeneralDate:
							mask1 = Convert.ToDateTime(c).ToString("f");
							break;
						case FormatData.FormatKind.LongDate:
							mask1 = Convert.ToDateTime(c).ToString("D");
							break;
						case FormatData.FormatKind.MediumDate:
							mask1 = Convert.ToDateTime(c).ToString("dd-MMM-yy");
							break;
						case FormatData.FormatKind.ShortDate:
							mask1 = Convert.ToDateTime(c).ToString("d");
							break;
						case FormatData.FormatKind.LongTime:
							mask1 = Convert.ToDateTime(c).ToString("T");
							break;
						case FormatData.FormatKind.MediumTime:
							mask1 = Convert.ToDateTime(c).ToString("hh:mm tt");
							break;
						case FormatData.FormatKind.ShortTime:
							mask1 = Convert.ToDateTime(c).ToString("t");
							break;
						case FormatData.FormatKind.ZeroPercent:
							// For example, "0.25" parses to 0.25, and the "0%" pattern multiplies
							// it by 100 to give "25%".
							mask1 = Convert.ToDouble(c).ToString("0%");
							break;
						case FormatData.FormatKind.ZeroZeroPercent:
							mask1 = Convert.ToDouble(c).ToString("0.00%");
							break;				
						default:
							mask1 = c;
							break;
					}
				}
				catch(System.Exception)
				{
					if(c == "")
						mask1 = "";
					else
						mask1 = "???";
				}
				return mask1;
			}

			try
			{
				if(c == "")
					return "";
				
				// With a property descriptor, its type converter parses the text into the column's
				// type. The format is then spliced into a composite format item, so d "N2" builds
				// "{0:N2}".
				if(z != null)
				{
					baseObject = z.Converter.ConvertFrom(c);
					test = String.Format("{0:"+d+"}",baseObject);
					mask1 = test;
					return mask1;
				}

				// Without a descriptor, the text must parse as a number in the current culture.
				// Any failure in either branch becomes "???".
				mask1 = Convert.ToDouble(c).ToString(d);
			}
			catch(System.Exception)
			{
				mask1 = "???";
			}
			return mask1;
		}

		internal static Hashtable FormatNameMap = null;
	}
}
