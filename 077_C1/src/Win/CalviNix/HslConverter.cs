/*
 * Converts HSL to RGB: hue in degrees is split into 60-degree sectors, and each channel is
 * returned scaled by 255 and rounded.
 */
using System;
namespace C1.Win.CalviNix
{
	internal class HslConverter
	{
		public static void HslToRgb(float hue, float saturation, float lightness, out float red, out float green, out float blue)
		{
			float minComponent;
			float maxComponent;
			float sector = hue / 60f;
			// Hue above 300 becomes a negative sector, e.g. 330 gives -0.5, so blue sits halfway
			// between minimum and red's peak.
			if (sector > 5f)
			{
				sector = -(1f + (5f - sector));
			}
			if (saturation == 0f)
			{
				red = green = blue = lightness;
			}
			else
			{
				if (lightness <= 0.5)
				{
					minComponent = lightness * (1f - saturation);
				}
				else
				{
					minComponent = lightness - saturation * (1f - lightness);
				}
				// Minimum and maximum average to lightness; e.g. lightness 0.25 with saturation 1
				// gives 0 and 0.5.
				maxComponent = 2f * lightness - minComponent;
				// Each sector pins one channel at maximum and one at minimum and interpolates the
				// third; hue 90 (sector 1.5) gives green maximum, blue minimum and red halfway.
				if (sector < 1f)
				{
					red = maxComponent;
					if (sector < 0f)
					{
						green = minComponent;
						blue = green - sector * (maxComponent - minComponent);
					}
					else
					{
						blue = minComponent;
						green = sector * (maxComponent - minComponent) + blue;
					}
				}
				else if (sector < 3f)
				{
					green = maxComponent;
					if (sector < 2f)
					{
						blue = minComponent;
						red = blue - (sector - 2f) * (maxComponent - minComponent);
					}
					else
					{
						red = minComponent;
						blue = (sector - 2f) * (maxComponent - minComponent) + red;
					}
				}
				else
				{
					blue = maxComponent;
					if (sector < 4f)
					{
						red = minComponent;
						green = red - (sector - 4f) * (maxComponent - minComponent);
					}
					else
					{
						green = minComponent;
						red = (sector - 4f) * (maxComponent - minComponent) + green;
					}
				}
			}
			red = (float)Math.Round((double)(red * 255f));
			green = (float)Math.Round((double)(green * 255f));
			blue = (float)Math.Round((double)(blue * 255f));
		}
	}
}
