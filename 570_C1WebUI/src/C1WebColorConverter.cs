/*
 * Wraps the web color converter so that a failed conversion yields null instead of an exception,
 * and adds static helpers that turn a Color into an HTML color string and back.
 */
using System;

using System.Drawing;

namespace C1.Web.UI
{
	/// <summary>
	/// Summary description for C1WebColorConverter.
	/// </summary>
	public class C1WebColorConverter : System.Web.UI.WebControls.WebColorConverter
	{
		public C1WebColorConverter()
		{
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			try
			{
				return base.ConvertFrom(context, culture, value);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			try
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static string ToStringHexColor(Color c)
		{
			if (c != Color.Empty)
			{
				// System colors are written by their current RGB value in #RRGGBB form rather than
				// by name.
				if (c.IsSystemColor)
					return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
				else if (c.IsNamedColor)
				{
					string n = c.Name;
					// Named colors are written by name, with LightGray spelled LightGrey; ToColor
					// swaps it back before parsing.
					n = n.Replace("LightGray", "LightGrey");
					return n;
				}
				else
				{
					try
					{
						// ToArgb in hex puts the alpha byte first, so Substring(2) drops it:
						// 0xFF112233 gives "#112233".
						string stc = "#" + c.ToArgb().ToString("x").Substring(2);
						return stc;
					}
					catch (Exception)
					{
						return "";
					}
				}
			}
			else
				return "";
		}

		public static Color ToColor(string s)
		{
			if (s != null)
				s = s.Replace("LightGrey", "LightGray");
			return (Color)new System.Web.UI.WebControls.WebColorConverter().ConvertFromString(s);
		}
	}
}
