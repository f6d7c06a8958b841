/*
 * Provides a design-time dropdown for picking a named number format, plus the runtime code that
 * turns a cell value into text for such a name. The editor lists NumberFormatOptions.formatList
 * and returns the chosen entry. DoFormat looks the name up in a lazily built table that maps list
 * entries to FormatEnum values, then applies a fixed .NET pattern; any other string is used as a
 * custom .NET format pattern. MapFormat separately translates a named format into its .NET pattern
 * string.
 */
using System;
using System.Collections;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Util
{
	public class NumberFormatTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Stored by EditValue so the list box click handler can close the dropdown that EditValue
		/// opened.
		/// </summary>
		IWindowsFormsEditorService edSvc;

		public NumberFormatTypeEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A drop-down editor is offered only when there is an instance being edited; otherwise
			// the base edit style applies.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}

		/// <summary>
		/// Any click on the list closes the dropdown, and EditValue then reads the selection after
		/// DropDownControl returns.
		/// </summary>
		public void OnListBoxClick(object sender, EventArgs e)
		{
			edSvc.CloseDropDown();
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					System.Windows.Forms.ListBox listBox = new System.Windows.Forms.ListBox();
					listBox.Click += new EventHandler(OnListBoxClick);
					listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					int i;
					int itemIndex = -1;

					// Every known format is listed, and an entry that compares equal to the
					// current value is preselected.
					for (i=0; i<NumberFormatOptions.formatList.GetLength(0); i++)
					{
						listBox.Items.Add(NumberFormatOptions.formatList[i]);
						if (NumberFormatOptions.formatList[i].CompareTo ((string) value) == 0)
						{
							itemIndex = i;
						}
					}
					if (itemIndex > -1)
					{
						listBox.SelectedIndex = itemIndex;
					}
					
					
					// DropDownControl blocks until the dropdown closes, so the selection read
					// below is the final choice.
					edSvc.DropDownControl (listBox);
					
					// Closing without a selection keeps the original value.
					if (listBox.SelectedItem == null)
					{
						return value;
					}
					return NumberFormatOptions.formatList[listBox.SelectedIndex];
				}
			}
			return value;
		}
	}


	internal class NumberFormat
	{
		internal static Hashtable m_formats;

		internal static string MapFormat (string colFormat)
		{
			// An empty name maps to an empty pattern. Names not listed below pass through
			// unchanged, so a custom pattern such as "#,##0.0" is returned as is.
			if (colFormat.Length < 1)
			{
				return "";
			}

			// named format to .NET format string
			string sFormat = colFormat;

			switch (colFormat)
			{
				case "Currency":
					sFormat = "c";
					break;
				case "Fixed":
					sFormat = "f";
					break;
				case "Standard":
					sFormat = "n";
					break;
				case "Percent":
					sFormat = "p";
					break;
				case "Scientific":
					sFormat = "e";
					break;
				case "General Date":
					sFormat = "f";
					break;
				case "Long Date":
					sFormat = "D";
					break;
				case "Medium Date":
					sFormat = "dd-MMM-yy";
					break;
				case "Short Date":
					sFormat = "d";
					break;
				case "Long Time":
					sFormat = "T";
					break;
				case "Medium Time":
					sFormat = "hh:mm tt";
					break;
				case "Short Time":
					sFormat = "t";
					break;
				case "ZeroPercent":
					sFormat = "0%";
					break;
				case "ZeroZeroPercent":
					sFormat = "0.00%";
					break;
			}


			return sFormat;
		}

		internal static string DoFormat (object o, string fmt, PropertyDescriptor pd)
		{
			object oSource = o;

			// The name-to-enum table is built on the first call and shared statically. Entry i
			// maps to FormatEnum value i, so the order of formatList must match the enum order.
			if (m_formats == null)
			{
				m_formats = new Hashtable();

				// add formats to the Hashtable
				for (int i=0; i<NumberFormatOptions.formatList.GetLength(0); i++)
				{
					m_formats.Add (NumberFormatOptions.formatList[i], (NumberFormatOptions.FormatEnum) i);
				}
			}

			// if the source value is null, empty or a dbnull return empty.
			if (o == null || o is System.DBNull || ((o is string) && (String.IsNullOrEmpty(o.ToString()))))
			{
				return "";
			}

			// A name found in the table is formatted with a fixed pattern below; anything else is
			// treated as a custom format string.
			if (m_formats.Contains(fmt))
			{
				try
				{
					NumberFormatOptions.FormatEnum fs = (NumberFormatOptions.FormatEnum) m_formats[fmt];

					// The range check relies on the date and time members lying contiguously from
					// GeneralDate to ShortTime. A TimeSpan is added to today's midnight so it can
					// be formatted as a DateTime; for example, 2:30 becomes today at 02:30.
					if (fs >= NumberFormatOptions.FormatEnum.GeneralDate && fs <= NumberFormatOptions.FormatEnum.ShortTime && oSource is TimeSpan)
					{
						DateTime dt = DateTime.Now;
						dt = dt.Date;

						oSource = dt.Add ((TimeSpan) oSource);
						
					}

					switch (fs)
					{
						// Numeric formats convert the value to double first, so a value Convert
						// cannot handle, such as non-numeric text, throws and ends as "???".
						case NumberFormatOptions.FormatEnum.Currency:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString ("c");
							}

						case NumberFormatOptions.FormatEnum.Fixed:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString ("f");
							}

						case NumberFormatOptions.FormatEnum.Standard:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString ("n");
							}

						case NumberFormatOptions.FormatEnum.Percent:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString ("p");
							}

						case NumberFormatOptions.FormatEnum.Scientific:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString ("e");
							}

						// Any value Convert.ToBoolean accepts works here, e.g. 0 gives "No" and 1
						// gives "Yes"; the output words are fixed English strings.
						case NumberFormatOptions.FormatEnum.Yes_No:
							if (Convert.ToBoolean (oSource) == false)
							{
								return "No";
							}
							else
							{
								return "Yes";
							}

						case NumberFormatOptions.FormatEnum.True_False:
							if (Convert.ToBoolean (oSource) == false)
							{
								return "False";
							}
							else
							{
								return "True";
							}

						case NumberFormatOptions.FormatEnum.On_Off:
							if (Convert.ToBoolean (oSource) == false)
							{
								return "Off";
							}
							else
							{
								return "On";
							}

						case NumberFormatOptions.FormatEnum.GeneralDate:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("f");
							}

						case NumberFormatOptions.FormatEnum.LongDate:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("D");
							}

						case NumberFormatOptions.FormatEnum.MediumDate:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("dd-MMM-yy");
							}

						case NumberFormatOptions.FormatEnum.ShortDate:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("d");
							}

						case NumberFormatOptions.FormatEnum.LongTime:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("T");
							}

						case NumberFormatOptions.FormatEnum.MediumTime:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("hh:mm tt");
							}

						case NumberFormatOptions.FormatEnum.ShortTime:
							{
								DateTime dt = Convert.ToDateTime (oSource);
								return dt.ToString("t");
							}

						// "0%" multiplies by 100 and rounds to a whole number, e.g. 0.256 gives
						// "26%", while the ZerozeroPercent case below gives "25.60%".
						case NumberFormatOptions.FormatEnum.ZeroPercent:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString("0%");
							}
						case NumberFormatOptions.FormatEnum.ZerozeroPercent:
							{
								double d = Convert.ToDouble (oSource);
								return d.ToString("0.00%");
							}

						default :
							return oSource.ToString();
					}
				}
				catch (System.Exception)
				{
					// Any conversion or formatting failure is reported as "???" instead of
					// propagating.
					return "???";
				}
			}
			else
			{
				try
				{
					// With a property descriptor, a string value is first converted to the
					// column's type by the descriptor's converter, so the custom pattern applies
					// to the typed value. For example, "5" in an int column with "000" gives
					// "005"; non-string values are used as they are.
					if (pd != null)
					{
						object val = o;
						if (o is string)
							val = pd.Converter.ConvertFrom (oSource);
						return string.Format("{0:"+fmt+"}",val);
					}
					{
						// Reached only without a descriptor: the value is coerced to double and
						// formatted with the custom pattern.
						double d = Convert.ToDouble (oSource);
						return d.ToString (fmt);
					}
				}
				catch (System.Exception)
				{
					return "???";
				}
			}
		}
	}
}
