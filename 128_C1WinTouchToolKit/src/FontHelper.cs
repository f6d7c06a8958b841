using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	///  Font helper class 
	/// </summary>
	internal class FontHelper
	{
		/// <summary>
		/// Change font size
		/// </summary>
		/// <param name="font"></param>
		/// <param name="newFontSize"></param>
		/// <returns></returns>
		public static Font ChangeFontSize(Font font, float newFontSize)
		{
			// Copies every font attribute except the size; the caller still owns the old font and
			// must dispose of it.
			return new Font(font.FontFamily, newFontSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
		}

		/// <summary>
		/// Change font size via factor. 
		/// </summary>
		/// <param name="font"></param>
		/// <param name="currentFactor"></param>
		/// <param name="targetFactor"></param>
		/// <returns></returns>
		/// <remarks>Note: the function may has accurancy problem.</remarks>
		public static Font ChangeFontSize(Font font, float currentFactor, float targetFactor)
		{
			// 1. Calculate right font size for 1.0 factor
			float f = font.Size;
			float f1 = (float)Math.Truncate(f);// f1 is int part;
			float f2 = f - f1; // f2 is decimal part
			f2 = (float)Math.Round(f2, 3);
			// Size at factor 1.0; for example 11 at factor 1.25 gives 8.8, and fraction 0 makes
			// the code below round it up to 9.
			float fs = font.Size / currentFactor;
			float fs1 = (float)Math.Truncate(fs);
			float fs2 = fs - fs1;
			fs2 = (float)Math.Round(fs2, 3);
			// The decimal part is the only truth.
			if (fs2 < f2)
			{
				fs = fs1 + f2;
			}
			else if (fs2 > f2)
			{
				fs = fs1 + 1 + f2;
			}

			// Calculate display DPI font size
			float fFontsize = fs * targetFactor;
			float fFontsize1 = (float)Math.Truncate(fFontsize);
			float f2Size = fFontsize - fFontsize1;
			f2Size = (float)Math.Round(f2Size, 3);
			if (f2Size < f2)
			{
				fFontsize = fFontsize1 - 1 + f2;
			}
			else if (f2Size > f2)
			{
				fFontsize = fFontsize1 + f2;
			}
			// Rounding to three places drops float noise such as 13.0000001.
			fFontsize = (float)Math.Round(fFontsize, 3);
			return ChangeFontSize(font, fFontsize);
		}

		private static bool Neer(float value, float valueCompare)
		{
			return Math.Abs(value - valueCompare) < 0.00000001f;
		}
	}
}
