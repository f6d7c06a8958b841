/*
 * Helpers that build a Color from a packed 32-bit ARGB value or from a comma-separated string, and
 * test whether all four channels are zero.
 */
using System;
using System.Drawing;
using System.Drawing.Design;

namespace C1.MisaVia
{
    internal static class ColorUtil
    {
		public static Color ColorFromArgb(UInt32 color)
		{
			return Color.FromArgb((int)color);
		}

		public static bool IsZeroColor(Color color)
		{
			return color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0;
		}

		public static Color ParseColor(string value)
		{
			int[] aRGB = new int[4] { 255, 0, 0, 0 };
			bool noValidData = true;
			if (!String.IsNullOrEmpty(value))
			{
				string[] data = value.Split(new char[] { ',' });
				if (data.Length >= 3 && data.Length <= 4)
				{
					int dest = 3;
					// Fields fill from the last one backward, so three fields land in R, G and B
					// while alpha keeps 255. For example, "10,20,30" gives A255 R10 G20 B30, and
					// if no field parses the result is Color.Empty.
					for (int i = data.Length - 1; i >= 0; i--)
					{
						int val = 0;
						if (Int32.TryParse(data[i].Trim(), out val))
						{
							aRGB[dest] = val;
							noValidData = false;
						}
						dest--;
					}
				}
			}
			if (noValidData)
			{
				return Color.Empty;
			}
			return Color.FromArgb(aRGB[0], aRGB[1], aRGB[2], aRGB[3]);
		}
    }
}
