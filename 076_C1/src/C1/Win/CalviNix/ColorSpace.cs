/*
 * Converts a hue in degrees plus saturation and lightness into red, green and blue values rounded
 * on a 0–255 scale. It picks the hue sextant from h / 60 and interpolates between two levels, q
 * and V.
 */
using System;

namespace C1.Win.CalviNix
{
	internal sealed class ColorSpace
	{
		public static void HslToRgb(float h, float s, float v, out float r, out float g, out float b)
		{
			float q;

			float H = h / 60.0F;
			// Hues in the last sextant are shifted down by 6 so they fall in the H < 0 case below.
			// Example: h = 330 gives H = 5.5, which becomes -0.5.
			if (H > 5.0F) H = -(1.0F + (5.0F - H));

			if (s == 0)
			{
				// achromatic (grey)
				r = g = b = v;
			}
			else
			{
				float V;
				if (v <= 0.5f)
					V=v*(1.0F-s);
				else
					V = v - s * (1.0F - v);

				q = 2.0F * v - V;

				if (H < 1.0F)
				{
					r = q;
					if (H < 0.0F)
					{
						g = V;
						b = g - H * (q - V);
					}
					else
					{
						b = V;
						g = H * (q - V) + b;
					}
				}
				else if (H < 3.0F)
				{
					g = q;
					if (H < 2.0F)
					{
						b = V;
						r = b - (H - 2.0F) * (q - V);
					}
					else
					{
						r = V;
						b = (H - 2.0F) * (q - V) + r;
					}
				}
				else
				{
					b = q;
					if (H < 4.0F)
					{
						r = V;
						g = r - (H - 4.0F) * (q - V);
					}
					else
					{
						g = V;
						r = (H - 4.0F) * (q - V) + g;
					}
				}
			}
            // The results stay floats but are already whole numbers, so callers can cast them
            // straight to int.
            r = (float)Math.Round((double)(r * 255));
            g = (float)Math.Round((double)(g * 255));
            b = (float)Math.Round((double)(b * 255));
        }

    }
}
